/*
 * Base action holding a target object, an integer tag and a time-scale flag; startWithTarget sets
 * the target, stop clears it, and step and update do nothing until overridden.
 */
using UnityEngine;

public class CCAction
{
	protected GameObject m_pTarget;
	protected int m_nTag;
    protected bool m_bIgnoreTimeScale;

	public CCAction()
	{
	    
	}

	/// <summary>
	/// Counts as finished unless a subclass overrides this.
	/// </summary>
	public virtual bool isDone()
    { 
        return true; 
    }
	
	public virtual void startWithTarget(GameObject target)
    { 
        m_pTarget = target; 
    }
	
	public virtual void stop() 
    { 
        m_pTarget = null; 
    }
	
	public virtual void step(float dt) { }
	
	public virtual void update(float time) { }
	
	
	/*property*/
	public GameObject target
    {
        get{return m_pTarget;}
        set{m_pTarget = value;}
    }
	public int tag
    {
        get { return m_nTag; }
        set { m_nTag = value; }
    }
    public bool ignoreTimeScale
    { 
        get{ return m_bIgnoreTimeScale;}
        set{ m_bIgnoreTimeScale = value;} 
    }
}

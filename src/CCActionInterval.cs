using UnityEngine;

/// <summary>
/// An action that runs over its duration: each step adds the elapsed time and passes the fraction
/// done (0 to 1) to update. An action made with a target acts on it; one made without acts on the
/// object it is run on.
/// </summary>
public class CCActionInterval : CCFiniteTimeAction
{
	protected float m_fElapsed;
	protected GameObject m_pCreateTarget;

	public void initWithDuration(float d)
	{
		m_fDuration = d;
		m_fElapsed = 0;
	}

	public override bool isDone()
	{
		return m_fElapsed >= m_fDuration;
	}

	public override void startWithTarget(GameObject target)
	{
		base.startWithTarget(!object.ReferenceEquals(m_pCreateTarget, null) ? m_pCreateTarget : target);
		m_fElapsed = 0;
	}

	public override void step(float dt)
	{
		m_fElapsed += dt;
		// A duration of 0 finishes in its first step.
		update(m_fDuration > 0 ? Mathf.Min(1, m_fElapsed / m_fDuration) : 1);
	}
}

/// <summary>
/// An action with no duration: its one step does all its work through update(1).
/// </summary>
public class CCActionInstant : CCFiniteTimeAction
{
	protected GameObject m_pCreateTarget;

	public override void startWithTarget(GameObject target)
	{
		base.startWithTarget(!object.ReferenceEquals(m_pCreateTarget, null) ? m_pCreateTarget : target);
	}

	public override void step(float dt)
	{
		update(1);
	}
}

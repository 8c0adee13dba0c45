/*
 * Ease actions wrap another interval action: each wrapper takes the inner action's duration,
 * passes startWithTarget and stop through to it, and on update reshapes the normalized time with
 * its own curve before handing it to the inner action's update. The inner action only sees the
 * remapped value, so under the back and elastic curves it receives values below 0 or above 1. Rate
 * and elastic wrappers keep one extra float, the rate or the wave period, read on every update.
 * Each class also has a Create overload taking CCTask.Action that builds the inner action from the
 * first child entry of that task data.
 */
using UnityEngine;

public class CCActionEase : CCActionInterval
{
	/// <summary>
	/// The wrapped action, assigned only by initWithAction; a wrapper that skipped it throws on
	/// startWithTarget, stop or update.
	/// </summary>
	protected CCActionInterval m_pInner;
	/// <summary>
	/// Builds a wrapper with no curve: update forwards the time unchanged.
	/// </summary>
	public static new CCActionEase Create(CCActionInterval pAction)
	{
	    CCActionEase pRet = new CCActionEase();
	    if (pRet != null)
	    {
	        pRet.initWithAction(pAction);
	    }
	    return pRet;
	}
	
	/** initializes the action*/
	public void initWithAction(CCActionInterval pAction)
	{
        // Copies the inner duration so the wrapper runs exactly as long as what it wraps; a null
        // pAction throws here.
        initWithDuration(pAction.duration);
		
		m_pInner = pAction;
	}
	
	public override void startWithTarget(GameObject pTarget)
	{
		// The base call stores the target first, so the inner action is started on the same object
		// through m_pTarget.
		base.startWithTarget(pTarget);
		m_pInner.startWithTarget(m_pTarget);
	}
	
	public override void stop()
	{
		// The inner action is stopped before the base clears m_pTarget.
		m_pInner.stop();
		base.stop();
	}
	
	public override void update(float time)
	{
		// No remapping at this level; each subclass overrides this with its curve.
		m_pInner.update(time);
	}

	// attribute
	public virtual CCActionInterval getInnerAction()
	{
		return m_pInner;
	}
}

public class CCEaseRateAction : CCActionEase
{
	/// <summary>
	/// Exponent for the power curves below, read on each update, so setRate changes the curve of an
	/// action already running.
	/// </summary>
	protected float m_fRate;
	public static CCEaseRateAction Create(CCActionInterval pAction, float fRate)
	{
		CCEaseRateAction pRet = new CCEaseRateAction();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction, fRate);
		}
		return pRet;
	}
		
	public void initWithAction(CCActionInterval pAction, float fRate)
	{
		// Chains to the one-argument overload for duration and inner action, then stores the rate.
		initWithAction(pAction);
		m_fRate = fRate;
	}
	
	public void setRate(float rate)
	{
		m_fRate = rate;
	}
	
	public float getRate()
	{
		return m_fRate;
	}
}

/////////////////////////////////////////////////////
// EaseIn
/////////////////////////////////////////////////////
public class CCEaseIn : CCEaseRateAction
{
	public static CCEaseIn Create(CCActionInterval pAction, float fRate)
	{
        CCEaseIn pRet = new CCEaseIn();	
	    if (pRet != null)
	    {
		    pRet.initWithAction(pAction, fRate);
	    }
	    return pRet;
	}

    public override void update(float time)
	{
		// Raises time to the rate: with rate 2, t = 0.5 becomes 0.25, so the start is slow; rate 1
		// leaves time unchanged.
		m_pInner.update(Mathf.Pow(time, m_fRate));
	}

    public static new CCEaseIn Create(CCTask.Action actionData)
    {
        // Needs at least one child in actionData, and that child must build a CCActionInterval, or
        // the index or the cast throws.
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]), actionData.duration);
    }
}

/////////////////////////////////////////////////////
// EaseOut
/////////////////////////////////////////////////////
public class CCEaseOut : CCEaseRateAction
{
	public static CCEaseOut Create(CCActionInterval pAction, float fRate)
	{
		CCEaseOut pRet = new CCEaseOut();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction, fRate);
		}
		return pRet;
	}
	
	public override void update(float time)
	{
		// Uses the reciprocal exponent: with rate 2, t = 0.25 becomes 0.5, so progress is fast
		// early and slows near the end.
		m_pInner.update(Mathf.Pow(time, 1 / m_fRate));
	}

    public static new CCEaseOut Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]), actionData.duration);
    }
}

/////////////////////////////////////////////////////
// EaseInOut
/////////////////////////////////////////////////////
public class CCEaseInOut : CCEaseRateAction
{
	public static CCEaseInOut Create(CCActionInterval pAction, float fRate)
	{
		CCEaseInOut pRet = new CCEaseInOut();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction, fRate);
		}
		return pRet;
	}

	public override void update(float time)
	{
		// Time is doubled so each half of the range runs its own power curve.
		time *= 2;
		if (time < 1)
		{
			// First half eases in: rate 2, t = 0.25 gives time 0.5 and 0.5 * 0.25 = 0.125.
			m_pInner.update(0.5f * Mathf.Pow(time, m_fRate));
		}
		else
		{
			// Mirror of the first half: rate 2, t = 0.75 gives time 1.5 and 1 - 0.5 * 0.25 =
			// 0.875; t = 0.5 lands here and gives exactly 0.5.
			m_pInner.update(1.0f - 0.5f * Mathf.Pow(2 - time, m_fRate));
		}
	}

    public static new CCEaseInOut Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]), actionData.duration);
    }
}

/////////////////////////////////////////////////////
// EaseExponentialIn
/////////////////////////////////////////////////////
public class CCEaseExponentialIn : CCActionEase
{
	public static CCEaseExponentialIn Create(CCActionInterval pAction)
	{
		CCEaseExponentialIn pRet = new CCEaseExponentialIn();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction);
		}
		return pRet;
	}

	public override void update(float time)
	{
        // Time 0 is pinned to 0 because the power term alone would not be exactly 0 there.
        m_pInner.update(time == 0 ? 0 : Mathf.Pow(2, 10 * (time / 1 - 1)) - 1 * 0.001f);
	}

    public static new CCEaseExponentialIn Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]));
    }
}

/////////////////////////////////////////////////////
// EaseExponentialOut
/////////////////////////////////////////////////////
public class CCEaseExponentialOut : CCActionEase
{
	public static CCEaseExponentialOut Create(CCActionInterval pAction)
	{
		CCEaseExponentialOut pRet = new CCEaseExponentialOut();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction);
		}
		return pRet;
	}
	
	public override void update(float time)
	{
        // Follows 1 - 2^(-10t): t = 0.5 gives 1 - 1/32 = 0.96875. Time 1 is pinned because the
        // formula alone stops at 1 - 2^-10.
        m_pInner.update(time == 1 ? 1 : -Mathf.Pow(2, -10 * time / 1) + 1);
	}

    public static new CCEaseExponentialOut Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]));
    }
}

/////////////////////////////////////////////////////
// EaseExponentialInOut
/////////////////////////////////////////////////////
public class CCEaseExponentialInOut : CCActionEase
{
	public static CCEaseExponentialInOut Create(CCActionInterval pAction)
	{
		CCEaseExponentialInOut pRet = new CCEaseExponentialInOut();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction);
		}
		return pRet;
	}

	public override void update(float time)
	{
		// Dividing by 0.5 doubles time so each half runs its own exponential branch.
		time /= 0.5f;
		if (time < 1)
		{
            // First half: t = 0.25 gives time 0.5 and 0.5 * 2^-5 = 0.015625; at t = 0 this is 0.5
            // * 2^-10, not exactly 0.
            time = 0.5f * Mathf.Pow(2, 10 * (time - 1));
		}
		else
		{
            // Second half: t = 0.75 gives time 1.5 and 0.5 * (2 - 2^-5) = 0.984375.
            time = 0.5f * (-Mathf.Pow(2, -10 * (time - 1)) + 2);
		}

		m_pInner.update(time);
	}

    public static new CCEaseExponentialInOut Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]));
    }
}

/////////////////////////////////////////////////////
// EaseSineIn
/////////////////////////////////////////////////////
public class CCEaseSineIn : CCActionEase
{
	public static CCEaseSineIn Create(CCActionInterval pAction)
	{
		CCEaseSineIn pRet = new CCEaseSineIn();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction);
		}
		return pRet;
	}

	public override void update(float time)
	{
		// Follows 1 - cos(t * pi / 2): t = 0.5 gives about 0.2929, and the ends map to 0 and 1.
		m_pInner.update(-1 * Mathf.Cos(time * Mathf.PI / 2) + 1);
	}

    public static new CCEaseSineIn Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]));
    }
}

/////////////////////////////////////////////////////
// EaseSineOut
/////////////////////////////////////////////////////
public class CCEaseSineOut : CCActionEase
{
	public static CCEaseSineOut Create(CCActionInterval pAction)
	{
		CCEaseSineOut pRet = new CCEaseSineOut();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction);
		}
		return pRet;
	}
	
	public override void update(float time)
	{
		// Quarter sine wave: t = 0.5 gives about 0.7071, so most of the motion happens early.
		m_pInner.update(Mathf.Sin(time * Mathf.PI / 2));
	}

    public static new CCEaseSineOut Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]));
    }
}


/////////////////////////////////////////////////////
// CCEaseSineInOut
/////////////////////////////////////////////////////
public class CCEaseSineInOut : CCActionEase
{
	public static CCEaseSineInOut Create(CCActionInterval pAction)
	{
		CCEaseSineInOut pRet = new CCEaseSineInOut();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction);
		}
		return pRet;
	}
	
	public override void update(float time)
	{
		// Half a cosine wave scaled into 0..1: t = 0.25 gives about 0.1464 and t = 0.5 gives 0.5.
		m_pInner.update(-0.5f * (Mathf.Cos(Mathf.PI * time) - 1));
	}

    public static new CCEaseSineInOut Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]));
    }
}

/////////////////////////////////////////////////////
// EaseElastic
/////////////////////////////////////////////////////
public class CCEaseElastic : CCActionEase
{
	/// <summary>
	/// Wave period in normalized time, read on every update; smaller values give faster
	/// oscillation. 0.3 is the default in the factories and in initWithAction.
	/// </summary>
	protected float m_fPeriod;
	
	/** Create the action with a inner action that has to be executed and the period in seconds (f)
	@since v0.8.2
	*/
	public static CCEaseElastic Create(CCActionInterval pAction, float fPeriod)
	{
		CCEaseElastic pRet = new CCEaseElastic();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction, fPeriod);
		}
		return pRet;
	}

    /** Create the action with a inner action that has to be executed */
	public static CCEaseElastic Create(CCActionInterval pAction)
	{
		return Create(pAction, 0.3f);
    }

    /** get period of the wave in seconds */
    public float getPeriod()
	{
		return m_fPeriod;
	}

    /** set period of the wave in seconds */
    public void setPeriod(float fPeriod)
	{
		m_fPeriod = fPeriod;
	}
	
	/** initializes the action with a duration and a period */
	public void initWithAction(CCActionInterval pAction, float fPeriod = 0.3f)
	{
		// The base call sets duration and inner action before the period is stored.
		base.initWithAction(pAction);
		m_fPeriod = fPeriod;
	}
}

/////////////////////////////////////////////////////
// EaseElasticIn
/////////////////////////////////////////////////////
public class CCEaseElasticIn : CCEaseElastic
{
	public static CCEaseElasticIn Create(CCActionInterval pAction, float fPeriod){
		CCEaseElasticIn pRet = new CCEaseElasticIn();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction, fPeriod);
		}
		return pRet;
	}
	
	public static CCEaseElasticIn Create(CCActionInterval pAction){
		return Create(pAction, 0.3f);
    }

	public override void update(float time)
	{
		float newT = 0;
        // The ends pass through unchanged, so the inner action starts at exactly 0 and finishes at
        // exactly 1.
        if (time == 0 || time == 1)
        {
            newT = time;
        }
        else
        {
            // Phase shift of a quarter period; with period 0.3 it is 0.075.
            float s = m_fPeriod / 4;
            time--;
            // With time shifted to t - 1, the envelope 2^(10(t-1)) grows toward 1 at the end.
            // Period 0.3, t = 0.5: time -0.5, envelope 1/32, sine 0.5, so newT = -0.015625, a dip
            // below 0.
            newT = -Mathf.Pow(2, 10 * time) * Mathf.Sin((time - s) * (2 * Mathf.PI) / m_fPeriod);
        }
		m_pInner.update(newT);
	}

    public static new CCEaseElasticIn Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]), actionData.duration);
    }
}

/////////////////////////////////////////////////////
// EaseElasticOut
/////////////////////////////////////////////////////
public class CCEaseElasticOut : CCEaseElastic
{
	public static CCEaseElasticOut Create(CCActionInterval pAction, float fPeriod)
	{
		CCEaseElasticOut pRet = new CCEaseElasticOut();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction, fPeriod);
		}
		return pRet;
	}
	
	public static CCEaseElasticOut Create(CCActionInterval pAction)
	{
		return Create(pAction, 0.3f);
    }

	public override void update(float time)
	{
		float newT = 0;
        if (time == 0 || time == 1)
        {
            newT = time;
        }
        else
        {
            float s = m_fPeriod / 4;
            // Decaying oscillation around 1: with period 0.3, t = 0.5 gives 1/32 * 0.5 + 1 =
            // 1.015625, just over 1.
            newT = Mathf.Pow(2, -10 * time) * Mathf.Sin((time - s) * (2 * Mathf.PI) / m_fPeriod) + 1;
        }
		m_pInner.update(newT);
	}

    public static new CCEaseElasticOut Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]), actionData.duration);
    }
}

/////////////////////////////////////////////////////
// EaseElasticInOut
/////////////////////////////////////////////////////

public class CCEaseElasticInOut : CCEaseElastic
{
	
	public static CCEaseElasticInOut Create(CCActionInterval pAction, float fPeriod){
		CCEaseElasticInOut pRet = new CCEaseElasticInOut();	
		if (pRet != null)
		{
			pRet.initWithAction(pAction, fPeriod);
		}
		return pRet;
	}
	
	public static CCEaseElasticInOut Create(CCActionInterval pAction){
        return Create(pAction, 0.3f);
    }
	
	public override void update(float time)
	{
		float newT = 0;
		if (time == 0 || time == 1)
		{
			newT = time;
		}
		else
		{
            // Doubling time gives the first half an elastic-in curve and the second half an
            // elastic-out curve, each at half height. A zero period is replaced by 0.45 and
            // written back to m_fPeriod, so the new value stays for later updates and getPeriod.
            time *= 2;
            // bug fix for unbe set fPeriod ==0
            if (m_fPeriod == 0)
                m_fPeriod = 0.3f * 1.5f;

            float s = m_fPeriod / 4;
            time--;
            // Time below 0 here means t was under 0.5.
            if (time < 0)
            {
                // With period 0.3, t = 0.25 gives time -0.5 and newT = -0.5 * 1/32 * 0.5 =
                // -0.0078125.
                newT = -0.5f * Mathf.Pow(2, 10 * time) * Mathf.Sin((time - s) * (2 * Mathf.PI) / m_fPeriod);
            }
            else
            {
                // Settles on 1 as the envelope 2^(-10 time) shrinks toward t = 1.
                newT = Mathf.Pow(2, -10 * time) * Mathf.Sin((time - s) * (2 * Mathf.PI) / m_fPeriod) * 0.5f + 1;
            }
		}
		m_pInner.update(newT);
	}

    public static new CCEaseElasticInOut Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]), actionData.duration);
    }
}

/////////////////////////////////////////////////////
// EaseBackIn
/////////////////////////////////////////////////////
public class CCEaseBackIn : CCActionEase
{
	public static CCEaseBackIn Create(CCActionInterval pAction)
	{
		CCEaseBackIn pRet = new CCEaseBackIn();
		if (pRet != null)
		{
			pRet.initWithAction(pAction);
		}
		return pRet;
	}

	public override void update(float time)
	{
		// Pulls back below 0 first, then runs to 1; t = 0.5 gives about -0.0877.
		float overshoot = 1.70158f;
		// At t = 1 the factor is 2.70158 - 1.70158 = 1, so the curve ends exactly at 1; at t = 0
		// it is 0.
		m_pInner.update(time * time * ((overshoot + 1) * time - overshoot));
	}

    public static new CCEaseBackIn Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]));
    }
}

/////////////////////////////////////////////////////
// EaseBackOut
/////////////////////////////////////////////////////
public class CCEaseBackOut : CCActionEase
{
	public static CCEaseBackOut Create(CCActionInterval pAction)
	{
		CCEaseBackOut pRet = new CCEaseBackOut();
		if (pRet != null)
		{
			pRet.initWithAction(pAction);
		}
		return pRet;
	}

	public override void update(float time)
	{
		// Runs past 1 and settles back on it; t = 0.5 gives about 1.0877.
		float overshoot = 1.70158f;
		// Shifting to t - 1 mirrors the back-in curve, so t = 0 gives 0 and t = 1 gives 1.
		time = time - 1;
		m_pInner.update(time * time * ((overshoot + 1) * time + overshoot) + 1);
	}

    public static new CCEaseBackOut Create(CCTask.Action actionData)
    {
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]));
    }
}

/////////////////////////////////////////////////////
// EaseBounceOut
/////////////////////////////////////////////////////
public class CCEaseBounceOut : CCActionEase
{
	public static CCEaseBounceOut Create(CCActionInterval pAction)
	{
		CCEaseBounceOut pRet = new CCEaseBounceOut();
		if (pRet != null)
		{
			pRet.initWithAction(pAction);
		}
		return pRet;
	}

	public override void update(float time)
	{
		// Reaches 1 at t = 1/2.75, then makes three bounces of falling height, each back to 1;
		// t = 0.5 gives 0.765625.
		if (time < 1 / 2.75f)
		{
			// First arc rises from 0 to 1 at t = 1/2.75, because 7.5625 is 2.75 squared.
			time = 7.5625f * time * time;
		}
		else if (time < 2 / 2.75f)
		{
			// Each later arc subtracts its segment midpoint, so it bottoms at 0.75, then 0.9375,
			// then 0.984375, and returns to 1 at the segment edges.
			time -= 1.5f / 2.75f;
			time = 7.5625f * time * time + 0.75f;
		}
		else if (time < 2.5f / 2.75f)
		{
			time -= 2.25f / 2.75f;
			time = 7.5625f * time * time + 0.9375f;
		}
		else
		{
			time -= 2.625f / 2.75f;
			// Last arc ends at t = 1: time becomes 0.125/2.75, and 7.5625 times its square is
			// 0.015625, giving 1.
			time = 7.5625f * time * time + 0.984375f;
		}

		m_pInner.update(time);
	}

    public static new CCEaseBounceOut Create(CCTask.Action actionData)
    {
        // As in the other task-data overloads, only the first child is read.
        return Create((CCActionInterval)CCTask.Create(actionData.children[0]));
    }
}

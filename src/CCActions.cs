/*
 * Builds animations by combining small actions: leaf actions move, scale, turn, show, destroy or
 * call into a GameObject, while CCSequence, CCSpawn and CCRepeatForever drive other actions by
 * turning their own elapsed fraction into each child's. An action must get startWithTarget before
 * update, because that call picks the target and reads the starting position, scale or angles that
 * later updates interpolate from. A composite starts, updates and stops its children itself and
 * hands them its own target, so children made without a target act on whatever object the
 * composite is run on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Whether positions and rotations are read and written in the parent's space (Local) or in the
/// scene's (World).
/// </summary>
public enum CCCoordinate
{
	Local = 0,
	World = 1,
}

/////////////////////////////////////////////////////
// Sequence
/////////////////////////////////////////////////////
public class CCSequence : CCActionInterval
{
	protected CCFiniteTimeAction[] m_pActions;
	// Actions before m_nStarted have been started, those before m_nDone have also been stopped.
	protected int m_nStarted;
	/// <summary>
	/// m_nDone never exceeds m_nStarted and they differ by at most one, so only the action at
	/// m_nDone can be running.
	/// </summary>
	protected int m_nDone;

	/// <summary>
	/// Runs the actions one after another; the duration is the sum of theirs. Each action starts
	/// when the ones before it are done, so a move starts from where the previous ones left off.
	/// </summary>
	public static CCSequence Create(params CCFiniteTimeAction[] actions)
	{
		// The duration is the sum of the children's: 0.5, 0.2 and 0.3 give 1.0.
		CCSequence pRet = new CCSequence();
		float d = 0;
		for (int i = 0; i < actions.Length; i++)
		{
			d += actions[i].duration;
		}
		pRet.initWithDuration(d);
		pRet.m_pActions = actions;
		return pRet;
	}

	public override void startWithTarget(GameObject pTarget)
	{
		base.startWithTarget(pTarget);
		// The counters are reset so that a restarted sequence, as CCRepeatForever restarts one,
		// replays from its first action.
		m_nStarted = 0;
		m_nDone = 0;
	}

	public override void stop()
	{
		// Only an action that was started but not finished is stopped; after that every started
		// action counts as done, so a second stop does nothing more to the children.
		if (m_nStarted > m_nDone)
		{
			m_pActions[m_nDone].stop();
		}
		m_nDone = m_nStarted;
		base.stop();
	}

	public override void update(float time)
	{
		// Converts the fraction to seconds and walks the actions on a running start time. With
		// durations 0.5, 0.2 and 0.3 and time 0.6, now is 0.6: the first action ends at 0.5, so it
		// gets update(1) and stop; the second spans 0.5 to 0.7, so it is started and gets
		// update(0.5), and the loop breaks.
		float now = time * m_fDuration;
		float start = 0;
		for (int i = 0; i < m_pActions.Length; i++)
		{
			CCFiniteTimeAction action = m_pActions[i];
			float end = start + action.duration;
			if (i >= m_nDone)
			{
				// An action whose start lies ahead has not begun, and neither has any action after
				// it.
				if (now < start)
				{
					break;
				}
				// Each action is started once, only when reached, so it reads its starting state
				// after the previous action's final update.
				if (i >= m_nStarted)
				{
					action.startWithTarget(m_pTarget);
					m_nStarted = i + 1;
				}
				// A large time step finishes every action it passes over, in order, instead of
				// skipping them; a zero-length action ends here at once, with no division.
				if (now >= end)
				{
					action.update(1);
					action.stop();
					m_nDone = i + 1;
				}
				else
				{
					// At this point now is below end and not below start, so the duration here is
					// above zero.
					action.update((now - start) / action.duration);
					break;
				}
			}
			start = end;
		}
	}
}

/////////////////////////////////////////////////////
// Spawn
/////////////////////////////////////////////////////
public class CCSpawn : CCActionInterval
{
	protected CCFiniteTimeAction[] m_pActions;
	/// <summary>
	/// Marks the children already stopped, so none is updated or stopped twice.
	/// </summary>
	protected bool[] m_bDone;

	/// <summary>
	/// Runs the actions together; the duration is the longest of theirs.
	/// </summary>
	public static CCSpawn Create(params CCFiniteTimeAction[] actions)
	{
		// The duration is the longest child's: with 0.3 and 1.0 it is 1.0, and the shorter child
		// finishes once 0.3 seconds have passed.
		CCSpawn pRet = new CCSpawn();
		float d = 0;
		for (int i = 0; i < actions.Length; i++)
		{
			if (actions[i].duration > d)
			{
				d = actions[i].duration;
			}
		}
		pRet.initWithDuration(d);
		pRet.m_pActions = actions;
		pRet.m_bDone = new bool[actions.Length];
		return pRet;
	}

	public override void startWithTarget(GameObject pTarget)
	{
		base.startWithTarget(pTarget);
		// Flags are cleared and all children start together on the same target, so the spawn can
		// be restarted.
		for (int i = 0; i < m_pActions.Length; i++)
		{
			m_bDone[i] = false;
			m_pActions[i].startWithTarget(m_pTarget);
		}
	}

	public override void stop()
	{
		for (int i = 0; i < m_pActions.Length; i++)
		{
			if (!m_bDone[i])
			{
				m_bDone[i] = true;
				m_pActions[i].stop();
			}
		}
		base.stop();
	}

	public override void update(float time)
	{
		// With children of 0.3 and 1.0 and time 0.5, now is 0.5: the first child gets update(1)
		// and stop, and the second gets update(0.5). A zero-length child finishes on the first
		// update, so its duration is never divided by.
		float now = time * m_fDuration;
		for (int i = 0; i < m_pActions.Length; i++)
		{
			if (m_bDone[i])
			{
				continue;
			}
			CCFiniteTimeAction action = m_pActions[i];
			if (now >= action.duration)
			{
				action.update(1);
				action.stop();
				m_bDone[i] = true;
			}
			else
			{
				action.update(now / action.duration);
			}
		}
	}
}

/////////////////////////////////////////////////////
// RepeatForever
/////////////////////////////////////////////////////
public class CCRepeatForever : CCActionInterval
{
	/// <summary>
	/// Create sets no duration on the wrapper; step and isDone are overridden, so only the inner
	/// action's time matters.
	/// </summary>
	protected CCActionInterval m_pInner;

	/// <summary>
	/// Starts the action again each time it is done; it ends only when stopped.
	/// </summary>
	public static CCRepeatForever Create(CCActionInterval pAction)
	{
		CCRepeatForever pRet = new CCRepeatForever();
		pRet.m_pInner = pAction;
		return pRet;
	}

	public override void startWithTarget(GameObject pTarget)
	{
		base.startWithTarget(pTarget);
		m_pInner.startWithTarget(m_pTarget);
	}

	public override void stop()
	{
		m_pInner.stop();
		base.stop();
	}

	public override void step(float dt)
	{
		// Time goes straight to the inner action. Once it is done, it is stopped and started
		// again, which sets its elapsed time back to 0. Time past its end is not carried over: an
		// inner action of 1.0 at 0.98 that gets a step of 0.033 starts its next cycle at 0, not at
		// 0.013.
		m_pInner.step(dt);
		if (m_pInner.isDone())
		{
			m_pInner.stop();
			m_pInner.startWithTarget(m_pTarget);
		}
	}

	public override bool isDone()
	{
		return false;
	}
}

/////////////////////////////////////////////////////
// DelayTime
/////////////////////////////////////////////////////
public class CCDelayTime : CCActionInterval
{
	/// <summary>
	/// Adds no update of its own; it only takes up its duration, for example as a pause between the
	/// actions of a CCSequence.
	/// </summary>
	public static CCDelayTime Create(float d)
	{
		CCDelayTime pRet = new CCDelayTime();
		pRet.initWithDuration(d);
		return pRet;
	}
}

/////////////////////////////////////////////////////
// MoveBy
/////////////////////////////////////////////////////
public class CCMoveBy : CCActionInterval
{
	/// <summary>
	/// Read at start in the space that m_coordinate picks; each update adds a share of m_delta to
	/// it.
	/// </summary>
	protected Vector3 m_startPosition;
	protected Vector3 m_delta;
	protected CCCoordinate m_coordinate;

	/// <summary>
	/// Moves the object it is run on.
	/// </summary>
	public static CCMoveBy Create(float duration, Vector3 delta, CCCoordinate coordinate)
	{
		return Create(null, duration, delta, coordinate);
	}

	public static CCMoveBy Create(GameObject target, float duration, Vector3 delta, CCCoordinate coordinate)
	{
		CCMoveBy pRet = new CCMoveBy();
		pRet.initWithDuration(duration);
		pRet.m_pCreateTarget = target;
		pRet.m_delta = delta;
		pRet.m_coordinate = coordinate;
		return pRet;
	}

	public override void startWithTarget(GameObject pTarget)
	{
		base.startWithTarget(pTarget);
		m_startPosition = GetPosition(m_pTarget, m_coordinate);
	}

	public override void update(float time)
	{
		// Linear in time: from (0,0,0) with a delta of (100,0,0), time 0.25 puts the object at
		// (25,0,0).
		SetPosition(m_pTarget, m_startPosition + m_delta * time, m_coordinate);
	}

	public static Vector3 GetPosition(GameObject target, CCCoordinate coordinate)
	{
		return coordinate == CCCoordinate.Local ? target.transform.localPosition : target.transform.position;
	}

	public static void SetPosition(GameObject target, Vector3 position, CCCoordinate coordinate)
	{
		if (coordinate == CCCoordinate.Local)
		{
			target.transform.localPosition = position;
		}
		else
		{
			target.transform.position = position;
		}
	}
}

/////////////////////////////////////////////////////
// MoveTo
/////////////////////////////////////////////////////
public class CCMoveTo : CCMoveBy
{
	protected Vector3 m_endPosition;

	/// <summary>
	/// Hides CCMoveBy.Create, which would build a plain CCMoveBy; m_delta stays unset until the
	/// move starts.
	/// </summary>
	public static new CCMoveTo Create(GameObject target, float duration, Vector3 position, CCCoordinate coordinate)
	{
		CCMoveTo pRet = new CCMoveTo();
		pRet.initWithDuration(duration);
		pRet.m_pCreateTarget = target;
		pRet.m_endPosition = position;
		pRet.m_coordinate = coordinate;
		return pRet;
	}

	public override void startWithTarget(GameObject pTarget)
	{
		// The distance is taken from where the object is when the move starts.
		base.startWithTarget(pTarget);
		// From (10,0,0) toward (50,0,0) the delta is (40,0,0), so a move that starts somewhere
		// else still ends at the same point.
		m_delta = m_endPosition - m_startPosition;
	}
}

/////////////////////////////////////////////////////
// ScaleTo
/////////////////////////////////////////////////////
public class CCScaleTo : CCActionInterval
{
	protected Vector3 m_startScale;
	protected Vector3 m_endScale;

	public static CCScaleTo Create(GameObject target, float duration, Vector3 scale)
	{
		CCScaleTo pRet = new CCScaleTo();
		pRet.initWithDuration(duration);
		pRet.m_pCreateTarget = target;
		pRet.m_endScale = scale;
		return pRet;
	}

	public override void startWithTarget(GameObject pTarget)
	{
		base.startWithTarget(pTarget);
		// Scale is always local; there is no coordinate choice as there is for moves and turns.
		m_startScale = m_pTarget.transform.localScale;
	}

	public override void update(float time)
	{
		m_pTarget.transform.localScale = m_startScale + (m_endScale - m_startScale) * time;
	}
}

/////////////////////////////////////////////////////
// RotateBy
/////////////////////////////////////////////////////
public class CCRotateBy : CCActionInterval
{
	protected Vector3 m_startAngles;
	protected Vector3 m_delta;
	protected CCCoordinate m_coordinate;

	/// <summary>
	/// Turns the Euler angles by delta.
	/// </summary>
	public static CCRotateBy Create(GameObject target, float duration, Vector3 delta, CCCoordinate coordinate)
	{
		CCRotateBy pRet = new CCRotateBy();
		pRet.initWithDuration(duration);
		pRet.m_pCreateTarget = target;
		pRet.m_delta = delta;
		pRet.m_coordinate = coordinate;
		return pRet;
	}

	public override void startWithTarget(GameObject pTarget)
	{
		base.startWithTarget(pTarget);
		// Euler angles are interpolated one component at a time, so a delta of (0,0,360) turns a
		// full circle instead of counting as no turn.
		m_startAngles = m_coordinate == CCCoordinate.Local ? m_pTarget.transform.localEulerAngles : m_pTarget.transform.eulerAngles;
	}

	public override void update(float time)
	{
		SetRotation(m_pTarget, m_startAngles + m_delta * time, m_coordinate);
	}

	public static void SetRotation(GameObject target, Vector3 eulerAngles, CCCoordinate coordinate)
	{
		if (coordinate == CCCoordinate.Local)
		{
			target.transform.localEulerAngles = eulerAngles;
		}
		else
		{
			target.transform.eulerAngles = eulerAngles;
		}
	}
}

/////////////////////////////////////////////////////
// SetPosition
/////////////////////////////////////////////////////
public class CCSetPosition : CCActionInstant
{
	protected Vector3 m_position;
	protected CCCoordinate m_coordinate;

	public static CCSetPosition Create(GameObject target, Vector3 position, CCCoordinate coordinate)
	{
		CCSetPosition pRet = new CCSetPosition();
		pRet.m_pCreateTarget = target;
		pRet.m_position = position;
		pRet.m_coordinate = coordinate;
		return pRet;
	}

	public override void update(float time)
	{
		// Sets the whole position in the action's single step, so the result does not depend on
		// where the object was.
		CCMoveBy.SetPosition(m_pTarget, m_position, m_coordinate);
	}
}

/////////////////////////////////////////////////////
// SetRotation
/////////////////////////////////////////////////////
public class CCSetRotation : CCActionInstant
{
	protected Vector3 m_eulerAngles;
	protected CCCoordinate m_coordinate;

	public static CCSetRotation Create(GameObject target, Vector3 eulerAngles, CCCoordinate coordinate)
	{
		CCSetRotation pRet = new CCSetRotation();
		pRet.m_pCreateTarget = target;
		pRet.m_eulerAngles = eulerAngles;
		pRet.m_coordinate = coordinate;
		return pRet;
	}

	public override void update(float time)
	{
		CCRotateBy.SetRotation(m_pTarget, m_eulerAngles, m_coordinate);
	}
}

/////////////////////////////////////////////////////
// SetActive
/////////////////////////////////////////////////////
public class CCSetActive : CCActionInstant
{
	protected bool m_bActive;

	public static CCSetActive Create(GameObject target, bool active)
	{
		CCSetActive pRet = new CCSetActive();
		pRet.m_pCreateTarget = target;
		pRet.m_bActive = active;
		return pRet;
	}

	public override void update(float time)
	{
		m_pTarget.SetActive(m_bActive);
	}
}

/////////////////////////////////////////////////////
// Destroy
/////////////////////////////////////////////////////
public class CCDestroy : CCActionInstant
{
	protected bool m_bImmediate;

	public static CCDestroy Create(GameObject target, bool immediate)
	{
		CCDestroy pRet = new CCDestroy();
		pRet.m_pCreateTarget = target;
		pRet.m_bImmediate = immediate;
		return pRet;
	}

	public override void update(float time)
	{
		if (m_bImmediate)
		{
			// DestroyImmediate removes the object at once, while Object.Destroy waits until the
			// end of the current frame, as Unity defines it.
			Object.DestroyImmediate(m_pTarget);
		}
		else
		{
			Object.Destroy(m_pTarget);
		}
	}
}

/////////////////////////////////////////////////////
// CallFunc
/////////////////////////////////////////////////////
public class CCCallFunc : CCActionInstant
{
	protected string m_sMethod;
	protected object m_pParam;

	/// <summary>
	/// Calls the method of that name on the target's components, private ones included, as
	/// SendMessage does; a null param calls it with no argument.
	/// </summary>
	public static CCCallFunc Create(GameObject target, string method, object param = null)
	{
		CCCallFunc pRet = new CCCallFunc();
		pRet.m_pCreateTarget = target;
		pRet.m_sMethod = method;
		pRet.m_pParam = param;
		return pRet;
	}

	public override void update(float time)
	{
		// A null param means no argument, so this action cannot send null as a method's value.
		if (m_pParam == null)
		{
			m_pTarget.SendMessage(m_sMethod);
		}
		else
		{
			m_pTarget.SendMessage(m_sMethod, m_pParam);
		}
	}
}

/////////////////////////////////////////////////////
// ActionTween
/////////////////////////////////////////////////////
public class CCActionTween : CCActionInterval
{
	protected double m_dFrom;
	protected double m_dTo;
	/// <summary>
	/// Each Create sets only one of these targets; update tries the plain callback first, then the
	/// one with a parameter, then the named method.
	/// </summary>
	protected System.Action<double> m_pCallback;
	protected System.Action<double, object> m_pParamCallback;
	protected object m_pParam;
	protected string m_sMethod;

	/// <summary>
	/// Each step passes the value between from and to, at the fraction of the time done.
	/// </summary>
	public static CCActionTween Create(float duration, System.Action<double> callback, double from, double to)
	{
		CCActionTween pRet = new CCActionTween();
		pRet.initWithDuration(duration, from, to);
		pRet.m_pCallback = callback;
		return pRet;
	}

	public static CCActionTween Create(float duration, System.Action<double, object> callback, object param, double from, double to)
	{
		CCActionTween pRet = new CCActionTween();
		pRet.initWithDuration(duration, from, to);
		pRet.m_pParamCallback = callback;
		pRet.m_pParam = param;
		return pRet;
	}

	/// <summary>
	/// Calls the method of that name on the target with the value, as SendMessage does.
	/// </summary>
	public static CCActionTween Create(float duration, GameObject target, string method, double from, double to)
	{
		CCActionTween pRet = new CCActionTween();
		pRet.initWithDuration(duration, from, to);
		pRet.m_pCreateTarget = target;
		pRet.m_sMethod = method;
		return pRet;
	}

	public void initWithDuration(float duration, double from, double to)
	{
		initWithDuration(duration);
		m_dFrom = from;
		m_dTo = to;
	}

	public override void update(float time)
	{
		// Computed in double from a float fraction: going from 0 to 1000, time 0.25 gives 250.
		double value = m_dFrom + (m_dTo - m_dFrom) * time;
		if (m_pCallback != null)
		{
			m_pCallback(value);
		}
		else if (m_pParamCallback != null)
		{
			m_pParamCallback(value, m_pParam);
		}
		else
		{
			m_pTarget.SendMessage(m_sMethod, value);
		}
	}
}

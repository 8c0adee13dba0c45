/*
 * Sets the colour and alpha of uGUI Graphics, either at once through the static CCuGUI helpers or
 * over time through actions. Each timed action resolves its Graphics with GetGraphics when it
 * starts, not when it is created, so the hierarchy as it stands at start decides what changes. The
 * Graphic-based Create overloads store that Graphic in m_pGraphic, which matters only when not
 * recursive. AlphaTo changes only alpha and keeps each Graphic's colour, while ColorTo writes one
 * shared colour to every Graphic.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colour and alpha of uGUI Graphics. A GameObject target means every Graphic under it when
/// recursively (inactive ones included), else its own; a Graphic target means that one, plus the
/// Graphics under its object when recursively.
/// </summary>
public class CCuGUI
{
	public static void SetAlpha(GameObject target, float alpha, bool recursively = true)
	{
		SetAlpha(GetGraphics(target, null, recursively), alpha);
	}

	public static void SetAlpha(Graphic target, float alpha, bool recursively)
	{
		SetAlpha(GetGraphics(target.gameObject, target, recursively), alpha);
	}

	static void SetAlpha(Graphic[] graphics, float alpha)
	{
		for (int i = 0; i < graphics.Length; i++)
		{
			Color c = graphics[i].color;
			c.a = alpha;
			graphics[i].color = c;
		}
	}

	/// <summary>
	/// Recursive ignores the given Graphic and returns every Graphic under obj, inactive ones too.
	/// Otherwise it returns one Graphic: the given one if set, else obj's own.
	/// </summary>
	internal static Graphic[] GetGraphics(GameObject obj, Graphic graphic, bool recursively)
	{
		if (recursively)
		{
			return obj.GetComponentsInChildren<Graphic>(true);
		}
		return new Graphic[]{ graphic != null ? graphic : obj.GetComponent<Graphic>() };
	}
}

/////////////////////////////////////////////////////
// uGUI actions
/////////////////////////////////////////////////////
public class CCuGUIAction : CCActionInterval
{
	protected Graphic m_pGraphic;
	protected bool m_bRecursively;
	protected Graphic[] m_pGraphics;

	protected void initWithTarget(float duration, GameObject target, bool recursively)
	{
		initWithDuration(duration);
		m_pCreateTarget = target;
		m_bRecursively = recursively;
	}

	/// <summary>
	/// The Graphics to change are found when the action starts.
	/// </summary>
	public override void startWithTarget(GameObject pTarget)
	{
		base.startWithTarget(pTarget);
		// m_pGraphic is null for actions built from a GameObject, so a non-recursive run uses the
		// target's own Graphic.
		m_pGraphics = CCuGUI.GetGraphics(m_pTarget, m_pGraphic, m_bRecursively);
	}
}

/////////////////////////////////////////////////////
// uGUI AlphaTo
/////////////////////////////////////////////////////
public class CCuGUIAlphaTo : CCuGUIAction
{
	protected bool m_bHasFrom;
	protected float m_fFrom;
	protected float m_fTo;
	protected float[] m_fStartAlphas;

	/// <summary>
	/// Fades each Graphic from the alpha it has when the action starts.
	/// </summary>
	public static CCuGUIAlphaTo Create(float duration, GameObject target, float to, bool recursively = true)
	{
		CCuGUIAlphaTo pRet = new CCuGUIAlphaTo();
		pRet.initWithTarget(duration, target, recursively);
		pRet.m_fTo = to;
		return pRet;
	}

	public static CCuGUIAlphaTo Create(float duration, GameObject target, float from, float to, bool recursively = true)
	{
		// Builds on the to-only overload, then switches start alphas from each Graphic's own alpha
		// to the fixed from value.
		CCuGUIAlphaTo pRet = Create(duration, target, to, recursively);
		pRet.m_bHasFrom = true;
		pRet.m_fFrom = from;
		return pRet;
	}

	public static CCuGUIAlphaTo Create(float duration, Graphic target, float to, bool recursively)
	{
		// m_pGraphic is set after creation because only non-recursive starts read it.
		CCuGUIAlphaTo pRet = Create(duration, target.gameObject, to, recursively);
		pRet.m_pGraphic = target;
		return pRet;
	}

	public static CCuGUIAlphaTo Create(float duration, Graphic target, float from, float to, bool recursively)
	{
		CCuGUIAlphaTo pRet = Create(duration, target.gameObject, from, to, recursively);
		pRet.m_pGraphic = target;
		return pRet;
	}

	public override void startWithTarget(GameObject pTarget)
	{
		base.startWithTarget(pTarget);
		m_fStartAlphas = new float[m_pGraphics.Length];
		for (int i = 0; i < m_pGraphics.Length; i++)
		{
			// With from 0.2, every Graphic starts at 0.2. Without it, Graphics at 0.5 and 1 keep
			// those as their separate starting points.
			m_fStartAlphas[i] = m_bHasFrom ? m_fFrom : m_pGraphics[i].color.a;
		}
	}

	public override void update(float time)
	{
		for (int i = 0; i < m_pGraphics.Length; i++)
		{
			Color c = m_pGraphics[i].color;
			// This is a linear blend per Graphic. A start of 0.5 going to 0 at time 0.25 gives 0.5
			// + (0 - 0.5) * 0.25 = 0.375, and time 1 gives exactly m_fTo.
			c.a = m_fStartAlphas[i] + (m_fTo - m_fStartAlphas[i]) * time;
			m_pGraphics[i].color = c;
		}
	}
}

/////////////////////////////////////////////////////
// uGUI ColorTo
/////////////////////////////////////////////////////
public class CCuGUIColorTo : CCuGUIAction
{
	protected Color m_from;
	protected Color m_to;

	public static CCuGUIColorTo Create(float duration, GameObject target, Color from, Color to, bool recursively = true)
	{
		CCuGUIColorTo pRet = new CCuGUIColorTo();
		pRet.initWithTarget(duration, target, recursively);
		pRet.m_from = from;
		pRet.m_to = to;
		return pRet;
	}

	public static CCuGUIColorTo Create(float duration, Graphic target, Color from, Color to, bool recursively)
	{
		CCuGUIColorTo pRet = Create(duration, target.gameObject, from, to, recursively);
		pRet.m_pGraphic = target;
		return pRet;
	}

	public override void update(float time)
	{
		// All four channels blend from m_from, so the Graphics' current colour and alpha are
		// overwritten rather than blended from.
		Color c = new Color(
			m_from.r + (m_to.r - m_from.r) * time,
			m_from.g + (m_to.g - m_from.g) * time,
			m_from.b + (m_to.b - m_from.b) * time,
			m_from.a + (m_to.a - m_from.a) * time);
		for (int i = 0; i < m_pGraphics.Length; i++)
		{
			m_pGraphics[i].color = c;
		}
	}
}

/////////////////////////////////////////////////////
// uGUI SetAlpha
/////////////////////////////////////////////////////
public class CCuGUISetAlpha : CCActionInstant
{
	protected float m_fAlpha;
	protected bool m_bRecursively;

	public static CCuGUISetAlpha Create(GameObject target, float alpha, bool recursively)
	{
		CCuGUISetAlpha pRet = new CCuGUISetAlpha();
		pRet.m_pCreateTarget = target;
		pRet.m_fAlpha = alpha;
		pRet.m_bRecursively = recursively;
		return pRet;
	}

	public override void update(float time)
	{
		// The alpha is applied only when the action runs, through the GameObject overload of
		// CCuGUI.SetAlpha on m_pTarget.
		CCuGUI.SetAlpha(m_pTarget, m_fAlpha, m_bRecursively);
	}
}

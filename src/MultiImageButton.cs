/*
 * Tints every Graphic under the button's target graphic at once, rather than only the target
 * graphic. On each state change the base Button calls DoStateTransition, which picks the
 * ColorBlock color for the state and hands it to ColorTween, which cross-fades each cached Graphic
 * to that color.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Events;
using UnityEngine.UI;


public class MultiImageButton : Button
{
    /// <summary>
    /// Filled on first use and never refreshed, so children added later are not tinted; it includes
    /// inactive children and the target graphic itself.
    /// </summary>
    Graphic[] m_graphics;
    protected Graphic[] Graphics
    {
        get
        {
            if (m_graphics == null)
                m_graphics = targetGraphic.transform.GetComponentsInChildren<Graphic>(true);
            return m_graphics;
        }
    }
    
    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        Color color;
        switch (state)
        {
            case SelectionState.Normal:
                color = this.colors.normalColor;
                break;
            case SelectionState.Disabled:
                color = this.colors.disabledColor;
                break;
            case SelectionState.Highlighted:
                color = this.colors.highlightedColor;
                break;
            case SelectionState.Pressed:
                color = this.colors.pressedColor;
                break;
            default:
                color = Color.black;
                break;
        }
        if (!gameObject.activeInHierarchy)
            return;

        switch (transition)
        {
            case Transition.ColorTint:
                ColorTween(color * this.colors.colorMultiplier, instant);
                break;
            default:
                // Any transition other than ColorTint, including None, throws, so this button only
                // works when set to ColorTint.
                throw new System.NotSupportedException();
        }
    }
    
    private void ColorTween (Color targetColor, bool instant)
    {
        if (targetGraphic == null)
            return;
        
        foreach (var item in Graphics)
        {
            item.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
        }
    }
}

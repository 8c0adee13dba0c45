// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): Graphics whose rebuild runs every IMeshModifier on the object over a
// VertexHelper, Selectables that reach DoStateTransition when their state changes (a touch
// presses and releases them), Buttons with onClick, and the pointer interfaces the injected
// touch is dispatched through.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

	public class PointerEventData { }

	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}

namespace UnityEngine.UI
{
	public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}

	/// <summary>The vertices and triangles of a Graphic's mesh while it is being built.</summary>
	public class VertexHelper
	{
		readonly List<UIVertex> vertices = new List<UIVertex>();
		readonly List<int> indices = new List<int>();
		public int currentVertCount { get { return vertices.Count; } }
		public void Clear() { vertices.Clear(); indices.Clear(); }
		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = vertices[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { vertices[i] = vertex; }
		public void AddVert(Vector3 position, Color32 color) { vertices.Add(new UIVertex { position = position, color = color }); }
		public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
		/// <summary>One vertex per triangle corner, as Unity streams it.</summary>
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in indices) stream.Add(vertices[i]);
		}
		internal List<UIVertex> Vertices { get { return new List<UIVertex>(vertices); } }
	}

	public class CanvasRenderer : Component
	{
		Color color = Color.white;
		public void SetColor(Color c) { color = c; }
		public Color GetColor() { return color; }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;
		[NonSerialized] internal List<UIVertex> mesh;
		public virtual Color color { get { return m_Color; } set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public CanvasRenderer canvasRenderer { get { return (gameObject.GetComponentInternal(typeof(CanvasRenderer)) ?? gameObject.AddComponent<CanvasRenderer>()) as CanvasRenderer; } }

		public virtual void SetVerticesDirty() { EngineHost.dirtyGraphics.Add(this); }
		Material m_Material;
		/// <summary>Never null, as Unity answers with the default UI material when none is set.</summary>
		public virtual Material material { get { return m_Material ?? (m_Material = new Material(Shader.Find("UI/Default"))); } set { m_Material = value; } }
		public virtual void SetNativeSize() { }

		/// <summary>Builds the mesh, then hands it to every IMeshModifier on the object.</summary>
		internal void Rebuild()
		{
			var vh = new VertexHelper();
			OnPopulateMesh(vh);
			foreach (Component c in gameObject.components.ToArray())
				if (c is IMeshModifier m && c.IsAlive) m.ModifyMesh(vh);
			mesh = vh.Vertices;
		}

		/// <summary>A quad over the rect, in the graphic's colour.</summary>
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			Rect r = rectTransform != null ? rectTransform.rect : new Rect(-50, -50, 100, 100);
			vh.Clear();
			vh.AddVert(new Vector3(r.xMin, r.yMin, 0f), color);
			vh.AddVert(new Vector3(r.xMin, r.yMax, 0f), color);
			vh.AddVert(new Vector3(r.xMax, r.yMax, 0f), color);
			vh.AddVert(new Vector3(r.xMax, r.yMin, 0f), color);
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}

		/// <summary>Sets the CanvasRenderer's colour at once (no tween).</summary>
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			Color c = canvasRenderer.GetColor();
			c.r = targetColor.r; c.g = targetColor.g; c.b = targetColor.b;
			if (useAlpha) c.a = targetColor.a;
			canvasRenderer.SetColor(c);
		}

		internal override void OnEnableInternal() { SetVerticesDirty(); }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	/// <summary>
	/// Setting sprite here marks nothing dirty, and SetNativeSize stays the empty base method.
	/// Unity's Image rebuilds on a new sprite, and its SetNativeSize sizes the rect to the sprite.
	/// </summary>
	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic
	{
		string m_Text = "";
		/// <summary>
		/// A fixed 20 per line, counting newlines only. Unity's Text measures with its font and
		/// wraps to the rect's width.
		/// </summary>
		public float preferredHeight { get { return 20f * text.Split('\n').Length; } }
		public virtual string text { get { return m_Text; } set { if (m_Text == value) return; m_Text = value ?? ""; SetVerticesDirty(); } }
	}

	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }
		public float fadeDuration { get; set; }
		public static ColorBlock defaultColorBlock
		{
			get
			{
				return new ColorBlock
				{
					normalColor = new Color32(255, 255, 255, 255), highlightedColor = new Color32(245, 245, 245, 255),
					pressedColor = new Color32(200, 200, 200, 255),
					disabledColor = new Color32(200, 200, 200, 128), colorMultiplier = 1f, fadeDuration = 0.1f
				};
			}
		}
	}

	/// <summary>Moves between its states as the touch presses and releases it, calling DoStateTransition on each change.</summary>
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

		bool m_Interactable = true;
		[NonSerialized] bool pointerDown;
		[NonSerialized] SelectionState state;
		public Transition transition { get; set; } = Transition.ColorTint;
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
		public Graphic targetGraphic { get; set; }
		public bool interactable { get { return m_Interactable; } set { if (m_Interactable == value) return; m_Interactable = value; Evaluate(false); } }
		public virtual bool IsInteractable() { return m_Interactable; }

		void Evaluate(bool instant)
		{
			// Highlighted is never chosen, as this stub has no pointer-enter handling. Unity's
			// Selectable moves to Highlighted while the pointer is over it.
			state = !IsInteractable() ? SelectionState.Disabled : pointerDown ? SelectionState.Pressed : SelectionState.Normal;
			if (isActiveAndEnabled) DoStateTransition(state, instant);
		}

		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			// Only ColorTint has any effect here. Unity also swaps sprites for SpriteSwap and sets
			// animator triggers for Animation.
			if (transition != Transition.ColorTint || targetGraphic == null) return;
			Color c = state == SelectionState.Disabled ? colors.disabledColor : state == SelectionState.Pressed ? colors.pressedColor : colors.normalColor;
			targetGraphic.CrossFadeColor(c * colors.colorMultiplier, instant ? 0f : colors.fadeDuration, true, true);
		}

		internal override void OnEnableInternal() { Evaluate(true); }
		internal override void OnDisableInternal() { pointerDown = false; state = SelectionState.Normal; }

		public virtual void OnPointerDown(PointerEventData eventData) { if (!IsInteractable()) return; pointerDown = true; Evaluate(false); }
		public virtual void OnPointerUp(PointerEventData eventData) { if (!pointerDown) return; pointerDown = false; Evaluate(false); }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) onClick.Invoke();
		}
	}


	public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
	{
		public Graphic graphic { get { return gameObject.GetComponentInternal(typeof(Graphic)) as Graphic; } }
		public abstract void ModifyMesh(VertexHelper vh);
		internal override void OnEnableInternal() { graphic?.SetVerticesDirty(); }
		internal override void OnDisableInternal() { graphic?.SetVerticesDirty(); }
	}
}


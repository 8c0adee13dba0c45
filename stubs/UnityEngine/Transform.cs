// Stand-in for the Unity engine (Transform, RectTransform): the hierarchy, Find by name or path
// (placeholders grow the child asked for), live index-based child enumeration, SetParent, and
// positions, rotations and scales composed simply through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentTransform is null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform is null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTransform is null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
			return parentTransform is null ? v : parentTransform.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!(parentTransform is null)) p = parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }


		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentTransform)) return;
			bool before = gameObject.activeInHierarchy;
			Vector3 pos = position, scl = lossyScale;
			Quaternion rot = rotation;
			SetParentQuiet(p);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p is null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
			}
			if (before != gameObject.activeInHierarchy) GameObject.HierarchyActivityChanged(gameObject);
		}

		internal void SetParentQuiet(Transform p)
		{
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
		}

		public Transform GetChild(int index)
		{
			// Placeholder objects add children named "Child0", "Child1" and so on until the index
			// exists; GetChild(2) on a childless placeholder makes three. Unity never adds
			// children and throws for any index at or past childCount.
			if (index >= children.Count && index >= 0 && gameObject.placeholder)
				while (children.Count <= index) EngineHost.CreateSceneObject("Child" + children.Count, this);
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		/// <summary>A child by name or path "a/b"; placeholder objects grow the missing ones.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next is null && t.gameObject.placeholder && part.Length > 0)
					next = EngineHost.CreateSceneObject(part, t).transform;
				if (next is null) return null;
				t = next;
			}
			return t;
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; !(t is null); t = t.parentTransform) if (ReferenceEquals(t, p)) return true;
			return false;
		}

		public IEnumerator GetEnumerator() { return new Enumerator(this); }

		/// <summary>Live, index-based like Unity's: re-parenting inside the loop skips, never throws.</summary>
		sealed class Enumerator : IEnumerator
		{
			readonly Transform outer;
			int index = -1;
			public Enumerator(Transform outer) { this.outer = outer; }
			public object Current { get { return outer.GetChild(index); } }
			public bool MoveNext() { return ++index < outer.childCount; }
			public void Reset() { index = -1; }
		}

		/// <summary>Turns this Transform into a RectTransform (when a UI component is added).</summary>
		internal void BecomeRect()
		{
			var rt = new RectTransform { localPos = localPos, localRot = localRot, localScl = localScl, parentTransform = parentTransform, children = children };
			if (!(parentTransform is null)) parentTransform.children[parentTransform.children.IndexOf(this)] = rt;
			foreach (Transform c in children) c.parentTransform = rt;
			gameObject.ReplaceTransform(rt);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Built only from sizeDelta and pivot, with no anchors in this stub. In Unity rect also
		/// depends on the anchors, and matches sizeDelta only when all anchors meet at one point.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	/// <summary>The UI hit test: a rectangle holds the touch's point when the touch is on its
	/// object or on one of its children.</summary>
	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			// screenPoint and cam are ignored here, and the answer comes from the object the touch
			// was injected on. Unity tests the point against the rectangle through the camera.
			GameObject target = EngineHost.TouchTarget;
			return rect != null && target != null && target.transform.IsChildOf(rect);
		}
	}
}

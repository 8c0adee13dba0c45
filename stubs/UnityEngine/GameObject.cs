// Stand-in for the Unity engine (GameObject, Component, Behaviour, MonoBehaviour, coroutines):
// active flags with Awake/OnEnable/OnDisable, AddComponent (private constructors, Awake at once
// when active), GetComponent by type incl. base types and interfaces, SendMessage by name,
// StartCoroutine, Invoke, and the placeholder rules for what scenes and prefabs would hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool placeholder;
		internal int placeholderDepth;
		bool active = true;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(tr);
			EngineHost.Register(this);
			foreach (Type t in components)
				if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (tr.parent is null || tr.parent.gameObject.activeInHierarchy); } }

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		internal void SetActiveQuiet(bool value) { active = value; }
		internal void ReplaceTransform(Transform t)
		{
			components[components.IndexOf(tr)] = t;
			t.go = this;
			tr = t;
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy) HierarchyActivityChanged(this);
		}

		/// <summary>Runs Awake/OnEnable or OnDisable over a subtree whose activeInHierarchy flipped.</summary>
		internal static void HierarchyActivityChanged(GameObject root)
		{
			bool now = root.activeInHierarchy;
			var list = new List<GameObject>();
			list.Add(root);
			for (int i = 0; i < root.tr.childCount; i++) Collect(root.tr.GetChild(i).gameObject, list);
			foreach (GameObject go in list)
				foreach (Component c in go.components.ToArray())
				{
					if (now) Messages.Awaken(c);
					else Messages.Disable(c);
				}
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			if (!go.active) return;
			list.Add(go);
			for (int i = 0; i < go.tr.childCount; i++) Collect(go.tr.GetChild(i).gameObject, list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return AddComponent(componentType, true); }

		internal Component AddComponent(Type type, bool awake)
		{
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
				throw new ArgumentException("Cannot add a component of type " + type.Name);
			if (type == typeof(Transform) || type == typeof(RectTransform))
			{
				if (type == typeof(RectTransform) && !(tr is RectTransform)) tr.BecomeRect();
				return tr;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponentInternal(r.m_Type0) == null) AddComponent(Placeholders.Concrete(r.m_Type0), awake);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			// Serialized fields that are still null get blank placeholder objects here (see
			// Placeholders). In Unity, a new component's object references stay null until the
			// Inspector or code assigns them.
			Placeholders.FillFields(c);
			if (awake && activeInHierarchy) Messages.Awaken(c);
			return c;
		}

		internal Component GetComponentInternal(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && c.IsAlive) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Component c = GetComponentInternal(type);
			// On a placeholder object, a missing component is created on demand, so this returns a
			// new component of the concrete type. Unity's GetComponent never adds a component and
			// returns null instead.
			if (c == null && placeholder && IsAlive) c = Placeholders.Vivify(this, type);
			return c;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectComponents(this, includeInactive, list);
			return list.ToArray();
		}
		static void CollectComponents<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T t && c.IsAlive) list.Add(t);
			for (int i = 0; i < go.tr.childCount; i++) CollectComponents(go.tr.GetChild(i).gameObject, includeInactive, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }
		void SendMessage(string methodName, object value, SendMessageOptions options, bool withArgument)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && c.IsAlive)
					received |= Messages.Call(c, methodName, value, withArgument, true, out object _);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>An active object by name (or path from a root); a missing one is a new placeholder root.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in EngineHost.AllObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			// When nothing matches, Unity's GameObject.Find returns null. This stub instead
			// creates a placeholder root named after the first path part and returns the object at
			// the requested path below it.
			GameObject root = EngineHost.CreateSceneObject(parts[0]);
			return parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;

		internal override bool IsAlive { get { return !destroyed && !(go is null) && !go.destroyed; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool enabledCalled;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (go is null || !go.activeInHierarchy) return;
				if (value) Messages.Awaken(this);
				else Messages.Disable(this);
			}
		}
		public bool isActiveAndEnabled { get { return on && IsAlive && go.activeInHierarchy; } }
		internal virtual void OnEnableInternal() { }
		internal virtual void OnDisableInternal() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;


		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!IsAlive || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			EngineHost.coroutines.Add(co);
			EngineHost.StepCoroutine(co, false, true);
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			if (!Messages.Call(this, methodName, value, true, false, out object result) || !(result is IEnumerator e))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine(e);
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in EngineHost.coroutines) if (ReferenceEquals(co.owner, this)) co.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.invokes.Add(new EngineHost.PendingInvoke { owner = this, method = methodName, due = Time.time + time });
		}
	}

	public sealed class WaitForEndOfFrame { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int readyFrame;
		internal bool done;
	}
	/// <summary>
	/// This class is empty here. Unity's AsyncOperation carries isDone, progress and a completed
	/// event.
	/// </summary>
	public class AsyncOperation { }

	/// <summary>The placeholder rules: blank stand-ins for what scenes, prefabs and art would hold.</summary>
	static class Placeholders
	{
		const int MaxDepth = 6;

		/// <summary>A null serialized reference field of a new game component gets a blank placeholder.</summary>
		internal static void FillFields(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Messages.IsSerialized(f) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(c, Make(c.gameObject, f.Name, ft));
				}
		}

		static Object Make(GameObject owner, string name, Type type)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				int depth = owner.placeholderDepth + 1;
				if (depth > MaxDepth || (type != typeof(GameObject) && type != typeof(Transform) && OnChain(owner, type))) return null;
				Type concrete = type == typeof(GameObject) ? null : Concrete(type);
				if (type != typeof(GameObject) && concrete == null) return null;
				GameObject child = EngineHost.CreateSceneObject(name, owner.transform);
				child.placeholderDepth = depth;
				if (type == typeof(GameObject)) return child;
				return child.AddComponent(concrete);
			}
			return Asset(type, name);
		}

		static bool OnChain(GameObject owner, Type type)
		{
			for (Transform t = owner.transform; t != null; t = t.parent)
				if (t.gameObject.components.Any(c => c.GetType() == type)) return true;
			return false;
		}

		internal static Type Concrete(Type type)
		{
			if (type == typeof(Renderer)) return typeof(MeshRenderer);
			if (type == typeof(Collider)) return typeof(BoxCollider);
			if (type == typeof(UI.Graphic) || type == typeof(UI.MaskableGraphic)) return typeof(UI.Image);
			if (type == typeof(UI.Selectable)) return typeof(UI.Button);
			if (type.IsAbstract || type.IsInterface || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
			return type;
		}

		/// <summary>A blank asset: textures 512 x 512, sprites on such a texture, materials, clips, text.</summary>
		internal static Object Asset(Type type, string name)
		{
			Object o;
			if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(512, 512);
			else if (type == typeof(Sprite)) { var tex = new Texture2D(512, 512); o = Sprite.Create(tex, new Rect(0, 0, 512, 512), new Vector2(0.5f, 0.5f)); }
			else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
			else if (type == typeof(TextAsset)) o = new TextAsset((byte[])Resources.BlankImage.Clone());
			else if (type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			else o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		internal static Component Vivify(GameObject go, Type type)
		{
			Type concrete = Concrete(type);
			return concrete == null ? null : go.AddComponent(concrete);
		}
	}
}

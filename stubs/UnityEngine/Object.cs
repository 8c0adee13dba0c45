// Stand-in for the Unity engine (UnityEngine.Object): Unity's null semantics for destroyed
// objects, Destroy (deferred to the end of the frame), DontDestroyOnLoad (a no-op), Instantiate (clones a
// hierarchy and its components' fields, remapping references inside the clone), the attributes
// and small enums the scripts name, and the by-name message calls the engine makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Gives Unity's Object its null semantics: a destroyed object compares equal to null.
	/// Instantiate first copies a whole GameObject tree with CloneTree. Then CopyFields copies
	/// serialized field values, pointing references inside the tree at their copies. Last, it wakes
	/// each component of the copies that are active. Messages looks up methods by name through
	/// reflection, caches them by type and name, and runs them.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal virtual bool IsAlive { get { return !destroyed; } }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = x is null || !x.IsAlive, yNull = y is null || !y.IsAlive;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static void Destroy(Object obj) { if (!(obj is null)) EngineHost.pendingDestroy.Add(obj); }
		public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
		/// <summary>Scenes load only additively here, which destroys nothing, so there is nothing to keep.</summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineHost.AllObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && c.IsAlive) return c;
			return null;
		}

		public static Object Instantiate(Object original) { return Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

		static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.destroyed = false;
				copy.name = original.name + "(Clone)";
				if (copy is Texture2D tex) tex.CopyPixels();
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = source.transform.position;
			clone.transform.localRotation = source.transform.rotation;
			clone.transform.localScale = source.transform.lossyScale;
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			foreach (var pair in map)
				if (pair.Value is GameObject go && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						Messages.Awaken(c);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.placeholder = source.placeholder;
			go.tag = source.tag;
			go.SetActiveQuiet(source.activeSelf);
			map[source] = go;
			Transform st = source.transform, ct = go.transform;
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			if (st is RectTransform srt) { var crt = (RectTransform)ct; crt.sizeDelta = srt.sizeDelta; crt.pivot = srt.pivot; }
			map[st] = ct;
			foreach (Component c in source.components)
			{
				if (c is Transform || !c.IsAlive) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
				map[c] = copy;
			}
			for (int i = 0; i < st.childCount; i++)
			{
				GameObject child = CloneTree(st.GetChild(i).gameObject, map);
				child.transform.SetParentQuiet(ct);
			}
			return go;
		}

		static readonly Assembly engineAssembly = typeof(Object).Assembly;

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					bool engine = t.Assembly == engineAssembly;
					if (!engine && !Messages.IsSerialized(f)) continue;
					object v = f.GetValue(from);
					if (engine && v is Events.UnityEvent) v = Activator.CreateInstance(v.GetType());
					else v = CopyValue(v, map, 0);
					f.SetValue(to, v);
				}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is string || depth > 8) return v;
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			Type t = v.GetType();
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in list) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t))
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				// Unlike Unity, whose serializer copies only the public or [SerializeField] fields
				// of a nested serializable class, this copies every instance field, private ones
				// included.
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Unity's RequireComponent also has m_Type1 and m_Type2 and constructors taking two or
		/// three types; this stub keeps a single type.
		/// </summary>
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
	/// <summary>
	/// Unity's HeaderAttribute, RangeAttribute and SpaceAttribute keep header, min and max, and
	/// height in public fields; these stubs, like AddComponentMenu above, store nothing of their
	/// arguments.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

	/// <summary>Unity's by-name calls: lifecycle messages, SendMessage, Invoke, StartCoroutine(string).</summary>
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return cache[(type, name)] = list.ToArray();
		}

		internal static MethodInfo Find(Type type, string name, bool withArgument, object arg)
		{
			MethodInfo parameterless = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { parameterless = parameterless ?? m; continue; }
				if (withArgument && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg) || (arg is IConvertible && ps[0].ParameterType.IsPrimitive))) return m;
			}
			return parameterless;
		}

		/// <summary>Calls a method by name with 0 or 1 argument; false when there is none.</summary>
		internal static bool Call(object target, string name, object arg, bool withArgument, bool catchErrors, out object result)
		{
			result = null;
			MethodInfo m = Find(target.GetType(), name, withArgument, arg);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, pt);
				args = new[] { arg };
			}
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				if (!catchErrors) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static void Send(object target, string name)
		{
			Call(target, name, null, false, true, out object _);
		}

		/// <summary>Awake (once) and OnEnable of a component whose object has become active.</summary>
		internal static void Awaken(Component c)
		{
			if (!c.IsAlive) return;
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour) Send(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && !b.enabledCalled && c.gameObject.activeInHierarchy)
			{
				b.enabledCalled = true;
				Guard(b.OnEnableInternal);
				if (c is MonoBehaviour) Send(c, "OnEnable");
			}
		}

		internal static void Disable(Component c)
		{
			if (c is Behaviour b && b.enabledCalled)
			{
				b.enabledCalled = false;
				if (c is MonoBehaviour) Send(c, "OnDisable");
				Guard(b.OnDisableInternal);
			}
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		/// <summary>
		/// Unity keeps the old name in an oldName property; this stub drops it.
		/// </summary>
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}

// Stand-in for the Unity engine's player loop: not Unity's API, but the small API of the stand-in
// that the host (example/) and the tests call: reset, frames, scene objects (placeholders),
// injected touches and clicks, the on-screen text dump, folders, seed and language.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal sealed class InjectedTouch
		{
			public GameObject target;
			public TouchPhase phase;
			public Vector2 position;
			public Component pressed;
			// A drag: the move of each Moved frame, and how many are left.
			public Vector2 step;
			public int moves;
		}
		internal sealed class PendingInvoke
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly HashSet<Graphic> dirtyGraphics = new HashSet<Graphic>();
		static readonly Queue<InjectedTouch> touchQueue = new Queue<InjectedTouch>();
		internal static InjectedTouch touch;
		internal static int frame;

		/// <summary>Folder of the PlayerPrefs file; null keeps prefs in memory only.</summary>
		public static string PrefsFolder { get; set; }
		/// <summary>Where Resources.Load reads text assets; defaults to &lt;app base dir&gt;/Resources.</summary>
		public static string ResourcesFolder { get; set; } = DefaultResources;
		/// <summary>Answer of Application.systemLanguage.</summary>
		public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;
		/// <summary>The on-screen keyboard opened last, which the host types into.</summary>
		public static TouchScreenKeyboard Keyboard { get; set; }
		/// <summary>Set by Application.Quit().</summary>
		public static bool QuitRequested { get; set; }
		/// <summary>Builds a scene's root for SceneManager.LoadScene(name).</summary>
		public static Func<string, GameObject> SceneLoader { get; set; }
		/// <summary>Errors and exceptions logged since the last Reset (exceptions in Unity messages are caught and logged, as Unity does).</summary>
		public static List<string> Errors { get; } = new List<string>();

		static string DefaultResources { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/// <summary>Destroys every object and clears all state: time, touches, coroutines, invokes, scenes, prefs cache, settings.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			dirtyGraphics.Clear();
			touchQueue.Clear();
			touch = null;
			frame = 0;
			PrefsFolder = null;
			PlayerPrefs.Forget();
			ResourcesFolder = DefaultResources;
			Resources.loaded.Clear();
			SceneManagement.SceneManager.Forget();
			SceneLoader = null;
			SystemLanguage = SystemLanguage.English;
			QuitRequested = false;
			Keyboard = null;
			Errors.Clear();
			Seed(0);
		}

		/// <summary>Seeds UnityEngine.Random.</summary>
		public static void Seed(int seed) { Random.InitState(seed); }

		internal static void Register(GameObject go) { objects.Add(go); }
		/// <summary>Every live object, parents before children (a snapshot).</summary>
		internal static List<GameObject> AllObjects()
		{
			var list = new List<GameObject>();
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Walk(go, list);
			return list;
		}
		static void Walk(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.transform.children.ToArray()) Walk(c.gameObject, list);
		}

		/// <summary>A scene-content object: a placeholder, so Find and GetComponent on it (and its made descendants) never answer null.</summary>
		public static GameObject CreateSceneObject(string name) { return CreateSceneObject(name, null); }
		public static GameObject CreateSceneObject(string name, Transform parent)
		{
			var go = new GameObject(name, typeof(RectTransform)) { placeholder = true };
			if (parent != null)
			{
				go.placeholderDepth = parent.gameObject.placeholderDepth;
				go.transform.SetParent(parent, false);
			}
			return go;
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }

		/// <summary>One frame of Time.deltaTime: touch, Start, Update, Invoke, coroutines, LateUpdate, OnPreRender (to the behaviours on an enabled camera's object), UI rebuild, end of frame, destroys.</summary>
		public static void RunFrame()
		{
			frame++;
			AdvanceTouch();
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour b in live)
				if (!b.started && b.isActiveAndEnabled) { b.started = true; Messages.Send(b, "Start"); }
			foreach (MonoBehaviour b in live)
				if (b.started && b.isActiveAndEnabled) Messages.Send(b, "Update");
			foreach (PendingInvoke inv in invokes.ToArray())
				if (Time.time >= inv.due - 1e-4 && invokes.Remove(inv) && inv.owner.IsAlive)
					Messages.Send(inv.owner, inv.method);
			StepCoroutines(false);
			foreach (MonoBehaviour b in live)
				if (b.started && b.isActiveAndEnabled) Messages.Send(b, "LateUpdate");
			foreach (GameObject go in AllObjects())
				if (go.activeInHierarchy && go.components.Any(c => c is Camera cam && cam.enabled && c.IsAlive))
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour m && m.isActiveAndEnabled) Messages.Send(m, "OnPreRender");
			foreach (Graphic g in dirtyGraphics.ToArray())
				if (g.IsAlive) Call(g.Rebuild);
			dirtyGraphics.Clear();
			StepCoroutines(true);
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in AllObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour m && m.enabled) list.Add(m);
			return list;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray()) StepCoroutine(co, endOfFrame, false);
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Resumes a coroutine whose wait is over; first runs it at once (StartCoroutine).</summary>
		internal static void StepCoroutine(Coroutine co, bool endOfFrame, bool first)
		{
			while (!co.done)
			{
				if (!co.owner.IsAlive || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
				if (!first)
				{
					object w = co.wait;
					if ((w is WaitForEndOfFrame) != endOfFrame || frame < co.readyFrame) return;
					if (w is CustomYieldInstruction cy && cy.keepWaiting) return;
					if (w is Coroutine sub && !sub.done) return;
				}
				first = false;
				System.Collections.IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					co.wait = null;
					co.readyFrame = 0;
					continue;
				}
				object y = top.Current;
				if (y is System.Collections.IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); co.wait = null; first = true; continue; }
				co.wait = y;
				co.readyFrame = y is WaitForEndOfFrame && !endOfFrame ? frame : frame + 1;
				return;
			}
		}

		/// <summary>Destroys now: OnDisable and OnDestroy, then the object compares equal to null.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				var all = new List<GameObject>();
				Walk(go, all);
				go.transform.SetParentQuiet(null);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components.ToArray()) Messages.Disable(c);
					foreach (Component c in g.components.ToArray()) if (c.awoken && c is MonoBehaviour) Messages.Send(c, "OnDestroy");
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
				Messages.Disable(c);
				if (c.awoken && c is MonoBehaviour) Messages.Send(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject?.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		/// <summary>Injects one touch on the object: Began in the next frame, Ended in the one after.</summary>
		public static void Touch(GameObject target)
		{
			Drag(target, default(Vector2), 0);
		}

		/// <summary>Injects a touch that begins on the object, moves by delta (screen pixels) over
		/// the next frames (Moved), and ends in the frame after.</summary>
		public static void Drag(GameObject target, Vector2 delta, int frames)
		{
			if (target == null) throw new ArgumentNullException(nameof(target));
			touchQueue.Enqueue(new InjectedTouch { target = target, step = new Vector2(delta.x / Math.Max(frames, 1), delta.y / Math.Max(frames, 1)), moves = frames });
		}

		/// <summary>The object the current touch is on (null when none).</summary>
		public static GameObject TouchTarget { get { return touch == null || touch.target == null ? null : touch.target; } }

		static void AdvanceTouch()
		{
			if (touch != null && touch.moves > 0)
			{
				touch.moves--;
				touch.phase = TouchPhase.Moved;
				touch.position += touch.step;
				return;
			}
			if (touch != null && touch.phase != TouchPhase.Ended)
			{
				touch.phase = TouchPhase.Ended;
				if (touch.pressed != null && touch.pressed.IsAlive)
				{
					var data = new PointerEventData();
					(touch.pressed as IPointerUpHandler)?.OnPointerUp(data);
					if (touch.target != null && touch.target.activeInHierarchy)
					{
						var click = Handler<IPointerClickHandler>(touch.target);
						if (click != null && ReferenceEquals(click.gameObject, touch.pressed.gameObject)) Call(() => ((IPointerClickHandler)click).OnPointerClick(data));
					}
				}
				return;
			}
			touch = null;
			if (touchQueue.Count == 0) return;
			touch = touchQueue.Dequeue();
			GameObject target = touch.target;
			if (target == null) { touch = null; return; }
			touch.phase = TouchPhase.Began;
			// Where the object is, as on a screen-space canvas (whose units are screen pixels); the
			// lobby's touch code reads only how far a touch moves.
			touch.position = target.transform.position;
			if (!target.activeInHierarchy) return;
			Component down = Handler<IPointerDownHandler>(target);
			if (down != null)
			{
				touch.pressed = down;
				var data = new PointerEventData();
				Call(() => ((IPointerDownHandler)down).OnPointerDown(data));
			}
		}

		/// <summary>The nearest enabled handler on the object or its parents, as Unity's event system finds it.</summary>
		static Component Handler<T>(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components)
					if (c is T && c is Behaviour b && b.isActiveAndEnabled) return c;
			return null;
		}

		static void Call(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		/// <summary>Finds an active object by path ("Root/Child/Leaf": a root by the first name, then Transform.Find) and touches it.</summary>
		public static GameObject Tap(string path)
		{
			return Drag(path, default(Vector2), 0);
		}

		/// <summary>Finds an active object by path, as Tap does, and drags it by delta over frames.</summary>
		public static GameObject Drag(string path, Vector2 delta, int frames)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			GameObject root = AllObjects().FirstOrDefault(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]);
			if (root == null) throw new InvalidOperationException("No active root object named '" + parts[0] + "'");
			Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
			if (t == null || !t.gameObject.activeInHierarchy) throw new InvalidOperationException("No active object at '" + path + "'");
			Drag(t.gameObject, delta, frames);
			return t.gameObject;
		}

		/// <summary>The active object at a path ("Root/Child/Leaf") among the objects that exist (nothing is made), or null.</summary>
		public static GameObject Shown(string path)
		{
			string[] parts = path.Split('/');
			GameObject found = AllObjects().FirstOrDefault(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]);
			for (int i = 1; i < parts.Length && found != null; i++)
			{
				Transform parent = found.transform;
				found = null;
				for (int c = 0; c < parent.childCount && found == null; c++)
					if (parent.GetChild(c).name == parts[i] && parent.GetChild(c).gameObject.activeInHierarchy)
						found = parent.GetChild(c).gameObject;
			}
			return found;
		}

		/// <summary>A touch on the active uGUI Button of that name: pressed in the next frame, its
		/// onClick invoked when the touch ends, the frame after.</summary>
		public static void Click(string buttonName)
		{
			foreach (GameObject go in AllObjects())
				if (go.name == buttonName && go.activeInHierarchy && go.GetComponentInternal(typeof(Button)) is Button)
				{
					Touch(go);
					return;
				}
			throw new InvalidOperationException("No active Button named '" + buttonName + "'");
		}

		/// <summary>One line per active TextMesh or UI.Text with text: "path: text" (line breaks shown as \n),
		/// and one per active uGUI Button: "path: (button)".</summary>
		public static string ScreenText()
		{
			var sb = new StringBuilder();
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					string text = c is TextMesh tm ? tm.text : c is Text ui && ui.enabled ? ui.text : c is Button ? "(button)" : null;
					if (string.IsNullOrEmpty(text) || !c.IsAlive) continue;
					sb.Append(PathOf(go.transform)).Append(": ").Append(text.Replace("\r", "").Replace("\n", "\\n")).Append('\n');
				}
			}
			return sb.ToString();
		}

		static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

		/// <summary>The vertices of a Graphic's mesh, rebuilt now (its mesh effects applied).</summary>
		public static List<UIVertex> Vertices(Graphic graphic)
		{
			graphic.Rebuild();
			return new List<UIVertex>(graphic.mesh);
		}
	}
}

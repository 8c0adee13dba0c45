// Stand-in for the Unity engine (input, picking and the runtime's statics): the touch that the
// host injects (Input, Touch), Physics.Raycast answering with the touched object, the touch
// screen keyboard, Screen (1280 x 720), Time (fixed 1/30 s frames), Application, Debug, GUI.
using System;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static int touchCount { get { return EngineHost.touch == null ? 0 : 1; } }
		public static Touch GetTouch(int index)
		{
			EngineHost.InjectedTouch t = EngineHost.touch;
			if (t == null || index != 0) throw new ArgumentException("Index out of bounds.");
			return new Touch { position = t.position, deltaPosition = t.phase == TouchPhase.Moved ? t.step : default(Vector2), phase = t.phase };
		}
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>Hits the touched object while a touch exists, it is active and its Collider (if any) enabled.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			GameObject target = EngineHost.TouchTarget;
			if (target == null || !target.activeInHierarchy) return false;
			var collider = target.GetComponentInternal(typeof(Collider)) as Collider;
			if (collider != null && !collider.enabled) return false;
			hitInfo = new RaycastHit { transform = target.transform };
			return true;
		}
	}

	public enum TouchScreenKeyboardType { Default }
	/// <summary>Holds the text; the host types by setting text and done on the instance.</summary>
	public class TouchScreenKeyboard
	{
		public TouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			this.text = text;
			EngineHost.Keyboard = this;
		}
		public string text { get; set; }
		public bool done { get; set; }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get { return EngineHost.frame * deltaTime; } }
		public static int frameCount { get { return EngineHost.frame; } }
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage { get { return EngineHost.SystemLanguage; } }
		public static void Quit() { EngineHost.QuitRequested = true; }
		public static void OpenURL(string url) { }
	}

	/// <summary>Errors and exceptions land in EngineHost.Errors (the host prints them).</summary>
	public static class Debug
	{
		public static void LogError(object message) { EngineHost.Errors.Add(message?.ToString()); }
		public static void LogException(Exception exception) { EngineHost.Errors.Add(exception.ToString()); }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}
}

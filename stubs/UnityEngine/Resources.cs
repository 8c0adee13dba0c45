// Stand-in for the Unity engine (Resources, TextAsset, PlayerPrefs, WWW): text assets from
// EngineHost.ResourcesFolder and blank placeholders for art, a file-backed PlayerPrefs in
// EngineHost.PrefsFolder, and a WWW that fails as with no network (Unity's 8 x 8 texture).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Resources.Load caches by type and path, and gives a file's bytes, blank image bytes or a
	/// placeholder. PlayerPrefs reloads when EngineHost.PrefsFolder changes. On each Set it
	/// rewrites the whole file, one tab-separated line per key, with the key and value in base64.
	/// </summary>
	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources
	{
		/// <summary>Bytes standing for an encoded image (the PNG signature); nothing decodes them.</summary>
		internal static readonly byte[] BlankImage = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>A file under ResourcesFolder (any extension) as a TextAsset; else a blank TextAsset of image bytes.</summary>
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// Unity returns null for a path with no asset. This stub always returns an object for
		/// TextAsset or Object, and otherwise whatever Placeholders.Asset gives.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			if (loaded.TryGetValue(key, out Object found) && found != null) return found;
			Object result = null;
			string file = FindFile(path);
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				result = new TextAsset(File.ReadAllBytes(file));
			else if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
				result = new TextAsset((byte[])BlankImage.Clone());
			else
				result = Placeholders.Asset(systemTypeInstance, Path.GetFileName(path));
			if (result != null) result.name = Path.GetFileName(path);
			return loaded[key] = result;
		}
		/// <summary>
		/// Unloads nothing here, unlike Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static string FindFile(string path)
		{
			string dir = Path.Combine(EngineHost.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) && !f.EndsWith(".meta")) return f;
			return null;
		}
	}

	/// <summary>Kept in a file in EngineHost.PrefsFolder (memory only when it is null), written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFolder;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null || loadedFolder != EngineHost.PrefsFolder)
				{
					values = new Dictionary<string, object>();
					loadedFolder = EngineHost.PrefsFolder;
					string file = FilePath;
					if (file != null && File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							string[] p = line.Split('\t');
							if (p.Length != 3) continue;
							string k = Decode(p[1]), v = Decode(p[2]);
							values[k] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
						}
				}
				return values;
			}
		}
		static string FilePath { get { return loadedFolder == null ? null : Path.Combine(loadedFolder, "PlayerPrefs.txt"); } }
		static string Encode(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
		static string Decode(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

		internal static void Forget() { values = null; loadedFolder = null; }

		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save()
		{
			Dictionary<string, object> all = Values;
			string file = FilePath;
			if (file == null) return;
			Directory.CreateDirectory(loadedFolder);
			var sb = new StringBuilder();
			foreach (var pair in all)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string text = pair.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : pair.Value.ToString();
				sb.Append(type).Append('\t').Append(Encode(pair.Key)).Append('\t').Append(Encode(text)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString());
		}
	}

	/// <summary>There is no network: a request is done on the next frame, with error "no network" and Unity's 8 x 8 failure texture.</summary>
	public class WWW : CustomYieldInstruction
	{
		readonly int startFrame;
		Texture2D failure;
		public WWW(string url) { startFrame = Time.frameCount; }
		public bool isDone { get { return Time.frameCount > startFrame; } }
		public override bool keepWaiting { get { return !isDone; } }
		public Texture2D texture { get { return failure ?? (failure = new Texture2D(8, 8)); } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}
}

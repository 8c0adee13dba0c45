// Stand-in for the Unity engine (UnityEngine.SceneManagement): LoadScene builds a scene through
// EngineHost.SceneLoader; UnloadSceneAsync destroys what that built.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public static class SceneManager
	{
		internal static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

		/// <summary>The scene is the root that SceneLoader builds, added to what is loaded (the game loads only additively).</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (EngineHost.SceneLoader == null) throw new System.InvalidOperationException("EngineHost.SceneLoader is not set; cannot load scene " + sceneName);
			built[sceneName] = EngineHost.SceneLoader(sceneName);
		}
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			if (built.TryGetValue(sceneName, out GameObject root) && root != null) Object.Destroy(root);
			built.Remove(sceneName);
			return new AsyncOperation();
		}
		internal static void Forget() { built.Clear(); }
	}
}

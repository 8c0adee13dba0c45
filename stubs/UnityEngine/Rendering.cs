// Stand-in for the Unity engine (rendering, audio and animation components and assets):
// renderers with a per-renderer material copy, blank textures whose pixels are allocated lazily,
// sprites, text meshes, a simple orthographic camera, colliders, audio that plays silently, and
// the legacy Animation whose Play keeps isPlaying true for 0.3 s.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// These types only hold state: nothing draws or plays sound. A renderer's own material is
	/// copied from its sharedMaterial. Animation turns its 0.3 s into a frame count, using the
	/// deltaTime at the moment Play is called.
	/// </summary>
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Shader : Object
	{
		/// <summary>
		/// Unity returns null for a shader name it cannot find; this stub always makes a new Shader
		/// with that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get; set; } = Color.white;
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source)
		{
			shader = source.shader; renderQueue = source.renderQueue; color = source.color; name = source.name;
			textures = new Dictionary<string, Texture>(source.textures);
		}
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
	}

	public class Texture : Object
	{
		internal int w, h;
		public virtual int width { get { return w; } }
		public virtual int height { get { return h; } }
	}

	/// <summary>A blank texture; its pixel array is made on the first write.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; }

		Color[] Pixels { get { return pixels ?? (pixels = new Color[w * h]); } }
		internal void CopyPixels() { if (pixels != null) pixels = (Color[])pixels.Clone(); }

		public Color GetPixel(int x, int y)
		{
			if (pixels == null || w == 0 || h == 0) return Color.clear;
			return pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
		}
		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, Pixels, Math.Min(colors.Length, w * h)); }
		public bool Resize(int width, int height) { w = width; h = height; pixels = null; return true; }
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		/// <summary>Images are not decoded: any bytes give a blank 129 x 129 texture.</summary>
		public bool LoadImage(byte[] data) { Resize(129, 129); return data != null && data.Length > 0; }
		/// <summary>
		/// Unity copies screen pixels into the texture; this does nothing, so the texture keeps its
		/// pixels.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		/// <summary>
		/// The rect, pivot and pixelsPerUnit arguments are ignored; Unity's Sprite keeps them.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, name = texture?.name ?? "" };
		}
	}

	public class Renderer : Component
	{
		Material shared;
		[NonSerialized] bool ownsMaterial;
		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && IsAlive && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		public Material sharedMaterial { get { return shared ?? (shared = new Material(Shader.Find("Standard"))); } set { shared = value; ownsMaterial = false; } }
		/// <summary>Reading it makes this renderer's own copy of the shared material (once).</summary>
		public Material material
		{
			get
			{
				if (!ownsMaterial) { shared = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; ownsMaterial = true; }
				return shared;
			}
			set { shared = value; ownsMaterial = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
		public float lineSpacing { get; set; } = 1f;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider { }

	/// <summary>An orthographic camera: the screen's 720 pixels span 10 world units.</summary>
	public class Camera : Behaviour
	{
		const float UnitsPerPixel = 10f / 720f;

		/// <summary>The first enabled camera tagged MainCamera; a placeholder one when the scene has none.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.AllObjects())
					if (go.activeInHierarchy && go.tag == "MainCamera")
						foreach (Component c in go.components) if (c is Camera cam && cam.enabled && cam.IsAlive) return cam;
				GameObject made = EngineHost.CreateSceneObject("Main Camera");
				made.tag = "MainCamera";
				return made.AddComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward); }
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
	}
	public class AudioListener : Behaviour { }

	/// <summary>The legacy Animation: Play makes isPlaying true for 0.3 s of frame time.</summary>
	public class Animation : Behaviour
	{
		const float PlayTime = 0.3f;
		string playingClip;
		int endFrame;
		public bool isPlaying { get { return playingClip != null && Time.frameCount < endFrame; } }
		public bool IsPlaying(string name) { return isPlaying && playingClip == name; }
		public bool Play() { return Play("Default"); }
		public bool Play(string animation)
		{
			if (!IsAlive || !gameObject.activeInHierarchy) return false;
			playingClip = animation;
			endFrame = Time.frameCount + Mathf.RoundToInt(PlayTime / Time.deltaTime);
			return true;
		}
		public void Stop() { playingClip = null; }
		/// <summary>
		/// Fixed at 2, unlike Unity, which counts the clips the Animation holds.
		/// </summary>
		public int GetClipCount() { return 2; }
	}
}

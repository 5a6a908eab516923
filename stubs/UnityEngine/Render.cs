// Stand-in of the Unity engine: render-side, sound, collider and download types. They keep their
// state and draw, play and fetch nothing beyond what the game reads back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public enum RenderTextureFormat { RGB565 }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture { }

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Shader shader;
		public int renderQueue = 2000;

		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source)
		{
			shader = source.shader; renderQueue = source.renderQueue; name = source.name;
			properties = new Dictionary<string, object>(source.properties);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		T Get<T>(string name) => properties.TryGetValue(name, out var v) ? (T)v : default;
		public Color color { get => properties.ContainsKey("_Color") ? Get<Color>("_Color") : new Color(1, 1, 1, 1); set => properties["_Color"] = value; }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public void SetTexture(string name, Texture value) => properties[name] = value;
		public Texture GetTexture(string name) => Get<Texture>(name);
		public void SetFloat(string name, float value) => properties[name] = value;
		public void SetColor(string name, Color value) => properties[name] = value;
		public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
		public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
	}

	public class Renderer : Component
	{
		Material shared;
		bool ownsMaterial;
		public bool enabled = true;
		public Material sharedMaterial { get => shared; set { shared = value; ownsMaterial = false; } }
		// The renderer's own copy of the shared material, made on first use.
		public Material material
		{
			get
			{
				if (!ownsMaterial) { shared = shared == null ? new Material((Shader)null) : new Material(shared); ownsMaterial = true; }
				return shared;
			}
			set { shared = value; ownsMaterial = true; }
		}
		internal override Component CloneFor(GameObject go)
		{
			var r = (Renderer)base.CloneFor(go);
			r.ownsMaterial = false;
			return r;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Font : Object
	{
		public Material material;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public TextAnchor anchor;
		public float characterSize = 1;
		public bool richText = true;
		public float offsetZ;
	}

	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		public Vector3[] vertices { get => (Vector3[])vertexArray.Clone(); set => vertexArray = (Vector3[])value.Clone(); }
		public Color[] colors;
	}

	public class MeshFilter : Component
	{
		bool ownsMesh;
		public Mesh sharedMesh;
		public Mesh mesh
		{
			get
			{
				if (!ownsMesh) { sharedMesh = new Mesh { name = sharedMesh?.name, vertices = sharedMesh?.vertices ?? new Vector3[0], colors = sharedMesh?.colors }; ownsMesh = true; }
				return sharedMesh;
			}
		}
		internal override Component CloneFor(GameObject go)
		{
			var m = (MeshFilter)base.CloneFor(go);
			m.ownsMesh = false;
			return m;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera current { get; private set; }
		public float fieldOfView = 60;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;

		// Nothing is drawn: the objects get OnWillRenderObject with this camera as the current one.
		public void Render()
		{
			current = this;
			foreach (var o in Engine.objects.ToArray())
				if (o.activeInHierarchy && o.GetComponent(typeof(Renderer)) != null)
					Engine.CallAll(o, "OnWillRenderObject");
			current = null;
		}

		// A screen point (pixels, z the distance from the camera) in world space, through the camera's viewport.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float px = rect.x * Screen.width, py = rect.y * Screen.height, pw = rect.width * Screen.width, ph = rect.height * Screen.height;
			float halfHeight = p.z * (float)Math.Tan(fieldOfView * Math.PI / 360), halfWidth = halfHeight * pw / ph;
			var local = new Vector3(((p.x - px) / pw * 2 - 1) * halfWidth, ((p.y - py) / ph * 2 - 1) * halfHeight, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Animation : Behaviour
	{
		string playing;
		/// <summary>
		/// A clip has no length here. IsPlaying stays true until Stop or another Play, and Play
		/// returns true for any name. In Unity, a clip stops when it ends, and Play returns false
		/// for a clip the component lacks.
		/// </summary>
		public bool Play(string animation) { playing = animation; return true; }
		public void CrossFade(string animation, float fadeLength) => playing = animation;
		public void Stop() => playing = null;
		public bool IsPlaying(string animation) => playing == animation;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		bool paused;
		public AudioClip clip;
		public float volume = 1;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// No clip is needed and nothing ends on its own. isPlaying stays true until Stop or Pause,
		/// unlike Unity, where a clip that is not looping stops when it finishes.
		/// </summary>
		public void Play() { isPlaying = true; paused = false; }
		public void Stop() { isPlaying = false; paused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
	}

	public class Collider : Component
	{
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
	}

	// Downloads at once: file:// from disk, http(s) over the network; error on failure.
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public readonly string url;
		public byte[] bytes;
		public string error;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile) bytes = File.ReadAllBytes(uri.LocalPath);
				else if (uri.Scheme == "http" || uri.Scheme == "https") bytes = http.GetByteArrayAsync(uri).GetAwaiter().GetResult();
				else error = "unsupported URL " + url;
			}
			catch (Exception e) { error = e.Message; }
		}

		public void Dispose() => bytes = null;

		// An image's size from its PNG header, else Unity's 8 x 8 placeholder.
		public Texture2D texture
		{
			get
			{
				bool png = bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
				return new Texture2D
				{
					name = url,
					width = png ? bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19] : 8,
					height = png ? bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23] : 8,
				};
			}
		}
	}
}

// Stand-in for the Unity engine's rendering side, headless: renderers and materials keep their properties,
// textures hold real pixels (PNG and JPEG through ImageSharp), cameras project for real; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			// Any name makes and caches a shader, unlike Unity, which returns null for a shader it
			// cannot find.
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader; renderQueue = source.renderQueue;
			props = new Dictionary<string, object>(source.props);
			name = source.name;
		}
		internal override Object CloneAsset() { return new Material(this); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		/// <summary>
		/// Always true, unlike Unity, which answers from the properties the shader declares.
		/// </summary>
		public bool HasProperty(string p) { return true; }
		object Get(string p) { object v; return props.TryGetValue(p, out v) ? v : null; }
		public void SetColor(string p, Color c) { props[p] = c; }
		public Color GetColor(string p) { object v = Get(p); return v is Color ? (Color)v : Color.white; }
		public void SetFloat(string p, float f) { props[p] = f; }
		public float GetFloat(string p) { object v = Get(p); return v is float ? (float)v : 0f; }
		public void SetTexture(string p, Texture t) { props[p] = t; }
		public Texture GetTexture(string p) { return Get(p) as Texture; }
		public void SetVector(string p, Vector4 v) { props[p] = v; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;
		public bool enabled = true;
		public bool castShadows, receiveShadows;
		public int sortingOrder;
		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
		}
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); instanced = false; } }
		// Reading material or materials gives this renderer its own copies, as Unity does.
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					shared = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
					instanced = true;
				}
				return (Material[])shared.Clone();
			}
			set { shared = (Material[])value.Clone(); instanced = true; }
		}
		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
		}
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		// World bounds of a unit cube, or of the text for a TextMesh, under the object's transform.
		public virtual Bounds bounds
		{
			get
			{
				Vector3 size = Vector3.one;
				TextMesh text = GetComponent<TextMesh>();
				if (text != null) size = text.LocalSize();
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform rootBone;
		public Transform[] bones = new Transform[0];
		public Mesh sharedMesh = new Mesh();
		public bool updateWhenOffscreen;
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
	}

	public class Texture2D : Texture
	{
		internal Color32[] pixels;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
			pixels = Enumerable.Repeat(new Color32(255, 255, 255, 255), width * height).ToArray();
		}
		internal override Object CloneAsset() { Texture2D t = (Texture2D)MemberwiseClone(); t.pixels = (Color32[])pixels.Clone(); t.id = Headless.NextId(); return t; }

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}
		/// <summary>
		/// Takes the nearest pixel with no blending, unlike Unity, which interpolates between the
		/// four pixels around (u, v).
		/// </summary>
		public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * width), (int)(v * height)); }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() { return pixels.Select(p => (Color)p).ToArray(); }
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			Color[] r = new Color[w * h];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] c) { pixels = c.Select(p => (Color32)p).ToArray(); }
		public void SetPixels(int x, int y, int w, int h, Color[] c) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, c[j * w + i]); }
		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] c) { pixels = (Color32[])c.Clone(); }
		/// <summary>
		/// Apply does nothing here because pixels are read straight from the array; Unity uploads
		/// them to the GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; return true; }
		public bool Resize(int w, int h, TextureFormat f, bool mipmap) { format = f; return Resize(w, h); }

		// Copies from the active render texture (or a blank screen) into this texture at (dx, dy).
		public void ReadPixels(Rect r, int dx, int dy)
		{
			RenderTexture src = RenderTexture.active;
			for (int j = 0; j < (int)r.height; j++)
				for (int i = 0; i < (int)r.width; i++)
				{
					int sx = (int)r.x + i, sy = (int)r.y + j;
					Color32 c = src != null && sx < src.width && sy < src.height ? src.pixels[sy * src.width + sx] : new Color32(0, 0, 0, 255);
					SetPixel(dx + i, dy + j, c);
				}
		}
		public void ReadPixels(Rect r, int dx, int dy, bool mipmaps) { ReadPixels(r, dx, dy); }

		public bool LoadImage(byte[] data)
		{
			try
			{
				using (var img = Image.Load<Rgba32>(data))
				{
					width = img.Width; height = img.Height;
					pixels = new Color32[width * height];
					for (int y = 0; y < height; y++)
						for (int x = 0; x < width; x++)
						{
							Rgba32 p = img[x, height - 1 - y];
							pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
						}
				}
				return true;
			}
			catch (Exception) { return false; }
		}

		internal Image<Rgba32> ToImage()
		{
			var img = new Image<Rgba32>(width, height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					img[x, height - 1 - y] = new Rgba32(c.r, c.g, c.b, c.a);
				}
			return img;
		}
		public byte[] EncodeToPNG()
		{
			using (var img = ToImage()) using (var ms = new MemoryStream()) { img.SaveAsPng(ms); return ms.ToArray(); }
		}
		public byte[] EncodeToJPG(int quality = 75)
		{
			using (var img = ToImage()) using (var ms = new MemoryStream())
			{
				img.SaveAsJpeg(ms, new SixLabors.ImageSharp.Formats.Jpeg.JpegEncoder { Quality = quality });
				return ms.ToArray();
			}
		}
	}

	public enum RenderTextureFormat { ARGB32, Default }

	public class RenderTexture : Texture
	{
		internal Color32[] pixels;
		public static RenderTexture active { get; set; }
		public int depth;
		public RenderTextureFormat format;
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width; this.height = height; this.depth = depth; this.format = format;
			pixels = new Color32[width * height];
		}
		public bool Create() { return true; }
		public bool IsCreated() { return true; }
		public void Release() { }
		internal void Fill(Color32 c) { for (int i = 0; i < pixels.Length; i++) pixels[i] = c; }
	}

	public struct WebCamDevice
	{
		public string name { get; internal set; }
		public bool isFrontFacing { get; internal set; }
	}

	// One blank back camera.
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Back Camera", isFrontFacing = false } }; } }
		public bool isPlaying { get; private set; }
		public string deviceName;
		public float requestedFPS;
		public bool videoVerticallyMirrored { get { return false; } }
		public bool didUpdateThisFrame { get { return isPlaying; } }
		public WebCamTexture() : this("Back Camera", 640, 360, 30) { }
		public WebCamTexture(string device, int w, int h, int fps) { deviceName = device; width = w; height = h; requestedFPS = fps; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		/// <summary>
		/// Frames are all zero pixels, unlike Unity, which returns the camera image.
		/// </summary>
		public Color32[] GetPixels32() { return new Color32[width * height]; }
		public Color[] GetPixels() { return new Color[width * height]; }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				Camera c = go != null ? go.GetComponent<Camera>() : null;
				// With no camera tagged MainCamera, this falls back to any enabled camera, unlike
				// Unity, which then returns null.
				return c ?? allCameras.FirstOrDefault();
			}
		}
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
		/// <summary>
		/// Setting aspect is ignored and it always follows the pixel size, unlike Unity, where a
		/// set aspect stays until ResetAspect.
		/// </summary>
		public float aspect { get { return (float)pixelWidth / pixelHeight; } set { } }
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height); } }
		public Rect pixelRect { get { return new Rect(0, 0, pixelWidth, pixelHeight); } }

		// Nothing is drawn: the target (if any) is cleared to the background colour.
		public void Render() { if (targetTexture != null) targetTexture.Fill(backgroundColor); }

		float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = transform.InverseTransformPoint(p);
			Vector3 s = transform.lossyScale;
			v = new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
			float hh = HalfHeightAt(v.z);
			if (Mathf.Abs(hh) < 1e-6f) hh = 1e-6f;
			float hw = hh * aspect;
			return new Vector3((v.x / hw * 0.5f + 0.5f) * pixelWidth, (v.y / hh * 0.5f + 0.5f) * pixelHeight, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float hh = HalfHeightAt(p.z), hw = hh * aspect;
			Vector3 local = new Vector3((p.x / pixelWidth - 0.5f) * 2f * hw, (p.y / pixelHeight - 0.5f) * 2f * hh, p.z);
			return transform.position + transform.rotation * local;
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1f));
			return new Ray(orthographic ? near : transform.position, far - near);
		}
	}

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public LightType type = LightType.Directional;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Font : Object
	{
		public Material material = new Material(Shader.Find("GUI/Text Shader"));
	}

	// Text keeps its properties; its size, for bounds, is a fixed advance per character and line.
	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public float offsetZ;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public FontStyle fontStyle;
		public Color color = Color.white;
		public bool richText = true;
		public float tabSize = 4f;

		internal Vector3 LocalSize()
		{
			string[] lines = (text ?? "").Split('\n');
			float size = (fontSize == 0 ? 13f : fontSize) * characterSize * 0.1f;
			return new Vector3(lines.Max(l => l.Length) * size * 0.6f, lines.Length * size * lineSpacing, 0.01f);
		}
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public Vector2 CalcSize(GUIContent c)
		{
			// Width is a fixed 0.6 of the font size per character, unlike Unity, which measures
			// the glyphs of the style's font.
			float size = fontSize == 0 ? 13f : fontSize;
			return new Vector2((c.text ?? "").Length * size * 0.6f, size);
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}

	// Particles are not simulated: a system plays for its duration (or until stopped, when looping).
	public class ParticleSystem : Component, ITicking
	{
		public float startSize = 1f, startSpeed = 1f, startLifetime = 1f, startRotation, emissionRate = 10f;
		public float duration = 1f, playbackSpeed = 1f;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true, enableEmission = true;
		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying; } }
		public float time { get; set; }
		/// <summary>
		/// A fixed 1 while playing, unlike Unity, which counts the live particles.
		/// </summary>
		public int particleCount { get { return isPlaying ? 1 : 0; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			isPlaying = true; time = 0;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false);
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			isPlaying = false;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false);
		}
		/// <summary>
		/// Pausing makes isStopped true here, unlike Unity, where a paused system is neither
		/// playing nor stopped.
		/// </summary>
		public void Pause() { isPlaying = false; }
		/// <summary>
		/// Clear does nothing, unlike Unity, which removes the live particles.
		/// </summary>
		public void Clear() { }
		public bool IsAlive() { return isPlaying; }
		void ITicking.Tick(float dt)
		{
			if (!isPlaying) return;
			time += dt * playbackSpeed;
			if (!loop && time >= duration + startLifetime) isPlaying = false;
		}
	}
}

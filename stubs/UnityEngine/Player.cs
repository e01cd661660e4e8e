// Stand-in for the Unity player's services, headless: Time, Input (touches typed into the start program),
// Application, Screen, SystemInfo, PlayerPrefs (a file under GAME_DATA), Resources (blank assets), Debug,
// Handheld, TouchScreenKeyboard and the gyroscope.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return Headless.FrameTime; } }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time; } }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = Mathf.Max(0f, value); } }
		internal static void Advance()
		{
			frameCount++;
			deltaTime = Headless.FrameTime * scale;
			time += deltaTime;
			realtimeSinceStartup += Headless.FrameTime;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Fixed at false, unlike Unity, where it is true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object m) { Console.WriteLine(m); }
		public static void Log(object m, Object context) { Log(m); }
		public static void LogWarning(object m) { Console.WriteLine("Warning: " + m); }
		public static void LogWarning(object m, Object context) { LogWarning(m); }
		public static void LogError(object m) { Console.WriteLine("Error: " + m); }
		public static void LogError(object m, Object context) { LogError(m); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
		public static void Break() { }
	}

	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum SystemLanguage { English, French, German, Spanish, Italian, Japanese, Unknown }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class Application
	{
		// This is the player, not the editor.
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Always Android here, whatever the host, unlike Unity, which reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string loadedLevelName { get { return Headless.loadedLevelName; } }
		public static int loadedLevel { get { return Headless.loadedLevel; } }
		public static string persistentDataPath
		{
			get
			{
				string path = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") ?? "data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		/// <summary>
		/// dataPath and temporaryCachePath share the persistent folder here, unlike Unity, where
		/// each is its own location.
		/// </summary>
		public static string dataPath { get { return persistentDataPath; } }
		public static string temporaryCachePath { get { return persistentDataPath; } }
		public static void LoadLevel(string name) { Headless.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Headless.LoadLevelAsync(name); }
		/// <summary>
		/// Only prints the URL, unlike Unity, which hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		/// <summary>
		/// Only prints and the program keeps running, unlike a Unity player, which closes.
		/// </summary>
		public static void Quit() { Console.WriteLine("Application.Quit"); }
		// Writes the screen, a blank frame of the screen's size, as a PNG under persistentDataPath.
		public static void CaptureScreenshot(string file)
		{
			string path = Path.IsPathRooted(file) ? file : Path.Combine(persistentDataPath, file);
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 768 by 1024 screen, unlike Unity, which reports the real display size.
		/// </summary>
		public static int width { get { return 768; } }
		public static int height { get { return 1024; } }
		public static float dpi { get { return 132f; } }
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static int sleepTimeout { get; set; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Headless"; } }
		public static bool supportsGyroscope { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
	}

	public static class LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string name)
		{
			int i = names.IndexOf(name);
			// An unknown name is added as a new layer and its index returned, unlike Unity, which
			// returns -1 for a name with no layer.
			if (i < 0) { names.Add(name); i = names.Count - 1; }
			return i;
		}
	}

	// Kept in a file under persistentDataPath, written on every change; a key has one type, and reading it
	// as another type gives the default, as on a device.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string file;

		static Dictionary<string, object> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (values != null && path == file) return values;
				file = path;
				values = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
						else values[key] = v;
					}
				return values;
			}
		}

		static T Get<T>(string key, T fallback)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : fallback;
		}
		/// <summary>
		/// Each set writes the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save or quit.
		/// </summary>
		static void Set(string key, object v) { Values[key] = v; Save(); }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int fallback) { return Get(key, fallback); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float fallback) { return Get(key, fallback); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string fallback) { return Get(key, fallback); }
		public static void SetInt(string key, int v) { Set(key, v); }
		public static void SetFloat(string key, float v) { Set(key, v); }
		public static void SetString(string key, string v) { Set(key, v ?? ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save()
		{
			var lines = Values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
				+ Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
			File.WriteAllLines(file, lines);
		}
	}

	public class TextAsset : Object
	{
		public string text = "";
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}

	// Every path gives a blank asset, the same one for the same path and type. An untyped Load takes the
	// asset type its folder holds (Kinds, filled by the start program), else a texture.
	public static class Resources
	{
		public static readonly Dictionary<string, Type> Kinds = new Dictionary<string, Type>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			var kind = Kinds.Where(k => path.StartsWith(k.Key)).OrderByDescending(k => k.Key.Length).FirstOrDefault();
			return Load(path, kind.Value ?? typeof(Texture2D));
		}
		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object o;
			// A missing asset is never reported: a blank is made, unlike Unity, which returns null
			// for a path with nothing behind it.
			if (!loaded.TryGetValue(key, out o) || !Object.Alive(o))
				loaded[key] = o = Blank(type, path.Substring(path.LastIndexOf('/') + 1));
			return o;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static void UnloadAsset(Object asset)
		{
			foreach (var kv in loaded.Where(kv => ReferenceEquals(kv.Value, asset)).ToList()) loaded.Remove(kv.Key);
		}
		/// <summary>
		/// Nothing is freed and the operation is done at once, unlike Unity, which unloads assets
		/// that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		internal static Object Blank(Type type, string name)
		{
			Object o;
			if (type == typeof(Texture) || type == typeof(Texture2D) || type == typeof(Object)) o = new Texture2D(4, 4);
			else if (type == typeof(RenderTexture)) o = new RenderTexture(256, 256, 0);
			else if (type == typeof(AudioClip)) o = AudioClip.Create(name, 44100, 1, 44100, false, false);
			else if (type == typeof(Material)) o = new Material(Shader.Find("Diffuse"));
			else if (type == typeof(Shader)) o = Shader.Find(name);
			else if (type == typeof(GameObject)) { GameObject go = Headless.Blank(name); go.SetActive(false); go.keep = true; o = go; }
			else o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, Q = 113, R = 114, Mouse0 = 323 }

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get { return Quaternion.identity; } }
		public Vector3 rotationRate { get { return Vector3.zero; } }
		public Vector3 gravity { get { return new Vector3(0, -1, 0); } }
		public float updateInterval { get; set; }
	}

	// One frame of the start program's input: the fingers down, the keys pressed and the typed string.
	public class FrameInput
	{
		public List<Touch> touches = new List<Touch>();
		public List<KeyCode> keys = new List<KeyCode>();
		public string text = "";
	}

	public static class Input
	{
		static readonly Queue<FrameInput> script = new Queue<FrameInput>();
		static FrameInput now = new FrameInput(), before = new FrameInput();
		static readonly Gyroscope gyroscope = new Gyroscope();
		public static bool multiTouchEnabled { get; set; }
		public static bool simulateMouseWithTouches { get; set; }
		public static Vector3 acceleration { get { return new Vector3(0, -1, 0); } }
		public static Gyroscope gyro { get { return gyroscope; } }
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Portrait; } }

		// The start program queues one FrameInput a frame; frames with nothing queued have no input.
		public static void Enqueue(FrameInput f) { script.Enqueue(f); }
		public static int Queued { get { return script.Count; } }

		internal static void BeginFrame()
		{
			before = now;
			now = script.Count > 0 ? script.Dequeue() : new FrameInput();
			if (now.touches.Count > 0) Headless.MouseMessages(now.touches[0]);
		}

		public static int touchCount { get { return now.touches.Count; } }
		public static Touch[] touches { get { return now.touches.ToArray(); } }
		public static string inputString { get { return now.text; } }
		public static Vector3 mousePosition
		{
			get { FrameInput f = now.touches.Count > 0 ? now : before; return f.touches.Count > 0 ? (Vector3)f.touches[0].position : Vector3.zero; }
		}
		static bool Down(FrameInput f) { return f.touches.Count > 0 && f.touches[0].phase != TouchPhase.Ended && f.touches[0].phase != TouchPhase.Canceled; }
		public static bool GetMouseButton(int b) { return b == 0 && Down(now); }
		public static bool GetKey(KeyCode k) { return now.keys.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return now.keys.Contains(k) && !before.keys.Contains(k); }
		public static float GetAxis(string axis)
		{
			if (now.touches.Count == 0 || before.touches.Count == 0) return 0f;
			Vector2 d = now.touches[0].position - before.touches[0].position;
			return axis == "Mouse X" ? d.x * 0.1f : axis == "Mouse Y" ? d.y * 0.1f : 0f;
		}
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	// The on-screen keyboard: the start program types into the open one and closes it with enter.
	public class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
		public static bool visible { get { return Current != null && Current.active; } }
		public static TouchScreenKeyboard Current { get; private set; }
		public string text;
		public bool active;
		public bool done;
		public bool wasCanceled;
		public TouchScreenKeyboardType type;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default, bool autocorrection = true,
			bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			Console.WriteLine("Keyboard opens with \"" + text + "\"");
			return Current = new TouchScreenKeyboard { text = text ?? "", active = true, type = type };
		}
	}
}

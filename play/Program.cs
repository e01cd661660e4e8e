// The start: registers the scenes, loads "StartMenu" and runs frames, taking the player's touches as typed
// lines (see README.md for the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// With exactly four arguments, the first being "--order-server", Main runs only an OrderServer
	/// built from the other three until enter is pressed. Otherwise it plays commands from standard
	/// input until input ends or "quit" returns false, then sends the pause and quit broadcasts.
	/// </summary>
	public static int Main(string[] args)
	{
		// Both the thread's current culture and the default culture are set, so printed values
		// such as Vector2 positions and the "0" hunger format come out the same everywhere;
		// command numbers are parsed invariantly through Number.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
		if (args.Length == 4 && args[0] == "--order-server")
		{
			// The using block disposes the server once ReadLine returns, and Main then exits
			// without loading any scene.
			using (new OrderServer(int.Parse(args[1]), args[2], args[3]))
			{
				Console.WriteLine("Order server on 127.0.0.1:" + args[1] + "; press enter to stop");
				Console.ReadLine();
			}
			return 0;
		}
		Start();
		string line;
		// Each line is trimmed before Command sees it; an empty line does nothing and reading goes
		// on.
		while ((line = Console.ReadLine()) != null)
			if (!Command(line.Trim())) break;
		// The player leaves the app: a phone pauses it, then ends it.
		Headless.Broadcast("OnApplicationPause", true);
		Headless.Broadcast("OnApplicationQuit");
		return 0;
	}

	/// <summary>
	/// Scenes are registered before the first load, then one second of frames runs so the start
	/// menu's scripts get going.
	/// </summary>
	public static void Start()
	{
		Scenes.Register();
		Headless.LoadSceneNow("StartMenu");
		Headless.Run(1f);
	}

	// Where the player sees the object: it is active, not scaled or faded to nothing, and inside the screen of
	// an enabled camera (the frontmost of those that show it, given back); null when it is not showing.
	static Vector3? Showing(GameObject go, Camera[] cameras, out Camera seen)
	{
		seen = null;
		// The !go test uses Unity's bool conversion, so destroyed objects also count as not
		// showing; a zero x or y lossy scale hides it, while z is not checked.
		if (!go || !go.activeInHierarchy || go.transform.lossyScale.x == 0 || go.transform.lossyScale.y == 0) return null;
		Renderer r = go.GetComponent<Renderer>();
		TextMesh text = go.GetComponent<TextMesh>();
		// By operator precedence this reads: an enabled-check failure or a fully transparent
		// non-text material on a renderer, or a fully transparent TextMesh colour, hides it.
		if (r != null && (!r.enabled || (text == null && r.sharedMaterial != null && r.sharedMaterial.color.a <= 0)) || text != null && text.color.a <= 0) return null;
		Collider c = go.GetComponent<Collider>();
		Vector3 at = c != null && c.enabled ? c.bounds.center : go.transform.position;
		// Cameras are tried from highest depth down, so a depth-1 UI camera is asked before a
		// depth-0 one; disabled, inactive and placeholder cameras are skipped.
		foreach (Camera cam in cameras.Where(k => k.enabled && k.gameObject.activeInHierarchy && !Headless.IsPlaceholder(k.gameObject)).OrderByDescending(k => k.depth))
		{
			Vector3 p = cam.WorldToScreenPoint(at);
			if (OnScreen(cam, p)) { seen = cam; return p; }
		}
		return null;
	}

	static bool OnScreen(Camera cam, Vector3 p)
	{
		// Depth must lie strictly between the clip planes, and x and y within 0 to the screen
		// size, both ends included.
		return p.z > cam.nearClipPlane && p.z < cam.farClipPlane && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	// The showing object of that name and where the finger goes on it: its middle, or where the object shows past
	// whatever stands in front of its middle. Placeholders have no shape to touch.
	static GameObject Touchable(string name, out Vector2 at)
	{
		Camera[] cameras = UnityEngine.Object.FindObjectsOfType<Camera>();
		// ToArray copies the list before the loop; the first showing object of that name is
		// returned, and hidden ones are passed over.
		foreach (GameObject go in Headless.objects.Where(g => g && g.name == name && !Headless.IsPlaceholder(g)).ToArray())
		{
			Camera cam;
			Vector3? p = Showing(go, cameras, out cam);
			if (!p.HasValue) continue;
			at = new Vector2(p.Value.x, p.Value.y);
			Collider c = go.GetComponent<Collider>();
			// When the ray through the middle hits some other collider or none, a 7 by 7 grid of
			// points inside the projected bounds is tried at eighths. For example, with low.x 100
			// and high.x 180 the columns are 110, 120, up to 170. The first point that hits wins;
			// if none hits, the middle is kept.
			if (c != null && c.enabled && !Hits(cam, at, go))
			{
				Bounds b = c.bounds;
				Vector3 low = cam.WorldToScreenPoint(b.min), high = cam.WorldToScreenPoint(b.max);
				for (int i = 1; i < 8; i++)
					for (int j = 1; j < 8; j++)
					{
						// Keeping p.z lets OnScreen check the grid point at the object's own
						// depth.
						Vector3 q = new Vector3(Mathf.Lerp(low.x, high.x, i / 8f), Mathf.Lerp(low.y, high.y, j / 8f), p.Value.z);
						if (OnScreen(cam, q) && Hits(cam, q, go)) { at = q; return go; }
					}
			}
			return go;
		}
		at = Vector2.zero;
		return null;
	}

	// Whether the nearest collider under that point of the camera's view is the object's.
	static bool Hits(Camera cam, Vector2 at, GameObject go)
	{
		RaycastHit hit;
		// The ray has no length or layer limit, so any collider nearer the camera blocks the
		// object.
		return Physics.Raycast(cam.ScreenPointToRay(at), out hit) && hit.collider.gameObject == go;
	}

	static FrameInput Finger(TouchPhase phase, Vector2 at, Vector2 delta)
	{
		var f = new FrameInput();
		// Every single-finger frame uses finger 0 and a tap count of 1, with one frame's time as
		// its delta.
		f.touches.Add(new Touch { fingerId = 0, phase = phase, position = at, deltaPosition = delta, deltaTime = Headless.FrameTime, tapCount = 1 });
		return f;
	}

	// Puts a finger down at one point, moves it to another over the given frames, holds, and lifts it.
	static void Gesture(Vector2 from, Vector2 to, int moveFrames, int holdFrames)
	{
		Input.Enqueue(Finger(TouchPhase.Began, from, Vector2.zero));
		Vector2 last = from;
		for (int i = 1; i <= moveFrames; i++)
		{
			// For example, ten moves from (0,0) to (100,0) land at 10, 20 and so on up to 100,
			// each with delta 10; with zero moves the loop is skipped and nothing divides by zero.
			Vector2 p = Vector2.Lerp(from, to, (float)i / moveFrames);
			Input.Enqueue(Finger(TouchPhase.Moved, p, p - last));
			last = p;
		}
		for (int i = 0; i < holdFrames; i++) Input.Enqueue(Finger(TouchPhase.Stationary, last, Vector2.zero));
		Input.Enqueue(Finger(TouchPhase.Ended, last, Vector2.zero));
		while (Input.Queued > 0) Headless.Frame();
		Headless.Run(0.2f);
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Runs one command and prints one line saying what it did; false on quit.
	public static bool Command(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		// rest keeps the text after the first word with its inner spacing; "type" and "say" use
		// it.
		string rest = line.Substring(line.IndexOf(w[0]) + w[0].Length).Trim();
		try
		{
			switch (w[0])
			{
				case "quit":
					Console.WriteLine("> quit");
					return false;
				case "wait":
					Headless.Run(Number(w[1]));
					Console.WriteLine("> waited " + w[1] + " s");
					return true;
				case "tap":
				case "hold":
				case "drag":
				{
					Vector2 at;
					// Nothing is queued when no object of that name shows.
					if (Touchable(w[1], out at) == null) { Console.WriteLine("> no object named " + w[1] + " is showing"); return true; }
					if (w[0] == "tap") Gesture(at, at, 0, 2); // a finger rests a few frames, as on glass
					else if (w[0] == "hold") Gesture(at, at, 0, Mathf.RoundToInt(Number(w[2]) / Headless.FrameTime));
					else Gesture(at, at + new Vector2(Number(w[2]), Number(w[3])), 10, 0);
					Console.WriteLine("> " + w[0] + " " + w[1] + " at " + at);
					return true;
				}
				case "swipe":
				{
					Vector2 from = new Vector2(Number(w[1]), Number(w[2])), to = new Vector2(Number(w[3]), Number(w[4]));
					Gesture(from, to, 10, 0);
					Console.WriteLine("> swiped from " + from + " to " + to);
					return true;
				}
				case "pinch":
				{
					float d = Number(w[1]);
					Vector2 c = new Vector2(Screen.width / 2, Screen.height / 2);
					// Fingers 0 and 1 start 100 px either side of the screen's middle, and each
					// half gap grows by d/20 over 11 frames. For example, with d 80 the gap goes
					// from 200 to 280 px; a negative d moves the fingers together.
					for (int i = 0; i <= 10; i++)
					{
						float half = 100f + d * i / 20f;
						var f = new FrameInput();
						TouchPhase phase = i == 0 ? TouchPhase.Began : i == 10 ? TouchPhase.Ended : TouchPhase.Moved;
						f.touches.Add(new Touch { fingerId = 0, phase = phase, position = c - new Vector2(half, 0) });
						f.touches.Add(new Touch { fingerId = 1, phase = phase, position = c + new Vector2(half, 0) });
						Input.Enqueue(f);
					}
					while (Input.Queued > 0) Headless.Frame();
					Console.WriteLine("> pinched " + d + " px");
					return true;
				}
				case "back":
				{
					var f = new FrameInput();
					// Escape is held for a single queued frame, then 0.2 s of frames run.
					f.keys.Add(KeyCode.Escape);
					Input.Enqueue(f);
					Headless.Run(0.2f);
					Console.WriteLine("> back");
					return true;
				}
				case "type":
				case "enter":
				{
					TouchScreenKeyboard k = TouchScreenKeyboard.Current;
					if (k == null || !k.active) { Console.WriteLine("> no keyboard is open"); return true; }
					// "type" replaces the keyboard's whole text with rest; "enter" marks it done
					// and inactive.
					if (w[0] == "type") k.text = rest;
					else { k.done = true; k.active = false; }
					Headless.Run(0.2f);
					Console.WriteLine(w[0] == "type" ? "> typed \"" + rest + "\"" : "> enter");
					return true;
				}
				case "say":
					Microphone.Say(rest);
					Console.WriteLine("> the microphone hears " + rest);
					return true;
				case "look":
					Console.WriteLine("> " + Look());
					return true;
				default:
					Console.WriteLine("> unknown command " + w[0]);
					return true;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is IOException)
		{
			Console.WriteLine("> could not " + w[0] + ": " + e.Message);
			return true;
		}
	}

	public static string Look()
	{
		// Each part is added only when its instance exists; room and mode are shown only in
		// HomeMenu.
		var parts = new List<string> { "scene " + Application.loadedLevelName };
		if (TempVariables.Instance != null) parts.Add("state " + TempVariables.Instance.currentState);
		if (TopMenu.inst != null && Application.loadedLevelName == "HomeMenu") parts.Add("room " + TopMenu.inst.GetRoom());
		if (HomeGUI.Instance != null && Application.loadedLevelName == "HomeMenu") parts.Add("mode " + HomeGUI.Instance.currentMode);
		if (MonsterAnimator.Instance != null) parts.Add("anim " + MonsterAnimator.Instance.currentAnim);
		if (HomeGUI.Instance != null && HomeGUI.Instance.isLockedRandomMonster) parts.Add("locked");
		// A hint counts as showing when its local x scale is above zero.
		if (HintsManager.inst != null && HintsManager.inst.transform.localScale.x > 0) parts.Add("hint showing");
		if (Feeding.inst != null) parts.Add("hunger " + Feeding.inst.hungerLevel.ToString("0"));
		if (TempVariables.Instance != null && TempVariables.Instance.isTalking) parts.Add("talking, mouth " + TempVariables.Instance.talkOpenAmount.ToString("0.000"));
		if (TempVariables.tutorialActive && TutorialManager.inst != null) parts.Add("tutorial " + TutorialManager.inst.currentState);
		if (TouchScreenKeyboard.visible) parts.Add("keyboard \"" + TouchScreenKeyboard.Current.text + "\"");
		Camera[] cameras = UnityEngine.Object.FindObjectsOfType<Camera>();
		// Every showing TextMesh with text is listed, in the order FindObjectsOfType returns them,
		// with its newlines turned into spaces.
		var texts = UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => Showing(t.gameObject, cameras, out _).HasValue)
			.Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)).Select(t => "\"" + t.Replace("\n", " ") + "\"");
		parts.Add("texts " + string.Join(" ", texts));
		return string.Join(", ", parts);
	}
}

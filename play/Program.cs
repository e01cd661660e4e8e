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
	public static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
		if (args.Length == 4 && args[0] == "--order-server")
		{
			using (new OrderServer(int.Parse(args[1]), args[2], args[3]))
			{
				Console.WriteLine("Order server on 127.0.0.1:" + args[1] + "; press enter to stop");
				Console.ReadLine();
			}
			return 0;
		}
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Command(line.Trim())) break;
		// The player leaves the app: a phone pauses it, then ends it.
		Headless.Broadcast("OnApplicationPause", true);
		Headless.Broadcast("OnApplicationQuit");
		return 0;
	}

	public static void Start()
	{
		Scenes.Register();
		Headless.LoadSceneNow("StartMenu");
		Headless.Run(1f);
	}

	static GameObject Touchable(string name)
	{
		return Headless.objects.Where(g => g && g.name == name && g.activeInHierarchy)
			.OrderBy(g => Headless.IsPlaceholder(g)).ThenByDescending(g => g.GetComponent<Collider>() != null && g.GetComponent<Collider>().enabled).FirstOrDefault();
	}

	static Vector2 ScreenOf(GameObject go)
	{
		Camera cam = UnityEngine.Camera.main;
		Collider c = go.GetComponent<Collider>();
		Vector3 p = cam == null ? Vector3.zero : cam.WorldToScreenPoint(c != null ? c.bounds.center : go.transform.position);
		return new Vector2(p.x, p.y);
	}

	static FrameInput Finger(TouchPhase phase, Vector2 at, GameObject target, Vector2 delta)
	{
		var f = new FrameInput { target = target };
		f.touches.Add(new Touch { fingerId = 0, phase = phase, position = at, deltaPosition = delta, deltaTime = Headless.FrameTime, tapCount = 1 });
		return f;
	}

	// Puts a finger down at one point, moves it to another over the given frames, holds, and lifts it.
	static void Gesture(GameObject target, Vector2 from, Vector2 to, int moveFrames, int holdFrames)
	{
		Input.Enqueue(Finger(TouchPhase.Began, from, target, Vector2.zero));
		Vector2 last = from;
		for (int i = 1; i <= moveFrames; i++)
		{
			Vector2 p = Vector2.Lerp(from, to, (float)i / moveFrames);
			Input.Enqueue(Finger(TouchPhase.Moved, p, target, p - last));
			last = p;
		}
		for (int i = 0; i < holdFrames; i++) Input.Enqueue(Finger(TouchPhase.Stationary, last, target, Vector2.zero));
		Input.Enqueue(Finger(TouchPhase.Ended, last, target, Vector2.zero));
		while (Input.Queued > 0) Headless.Frame();
		Headless.Run(0.2f);
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Runs one command and prints one line saying what it did; false on quit.
	public static bool Command(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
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
					GameObject target = Touchable(w[1]);
					if (target == null) { Console.WriteLine("> no object named " + w[1] + " is showing"); return true; }
					Vector2 at = ScreenOf(target);
					if (w[0] == "tap") Gesture(target, at, at, 0, 2); // a finger rests a few frames, as on glass
					else if (w[0] == "hold") Gesture(target, at, at, 0, Mathf.RoundToInt(Number(w[2]) / Headless.FrameTime));
					else Gesture(target, at, at + new Vector2(Number(w[2]), Number(w[3])), 10, 0);
					Console.WriteLine("> " + w[0] + " " + w[1] + " at " + at);
					return true;
				}
				case "swipe":
				{
					Vector2 from = new Vector2(Number(w[1]), Number(w[2])), to = new Vector2(Number(w[3]), Number(w[4]));
					Gesture(null, from, to, 10, 0);
					Console.WriteLine("> swiped from " + from + " to " + to);
					return true;
				}
				case "pinch":
				{
					float d = Number(w[1]);
					Vector2 c = new Vector2(Screen.width / 2, Screen.height / 2);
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

	// In front of one of the cameras, inside the screen, and not shrunk to nothing.
	static bool OnScreen(Transform t, Camera[] cameras)
	{
		return t.lossyScale.x != 0 && cameras.Any(cam =>
		{
			Vector3 p = cam.WorldToScreenPoint(t.position);
			return cam.enabled && p.z > 0 && p.z < cam.farClipPlane && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
		});
	}

	public static string Look()
	{
		var parts = new List<string> { "scene " + Application.loadedLevelName };
		if (TempVariables.Instance != null) parts.Add("state " + TempVariables.Instance.currentState);
		if (TopMenu.inst != null && Application.loadedLevelName == "HomeMenu") parts.Add("room " + TopMenu.inst.GetRoom());
		if (HomeGUI.Instance != null && Application.loadedLevelName == "HomeMenu") parts.Add("mode " + HomeGUI.Instance.currentMode);
		if (MonsterAnimator.Instance != null) parts.Add("anim " + MonsterAnimator.Instance.currentAnim);
		if (HomeGUI.Instance != null && HomeGUI.Instance.isLockedRandomMonster) parts.Add("locked");
		if (HintsManager.inst != null && HintsManager.inst.transform.localScale.x > 0) parts.Add("hint showing");
		if (Feeding.inst != null) parts.Add("hunger " + Feeding.inst.hungerLevel.ToString("0"));
		if (TempVariables.Instance != null && TempVariables.Instance.isTalking) parts.Add("talking, mouth " + TempVariables.Instance.talkOpenAmount.ToString("0.000"));
		if (TempVariables.tutorialActive && TutorialManager.inst != null) parts.Add("tutorial " + TutorialManager.inst.currentState);
		Camera[] cameras = UnityEngine.Object.FindObjectsOfType<Camera>();
		var texts = UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => (t.GetComponent<Renderer>() == null || t.GetComponent<Renderer>().enabled) && t.color.a > 0 && OnScreen(t.transform, cameras))
			.Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)).Select(t => "\"" + t.Replace("\n", " ") + "\"");
		parts.Add("texts " + string.Join(" ", texts));
		return string.Join(", ", parts);
	}
}

// What each scene holds: the least that lets the game's own code run; blank placeholders do the rest.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = Headless.Blank(name, false);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component { return Make(name, parent, typeof(T)).GetComponent<T>(); }

	static GameObject Camera(string name)
	{
		GameObject cam = new GameObject(name);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.localPosition = new Vector3(0f, 0.1f, -1f);
		return cam;
	}

	// A menu of listings, each with its MenuListing, named as the code that switches on them expects.
	static GameObject Menu(string name, Transform parent, IEnumerable<string> listings)
	{
		GameObject menu = Make(name, parent);
		MenuController controller = menu.AddComponent<MenuController>();
		controller.menuItems = new List<MenuListing>();
		controller.distanceBetweenButtons = 0.02f;
		foreach (string listing in listings)
			controller.menuItems.Add(Add<MenuListing>(listing, menu.transform));
		return menu;
	}

	static IEnumerable<string> Numbered(string prefix, int count) { return Enumerable.Range(0, count).Select(i => prefix + i); }

	// One listing per piece after the "none" listing; the pieces MenuButtonManager looks for by name keep it.
	static IEnumerable<string> Listings(string prefix, List<Piece> pieces)
	{
		Pieces all = MonsterObject.Instance.pieces;
		var named = new Dictionary<Piece, string> { { all.paintballMask, "paintballMask" }, { all.tikiMask, "tikiMask" }, { all.xmasBeard, "xmasBeard" } };
		yield return prefix + 0;
		for (int i = 0; i < pieces.Count; i++) yield return named.ContainsKey(pieces[i]) ? named[pieces[i]] : prefix + (i + 1);
	}

	public static void Register()
	{
		Resources.Kinds["_Project/Audio/"] = typeof(AudioClip);
		Resources.Kinds["Courier"] = typeof(Font);
		Resources.Kinds["unibillInventory.json"] = typeof(TextAsset);

		Headless.RegisterScene("StartMenu", () =>
		{
			Make("SplashScreen", null, typeof(SplashScreen));
			GameObject managers = Make("_MonsterManager", null, typeof(TempVariables), typeof(SoundManager), typeof(UnlockManager), typeof(Metrics),
				typeof(RewardedAds), typeof(ParticleManager), typeof(MenuButtonManager), typeof(UsefulFunctions), typeof(MonsterManager),
				typeof(TouchManager), typeof(Keyboard), typeof(Sharing), typeof(AutoProgression), typeof(Feeding));
			managers.GetComponent<MonsterManager>().skins = Enumerable.Range(0, 20).Select(i => new Texture2D(4, 4)).ToArray();
			GameObject monster = Make("monster", null);
			GameObject all = Make("MonsterAll", monster.transform, typeof(Animation));
			Make("Monster_Body", all.transform);
			Make("_Back3_JNT", all.transform);
			// Pieces whose second material takes the body hue.
			foreach (string piece in new[] { "Arm_Fluff", "RockHorns", "SciFi_Brain_Hat" })
			{
				Renderer r = Make(piece, all.transform).GetComponent<Renderer>();
				r.sharedMaterials = new[] { r.sharedMaterial, new Material(r.sharedMaterial) };
			}
			monster.AddComponent<MonsterObject>();
			monster.AddComponent<MonsterAnimator>();
			monster.AddComponent<MonsterInteraction>();
			monster.AddComponent<MonsterLateUpdate>();
			monster.AddComponent<EyeBlinking>();
			monster.AddComponent<MicrophoneInput>();
			Make("FocusPoint", null);
			Make("StartMenu", null, typeof(StartMenu));
		});

		Headless.RegisterScene("HomeMenu", () =>
		{
			GameObject cam = Camera("Main Camera");
			cam.AddComponent<GameplayCamera>();
			cam.AddComponent<ScreenshotTaker>();
			Pieces pieces = MonsterObject.Instance.pieces;
			Make("TutorialManager", null, typeof(TutorialManager));
			GameObject gui = Make("HomeGUI", null);
			HomeGUI home = gui.AddComponent<HomeGUI>();
			Transform menus = Make("designMenu", gui.transform).transform;
			var designMenus = new List<GameObject>
			{
				Menu("ArmPiecesMenu", menus, Listings("Arms", pieces.arms)),
				Menu("BodyTextureMenu", menus, Numbered("Skin", pieces.skinTextures.Count)),
				Menu("EyeSliders", menus, new string[0]),
				Menu("EyesTextureMenu", menus, Numbered("Eyes", pieces.eyeTextures.Count)),
				Menu("FacePiecesMenu", menus, Listings("Face", pieces.face)),
				Menu("FoodMenu", menus, new string[0]),
				Menu("HeadPiecesMenu", menus, Listings("Head", pieces.head)),
				Menu("LegPiecesMenu", menus, Listings("Legs", pieces.legs)),
				Menu("MakeMenu", menus, new[] { "Figurine" }),
				Menu("MouthPiecesMenu", menus, Listings("Mouth", pieces.mouth)),
				Menu("NameInfoMenu", menus, new[] { "Name", "Description" }),
				Menu("OthersPiecesMenu", menus, Listings("Others", pieces.others)),
				Menu("PaintColorMenu", menus, Numbered("Color", 13)),
				Menu("PaintMenu", menus, new[] { "PaintShape", "PaintSize", "PaintColor", "PaintClearAll", "PaintBackground", "PaintDone" }),
				Menu("PaintShapeMenu", menus, new[] { "Circle", "Oval", "Splat", "Bubbles", "Star" }),
				Menu("PartsMenu", menus, new[] { "Body", "Arms", "Head", "Face", "Mouth", "Legs", "Others", "Paint", "Starter", "Make", "NameInfo", "Options", "GPButton", "MoreApps" }),
				Menu("PoseMenu", menus, new[] { "Pose1", "Pose2", "Pose3" }),
				Menu("ShareMenu", menus, new[] { "PhotoRoll", "EmailInvite", "TextInvite", "FacebookShare", "TwitterShare", "IntentShare" }),
				Menu("StarterMenu", menus, Numbered("Monster", 15)),
				Make("TongueSlider", menus, typeof(TongueSlider)),
			};
			Make("TongueSliderManager", null, typeof(TongueSliderManager));
			Make("NewMonsterListing", null, typeof(MenuListing));
			home.designMenus = designMenus;
			Make("TopMenu", null, typeof(TopMenu));
			Make("PopupManager", null, typeof(PopupManager));
			Make("InternalAd", null, typeof(InternalAd));
			Make("SlidingPages", null, typeof(SlidingPages));
			Make("OptionsMenuManager", null, typeof(OptionsMenuManager));
			Make("HintsManager", null, typeof(HintsManager));
			Make("NameEntry", null, typeof(NameEntry));
			Make("OrderManager", null, typeof(OrderManager));
			Make("OrderUploader", null, typeof(OrderUploader));
			Make("PoseFX", null, typeof(PoseFX));
			Make("ComingSoonFX", null, typeof(ComingSoonFX));
			Make("PaintManager", null, typeof(PaintManager));
			Make("FartGame", null, typeof(FartGame));
			Make("Sleeping", null, typeof(Sleeping));
			Make("EyeSliderManager", null, typeof(EyeSliderManager));
			Make("MouthJoysticks", null, typeof(MouthJoysticks));
			Make("paintBrush", null, typeof(PukeCleaning), typeof(TexturePaintInfluenceActor));
			Make("MonsterWindow", null);
		});

		Headless.RegisterScene("LoadingScene", () =>
		{
			Camera("Main Camera");
			Make("Loading", null, typeof(Loading), typeof(YieldableObject));
		});

		Headless.RegisterScene("ARScene", () =>
		{
			GameObject cam = Camera("Main Camera");
			cam.AddComponent<ScreenshotTaker>();
			Camera("UICamera").tag = "Untagged";
			Make("ARGUI", null, typeof(ARGUI));
			Make("PopupManager", null, typeof(PopupManager));
			Make("TutorialManager", null, typeof(TutorialManager));
		});
	}
}

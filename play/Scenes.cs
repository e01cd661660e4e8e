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

	// An object that only holds scripts: nothing to see or touch.
	static GameObject Plain(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	// Something seen but not touched: the monster's meshes.
	static GameObject Mesh(string name, Transform parent)
	{
		GameObject go = Plain(name, parent, typeof(MeshRenderer));
		go.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name };
		return go;
	}

	// A "Please wait" text, clear until something is being processed.
	static TextMesh Hidden(TextMesh text)
	{
		text.color = new Color(1, 1, 1, 0);
		return text;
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
		GameObject menu = Plain(name, parent);
		MenuController controller = menu.AddComponent<MenuController>();
		controller.menuItems = new List<MenuListing>();
		controller.distanceBetweenButtons = 0.02f;
		controller.smallestSize = 0.0035f;
		controller.largestSize = 0.00504f;
		foreach (string listing in listings)
			controller.menuItems.Add((MenuListing)Make(listing, menu.transform, typeof(MenuListing), typeof(TextureManager)).GetComponent(typeof(MenuListing)));
		return menu;
	}

	static IEnumerable<string> Numbered(string prefix, int count) { return Enumerable.Range(0, count).Select(i => prefix + i); }

	// One listing per piece after the "none" listing, named after the Pieces field that holds it, as the code
	// looks listings up (the ice cream hat's is "iceCreamHead").
	static IEnumerable<string> Listings(string prefix, List<Piece> pieces)
	{
		Pieces all = MonsterObject.Instance.pieces;
		var named = new Dictionary<Piece, string>();
		foreach (var f in typeof(Pieces).GetFields().Where(f => f.FieldType == typeof(Piece)))
			if (f.GetValue(all) is Piece p && !named.ContainsKey(p)) named[p] = f.Name == "iceCreamHat" ? "iceCreamHead" : f.Name;
		yield return prefix + 0;
		for (int i = 0; i < pieces.Count; i++) yield return named.ContainsKey(pieces[i]) ? named[pieces[i]] : prefix + (i + 1);
	}

	static readonly string[] Skins = { "plainSkin", "blueSkin", "hairySkin", "lavaSkin", "muscleSkin", "graffitiSkin", "orangeSkin", "hawaiianSkin",
		"iceCreamSkin", "scifiSkin", "rockstarSkin", "bwSkin", "paintballSkin", "blackSkin", "xmasSkin" };

	// The premade monsters, one per set in MonsterSet order.
	static readonly string[] Starters = { "AverageJoe", "BeastMonster", "HawaiianMonster", "IceCreamMonster", "LavaMonster", "PatchMonster", "ScifiMonster",
		"RockstarMonster", "BWMonster", "XmasMonster", "PaintballMonster", "EyesMonster", "TikiMonster", "ComingSoon" };

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
	}

	// The order form's text boxes, each named after the PlayerPrefs key it keeps, with its own box to tap.
	static void OrderBoxes(OrderManager order)
	{
		var types = new Dictionary<string, OrderTextBox.OrderBoxType> { { "zipcode", OrderTextBox.OrderBoxType.ZIP_CODE }, { "country", OrderTextBox.OrderBoxType.COUNTRY },
			{ "state", OrderTextBox.OrderBoxType.STATE }, { "email", OrderTextBox.OrderBoxType.EMAIL }, { "phoneNumber", OrderTextBox.OrderBoxType.PHONE_NUMBER },
			{ "shippingMethod", OrderTextBox.OrderBoxType.SHIPPING_METHOD }, { "redemptionCode", OrderTextBox.OrderBoxType.REDEMPTION_CODE } };
		// The boxes the keyboard stays open for (Keyboard.Update) go by these names.
		var boxNames = new Dictionary<string, string> { { "address1", "Address1" }, { "address2", "Address2" }, { "city", "City" }, { "phoneNumber", "PhoneBox" } };
		// The address is typed on the shipping popup; shipping and coupon sit on the order form.
		Transform orderPopup = Plain("orderPopup", order.transform).transform, shippingPopup = Plain("shippingPopup", order.transform).transform;
		Set(order, "checkBox", Make("Checkbox", orderPopup));
		order.processingText = Hidden(Add<TextMesh>("processingText", order.transform));
		foreach (string button in new[] { "TermsCollisionBox", "PrivacyCollisionBox", "OrderCancelButton" }) Make(button, orderPopup);
		Make("ShippingCancelButton", shippingPopup);
		foreach (string field in new[] { "firstName", "lastName", "address1", "address2", "city", "zipcode", "country", "state", "email", "phoneNumber", "shippingMethod", "redemptionCode" })
		{
			string key = char.ToUpper(field[0]) + field.Substring(1);
			OrderTextBox box = Mesh(key, field == "shippingMethod" || field == "redemptionCode" ? orderPopup : shippingPopup).AddComponent<OrderTextBox>();
			if (field == "state") box.gameObject.AddComponent<TextMesh>(); // its label names the country's area type
			if (field == "redemptionCode") box.gameObject.AddComponent<BoxCollider>(); // switched on for each new order
			box.boxType = types.ContainsKey(field) ? types[field] : OrderTextBox.OrderBoxType.TEXT;
			Set(box, "text", Add<TextMesh>(key + "Text", box.transform));
			Set(box, "box", Make(boxNames.ContainsKey(field) ? boxNames[field] : key + "Box", box.transform));
			Set(order, field, box);
		}
	}

	// The rig's joints, in metres from the feet, the monster facing the camera (+z); "_L_" joints are mirrored
	// to "_R_". The code gives them their colliders (MonsterObject.SetBodyCollisions).
	static readonly (string, float, float, float)[] Rig =
	{
		("_Pelvis_JNT", 0, 0.06f, 0), ("_Back1_JNT", 0, 0.09f, 0), ("_Back2_JNT", 0, 0.117f, 0), ("_Back3_JNT", 0, 0.15f, 0), ("_Back4_JNT", 0, 0.18f, 0),
		("_L_Shoulder_JNT", 0.05f, 0.13f, 0), ("_L_Elbow", 0.085f, 0.11f, 0), ("_L_wrist", 0.11f, 0.09f, 0), ("_L_fingers_01", 0.13f, 0.08f, 0), ("_L_thumb_01", 0.12f, 0.09f, 0.01f),
		("_L_Hip_JNT", 0.03f, 0.05f, 0), ("_L_Knee_JNT", 0.035f, 0.03f, 0), ("_L_Ankle_JNT", 0.035f, 0.012f, 0), ("_L_Foot_JNT", 0.035f, 0.005f, 0.01f), ("_L_Toe_JNT", 0.035f, 0, 0.03f),
		("_L_Eye_JNT", 0.03f, 0.2f, 0.04f), ("_C_Eye_JNT", 0, 0.21f, 0.045f), ("_L_EyeBlink_JNT", 0.03f, 0.2f, 0.04f), ("_C_EyeBlink_JNT", 0, 0.21f, 0.045f),
		("_Mouth_All_JNT", 0, 0.18f, 0.04f), ("_Mouth_Lower_L_JNT", 0.02f, 0.17f, 0.05f), ("_Mouth_Lower_Mid_JNT", 0, 0.165f, 0.05f),
		("_Mouth_Lower_R_JNT", -0.02f, 0.17f, 0.05f), ("_Mouth_Upper_L_JNT", 0.02f, 0.19f, 0.05f), ("_Mouth_Upper_Mid_JNT", 0, 0.195f, 0.05f),
		("_Mouth_Upper_R_JNT", -0.02f, 0.19f, 0.05f), ("CTL", 0, 0, 0), ("JNT", 0, 0, 0), ("Null_JNT", 0, 0, 0),
	};

	static GameObject Part(string name, Transform parent, Vector3 position, Vector3 scale, float turnZ = 0)
	{
		GameObject go = Make(name, parent);
		go.transform.localPosition = position;
		go.transform.localScale = scale;
		go.transform.localEulerAngles = new Vector3(0, 0, turnZ);
		return go;
	}

	// The hue slider: a 20 cm bar along the strip, its knob, and its OK button.
	static GameObject TongueSlider(Transform menus)
	{
		TongueSlider slider = Plain("TongueSlider", menus, typeof(TongueSlider)).GetComponent<TongueSlider>();
		slider.sliderBar = Part("TongueSliderBar", slider.transform, Vector3.zero, new Vector3(0.2f, 0.01f, 0.002f));
		slider.knob = Part("TongueSliderKnob", slider.transform, Vector3.zero, new Vector3(0.01f, 0.01f, 0.002f));
		Part("TongueSliderOk", slider.transform, new Vector3(0.12f, 0, 0), new Vector3(0.012f, 0.012f, 0.002f));
		return slider.gameObject;
	}

	// Three eye sliders (a 6 cm bar standing up, its local x pointing down, and an eyeball) and the OK button;
	// their manager stays active, as the face menu asks it for the eye count before the sliders first open.
	static GameObject EyeSliders(GameObject menu)
	{
		EyeSliderManager manager = Plain("EyeSliderManager", null, typeof(EyeSliderManager)).GetComponent<EyeSliderManager>();
		for (int i = 1; i <= 3; i++)
		{
			EyeSlider slider = Plain("EyeSlider" + i, menu.transform, typeof(EyeSlider)).GetComponent<EyeSlider>();
			slider.sliderBar = Part("EyeSlider" + i + "Bar", slider.transform, Vector3.zero, new Vector3(0.06f, 0.008f, 0.002f), -90);
			slider.eyeball = Part("EyeSlider" + i + "Ball", slider.transform, Vector3.zero, new Vector3(0.012f, 0.012f, 0.002f));
			Set(manager, "slider" + i, slider);
		}
		Part("EyeSliderOk", menu.transform, new Vector3(0.12f, 0, 0), new Vector3(0.012f, 0.012f, 0.002f));
		return menu;
	}

	// Two joysticks, each on a 3 cm pad turned so that its local z points up the screen; they move 0.4 pad widths.
	static GameObject MouthJoysticks(GameObject menu)
	{
		MouthJoysticks mouth = menu.AddComponent<MouthJoysticks>();
		mouth.okButton = Part("MouthJoysticksOk", menu.transform, new Vector3(0.12f, 0, 0), new Vector3(0.012f, 0.012f, 0.002f));
		foreach (string side in new[] { "Left", "Right" })
		{
			GameObject pad = Part(side + "JoystickPad", menu.transform, new Vector3(side == "Left" ? -0.05f : 0.05f, 0, 0), new Vector3(0.03f, 0.03f, 0.03f));
			pad.transform.localEulerAngles = new Vector3(-90, 0, 0);
			Joystick stick = Part(side + "Joystick", pad.transform, new Vector3(0, 0.03f, 0), new Vector3(0.3f, 0.3f, 0.3f)).AddComponent<Joystick>();
			stick.movementLimit = 0.4f;
			if (side == "Left") mouth.leftJoystick = stick; else mouth.rightJoystick = stick;
		}
		return menu;
	}

	// The two page panels, each with its arrows, and the buttons the monster rules page shows.
	static void SlidingPages(Transform cam)
	{
		SlidingPages pages = Plain("SlidingPages", cam, typeof(SlidingPages)).GetComponent<SlidingPages>();
		for (int i = 1; i <= 2; i++)
		{
			GameObject panel = Part("panel" + i, pages.transform, Vector3.zero, new Vector3(0.02f, 0.02f, 0.002f));
			Set(pages, "panel" + i, panel);
			Set(pages, "panel" + i + "Back", Part("BackArrow", panel.transform, new Vector3(-0.4f, -0.4f, 0), new Vector3(0.1f, 0.1f, 1)));
			Set(pages, "panel" + i + "Next", Part("NextArrow", panel.transform, new Vector3(0.4f, -0.4f, 0), new Vector3(0.1f, 0.1f, 1)));
		}
		foreach (string button in new[] { "Continue", "Warning", "Disclaimer" })
			Set(pages, button.ToLower() + "Button", Part("Pages" + button + "Button", pages.transform, new Vector3(0, -0.05f, 0.28f), new Vector3(0.01f, 0.01f, 0.002f)));
		Part("PagesCancelButton", pages.transform, new Vector3(-0.1f, 0.14f, 0.28f), new Vector3(0.01f, 0.01f, 0.002f));
	}

	// The options popup: its first page of buttons and the inner page with the sound toggles.
	static void Options(Transform cam)
	{
		OptionsMenuManager options = Plain("OptionsMenuManager", cam, typeof(OptionsMenuManager)).GetComponent<OptionsMenuManager>();
		options.transform.localPosition = new Vector3(0, 0, 0.3f);
		options.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		GameObject main = Plain("MainMenu", options.transform), inside = Plain("InsideOptionsMenu", options.transform);
		foreach (string button in new[] { "OptionsButton", "CreditsButton", "DisclaimerButton", "WarningButton", "FAQButton", "RestoreButton", "OptionsCancelButton" })
			Make(button, main.transform);
		foreach (string button in new[] { "OptionsCancelButton2", "TutorialRestartButton" }) Make(button, inside.transform);
		Set(options, "musicToggleButton", Make("MusicToggle", inside.transform));
		Set(options, "soundfxToggleButton", Make("FXToggle", inside.transform));
	}

	public static void Register()
	{
		Resources.Kinds["_Project/Audio/"] = typeof(AudioClip);
		Resources.Kinds["Courier"] = typeof(Font);
		Resources.Kinds["unibillInventory.json"] = typeof(TextAsset);

		Headless.RegisterScene("StartMenu", () =>
		{
			Plain("SplashScreen", null, typeof(SplashScreen));
			GameObject managers = Plain("_MonsterManager", null, typeof(TempVariables), typeof(SoundManager), typeof(UnlockManager), typeof(Metrics),
				typeof(RewardedAds), typeof(ParticleManager), typeof(MenuButtonManager), typeof(UsefulFunctions), typeof(MonsterManager),
				typeof(TouchManager), typeof(Keyboard), typeof(Sharing), typeof(AutoProgression), typeof(Feeding));
			managers.GetComponent<MonsterManager>().skins = Enumerable.Range(0, 20).Select(i => new Texture2D(4, 4)).ToArray();
			GameObject monster = Plain("monster", null);
			GameObject all = Plain("MonsterAll", monster.transform, typeof(Animation));
			Mesh("Monster_Body", all.transform);
			foreach (var joint in Rig)
			{
				Plain(joint.Item1, all.transform).transform.localPosition = new Vector3(joint.Item2, joint.Item3, joint.Item4);
				if (joint.Item1.StartsWith("_L_") && joint.Item2 != 0)
					Plain("_R_" + joint.Item1.Substring(3), all.transform).transform.localPosition = new Vector3(-joint.Item2, joint.Item3, joint.Item4);
			}
			// The clips that loop (the others play once): the code counts their loops.
			foreach (string clip in new[] { "Sleeping", "ListenLoop", "TeethLoop", "DizzyLoop" }) all.GetComponent<Animation>()[clip].wrapMode = WrapMode.Loop;
			Plain("_R_fingers_02", all.transform.Find("_R_fingers_01"));
			// Pieces whose second material takes the body hue.
			foreach (string piece in new[] { "Arm_Fluff", "RockHorns", "SciFi_Brain_Hat" })
			{
				Renderer r = Mesh(piece, all.transform).GetComponent<Renderer>();
				r.sharedMaterials = new[] { r.sharedMaterial, new Material(r.sharedMaterial) };
			}
			monster.AddComponent<MonsterObject>();
			monster.AddComponent<MonsterAnimator>();
			monster.AddComponent<MonsterInteraction>();
			monster.AddComponent<MonsterLateUpdate>();
			monster.AddComponent<EyeBlinking>();
			monster.AddComponent<MicrophoneInput>();
			Plain("FocusPoint", null);
			Plain("StartMenu", null, typeof(StartMenu));
		});

		Headless.RegisterScene("HomeMenu", () =>
		{
			// The gyro rig turns; the camera under it is the one GameplayCamera moves.
			GameObject cam = Camera("Main Camera");
			cam.AddComponent<ScreenshotTaker>();
			GameObject rig = new GameObject("CameraRig");
			cam.transform.SetParent(rig.transform, false);
			rig.AddComponent<GameplayCamera>().currentCamera = cam.GetComponent<Camera>();
			Pieces pieces = MonsterObject.Instance.pieces;
			Plain("TutorialManager", null, typeof(TutorialManager));
			// The tutorial's picture and buttons in front of the camera, closed until a step opens them.
			foreach (string part in new[] { "TutorialGraphic", "Glow", "TutorialHand", "SkipButton", "SkipButton2", "TutorialBeginButton" })
				Part(part, cam.transform, new Vector3(0, 0, 0.4f), Vector3.zero);
			// The menus sit in front of the camera, along the bottom of the view; lowered or closed they drop out of it.
			GameObject gui = Plain("HomeGUI", cam.transform, typeof(MeshRenderer));
			gui.transform.localPosition = new Vector3(0, -0.14f, 0.3f);
			HomeGUI home = gui.AddComponent<HomeGUI>();
			home.mainMenuContainer = Plain("mainMenuContainer", gui.transform);
			// The starter button sits at the left end of the parts bar.
			GameObject starter = Plain("starterButtonBackground", home.mainMenuContainer.transform);
			starter.transform.localScale = new Vector3(0.004f, 0.004f, 0.004f);
			Make("StarterButton", starter.transform);
			home.mainMenu = Menu("PartsMenu", home.mainMenuContainer.transform,
				new[] { "Body", "Arms", "Head", "Face", "Mouth", "Legs", "Others", "Paint", "Starter", "Make", "NameInfo", "Options", "GPButton", "MoreApps" });
			Make("SaveMonsterButton", gui.transform, typeof(SaveMonsterButton)).transform.localPosition = new Vector3(0.1f, 0.2f, 0);
			// The design menus and their exit button slide up into a strip above the parts bar.
			Transform panel = Plain("designPanel", gui.transform).transform;
			panel.localPosition = new Vector3(0, 0.06f, 0);
			Transform menus = Plain("designMenu", panel).transform;
			GameObject exit = Plain("menuExitButtonContainer", panel);
			exit.transform.localScale = new Vector3(0.004f, 0.004f, 0.004f);
			home.menuExitButton = Make("MenuExitButton", exit.transform);
			var designMenus = new List<GameObject>
			{
				Menu("ArmPiecesMenu", menus, Listings("Arms", pieces.arms)),
				Menu("BodyTextureMenu", menus, Skins),
				EyeSliders(Plain("EyeSliders", menus)),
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
				Menu("PoseMenu", menus, new[] { "Pose1", "Pose2", "Pose3" }),
				Menu("ShareMenu", menus, new[] { "PhotoRoll", "EmailInvite", "TextInvite", "FacebookShare", "TwitterShare", "IntentShare" }),
				Menu("StarterMenu", menus, Starters),
				TongueSlider(menus),
				MouthJoysticks(Plain("MouthJoysticks", menus)),
			};
			Plain("TongueSliderManager", null, typeof(TongueSliderManager));
			Make("NewMonsterListing", null, typeof(MenuListing));
			home.designMenus = designMenus;
			home.currentMenuController = home.mainMenu.GetComponent<MenuController>();
			List<MenuListing> starters = designMenus.Single(m => m.name == "StarterMenu").GetComponent<MenuController>().menuItems;
			for (int i = 0; i < starters.Count; i++) starters[i].monsterSet = (MonsterSet)i;
			Transform top = Plain("TopMenu", null).transform;
			// The top-bar buttons whose textures the code swaps keep a TextureManager.
			foreach (string button in new[] { "cameraButton", "randomButton" }) Make(button, top, typeof(TextureManager));
			top.gameObject.AddComponent<TopMenu>().makeButton = Make("MakeButton", top, typeof(TextureManager));
			Plain("PopupManager", null, typeof(PopupManager));
			Plain("InternalAd", null, typeof(InternalAd));
			SlidingPages(cam.transform);
			Options(cam.transform);
			// The hint picture in front of the camera, closed until a hint pops it open; rate-me borrows the
			// tutorial's two buttons.
			HintsManager hints = Make("HintsManager", cam.transform, typeof(HintsManager), typeof(TextureManager)).GetComponent<HintsManager>();
			hints.transform.localScale = Vector3.zero;
			Set(hints, "skipButton", cam.transform.Find("SkipButton2").gameObject);
			Set(hints, "beginButton", cam.transform.Find("TutorialBeginButton").gameObject);
			GameObject food = Make("Food", null, typeof(Food));
			Make("Larva", food.transform);
			Make("Mushroom", food.transform);
			Plain("NameEntry", null, typeof(NameEntry));
			OrderBoxes(Plain("OrderManager", null, typeof(OrderManager)).GetComponent<OrderManager>());
			// The order form has its own view where OrderManager puts it (y 16.2); popups slid away (z 1.5) are beyond it.
			GameObject orderView = new GameObject("OrderCamera");
			orderView.AddComponent<Camera>().farClipPlane = 1f;
			orderView.transform.position = new Vector3(0, 16.2f, -0.6f);
			Plain("OrderUploader", null, typeof(OrderUploader));
			Set(Plain("PoseFX", null, typeof(PoseFX)).GetComponent<PoseFX>(), "backButton", Make("BackButton", null));
			Plain("ComingSoonFX", null, typeof(ComingSoonFX));
			Plain("PaintManager", null, typeof(PaintManager));
			// The memory game's four buttons, named as its taps are matched.
			FartGame fart = Plain("FartGame", null, typeof(FartGame)).GetComponent<FartGame>();
			foreach (string button in new[] { "Green", "Red", "Blue", "Yellow" }) Set(fart, button.ToLower(), Make(button, fart.transform));
			Plain("Sleeping", null, typeof(Sleeping));
			// The splat cover over the whole view, untouchable until the puke needs wiping.
			GameObject cover = Make("ScreenCover", cam.transform);
			cover.transform.localPosition = new Vector3(0, 0, 0.3f);
			cover.transform.localScale = new Vector3(0.27f, 0.35f, 0.01f);
			cover.GetComponent<Collider>().enabled = false;
			Set(MonsterAnimator.Instance, "screenCover", cover);
			Set(Plain("paintBrush", null, typeof(PukeCleaning), typeof(TexturePaintInfluenceActor)).GetComponent<PukeCleaning>(), "screenCover", cover);
			// The drag area behind the monster; HomeGUI sizes its collider (15 x 1 x 9.5 local units).
			GameObject window = Make("MonsterWindow", null);
			window.transform.localPosition = new Vector3(0, 0.1f, -0.15f);
			window.transform.localEulerAngles = new Vector3(90, 0, 0);
			window.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
			home.MonsterWindowCollider = window.GetComponent<BoxCollider>();
		});

		Headless.RegisterScene("LoadingScene", () =>
		{
			Camera("Main Camera");
			Plain("Loading", null, typeof(Loading), typeof(YieldableObject));
		});

		Headless.RegisterScene("ARScene", () =>
		{
			GameObject cam = Camera("Main Camera");
			cam.AddComponent<ScreenshotTaker>();
			GameObject ui = Camera("UICamera");
			ui.tag = "Untagged";
			// The photo screen's buttons in front of the UI camera, named as ARGUI matches its taps.
			ARGUI ar = Plain("ARGUI", null, typeof(ARGUI)).GetComponent<ARGUI>();
			ar.SceneCamera = cam.GetComponent<Camera>();
			Vector3 small = new Vector3(0.01f, 0.01f, 0.002f);
			ar.actionButton = Part("ActionButton", ui.transform, new Vector3(0, -0.12f, 0.3f), small);
			ar.gyroButton = Part("GyroButton", ui.transform, new Vector3(0.1f, -0.12f, 0.3f), small);
			ar.switchCameraButton = Part("SwitchCamera", ui.transform, new Vector3(-0.1f, -0.12f, 0.3f), small);
			ar.toggleInteractionsButton = Part("ToggleInteractions", ui.transform, new Vector3(0.1f, 0.14f, 0.3f), small);
			ar.backButton = Part("BackButton", ui.transform, new Vector3(-0.1f, 0.14f, 0.3f), small);
			ar.menuExitButtonContainer = Part("menuExitButtonContainer", ui.transform, new Vector3(0.1f, -0.08f, 0.3f), new Vector3(0.004f, 0.004f, 0.004f));
			ar.menuExitButton = Make("MenuExitButton", ar.menuExitButtonContainer.transform);
			GameObject shareTab = Plain("shareTab", ui.transform);
			shareTab.transform.localPosition = new Vector3(0, -0.2f, 0.3f);
			Set(ar, "shareTab", shareTab);
			ar.processingText = Hidden(Add<TextMesh>("processingText", ui.transform));
			ar.shareMenu = Menu("ShareMenu", shareTab.transform, new[] { "PhotoRoll", "EmailInvite", "TextInvite", "FacebookShare", "TwitterShare", "IntentShare" }).GetComponent<MenuController>();
			Plain("PopupManager", null, typeof(PopupManager));
			Plain("TutorialManager", null, typeof(TutorialManager));
		});
	}
}

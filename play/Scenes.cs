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

	// A "Please wait" text, clear until something is being processed (the code shows it white and clears it again).
	static TextMesh Hidden(TextMesh text)
	{
		text.color = new Color(1, 1, 1, 0);
		return text;
	}

	// A frame in front of the camera, turned so that its local z points up the screen and y toward the camera, as
	// the code lays its popups out in x and z; the code's own offsets fit inside the view at that scale and depth.
	static Transform Flat(string name, Transform cam, Vector3 position, float scale)
	{
		Transform t = Plain(name, cam).transform;
		t.localPosition = position;
		t.localEulerAngles = new Vector3(-90, 0, 0);
		t.localScale = Vector3.one * scale;
		return t;
	}

	// A button that the code sizes as a ten-unit plane (ten times its scale wide), as the exit button that nudges
	// aside every few seconds.
	static GameObject Plane(string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		go.GetComponent<BoxCollider>().size = new Vector3(10, 10, 1);
		return go;
	}

	// A text: seen, not touched.
	static TextMesh Text(string name, Transform parent) { return Mesh(name, parent).AddComponent<TextMesh>(); }

	static GameObject Camera(string name)
	{
		GameObject cam = new GameObject(name);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().nearClipPlane = 0.01f;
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

	// The order form, laid out in the view's frame that OrderManager's own offsets fit (Flat): the popups sit at
	// z 0.022 and slide away to z or x 1.5, out of view; each holds its boxes, buttons and texts, one row per 0.1.
	static void OrderBoxes(OrderManager order)
	{
		var types = new Dictionary<string, OrderTextBox.OrderBoxType> { { "zipcode", OrderTextBox.OrderBoxType.ZIP_CODE }, { "country", OrderTextBox.OrderBoxType.COUNTRY },
			{ "state", OrderTextBox.OrderBoxType.STATE }, { "email", OrderTextBox.OrderBoxType.EMAIL }, { "phoneNumber", OrderTextBox.OrderBoxType.PHONE_NUMBER },
			{ "shippingMethod", OrderTextBox.OrderBoxType.SHIPPING_METHOD }, { "redemptionCode", OrderTextBox.OrderBoxType.REDEMPTION_CODE } };
		// The boxes the keyboard stays open for (Keyboard.Update) go by these names.
		var boxNames = new Dictionary<string, string> { { "address1", "Address1" }, { "address2", "Address2" }, { "city", "City" }, { "phoneNumber", "PhoneBox" } };
		// The address is typed on the shipping popup; shipping and coupon sit on the order form.
		Transform orderPopup = Plain("orderPopup", order.transform).transform, shippingPopup = Plain("shippingPopup", order.transform).transform;
		Vector3 button = new Vector3(0.1f, 0.01f, 0.05f);
		Set(order, "checkBox", Part("Checkbox", orderPopup, new Vector3(-0.3f, 0, -0.2f), button));
		order.processingText = Hidden(Text("processingText", order.transform));
		Part("TermsCollisionBox", orderPopup, new Vector3(0, 0, -0.2f), button);
		Part("PrivacyCollisionBox", orderPopup, new Vector3(0.3f, 0, -0.2f), button);
		Part("OrderCancelButton", orderPopup, new Vector3(-0.4f, 0, 0.5f), button);
		Set(order, "addressBox", Part("addressBox", orderPopup, new Vector3(0, 0, 0.3f), new Vector3(0.6f, 0.01f, 0.08f)));
		Set(order, "redeemButton", Part("redeemButton", orderPopup, new Vector3(0.35f, 0, 0), button));
		Set(order, "paypalButton", Part("paypalButton", orderPopup, new Vector3(0, 0, -0.4f), button));
		Set(order, "applepayButton", Part("applepayButton", orderPopup, new Vector3(0, 0, -0.4f), button));
		foreach (string text in new[] { "itemDescription", "itemDescription2", "shippingText", "estimatedDateText", "totalTitle", "totalPrice" })
			Set(order, text, Text(text, orderPopup));
		Part("ShippingCancelButton", shippingPopup, new Vector3(-0.4f, 0, 0.55f), button);
		Set(order, "shippingOkButton", Part("shippingOkButton", shippingPopup, new Vector3(0.4f, 0, 0.55f), button));
		string[] fields = { "firstName", "lastName", "address1", "address2", "city", "zipcode", "country", "state", "email", "phoneNumber", "shippingMethod", "redemptionCode" };
		for (int i = 0; i < fields.Length; i++)
		{
			string field = fields[i], key = char.ToUpper(field[0]) + field.Substring(1);
			bool onOrder = field == "shippingMethod" || field == "redemptionCode";
			OrderTextBox box = Mesh(key, onOrder ? orderPopup : shippingPopup).AddComponent<OrderTextBox>();
			box.transform.localPosition = new Vector3(0, 0, onOrder ? 0.1f - (i - 10) * 0.1f : 0.45f - i * 0.1f);
			if (field == "state") box.gameObject.AddComponent<TextMesh>(); // its label names the country's area type
			if (field == "redemptionCode") box.gameObject.AddComponent<BoxCollider>().size = Vector3.zero; // switched on for each new order
			box.boxType = types.ContainsKey(field) ? types[field] : OrderTextBox.OrderBoxType.TEXT;
			Set(box, "text", Text(key + "Text", box.transform));
			Set(box, "box", Part(boxNames.ContainsKey(field) ? boxNames[field] : key + "Box", box.transform, Vector3.zero, new Vector3(0.5f, 0.01f, 0.07f)));
			Set(order, field, box);
		}
		// The drop-downs open over their boxes, nearer the camera, their items going down the view.
		foreach (string field in new[] { "country", "state", "shippingMethod" })
		{
			Transform box = ((OrderTextBox)order.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(order)).transform;
			DropDownMenu menu = Plain(field + "DropDown", box.parent, typeof(DropDownMenu)).GetComponent<DropDownMenu>();
			menu.transform.localPosition = box.localPosition + new Vector3(0, 0.05f, 0);
			DropDownItem item = Plain("starterItem", menu.transform, typeof(DropDownItem)).GetComponent<DropDownItem>();
			item.menu = menu;
			item.box = Part("box", item.transform, Vector3.zero, new Vector3(0.5f, 0.01f, 0.015f));
			item.text = Text("text", item.transform);
			Set(menu, "starterItem", item);
			Set(order, field + "DropDown", menu);
		}
	}

	// The rig's joints, in metres from the feet, the monster facing its own +z; "_L_" joints are mirrored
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

	static GameObject Part(string name, Transform parent, Vector3 position, Vector3 scale, float turnZ = 0, bool touched = true)
	{
		GameObject go = touched ? Make(name, parent) : Mesh(name, parent);
		go.transform.localPosition = position;
		go.transform.localScale = scale;
		go.transform.localEulerAngles = new Vector3(0, 0, turnZ);
		return go;
	}

	// The hue slider: a 20 cm bar along the strip, its knob (seen, the bar takes the touch), and its OK button.
	static GameObject TongueSlider(Transform menus)
	{
		TongueSlider slider = Plain("TongueSlider", menus, typeof(TongueSlider)).GetComponent<TongueSlider>();
		slider.sliderBar = Part("TongueSliderBar", slider.transform, Vector3.zero, new Vector3(0.2f, 0.01f, 0.002f));
		slider.knob = Part("TongueSliderKnob", slider.transform, Vector3.zero, new Vector3(0.01f, 0.01f, 0.002f), 0, false);
		Part("TongueSliderOk", slider.transform, new Vector3(0.12f, 0, 0), new Vector3(0.012f, 0.012f, 0.002f));
		return slider.gameObject;
	}

	// Three eye sliders (a 6 cm bar standing up, its local x pointing down, and an eyeball that the bar takes the
	// touch for) and the OK button;
	// their manager stays active, as the face menu asks it for the eye count before the sliders first open.
	static GameObject EyeSliders(GameObject menu)
	{
		EyeSliderManager manager = Plain("EyeSliderManager", null, typeof(EyeSliderManager)).GetComponent<EyeSliderManager>();
		for (int i = 1; i <= 3; i++)
		{
			EyeSlider slider = Plain("EyeSlider" + i, menu.transform, typeof(EyeSlider)).GetComponent<EyeSlider>();
			slider.sliderBar = Part("EyeSlider" + i + "Bar", slider.transform, Vector3.zero, new Vector3(0.06f, 0.008f, 0.002f), -90);
			slider.eyeball = Part("EyeSlider" + i + "Ball", slider.transform, Vector3.zero, new Vector3(0.012f, 0.012f, 0.002f), 0, false);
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
			// A picture under the stick, not touched.
			GameObject pad = Part(side + "JoystickPad", menu.transform, new Vector3(side == "Left" ? -0.05f : 0.05f, 0, 0), new Vector3(0.03f, 0.03f, 0.03f), 0, false);
			pad.transform.localEulerAngles = new Vector3(-90, 0, 0);
			Joystick stick = Part(side + "Joystick", pad.transform, new Vector3(0, 0.03f, 0), new Vector3(0.3f, 0.3f, 0.3f)).AddComponent<Joystick>();
			stick.movementLimit = 0.4f;
			if (side == "Left") mouth.leftJoystick = stick; else mouth.rightJoystick = stick;
		}
		return menu;
	}

	// The two page panels, each with its arrows and cancel button, and the buttons the monster rules page shows.
	// SlidingPages slides them by 0.12 to either side and 0.18 down at depth 0.2827: the frame sits 0.15 behind the
	// camera so that those offsets take a screen-wide page out of view.
	static void SlidingPages(Transform cam)
	{
		SlidingPages pages = Plain("SlidingPages", cam, typeof(SlidingPages)).GetComponent<SlidingPages>();
		pages.transform.localPosition = new Vector3(0, 0, -0.15f);
		Vector3 button = new Vector3(0.15f, 0.08f, 1);
		for (int i = 1; i <= 2; i++)
		{
			GameObject panel = Part("panel" + i, pages.transform, new Vector3(0, -0.2255f, 0.2827f), new Vector3(0.115f, 0.153f, 0.002f));
			panel.AddComponent<TextureManager>();
			Set(pages, "panel" + i, panel);
			Set(pages, "panel" + i + "Back", Part("BackArrow", panel.transform, new Vector3(-0.4f, -0.4f, -1), button));
			Set(pages, "panel" + i + "Next", Part("NextArrow", panel.transform, new Vector3(0.4f, -0.4f, -1), button));
			Part("PagesCancelButton", panel.transform, new Vector3(-0.4f, 0.4f, -1), button);
		}
		Transform first = pages.transform.Find("panel1");
		foreach (string name in new[] { "Warning", "Continue", "Disclaimer" })
			Set(pages, name.ToLower() + "Button", Part("Pages" + name + "Button", first, new Vector3(name == "Warning" ? -0.3f : name == "Continue" ? 0 : 0.3f, -0.2f, -1), button));
	}

	// The options popup: its first page of buttons and the inner page with the sound toggles, each a column.
	static void Options(Transform cam)
	{
		OptionsMenuManager options = Plain("OptionsMenuManager", cam, typeof(OptionsMenuManager)).GetComponent<OptionsMenuManager>();
		options.transform.localPosition = new Vector3(0, 0, 0.3f);
		options.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		GameObject main = Plain("MainMenu", options.transform), inside = Plain("InsideOptionsMenu", options.transform);
		Vector3 button = new Vector3(4, 1.5f, 1);
		string[] buttons = { "OptionsButton", "CreditsButton", "DisclaimerButton", "WarningButton", "FAQButton", "RestoreButton", "OptionsCancelButton" };
		for (int i = 0; i < buttons.Length; i++) Part(buttons[i], main.transform, new Vector3(0, 6 - 2 * i, 0), button);
		Part("OptionsCancelButton2", inside.transform, new Vector3(0, 6, 0), button);
		Part("TutorialRestartButton", inside.transform, new Vector3(0, -4, 0), button);
		Set(options, "musicToggleButton", Part("MusicToggle", inside.transform, new Vector3(0, 2, 0), button));
		Set(options, "soundfxToggleButton", Part("FXToggle", inside.transform, new Vector3(0, 0, 0), button));
	}

	// The tutorial's picture and buttons in front of the camera, closed until a step opens them; the glow and the
	// hand that point at things are only seen.
	static void TutorialParts(Transform cam)
	{
		foreach (string part in new[] { "TutorialGraphic", "Glow", "TutorialHand", "SkipButton", "SkipButton2", "TutorialBeginButton" })
			Part(part, cam, new Vector3(0, 0, 0.4f), Vector3.zero, 0, part != "Glow" && part != "TutorialHand");
		cam.Find("TutorialGraphic").gameObject.AddComponent<TextureManager>();
	}

	// The popups in front of the camera, laid out in x and z; the code places and sizes each button per popup.
	static void Popups(Transform cam)
	{
		PopupManager popup = Flat("PopupManager", cam, new Vector3(0, 0.0335f, 0.385f), 1).gameObject.AddComponent<PopupManager>();
		foreach (string button in new[] { "background", "okButton", "cancelButton", "purchaseButton", "watchVideoButton", "orIcon", "noButton", "yesButton", "rateButton",
			"shareButton", "SweepstakesShareButton", "WinnerEveryWeek", "achivementsButton", "leaderboardButton", "SweepstakesLinkButton" })
			Set(popup, button, Part(button, popup.transform, Vector3.zero, new Vector3(0.02f, 0.002f, 0.015f)));
		Set(popup, "unlockBackground", Make("unlockBackground", popup.transform, typeof(TextureManager)));
		popup.text = Text("text", popup.transform);
		popup.unlockAllPriceText = Make("unlockAllPriceText", popup.transform, typeof(TextMesh)).GetComponent<TextMesh>();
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
			// The monster stands turned to face -z, as the tutorial turns it back (180 degrees); the camera looks at it
			// from -z, along +z, as the top bar's and the menus' placements at the screen's edges take it.
			GameObject all = Plain("MonsterAll", monster.transform, typeof(Animation));
			all.transform.localEulerAngles = new Vector3(0, 180, 0);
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
			// The burp cloud that the animator flips through pictures of, seen at the mouth.
			Set(monster.AddComponent<MonsterAnimator>(), "burp", Mesh("burp", all.transform.Find("_Mouth_All_JNT")).AddComponent<TextureManager>().gameObject);
			monster.AddComponent<MonsterInteraction>();
			monster.AddComponent<MonsterLateUpdate>();
			monster.AddComponent<EyeBlinking>();
			monster.AddComponent<MicrophoneInput>();
			Plain("FocusPoint", null).transform.localEulerAngles = new Vector3(0, 180, 0);
			Plain("StartMenu", null, typeof(StartMenu));
		});

		Headless.RegisterScene("HomeMenu", () =>
		{
			GameObject cam = Camera("Main Camera");
			cam.AddComponent<ScreenshotTaker>();
			Pieces pieces = MonsterObject.Instance.pieces;
			Plain("TutorialManager", null, typeof(TutorialManager));
			TutorialParts(cam.transform);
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
			home.menuExitButton = Plane("MenuExitButton", exit.transform);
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
			// The top bar: PoseFX slides its container between y 0.313 and 0.5, TopMenu.Show and Hide slide the bar
			// between y 0.25 and 0.4 in it, the top of the view and above it, in this frame; the arrows and title sit
			// in the part the in-house ad slides up.
			Transform frame = Plain("TopFrame", cam.transform).transform;
			frame.localPosition = new Vector3(0, 0, 0.27f);
			frame.localScale = Vector3.one * 0.3f;
			home.topBarContainer = Plain("TopBar", frame).gameObject;
			home.topBarContainer.transform.localPosition = new Vector3(0, 0.312923f, 0.2f);
			Transform top = Plain("TopMenu", home.topBarContainer.transform).transform;
			top.localPosition = new Vector3(0, 0.25f, 0);
			Transform inside = Plain("internalContainer", top).transform;
			Part("leftArrow", inside, new Vector3(-0.12f, -0.006f, 0), new Vector3(0.02f, 0.02f, 0.002f));
			Part("rightArrow", inside, new Vector3(0.12f, -0.006f, 0), new Vector3(0.02f, 0.02f, 0.002f));
			Text("pageTitle", inside).transform.localScale = new Vector3(0.005f, 0.005f, 0.005f);
			// The name plate: the name, the description under it, and the two boxes behind them that take their taps
			// (the red button, which the code puts beside the name, stands in front); they pop open and closed with
			// the name.
			TextMesh name = Text("monsterName", top);
			name.transform.localPosition = new Vector3(0, -0.04f, 0);
			home.homeDescription = Text("homeDescription", name.transform);
			Set(home, "homeName", name);
			NameEntry entry = Plain("NameEntry", null, typeof(NameEntry)).GetComponent<NameEntry>();
			entry.nameText = name;
			entry.descriptionText = home.homeDescription;
			Part("NameCollider", name.transform, new Vector3(0, 0, 1), new Vector3(25, 5, 1));
			Part("DescriptionCollider", home.homeDescription.transform, new Vector3(0, -6, 1), new Vector3(40, 5, 1));
			// The top-bar buttons whose textures the code swaps keep a TextureManager; the code places the camera and
			// make buttons at the screen's edges by their width (ten times their scale).
			foreach (string button in new[] { "cameraButton", "MakeButton" })
				Make(button, top, typeof(TextureManager)).transform.localScale = new Vector3(0.004f, 0.004f, 0.004f);
			Make("randomButton", top, typeof(TextureManager)).transform.localPosition = new Vector3(0.13f, -0.07f, 0);
			Make("playButton", top).transform.localPosition = new Vector3(0.12f, -0.33f, 0);
			top.gameObject.AddComponent<TopMenu>().makeButton = top.Find("MakeButton").gameObject;
			// The big lock over the view, faded out until a locked design shows it; it slides in from the side.
			Set(home, "bigLock", Part("BigEditLock", cam.transform, new Vector3(0, 0.05f, 0.45f), new Vector3(0.02f, 0.02f, 0.002f)));
			Popups(cam.transform);
			// The in-house ad in front of the camera, laid out in x and z; its banner or the top bar's make button goes to Make.
			InternalAd ad = Flat("InternalAd", cam.transform, Vector3.zero, 1).gameObject.AddComponent<InternalAd>();
			foreach (string part in new[] { "Part1", "Part2", "Part3", "Part4", "Silhouette" }) Set(ad, part, Make(part, ad.transform));
			Set(ad, "xButton", Part("xButton", ad.transform, new Vector3(0.06f, 0, 0.12f), new Vector3(0.02f, 0.002f, 0.02f)));
			SlidingPages(cam.transform);
			Options(cam.transform);
			// The hint picture in front of the camera, laid out in x and z, closed until a hint pops it open; rate-me
			// shows its two buttons, named as the tutorial's.
			HintsManager hints = Make("HintsManager", cam.transform, typeof(HintsManager), typeof(TextureManager)).GetComponent<HintsManager>();
			hints.transform.localScale = Vector3.zero;
			hints.transform.localEulerAngles = new Vector3(-90, 0, 0);
			Set(hints, "skipButton", Make("SkipButton2", hints.transform));
			Set(hints, "beginButton", Make("TutorialBeginButton", hints.transform));
			GameObject food = Make("Food", null, typeof(Food));
			Make("Larva", food.transform);
			Make("Mushroom", food.transform);
			// OrderManager puts itself at (0, 16.2, -0.177) in its frame: the frame brings that point 0.25 in front of the
			// camera, before the menus.
			OrderBoxes(Plain("OrderManager", Flat("OrderView", cam.transform, new Vector3(0, 0.0354f, 3.49f), 0.2f), typeof(OrderManager)).GetComponent<OrderManager>());
			Plain("OrderUploader", null, typeof(OrderUploader));
			// The make screen in front of the camera, at the scale its offsets fit: its letters drop in from y 0.4 and its
			// info slides in from x 0.4, out of view, to y 0.284 and x 0.16. The price's texts stand in the price.
			PoseFX pose = Plain("PoseFX", cam.transform, typeof(PoseFX)).GetComponent<PoseFX>();
			pose.transform.localPosition = new Vector3(0, 0, 0.3f);
			pose.transform.localScale = Vector3.one * 0.54f;
			Set(pose, "backButton", Part("BackButton", pose.transform, new Vector3(-0.2f, 0.25f, 0), Vector3.zero));
			Transform price = Plain("price", pose.transform).transform;
			Set(pose, "price", price.gameObject);
			Set(pose, "priceDollars", Text("priceDollars", price));
			Set(pose, "priceCents", Text("priceCents", price));
			// The buy panel, below the view until the screen slides it from y -0.2 up to 0, where its button (placed by
			// PoseFX, a ten-unit plane turned to face the camera) stands over the parts bar.
			Transform buyFrame = Plain("buyFrame", pose.transform).transform;
			buyFrame.localPosition = new Vector3(0, -0.185f, 0);
			GameObject buyPanel = Part("buyPanel", buyFrame, new Vector3(0, -0.2f, 0), Vector3.one, 0, false);
			Set(pose, "buyPanel", buyPanel);
			GameObject buy = Make("buyButton", buyPanel.transform);
			buy.GetComponent<BoxCollider>().size = new Vector3(10, 0.1f, 10);
			Set(pose, "buyButton", buy);
			Plain("ComingSoonFX", null, typeof(ComingSoonFX));
			Plain("PaintManager", null, typeof(PaintManager));
			// The memory game's four buttons, named as its taps are matched, in a square laid out in x and z; the game
			// opens at scale 0.057, half a metre in front of the camera.
			FartGame fart = Plain("FartGame", Flat("FartView", cam.transform, new Vector3(0, 0, 0.5f), 1), typeof(FartGame)).GetComponent<FartGame>();
			string[] colours = { "Green", "Red", "Blue", "Yellow" };
			for (int i = 0; i < 4; i++)
				Set(fart, colours[i].ToLower(), Part(colours[i], fart.transform, new Vector3(i % 2 == 0 ? -1.2f : 1.2f, 0, i < 2 ? 1.2f : -1.2f), new Vector3(1, 0.1f, 1)));
			// Its picture and the praise banner, whose textures the code swaps, are only seen.
			foreach (string picture in new[] { "background", "compliment" }) Set(fart, picture, Mesh(picture, fart.transform).AddComponent<TextureManager>().gameObject);
			Plain("Sleeping", null, typeof(Sleeping));
			// The splat cover over the whole view, untouchable until the puke needs wiping.
			GameObject cover = Make("ScreenCover", cam.transform);
			cover.transform.localPosition = new Vector3(0, 0, 0.3f);
			cover.transform.localScale = new Vector3(0.27f, 0.35f, 0.01f);
			cover.GetComponent<Collider>().enabled = false;
			Set(MonsterAnimator.Instance, "screenCover", cover);
			Set(Plain("paintBrush", null, typeof(PukeCleaning), typeof(TexturePaintInfluenceActor)).GetComponent<PukeCleaning>(), "screenCover", cover);
			// The drag area behind the monster; HomeGUI sizes its collider (15 x 1 x 9.5 local units). It moves with the
			// camera, past the monster at every turn and zoom (the camera circles 0.5 to 0.7 from it), facing the camera.
			GameObject window = Make("MonsterWindow", cam.transform);
			window.transform.localPosition = new Vector3(0, 0.02f, 0.85f);
			window.transform.localEulerAngles = new Vector3(90, 0, 0);
			window.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
			home.MonsterWindowCollider = window.GetComponent<BoxCollider>();
			// The gyro rig turns; the camera under it is the one GameplayCamera moves. The camera starts where it rests,
			// in front of the monster, and the rig is built last, so that the screens placed from the camera's view
			// at their start see it there before the rig first turns.
			GameObject rig = new GameObject("CameraRig");
			rig.transform.position = new Vector3(0, 0.08f, -0.75f);
			cam.transform.SetParent(rig.transform, false);
			cam.transform.localPosition = Vector3.zero;
			rig.AddComponent<GameplayCamera>().currentCamera = cam.GetComponent<Camera>();
		});

		Headless.RegisterScene("LoadingScene", () =>
		{
			Camera("Main Camera");
			Plain("Loading", null, typeof(Loading), typeof(YieldableObject));
		});

		Headless.RegisterScene("ARScene", () =>
		{
			// The scene camera, which the gyro turns, sees the monster. The UI camera, the main one that the code places
			// the buttons and tutorial with and takes taps through, is orthographic at the origin, looking along +z: its
			// view is 1.6 high, from 0.2 behind it to 3 in front, where the photo tutorial puts its pictures and skip
			// button; the monster stands behind it, out of its view.
			GameObject cam = Camera("SceneCamera");
			cam.tag = "Untagged";
			cam.AddComponent<ScreenshotTaker>();
			GameObject ui = Camera("UICamera");
			ui.transform.localPosition = Vector3.zero;
			Camera view = ui.GetComponent<Camera>();
			view.orthographic = true;
			view.orthographicSize = 0.8f;
			view.nearClipPlane = -0.2f;
			view.farClipPlane = 3f;
			view.depth = 1;
			// The photo screen's buttons in front of the UI camera, named as ARGUI matches its taps; the code moves them
			// to the screen's edges by their width (ten times their scale). The share tab slides between y -0.1 (open)
			// and -0.2 (closed) in a frame at the bottom of the view.
			ARGUI ar = Plain("ARGUI", null, typeof(ARGUI)).GetComponent<ARGUI>();
			ar.camera = cam;
			ar.SceneCamera = cam.GetComponent<Camera>();
			ar.UICamera = view;
			Vector3 small = new Vector3(0.01f, 0.01f, 0.002f);
			ar.actionButton = Part("ActionButton", ui.transform, new Vector3(0, -0.65f, 0.3f), small);
			ar.gyroButton = Part("GyroButton", ui.transform, new Vector3(0.1f, -0.65f, 0.3f), small);
			ar.switchCameraButton = Part("SwitchCamera", ui.transform, new Vector3(-0.1f, -0.65f, 0.3f), small);
			ar.toggleInteractionsButton = Part("ToggleInteractions", ui.transform, new Vector3(0.3f, -0.65f, 0.3f), small);
			ar.backButton = Part("BackButton", ui.transform, new Vector3(-0.4f, 0.7f, 0.3f), small);
			ar.menuExitButtonContainer = Plain("menuExitButtonContainer", ui.transform);
			ar.menuExitButtonContainer.transform.localPosition = new Vector3(0.4f, -0.45f, 0.3f);
			ar.menuExitButtonContainer.transform.localScale = new Vector3(0.004f, 0.004f, 0.004f);
			ar.menuExitButton = Plane("MenuExitButton", ar.menuExitButtonContainer.transform);
			Transform tabFrame = Plain("shareTabFrame", ui.transform).transform;
			tabFrame.localPosition = new Vector3(0, -0.2f, 0.3f);
			tabFrame.localScale = Vector3.one * 4;
			GameObject shareTab = Plain("shareTab", tabFrame);
			shareTab.transform.localPosition = new Vector3(0, -0.2f, 0);
			Set(ar, "shareTab", shareTab);
			ar.processingText = Hidden(Text("processingText", ui.transform));
			ar.shareMenu = Menu("ShareMenu", shareTab.transform, new[] { "PhotoRoll", "EmailInvite", "TextInvite", "FacebookShare", "TwitterShare", "IntentShare" }).GetComponent<MenuController>();
			Set(ar, "cameraRollButton", shareTab.transform.Find("ShareMenu/PhotoRoll").gameObject);
			Set(ar, "nativeShareButton", shareTab.transform.Find("ShareMenu/IntentShare").gameObject);
			Popups(ui.transform);
			Plain("TutorialManager", null, typeof(TutorialManager));
			TutorialParts(ui.transform);
			// The back of the top door, above the view while the doors stand open; ARGUI gives it its grid picture.
			Mesh("PlaneTop", ui.transform).AddComponent<TextureManager>().transform.localPosition = new Vector3(0, 1, 0.5f);
		});
	}
}

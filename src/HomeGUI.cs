/*
 * Drives the home screen and the monster design menus. Awake and Start lay out the scene, wire the
 * part menus and set up the save-slot listings. Each frame, Update routes taps by currentMode and
 * runs the name/description tab and the ad timer. Menus open through OpenMenu, which leads to
 * ActuallyOpenMenu; that either slides the shared designMenu container in or calls
 * SwapMenuWithNewMenu, and CloseDesignMenu slides it back out. activeMenu, currentMode and
 * TempVariables' current state are shared throughout and must agree. A separate path swaps the
 * world between a snow scene and the normal scene, based on which parts the monster wears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Holoville.HOTween;

/// <summary>
/// Scene singleton for the home screen. Other objects reach it through Instance, which Awake
/// assigns, so it is only valid after this component has woken.
/// </summary>
public class HomeGUI : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake to the last HomeGUI that woke. It is never cleared.
	/// </summary>
	[HideInInspector]
	public static HomeGUI Instance = null;
	/// <summary>
	/// Shared container that every design menu slides in with. Awake parks it at y -0.22.
	/// ActuallyOpenMenu tweens it to y 0, and CloseDesignMenu tweens it back to -0.22.
	/// </summary>
	[SerializeField]
	GameObject designMenu;
	/// <summary>
	/// Awake addresses this list by fixed index (0 arms, 1 body texture, 3 eye texture, 4 face, 6
	/// head, 7 legs, 9 mouth, 11 others), so reordering it in the inspector changes which pieces
	/// each menu receives. Other lookups go by GameObject name.
	/// </summary>
	public List<GameObject> designMenus = new List<GameObject>();	
	public GameObject mainMenuContainer;
	public GameObject mainMenu;
	[SerializeField]
	GameObject starterButton;
	public GameObject starterButtonBackground;
	/// <summary>
	/// True while a randomly generated monster is shown locked. Update then turns a tap on the
	/// monster window into an unlock popup, and a tap anywhere else into reloading slot 0.
	/// </summary>
	public bool isLockedRandomMonster = false;
	public GameObject world;
	public GameObject homeBackground;
	public GameObject houseHotSpot;
	public GameObject treeHotSpot;
	public GameObject hillsHotSpot;
	public GameObject moonHotspot;
	public Tweener hillsTween;
	public Tweener houseTween;
	public Tweener treeTween;
	public Tweener moonTween;
	public GameObject topBarContainer;
	public GameObject homeBottomBar;
	public MenuController currentMenuController;
	public MenuListing newMonsterListing;
	[HideInInspector]
	public string baseMenu = string.Empty;
	[HideInInspector]
	public int prevSaveIndex = 0;
	[SerializeField]
	GameObject bigLock;
	[SerializeField]
	GameObject editButton;
	[SerializeField]
	GameObject arButton;
	[SerializeField]
	GameObject makeButton;
	[HideInInspector]
	public Mode currentMode;
	[HideInInspector]
	public int currentTab;
	[HideInInspector]
	public GameObject activeMenu;
	public BoxCollider MonsterWindowCollider;
	[SerializeField]
	TextMesh homeName = null;
	public TextMesh homeDescription;
	float homeDescriptionTimer = 0;
	float editIdleTime = 0;
	public TextMesh iconName;
	public TextMesh iconDate;
	public GameObject camera;
	public GameObject saveButton;
	Tweener saveSlidingTween;
	[HideInInspector]
	public bool toSkipAskKeepDesign = false;
	int consecutiveShakeFrames = 0;
	[SerializeField]
	GameObject darkBackground;
	/// <summary>
	/// Number of starter menu listings before any save-slot listings are added. The first
	/// SetupStarterMenu call records it, and later calls remove the extras beyond it.
	/// </summary>
	int originalStarterMenuCount = 0;
	bool nameSetFirstFrame;
	public GameObject ARDoorTop;
	public GameObject ARDoorBottom;
	/// <summary>
	/// True while the doors opening after a scene transition are still animating. It holds back ads
	/// and the session-start interstitial, and delays the Christmas check.
	/// </summary>
	bool transitioning;

	bool christmasInit;
	[HideInInspector]
	public bool isChristmas;
	/// <summary>
	/// Christmas state as of the last CheckToDisplayXmasScene. Tween callbacks in the pop open and
	/// pop close chains read it, so a chain stops if the state flips midway.
	/// </summary>
	[HideInInspector]
	public bool wasChristmas;
	[HideInInspector]
	public bool containsAtLeastOneChristmasItem = false;
	[HideInInspector]
	public ParticleSystem worldDust;
	[HideInInspector]
	public ParticleSystem worldDust2;
	[HideInInspector]
	public ParticleSystem snow1;
	[HideInInspector]
	public ParticleSystem snow2;
	[HideInInspector]
	public ParticleSystem snow3;
	[SerializeField]
	GameObject makeGlow;
	[SerializeField]
	GameObject partsMakeGlow;
	[SerializeField]
	List<GameObject> disabledWhenRecording = new List<GameObject>();
	/// <summary>
	/// Countdown to the next ad, in seconds. Start and ManageAds reload it from the remote variable
	/// "TimeBetweenAdsInSeconds".
	/// </summary>
	float timeUntilAd = 5f;
	float analyticsTimer = 0;
	float designGameTimer = 10;
	int prevDesignGameTimer = 10;
	/// <summary>
	/// Seconds until the exit button's next attention nudge in edit mode. It resets to 3 after each
	/// nudge and whenever a menu opens.
	/// </summary>
	float timeTillAnimExitButton = 3;
	public GameObject menuExitButtonContainer;
	public GameObject menuExitButton;
	Tweener menuExitButtonAlphaTween;
	public bool foodOnScreen = false;
	
	// Achievement Variables
	public static bool changedMonster = false;
	public static bool usingPremade;
	
	/// <summary>
	/// True after CheckToShowBigLock has shown the padlock for a locked set.
	/// IsTryingToLeaveStarterMenu uses it to reload slot 0 when the user leaves the starter menu.
	/// </summary>
	bool showingBigLock;


	/// <summary>
	/// Builds the home screen before Start runs. The part menus receive their piece lists and
	/// covers, the text materials are set up, and the door transition runs if one is pending. Snow
	/// and dust particles are created, the edge-anchored buttons are placed, and the starter menu
	/// records its base listing count before any save listings are added.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		HOTween.Init();
		world.transform.localRotation = Quaternion.Euler(Vector3.zero);
		designMenu.transform.localPosition = new Vector3(0, -0.22f, designMenu.transform.localPosition.z);
		// Every design menu starts hidden at a common local height. Those with a MenuController
		// get home tab 1 and the item size range used on this screen.
		foreach (GameObject designMenu in designMenus)
		{
			designMenu.SetActive(false);
			designMenu.transform.localPosition = new Vector3(designMenu.transform.localPosition.x, 0.0123f, designMenu.transform.localPosition.z);
			MenuController menuController = designMenu.GetComponent<MenuController>();
			if (menuController != null) 
			{
				menuController.homeTab = 1;
				menuController.smallestSize = 0.0035f;
				menuController.largestSize = 0.00504f;
			}
		}

		// Index to piece mapping depends on the inspector order of designMenus; see the field
		// comment.
		designMenus[0].GetComponent<MenuController>().AssignListingPieces(MonsterObject.Instance.pieces.arms, true);  //ArmPiecesMenu
		designMenus[1].GetComponent<MenuController>().AssignListingPieces(MonsterObject.Instance.pieces.skinTextures, false);  //BodyTextureMenu
		designMenus[3].GetComponent<MenuController>().AssignListingPieces(MonsterObject.Instance.pieces.eyeTextures, false);  //EyesTextureMenu
		designMenus[4].GetComponent<MenuController>().AssignListingPieces(MonsterObject.Instance.pieces.face, true);  //FacePiecesMenu
		designMenus[6].GetComponent<MenuController>().AssignListingPieces(MonsterObject.Instance.pieces.head, true);  //HeadPiecesMenu
		designMenus[7].GetComponent<MenuController>().AssignListingPieces(MonsterObject.Instance.pieces.legs, true);  //LegPiecesMenu
		designMenus[9].GetComponent<MenuController>().AssignListingPieces(MonsterObject.Instance.pieces.mouth, true);  //MouthPiecesMenu
		designMenus[11].GetComponent<MenuController>().AssignListingPieces(MonsterObject.Instance.pieces.others, true);  //OthersPiecesMenu

		// Covers are set after the pieces are assigned, because SetListingCovers works from the
		// same piece lists.
		SetMenuListingCovers();

		newMonsterListing = GameObject.Find("NewMonsterListing").GetComponent("MenuListing") as MenuListing;
		newMonsterListing.gameObject.SetActive(false);
		homeName.renderer.material.shader = Shader.Find("GUI/3D Text Shader");
		homeName.renderer.material.SetColor("_Color", Color.black);

		// Wrapped at 46 characters here. Start rewraps it at 42.
		homeDescription.text = UsefulFunctions.GetWrappedText(MonsterObject.Instance.description, 46);
		homeDescription.renderer.material.shader = Shader.Find("GUI/3D Text Shader");
		homeDescription.renderer.material.SetColor("_Color", Color.black);
		// y 0.024 is the description's hidden position. ManageNameColliders treats any lower y as
		// shown.
		homeDescription.transform.localPosition = new Vector3(0, 0.024f, 0);

		// When arriving from another scene, the doors start nearly closed at ±0.00708 and ease
		// apart to ±0.02. Christmas scene detection waits for the bottom door's OnComplete, and
		// Start skips its own check while transitioning is set.
		if(TempVariables.Instance.transitioning)
		{
			SoundManager.Instance.PlaySound("Burp");
			transitioning = true;
			ARDoorTop.transform.localPosition = new Vector3(0, 0.00708f, 0);
			ARDoorBottom.transform.localPosition = new Vector3(0, -0.00708f, 0);
			HOTween.To(ARDoorTop.transform, 1.0f, 
				new TweenParms().Prop("localPosition", new Vector3(0, 0.02f, 0)).Ease(EaseType.EaseInBack));
			
			HOTween.To(ARDoorBottom.transform, 1.0f, 
				new TweenParms().Prop("localPosition", new Vector3(0, -0.02f, 0)).Ease(EaseType.EaseInBack).OnComplete( (o) => 
			            {
								CheckToDisplayXmasScene();
								transitioning = false;
			      }));
			
			// Cleared at once, so only this scene load plays the door animation.
			TempVariables.Instance.transitioning = false;
		}
		else
		{
			ARDoorTop.transform.localPosition = new Vector3(0, 0.02f, 0);
			ARDoorBottom.transform.localPosition = new Vector3(0, -0.02f, 0);
		}

		darkBackground.transform.localScale = new Vector3(0.1270425f, 0.1270425f, 0.1826601f);
		darkBackground.renderer.material.color = new Color(1,1,1,0);

		// Copies the main texture of each renderer under world onto this object's renderer, then
		// hides that renderer.
		List<GameObject> children = UsefulFunctions.GetAllGameObjectsInFamilyTree (world, false);
		foreach(GameObject child in children)
		{
			if(child.renderer != null)
				renderer.material.mainTexture = child.renderer.material.mainTexture;
		}
		this.renderer.enabled = false;


		// All three snow systems start stopped, and PopOpenChristmas plays them. The dust systems
		// keep running until the scene turns to Christmas.
		snow1 = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.Snow1, 0.05f);
		snow2 = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.Snow2, 0.05f);
		snow3 = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.Snow3, 0.05f);
		snow1.transform.position = new Vector3(0f, 0.32f, 0f);
		snow2.transform.position = new Vector3(0f, 0.32f, 0f);
		snow3.transform.position = new Vector3(0f, 0.32f, 0f);
		snow1.Stop();
		snow2.Stop();
		snow3.Stop();
		
		worldDust = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.WorldDust, 0.05f);
		worldDust2 = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.WorldDust2, 0.05f);
		worldDust.transform.position = Vector3.zero;
		worldDust2.transform.position = Vector3.zero;

		//this will put the menu on the main camera in the correct spot
		Vector3 worldPos = Camera.main.WorldToScreenPoint (menuExitButtonContainer.transform.position);
		Vector3 menuNewPos = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width - TempVariables.dpi * 0.1f, worldPos.y, worldPos.z));
		menuNewPos -= new Vector3 (menuExitButtonContainer.transform.lossyScale.x * 10f / 2f, 0f, 0f);
		menuExitButtonContainer.transform.position = menuNewPos;
		
		// Same anchoring on the left edge. Screen x 0 is converted back and moved right by half
		// the background's width.
		worldPos = Camera.main.WorldToScreenPoint (starterButtonBackground.transform.position);
		menuNewPos = Camera.main.ScreenToWorldPoint (new Vector3 (0f, worldPos.y, worldPos.z));
		menuNewPos += new Vector3 (starterButtonBackground.transform.lossyScale.x * 10f / 2f, 0f, 0f);
		starterButtonBackground.transform.position = menuNewPos;

		// The exit button starts invisible and not tappable. ActuallyOpenMenu fades it in and
		// enables its collider at the end of its slide.
		menuExitButton.renderer.material.color = Color.clear;
		menuExitButton.collider.enabled = false;

		// Passing false skips the controller's Awake. This first call also records
		// originalStarterMenuCount before any save listings exist.
		SetupStarterMenu (GetMenuControllerByName ("StarterMenu"), false);
		MenuController menu = GetMenuControllerByName ("StarterMenu");
		foreach (MenuListing listing in menu.menuItems)
		{
			listing.ForceSetCover();
		}

		MenuController partMakeMenu = GetMenuControllerByName("PartsMenu");
		//HIDE THE MORE APPS ICON IF DEACTIVATED THROUGH ADMIN
		if(!ParseManager.GetVariable("UseMoreApps", true))
		{
			// The last PartsMenu listing is the one taken out when the remote flag is off.
			// Removing it from menuItems and then re-running Awake makes the controller rebuild
			// from the shortened list.
			MenuListing moreApp = partMakeMenu.menuItems[partMakeMenu.menuItems.Count - 1];

			moreApp.gameObject.SetActive(false);
			moreApp.gameObject.collider.enabled = false;
			partMakeMenu.menuItems.Remove(moreApp);
		}
		partMakeMenu.Awake();

	}

	/// <summary>
	/// Finishes entering the home state. It removes the splash screen, places the world hotspots
	/// (the moon at zero scale until Christmas), and points touch input at the main camera. It then
	/// starts the tutorial on first launch or may show an interstitial, and loads the first ad
	/// delay.
	/// </summary>
	private void Start()
	{
		GameObject go = GameObject.Find("SplashScreen");
		if(go != null)
		{
			Destroy(go);
		}

		hillsHotSpot.transform.localPosition = new Vector3(0.0f, 1.5f, 2.66f);
		houseHotSpot.transform.localPosition = new Vector3(0.4f, 1.5f, 2.66f);
		treeHotSpot.transform.localPosition = new Vector3(-0.337f, 1.5f, 2.6f);
		moonHotspot.transform.localPosition = new Vector3(moonHotspot.transform.localPosition.x, 0.585f, moonHotspot.transform.localPosition.z);
		moonHotspot.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

		TouchManager.Inst.camera = Camera.main;
		MonsterAnimator.Instance.Resume();

		TempVariables.Instance.SetCurrentState(CurrentState.HOME);
		
		MonsterAnimator.Instance.PlayAnim("Loading", true);
		
		TempVariables.Instance.allowInteraction = true;
		bigLock.renderer.material.color = new Color(1, 1, 1, 0);

		// On first launch, the first-time flag is cleared both in memory and in PlayerPrefs, and
		// the monster is saved once.
		if(TempVariables.Instance.firstTime)
		{
			TutorialManager.inst.StartTutorial(TutorialState.HEY_YOU);
			TempVariables.Instance.firstTime = false;
			MonsterObject.Instance.TryToSaveMonster(true, false);
			PlayerPrefs.SetString("firstTime", "False");
			PlayerPrefs.Save();
		}
		else if(!UnlockManager.hasUnlockedAll && !transitioning && ChartboostManager.IsReadyForInsterstitial("sessionStart"))
		{
			ChartboostManager.ShowInterstitial("sessionStart");
		}

		SetMonsterNameText(MonsterObject.Instance.name);

		homeDescription.text = UsefulFunctions.GetWrappedText(MonsterObject.Instance.description, 42);

		if(!transitioning)
			CheckToDisplayXmasScene();

		// Ads wait 300 seconds by default at session start. ManageAds uses 120 seconds after an
		// ad.
		timeUntilAd = ParseManager.GetVariable("TimeBetweenAdsInSeconds", 300f);
	}
	
	/// <summary>
	/// Runs each frame. It forces portrait orientation, does one-time work on the first frame,
	/// handles the locked random monster, and then dispatches taps by currentMode. Name/description
	/// handling and the ad countdown run in every mode.
	/// </summary>
	private void Update()
	{
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.Portrait;

		// Fix for Achievement swap
		if(!nameSetFirstFrame)
		{
			SetMonsterNameText(MonsterObject.Instance.name);
			nameSetFirstFrame = true;
			
			// Log in the user, if we're not in the editor and selecting the user wants to be logged in.
			if(!Application.isEditor && !TempVariables.tutorialActive && Achievements.UserWantsToAutoLogin)
			{
				Achievements.Login();
			}
		}
		
		// Are we currently locked and not at a popup?
		if(isLockedRandomMonster && !PopupManager.Inst.isActive && TempVariables.Instance.currentState != CurrentState.POPUP)
		{
			if (TouchManager.Inst.isObjectTapped("MonsterWindow"))
			{
				SoundManager.Instance.PlaySound("ButtonPress");

				// Is this usable to us? i.e is do we have the ability to show a reward?
				if(RewardedAds.init.IsAdReady())
					PopupManager.Inst.LaunchPopup(string.Empty, 0, PopupType.UNLOCK_MONSTER_OR_VIDEO);
				else
					PopupManager.Inst.LaunchPopup(string.Empty, 0, PopupType.UNLOCK_MONSTER);
			}
			else if (TouchManager.Inst.getObjectTapped() != "") //this is to unlock the monster after you close the popup and tap another screen
			{
				isLockedRandomMonster = false;
				MonsterObject.Instance.TryToLoadMonster(0);
				MenuButtonManager.Instance.TurnLockOff();
				MonsterObject.Instance.ToggleBodyCollisions(true);
			}
		}

		switch (currentMode) 
		{
			case Mode.HOME:				
				//this is to check if the tutorial is on so the needTap will be ignored
				if(!TempVariables.tutorialActive)
				{
					if (TouchManager.Inst.isObjectTapped("StarterButton"))
					{
						SoundManager.Instance.PlaySound("ButtonPress");
						GameplayCamera.Instance.ResetCamera();

						Instance.OpenMenu("StarterMenu");
					}
				}
				// Back button on the home screen asks to quit. It is ignored while paused,
				// ordering, paging, in a popup, in options, in the tutorial or asleep, and the
				// flag is consumed so it fires once.
				if (TouchManager.Inst.hitBackButton && Time.timeScale > 0 &&
				    Instance.currentMode != Mode.ORDERING && !SlidingPages.inst.IsActive() && TempVariables.Instance.currentState != CurrentState.POPUP &&
				    !OptionsMenuManager.inst.isActive && !TempVariables.tutorialActive && TempVariables.Instance.currentState != CurrentState.SLEEPING)
				{
					PopupManager.Inst.LaunchPopup("Are you sure you want to exit My Little Monster?", 
					                                        17, 
					                                        PopupType.SHOULD_EXIT_APP);
					TouchManager.Inst.hitBackButton = false;
				}
			
				break;
			case Mode.EDIT:
				ManageEditMode();
				break;
			
			case Mode.FEEDING:
				if (!TempVariables.tutorialActive && TouchManager.Inst.isObjectTapped("StarterButton"))
				{
					SoundManager.Instance.PlaySound("ButtonPress");
					GameplayCamera.Instance.ResetCamera();
					
					Instance.OpenMenu("StarterMenu");
				}
				break;

			case Mode.PLAY_MENU:
				break;
			
		}
		
		ManageNameColliders();
		ManageAds();
		
		// The analytics timer runs every frame, and SwitchMode resets it on entering HOME or EDIT.
		analyticsTimer += Time.deltaTime;
	}
	
	/// <summary>
	/// Counts the ad timer down only outside the tutorial, popups and an open internal ad. Once it
	/// reaches zero, and only while idle on the Home room in HOME mode, it shows one ad and reloads
	/// the timer. The timer stays at or below zero until those conditions hold, so the ad fires at
	/// the first moment they do.
	/// </summary>
	private void ManageAds()
	{
		if(!TempVariables.tutorialActive && TempVariables.Instance.currentState != CurrentState.POPUP && !InternalAd.inst.active) 
		{
			timeUntilAd -= Time.deltaTime;
		}

		if(timeUntilAd <= 0 && !TempVariables.tutorialActive && currentMode == Mode.HOME && TopMenu.inst.GetRoom() == Room.Home && 
		   !TempVariables.tutorialActive && !PopupManager.Inst.isActive && TempVariables.Instance.currentState != CurrentState.POPUP && 
		   TempVariables.Instance.currentState != CurrentState.OPTIONS_MENU && TempVariables.Instance.currentState != CurrentState.SLEEPING && 
		   TempVariables.Instance.currentState != CurrentState.CLEANING_PUKE && !transitioning && !TempVariables.Instance.isTalking)
		{
			// Random.Range with ints excludes the upper bound. With the default of 3 it returns 0,
			// 1 or 2, so the internal ad opens one time in three. The remaining cases try the
			// interstitial only when not everything is unlocked, and fall back to the internal ad
			// if none is ready.
			if(Random.Range(0, (int)ParseManager.GetVariable("OneInThisIs3DPrintAd", 3f)) == 1)
			{
				InternalAd.inst.Open();
			}
			else if(!UnlockManager.hasUnlockedAll)
			{
				if(ChartboostManager.IsReadyForInsterstitial("sceneTransition"))
				{
					// Pending save images are stored before the interstitial takes over.
					TempVariables.Instance.SaveAnySaveImages(false);
					ChartboostManager.ShowInterstitial("sceneTransition");
				}
				else
				{
					InternalAd.inst.Open();
				}
			}

			timeUntilAd = ParseManager.GetVariable("TimeBetweenAdsInSeconds", 120f);
		}
	}

	/// <summary>
	/// Hides the description at once by tweening it to its hidden y of 0.024. It zeroes the timer
	/// so the automatic close in ManageNameColliders does not fire again.
	/// </summary>
	public void ForceCloseDescription()
	{
		homeDescriptionTimer = 0f;
				
		SoundManager.Instance.PlaySound("tabClose");
		HOTween.To(homeDescription.transform, 0.35f, 
		           new TweenParms().Prop("localPosition", new Vector3(0, 0.024f, 0)).Ease(EaseType.EaseInQuad));
	}
	
	/// <summary>
	/// Handles taps on the monster's name and description, except in the posing states. A first tap
	/// on the name drops the description open for 4 seconds. A tap on the name while it shows, or a
	/// tap on the description itself, switches to edit mode and queues AutoProgression steps that
	/// open NameInfoMenu.
	/// </summary>
	private void ManageNameColliders()
	{
		var state = TempVariables.Instance.currentState;
		if (state != CurrentState.SHIRT_CUSTOM_POSING && state != CurrentState.SHIRT_PREMADE_POSING && 
            state != CurrentState.POSING && state != CurrentState.PHONE_CASE_POSING && state != CurrentState.POSTCARD_POSING) 
		{
			if (TouchManager.Inst.isObjectTapped("NameCollider")) 
			{
				if (!foodOnScreen)
				{
					//Open name Menu if the description is closed, Close it if it's open
					if (homeDescription.transform.localPosition.y < 0.024f && !(activeMenu != null && activeMenu.name == "MakeMenu")) 
					{
						PoseFX.inst.StartCloseSequence(true);
						SoundManager.Instance.PlaySound("ButtonPress");
						
						// Retracts the description before the editor opens, so the automatic close
						// is cancelled.
						if (homeDescriptionTimer >= 0)
						{
							homeDescriptionTimer = 0;
							
							SoundManager.Instance.PlaySound("tabClose");
							HOTween.To(homeDescription.transform, 0.35f, 
							           new TweenParms().Prop("localPosition", new Vector3(0, 0.024f, 0)).Ease(EaseType.EaseInQuad));
						}

						MenuButtonManager.Instance.SetMenuListingEnables("all");

						MonsterWindowCollider.enabled = true;
						// Same monster window collider as TapTheMakeButton (size z 9.5).
						// SwitchMode(EDIT) later sets z to 8.3, but SwitchMode returns early when
						// already in EDIT.
						MonsterWindowCollider.center = new Vector3(0, 0, -0.45f);
						MonsterWindowCollider.size = new Vector3(15, 1, 9.5f);

						TempVariables.Instance.SetCurrentState(CurrentState.EDIT);
						MonsterObject.Instance.ToggleBodyCollisions(false);

						SoundManager.Instance.FadeOutXmasMusic();
						SoundManager.Instance.PlayMusic("BuildingMusic");

						foreach (GameObject designMenu in designMenus) 
						{
							if (designMenu.name == "NameInfoMenu") 
							{
								AutoProgression.Inst.ClearSequence();
								
								// If it's not the current menu open it up
								if (this.activeMenu != designMenu.gameObject)
								{
									if (currentMode == Mode.HOME)
									{
										this.currentTab = 1;
									}
									else if (this.currentTab > 1)
									{
										AutoProgression.Inst.AddCloseMenu();
									}
									
									AutoProgression.Inst.AddMoveToMenuListing(GetMenuControllerByName("PartsMenu"), 10, false, true);
									AutoProgression.Inst.AddSelectListing(designMenu.GetComponent<MenuController>(), 0);
								}
								else
								{
									this.currentTab = 2;
									AutoProgression.Inst.AddMoveToMenuListing(designMenu.GetComponent<MenuController>(), 0, true, true);
								}
								
								AutoProgression.Inst.StartSequence();
							}
						}
						
						// Always BE in Edit Mode
						this.SwitchMode(Mode.EDIT);
					}
					else 
					{
						//close description
						HOTween.To(homeDescription.transform, 0.35f, 
						           new TweenParms().Prop("localPosition", new Vector3(0, -0.024f, 0)).Ease(EaseType.EaseOutQuad));
						
						SoundManager.Instance.PlaySound("tabOpen");
						homeDescriptionTimer = 4;					
					}
				}
			} 
			else if (TouchManager.Inst.isObjectTapped("DescriptionCollider") && !foodOnScreen) 
			{
				// if the current menu isn't the nameMenu, close current menu and open the nameMenu
				if (!(activeMenu != null && activeMenu.name == "MakeMenu")) 
				{
					SoundManager.Instance.PlaySound("ButtonPress");

					MenuButtonManager.Instance.SetMenuListingEnables("all");

					MonsterWindowCollider.enabled = true;
					MonsterWindowCollider.center = new Vector3(0, 0, -0.45f);
					MonsterWindowCollider.size = new Vector3(15, 1, 9.5f);

					TempVariables.Instance.SetCurrentState(CurrentState.EDIT);
					MonsterObject.Instance.ToggleBodyCollisions(false);
					
					foreach (GameObject designMenu in designMenus) 
					{
						if (designMenu.name == "NameInfoMenu") 
						{
							AutoProgression.Inst.ClearSequence();
							
							// If it's not the current menu open it up
							if (this.activeMenu != designMenu.gameObject)
							{
								if (currentMode == Mode.HOME)
								{
									this.currentTab = 1;
								}
								else if (this.currentTab > 1)
								{
									AutoProgression.Inst.AddCloseMenu();
								}
								
								// Same sequence as the name tap, but the description targets
								// listing 1 of NameInfoMenu.
								AutoProgression.Inst.AddMoveToMenuListing(GetMenuControllerByName("PartsMenu"), 10, false, false);
								AutoProgression.Inst.AddSelectListing(designMenu.GetComponent<MenuController>(), 1);
							}
							else
							{
								this.currentTab = 2;
								AutoProgression.Inst.AddMoveToMenuListing(designMenu.GetComponent<MenuController>(), 1, true, true);
							}

							AutoProgression.Inst.StartSequence();
						}
					}

					SoundManager.Instance.FadeOutXmasMusic();
					SoundManager.Instance.PlayMusic("BuildingMusic");
					
					// Always BE in Edit Mode
					this.SwitchMode(Mode.EDIT);
				}
			}
			// The automatic close. While the user is editing the description, the timer is set to
			// a tiny positive value instead, so it expires again on the next frame and is
			// rechecked until editing ends.
			if (homeDescriptionTimer > 0) 
			{
				homeDescriptionTimer -= Time.deltaTime;
				
				if (homeDescriptionTimer <= 0) 
				{
					if(!NameEntry.Inst.IsCurrentlyEditingDescription()) //don't close description if user is editing it
					{
						SoundManager.Instance.PlaySound("tabClose");
						HOTween.To(homeDescription.transform, 0.35f, 
						           new TweenParms().Prop("localPosition", new Vector3(0, 0.024f, 0)).Ease(EaseType.EaseInQuad));
					}
					else
					{
						homeDescriptionTimer = 0.00000001f;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Changes currentMode and applies its side effects. It does nothing if the mode is unchanged.
	/// Leaving EDIT closes the design menu, plays the done animation when going HOME and fades the
	/// exit button out. Entering HOME or EDIT resets state, colliders, collisions and music.
	/// </summary>
	public void SwitchMode(Mode newMode)
	{
		if(currentMode != newMode) {
			
			if (currentMode == Mode.HOME) 
			{
				
			}
			else if (currentMode == Mode.EDIT) 
			{
				CloseDesignMenu();
				if (newMode == Mode.HOME) 
				{
					MonsterAnimator.Instance.PlayAnim("DoneCustomizing");
				}
				
				menuExitButton.collider.enabled = false;
				// Kills any running fade first, so two alpha tweens never fight over the exit
				// button's color.
				if(menuExitButtonAlphaTween != null)
				{
					menuExitButtonAlphaTween.Kill();
				}
				menuExitButtonAlphaTween = HOTween.To(menuExitButton.renderer.material, 0.25f, 
				                                      new TweenParms().Prop("color", new Color(1, 1, 1, 0)));
			}
			
			if (newMode == Mode.HOME) 
			{		
				TempVariables.Instance.SetCurrentState(CurrentState.HOME);		
				MonsterWindowCollider.enabled = true;
				if(!TempVariables.tutorialActive)
				{
					// During the tutorial, body collisions stay off when returning home.
					MonsterObject.Instance.ToggleBodyCollisions(true);
				}

				if (GameplayCamera.Instance != null) {
					GameplayCamera.Instance.ResetCamera();
				}
				
				SoundManager.Instance.StopMusic(1.5f);
				MonsterObject.Instance.SetBodyCollisions("Normal");

				analyticsTimer = 0f;
			}
			

			else if (newMode == Mode.EDIT) 
			{
				TempVariables.Instance.SetCurrentState(CurrentState.EDIT);

				MenuButtonManager.Instance.SetMenuListingEnables("all");
				Food.inst.StopHueWheel();

				MonsterWindowCollider.enabled = true;
				MonsterWindowCollider.center = new Vector3(0, 0, -0.45f);
				// Edit mode uses a shorter monster window collider (z 8.3) than the 9.5 set by the
				// direct edit entry points.
				MonsterWindowCollider.size = new Vector3(15, 1, 8.3f);

				MonsterObject.Instance.ToggleBodyCollisions(false);
				
				SoundManager.Instance.FadeOutXmasMusic();
				SoundManager.Instance.PlayMusic("BuildingMusic");

				analyticsTimer = 0f;
			}
			this.currentMode = newMode;
			
		}
	}
	
	public void ResetEditIdleTime()
	{
		editIdleTime = 0;
	}
	
	/// <summary>
	/// Coroutine that logs the time before and after waiting the given number of seconds.
	/// </summary>
	IEnumerator Wait(float duration)
	{
		Debug.Log("Start Wait() function. The time is: " + Time.time);
		Debug.Log("Float duration = " + duration);
		
		yield return new WaitForSeconds(duration);
		
		Debug.Log("End Wait() function and the time is: " + Time.time);
		
	}
	
	/// <summary>
	/// Opens MakeMenu through an AutoProgression sequence, closing any open menu first when already
	/// editing. It sets currentMode directly instead of calling SwitchMode, so SwitchMode's EDIT
	/// side effects (stopping the hue wheel, the 8.3 collider, resetting the analytics timer) do
	/// not run here.
	/// </summary>
	public void TapTheMakeButton ()
	{
		SoundManager.Instance.PlaySound("ButtonPress");
		
		// Make sure they're all re-enabled here	
		MenuButtonManager.Instance.SetMenuListingEnables("all");

		MonsterWindowCollider.enabled = true;
		MonsterWindowCollider.center = new Vector3(0, 0, -0.45f);
		MonsterWindowCollider.size = new Vector3(15, 1, 9.5f);
		TempVariables.Instance.SetCurrentState(CurrentState.EDIT);
		
		if (saveSlidingTween != null) 
		{
			saveSlidingTween.Kill();
		}
		MonsterObject.Instance.ToggleBodyCollisions(false);
		
		//Automatic way of opening MakeMenu
		AutoProgression.Inst.ClearSequence();
		if (currentMode == Mode.EDIT) 
			AutoProgression.Inst.AddCloseMenu();
		AutoProgression.Inst.AddOpenMenu("MakeMenu", GetMenuControllerByName("MakeMenu"));
		AutoProgression.Inst.StartSequence();

		SoundManager.Instance.FadeOutXmasMusic();
		SoundManager.Instance.PlayMusic("BuildingMusic");

		currentMode = Mode.EDIT;
	}
	
	/// <summary>
	/// Hides the big padlock with a fade when the set is unlocked. Otherwise it shows it sliding in
	/// from a randomly chosen side (x ±0.32) to the centre while fading from clear to white.
	/// Passing MonsterSet.NONE is how other methods dismiss it, assuming that set counts as
	/// unlocked.
	/// </summary>
	public void CheckToShowBigLock(MonsterSet monsterSet)
	{
		if(UnlockManager.Inst.IsUnlocked(monsterSet))
		{
			showingBigLock = false;
			HOTween.To(bigLock.renderer.material, 0.35f, 
					   new TweenParms().Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseOutQuad));			
		}
		else
		{
			showingBigLock = true;
			bigLock.SetActive(true);
			bigLock.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
			Vector3 lockPos = bigLock.transform.localPosition;
			bigLock.transform.localPosition = new Vector3((Random.Range(0, 2) == 1) ? 0.32f : -0.32f, lockPos.y, lockPos.z);
			bigLock.renderer.material.color = new Color(1, 1, 1, 0);
			HOTween.To(bigLock.transform, 0.5f, 
					   new TweenParms().Prop("localPosition", new Vector3(0, lockPos.y, lockPos.z)).Ease(EaseType.EaseOutQuad));
			HOTween.To(bigLock.renderer.material, 0.35f, 
				new TweenParms().Prop("color", Color.white).Ease(EaseType.EaseInSine));
			
			UsefulFunctions.SetNewTexture(bigLock, "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/Locks/iPhone_Gallery_Padlock_Big2");
		}
	}
	
	/// <summary>
	/// Kills every HOTween tween in the scene, not only those this class started.
	/// </summary>
	public void CancelTweens()
	{
		HOTween.Kill();
	}
	
	//Runs the stuff to close out edit mode
	private void ManageEditMode() 
	{
		//this is to not go to the staterMenu if there is a Tutorial acting
		if(!TempVariables.tutorialActive)
		{
			if (TouchManager.Inst.isObjectTapped("StarterButton")) 
			{
				SoundManager.Instance.PlaySound("ButtonPress");
				GameplayCamera.Instance.ResetCamera();
				
				Instance.OpenMenu("StarterMenu", "", true);
			}
			else if (TouchManager.Inst.isObjectTapped(menuExitButton.name) || 
			         TouchManager.Inst.hitBackButton && Instance.currentMode != Mode.ORDERING && !SlidingPages.inst.IsActive()
			         && TempVariables.Instance.currentState != CurrentState.POPUP &&
			         !OptionsMenuManager.inst.isActive || TempVariables.tutorialActive)
			{
				if(PopupManager.Inst.isActive)
				{
				}
				else
				{
					TouchManager.Inst.hitBackButton = false;
					SoundManager.Instance.PlaySound("ButtonPress");
					
					// Painting exits through PaintManager's own path home. Other edit states
					// switch room.
					if(TempVariables.Instance.currentState == CurrentState.PAINTING)
					{
						PaintManager.Inst.GoBackToHome = true;
						TempVariables.Instance.SetCurrentState(CurrentState.HOME);
					}
					else 
					{
						TopMenu.inst.SwitchRoom(Room.Home);
					}
				}
			}
			else if (TouchManager.Inst.isObjectTapped("MonsterWindow")) //if user taps the monster window, close out the current menus
			{
				if(activeMenu != null)
				{	
					if(activeMenu != null)
					{
						MenuController menu = GetMenuControllerByName(activeMenu.name);
						//Make Sure this is a locked menu
						if(menu != null && menu.menuItems[menu.currentIndex].cover == CoverType.LOCKED)
							menu.SelectButton(menu.currentIndex);
					}
				}
			}
		
			if(activeMenu != null && activeMenu.name == "PoseMenu" && !PopupManager.Inst.isActive && TouchManager.Inst.isObjectTapped("MonsterWindow"))
			{
				//only if the pose menu is open, be able to tap monster to get random pose
				MenuController poseMenu = GetMenuControllerByName("PoseMenu");
				MenuButtonManager.Instance.ClickButton(poseMenu, poseMenu.menuItems[poseMenu.currentIndex].name);
				SoundManager.Instance.PlaySound("ButtonPress");
			}

			// Idle time counts only with no fingers down, outside posing and outside popups. Any
			// touch resets it.
			if(TouchManager.Inst.touchPos.Count == 0 && TempVariables.Instance.currentState != CurrentState.POSING && !PopupManager.Inst.isActive)
			{
				editIdleTime += Time.deltaTime;
			}
			else
			{
				editIdleTime = 0.0f;
			}

			//this checks that there has been no touch in 15 secs
			if(editIdleTime >= 15f) 
			{
				TopMenu.inst.SwitchRoom(Room.Home);
			}
		}

		//this animates the exit button to show the user where it is onscreen
		timeTillAnimExitButton -= Time.deltaTime;
		if(timeTillAnimExitButton < 0)
		{
			timeTillAnimExitButton = 3f;
			HOTween.To (menuExitButton.transform, 0.2f, 
               new TweenParms().Prop("localPosition", new Vector3(-3.5f, 0, 0)).Ease(EaseType.EaseOutQuad).OnComplete((o) =>
           {
				HOTween.To (menuExitButton.transform, 0.5f, 
       			        new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBounce));
           }));
		}
	}
	
	/// <summary>
	/// On pause, it closes open sliding pages in edit mode and saves the drop timer, a UTC
	/// timestamp, points and hunger to PlayerPrefs. On resume, it subtracts the whole seconds spent
	/// away from waitToDropTime. For example, after 100 s away a 300 s wait becomes 200. If more
	/// time passed than was left, it goes to 0.
	/// </summary>
	void OnApplicationPause(bool isPausing)
	{
		if(isPausing)
		{
			Debug.Log("Pausing 5");
			//this is to go back to the starter menu in the editMode
			if(currentMode == Mode.EDIT)
			{
				if(!TempVariables.tutorialActive && !PopupManager.Inst.isActive)
				{
					SlidingPages.inst.ClosePages();
				}
			}
			// When your App quits we want to keep track of the tim eremaing for us to spawn our monster
			PlayerPrefs.SetFloat("WaitToDropTime",TempVariables.Instance.waitToDropTime);
			PlayerPrefs.SetString("LastSessionTime", System.DateTime.UtcNow.ToString());
			PlayerPrefs.SetFloat("TotalPointsGained", TempVariables.Instance.totalPointsGained);
			PlayerPrefs.SetFloat("hungerLevel", Feeding.inst.hungerLevel);
			PlayerPrefs.Save();
		}
		else
		{
			Debug.Log ("Resuming 5");
			// With no stored timestamp, as on a first resume without a prior pause, the drop timer
			// is left as is.
			string lastSessionTime = PlayerPrefs.GetString("LastSessionTime", "");
			
			if(lastSessionTime != "")
			{
				long now = System.DateTime.UtcNow.Ticks;
				long lastSessionTimes = System.DateTime.Parse(lastSessionTime).Ticks;
				
				// Our difference is in Ticks, go to seconds
				long longsinceLastSession = (now - lastSessionTimes)/System.TimeSpan.TicksPerSecond;
				
				if(longsinceLastSession > TempVariables.Instance.waitToDropTime)
				{
					// We have waited longer that currently right now
					// for now let's drop it with no waiting
					TempVariables.Instance.waitToDropTime = 0;
				}
				else
				{
					// We still need to wait some time
					TempVariables.Instance.waitToDropTime -= (long)longsinceLastSession;
				}
			}
		}
	}
	
	/// <summary>
	/// Shows or hides the GameObject of whatever MenuController was last stored in
	/// currentMenuController.
	/// </summary>
	public void SetCurrentMenuActive (bool newActive)
	{
		currentMenuController.gameObject.SetActive(newActive);
	}
	
	/// <summary>
	/// Coroutine that waits for the download and applies it as the listing's main texture only when
	/// the request reports no error.
	/// </summary>
	private IEnumerator TryToGrabImage(MenuListing newListing, WWW www)
	{
		
		yield return www;
		if(www.error == null)
		{
			newListing.gameObject.renderer.material.SetTexture("_MainTex",www.texture);
			
			
		}
	}
	
	
	/// <summary>
	/// Trims MakeMenu for this session and then re-runs its Awake so it rebuilds from the trimmed
	/// list. The loop walks backwards so Remove at index i does not shift listings not yet visited.
	/// Each listing's collider is disabled. The three special monster listings are hidden and
	/// removed once their set is unlocked, and the Tshirt and PhoneCase listings are removed from
	/// the list.
	/// </summary>
	public void SetMakeMenu()
	{
		MenuController makeMenu = GetMenuControllerByName("MakeMenu");
		
		for(int i = makeMenu.menuItems.Count - 1; i >= 0; i--)
		{
			Debug.Log(makeMenu.menuItems[i].name);
			string temp = makeMenu.menuItems[i].name;
			if(makeMenu.menuItems[i].collider != null)
			{
				makeMenu.menuItems[i].collider.enabled = false;
			}

			if(temp == "PaintballMonster" || temp == "MegaMonster" || temp == "TikiMonster")
			{
				if(UnlockManager.Inst.IsUnlocked(makeMenu.menuItems[i].monsterSet))
				{
					makeMenu.menuItems[i].gameObject.SetActive(false);
					if(makeMenu.menuItems[i].collider != null)
					{
						makeMenu.menuItems[i].collider.enabled = false;
					}
					makeMenu.menuItems.Remove(makeMenu.menuItems[i]);
				}
			}

			if (temp == "Tshirt" || temp == "PhoneCase")
			{
				makeMenu.menuItems.Remove(makeMenu.menuItems[i]);
			}
		}
		makeMenu.Awake();
	}
	
	/// <summary>
	/// Shortcut that opens with no hue slider name and no frame delay.
	/// </summary>
	public void OpenMenu(string newMenuName)
	{
		OpenMenu(newMenuName, "", false);
	}
	
	/// <summary>
	/// Opening runs as a coroutine so it can wait a frame before acting and around saving a random
	/// monster.
	/// </summary>
	public void OpenMenu(string newMenuName, string hueSliderName, bool delayOneFrame)
	{
		StartCoroutine(OpenMenuSaveRandom(newMenuName, hueSliderName, delayOneFrame));
	}
	
	/// <summary>
	/// Does nothing if the requested menu is already active. Opening the starter menu while a
	/// randomly created monster is flagged in PlayerPrefs saves that monster, clears the flag and
	/// waits a frame before ActuallyOpenMenu runs.
	/// </summary>
	private IEnumerator OpenMenuSaveRandom(string newMenuName, string hueSliderName, bool delayOneFrame)
	{
		if(delayOneFrame)
			yield return null;
		
		if(activeMenu == null || activeMenu.name != newMenuName)
		{
			if(PlayerPrefs.GetString("IsRandomlyCreatedMonster", "false") == "true" && newMenuName == "StarterMenu")
			{
				//this is so that when the user locks onto a randomly created monster that the app saves it when
				//they attempt to change the monster
				MonsterObject.Instance.TryToSaveMonster(false, true);
				PlayerPrefs.SetString("IsRandomlyCreatedMonster", "false");
				yield return null;
			}
			ActuallyOpenMenu(newMenuName, hueSliderName);
		}
		yield return null;
	}
	
	/**
     *Here is the main logic for opening menus
     */
	public Tweener ActuallyOpenMenu (string newMenuName, string hueSliderName) 
	{
		//this is to not open any new menu when your tapping the monster or any other item
		//that isn't tagged as a close menu button
		if(activeMenu == null || activeMenu.name != newMenuName)
		{	
			//if the user is going into a part menu, move back to the part selection
			if(newMenuName != "PoseMenu" && TopMenu.inst.GetRoom() != Room.Dress)
			{
					TopMenu.inst.SwitchRoom(Room.Dress);
			}

			// Fresh open: not yet editing, or editing with no menu up. Otherwise an open menu is
			// swapped for the new one.
			if (currentMode != Mode.EDIT || activeMenu == null) 
			{
				SwitchMode(Mode.EDIT);
				timeTillAnimExitButton = 3f;
				changedMonster = false;
				
				editIdleTime = 0;	
							
				//CHECK TO SEE IF A MENU IS OPEN AND IF SO CLOSE IT 
				//AN OPENMENU() CALL WHEN A MENU IS OPEN IS A SWAP MENU CALL
				if (activeMenu != null) 
				{
					// activeMenu is null whenever this fresh-open branch runs in EDIT mode.
					// Outside EDIT, SwitchMode has already closed the menu and cleared activeMenu,
					// so this TurnMenuOff is a safety step.
					TurnMenuOff(activeMenu);
				} 
				
				GameObject newMenu = null;
				foreach (GameObject designMenu in designMenus) 
				{
					// Force a setup start coroutine
					if (designMenu.name == newMenuName) 
					{
						MenuController menu = designMenu.GetComponent("MenuController")as MenuController;
						designMenu.SetActive(true);
						activeMenu = designMenu;	
						
						// TongueSlider has its own positioning. Every other menu is a
						// MenuController that gets reorganized and scrolled to its start.
						if (designMenu.name == "TongueSlider") 
						{
							TongueSlider slide = designMenu.GetComponent("TongueSlider") as TongueSlider;
							slide.SetStartingPosition();
						}
						else 
						{
							menu.ReorganizeMenu();
							menu.SetToStartSpot();
						}
						newMenu = designMenu;

						// The starter menu rebuilds its save listings each time it opens. Passing
						// true also re-runs Awake and the covers.
						if (newMenuName == "StarterMenu") 
						{
							SetupStarterMenu(menu, true);
						}
						break;
					}
				}
				
				// Only the six part menus set a matching CurrentState. Others keep the EDIT state
				// set by SwitchMode.
				switch (newMenuName) 
				{
					case "BodyTextureMenu":
						TempVariables.Instance.SetCurrentState(CurrentState.BODY);
						break;
					case "FacePiecesMenu":
						TempVariables.Instance.SetCurrentState(CurrentState.FACE);
						break;
					case "ArmPiecesMenu":
						TempVariables.Instance.SetCurrentState(CurrentState.ARMS);
						break;
					case "LegPiecesMenu":
						TempVariables.Instance.SetCurrentState(CurrentState.LEGS);
						break;
					case "HeadPiecesMenu":
						TempVariables.Instance.SetCurrentState(CurrentState.HEAD);
						break;
					case "MouthPiecesMenu":
						TempVariables.Instance.SetCurrentState(CurrentState.MOUTH);
						break;
				}

				SoundManager.Instance.PlaySound("tabOpen");
				if(menuExitButtonAlphaTween != null)
				{
					menuExitButtonAlphaTween.Kill();
				}
				menuExitButtonAlphaTween = HOTween.To(menuExitButton.renderer.material, 0.15f, 
				                                      new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
				// Make it animate in from color to the right
				menuExitButton.transform.localEulerAngles = new Vector3(0, 180, 0);
				menuExitButton.transform.localPosition = new Vector3(4.45f, 0, 0);
											
				HOTween.To(menuExitButton.transform, 0.2f, 
		                   new TweenParms().Prop("localPosition", new Vector3(-1.5f, 0, 0)).Delay(0.1f).Ease(EaseType.EaseInQuad).OnComplete((j) =>
				           {										
								menuExitButton.transform.localEulerAngles = new Vector3(0, 0, 0);
								HOTween.To(menuExitButton.transform, 0.15f, 
							           new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutQuad).OnComplete((k) =>
				       					{
                       						 menuExitButton.collider.enabled = true;
                      					 }));
				           }));

				// designMenu here is the shared container field, not the loop variable. Collisions
				// on the new menu turn on only after the container reaches y 0.
				return HOTween.To(designMenu.transform, 0.25f, 
			
				           new TweenParms().Prop("localPosition", new Vector3(0, 0, designMenu.transform.localPosition.z)).Ease(EaseType.EaseOutQuad).OnComplete((o) =>
				           {
								SetCollisionActive(newMenu, true);
				           }));


			} 
			else if (!IsTryingToLeaveStarterMenu(newMenuName)) //if the current menu is not equal to StarterMenu, swap them
			{
				return SwapMenuWithNewMenu(newMenuName, hueSliderName);	
			}
		}
		return null;
	}


	/**
     * Swaps the current menu with the new menu for the user. This isused when the user is going
     * from designbox to another designbox menu and not from main menu to design menu.  This creates a
     * sliding affect.
     */
	public Tweener SwapMenuWithNewMenu (string menuToSwapTo, string hueSliderName) 
	{
		//Save the old menu so we have a refference for it.
		GameObject oldMenu = activeMenu;

		Vector3 oldPos = activeMenu.transform.localPosition;
		// Turn off collides for old menu
		GameObject oldMenuGameObject = activeMenu;
		// The old menu stops taking taps before it starts moving, so a double tap during the swap
		// cannot select from it.
		SetCollisionActive(oldMenuGameObject, false);
		
		// State falls back to EDIT except when going to a Paint menu, or from a Paint menu to the
		// TongueSlider, where the painting state is kept.
		if(!menuToSwapTo.Contains("Paint"))
		{
			if(!oldMenu.name.Contains("Paint") || menuToSwapTo != "TongueSlider")
				TempVariables.Instance.SetCurrentState(CurrentState.EDIT);
		}

		if(menuToSwapTo != "PoseMenu")
		{
			PoseFX.inst.StartCloseSequence(true);
		}
		
		//set monster to tpose
		MonsterAnimator.Instance.PlayTPose();

		//swap the menus
		HOTween.To(oldMenuGameObject.transform, 0.25f, 
		   new TweenParms().Prop("localPosition", new Vector3(oldPos.x, 0.04f, oldPos.z)).Ease(EaseType.EaseInQuad).OnComplete((o) =>
		{
			TurnMenuOff(oldMenu);	
		}));

		// Find the new menu
		foreach(GameObject menu in designMenus)
		{
			if (menu.name == menuToSwapTo) 
			{
				oldPos = menu.transform.localPosition;
				
				// The starter menu is not activated here. SetupStarterMenuOnDelay activates it one
				// frame later.
				if(menuToSwapTo != "StarterMenu")
				{
					menu.gameObject.SetActive(true);
				}
				
				activeMenu = menu;

				switch (menuToSwapTo) 
				{
					case "TongueSlider":
						TongueSlider slide = menu.GetComponent("TongueSlider") as TongueSlider;
						
						TongueSliderManager.Instance.adjustmentName = hueSliderName;
						
						slide.SetStartingPosition();
						
						menu.transform.localPosition = new Vector3(oldPos.x, -0.0151f, oldPos.z);
						return HOTween.To(menu.transform, 0.25f, 
							new TweenParms().Prop("localPosition", new Vector3(oldPos.x, 0.12f, oldPos.z)).Ease(EaseType.EaseInQuad).OnComplete((o) =>
						    {
								SetCollisionActive(menu, true);
							}));
					case "EyeSliders":						
						EyeSliderManager.Inst.ResetSliders();
						menu.transform.localPosition = new Vector3(oldPos.x, 0.04f, oldPos.z);
						return HOTween.To(menu.transform, 0.25f, 
							new TweenParms().Prop("localPosition", new Vector3(oldPos.x, 0.12f, oldPos.z)).Ease(EaseType.EaseInQuad).OnComplete((o) =>
						    {
								SetCollisionActive(menu, true);
							}));
					case "MouthJoysticks":
						menu.transform.localPosition = new Vector3(oldPos.x, 0.04f, oldPos.z);
						return HOTween.To(menu.transform, 0.25f, 
							new TweenParms().Prop("localPosition", new Vector3(oldPos.x, 0.135f, oldPos.z)).Ease(EaseType.EaseInQuad).OnComplete((o) =>
						    {
								SetCollisionActive(menu, true);
							}));
					default:
						MenuController menuController = menu.GetComponent("MenuController") as MenuController;
					
						if (menuToSwapTo == "StarterMenu") 
						{
							// Leaving a part menu for the starter menu saves the edited monster
							// first, so the new save shows up among the slot listings.
							if (changedMonster && oldMenu != null && oldMenu.name != "StarterMenu")
							{
								MonsterObject.Instance.TryToSaveMonster(false, true);
								changedMonster = false;
							}
							
							oldPos = menu.transform.localPosition;
							menu.transform.localPosition = new Vector3(oldPos.x, 0.04f, oldPos.z);
							StartCoroutine(SetupStarterMenuOnDelay(menuController, oldPos));
							// Returns null because the starter menu's tween is created a frame
							// later, inside SetupStarterMenuOnDelay.
							return null;
						}
						else 
						{
							menuController.ReorganizeMenu();
							menuController.SetToStartSpot();
						}
						switch (menuToSwapTo) 
						{
							case "BodyTextureMenu":
								TempVariables.Instance.SetCurrentState(CurrentState.BODY);
								break;
							case "FacePiecesMenu":
								TempVariables.Instance.SetCurrentState(CurrentState.FACE);
								break;
							case "ArmPiecesMenu":
								TempVariables.Instance.SetCurrentState(CurrentState.ARMS);
								break;
							case "LegPiecesMenu":
								TempVariables.Instance.SetCurrentState(CurrentState.LEGS);
								break;
							case "HeadPiecesMenu":
								TempVariables.Instance.SetCurrentState(CurrentState.HEAD);
								break;
							case "MouthPiecesMenu":
								TempVariables.Instance.SetCurrentState(CurrentState.MOUTH);
								break;
						}
						
						oldPos = menu.transform.localPosition;
						menu.transform.localPosition = new Vector3(oldPos.x, 0.04f, oldPos.z);
						return HOTween.To(menu.transform, 0.25f, 
							new TweenParms().Prop("localPosition", new Vector3(oldPos.x, 0.123f, oldPos.z)).Ease(EaseType.EaseInQuad).OnComplete((o) =>
						    {
								SetCollisionActive(menu, true);
							}));
				}
			}
			else if (menu.name != oldMenu.name) 
			{
				menu.SetActive(false);
			}
		}
		return null;
	}

	/// <summary>
	/// Waits one frame, then activates the starter menu, rebuilds its save listings, scrolls it to
	/// the start and raises it from y 0.04 to 0.123. Collisions turn on when that tween ends. The
	/// currentPos argument is overwritten with the fresh position.
	/// </summary>
	private IEnumerator SetupStarterMenuOnDelay(MenuController menuController, Vector3 currentPos)
	{
		yield return null;
		menuController.gameObject.SetActive(true);
		SetupStarterMenu(menuController, true);
		menuController.SetToStartSpot();
		currentPos = menuController.transform.localPosition;
		menuController.transform.localPosition = new Vector3(currentPos.x, 0.04f, currentPos.z);
		HOTween.To(menuController.gameObject.transform, 0.25f, 
		           new TweenParms().Prop("localPosition", 
		                                 new Vector3(currentPos.x, 0.123f, currentPos.z)).Ease(EaseType.EaseInQuad).OnComplete((o) =>
		                                                                                                      		{
			SetCollisionActive(menuController.gameObject, true);
		}));
	}
	
	/**
	  *Sets up the starter menu every time it is opened.  This adds new buttons if its a new save file, re-orders the
	  *save file sequence in the starter menu so that the newer files are closer to the top, and does the normal setup
	  *on the rest of the buttons
	  *
	  *IMPORTANT: This makes this save file settings totally dynamic.  When you add new ones, nothing needs to change to 
	  *		insert them into the correct position in the starter menu.
	  */
	void SetupStarterMenu (MenuController menuController, bool toAwake) 
	{
		// The first call stores the base count. Later calls destroy the listings added before.
		// Added listings are always inserted at the front, so removing indices extraButtons-1 down
		// to 0 removes exactly them. For example, with a base of 6 and 12 now, indices 5 through 0
		// go.
		if (originalStarterMenuCount == 0) 
		{
			originalStarterMenuCount = menuController.menuItems.Count;
		}
		else 
		{
			int extraButtons = menuController.menuItems.Count - originalStarterMenuCount;
			
			for ( ; extraButtons > 0; extraButtons--) 
			{
				Destroy(menuController.menuItems[extraButtons - 1].gameObject);
				menuController.menuItems.RemoveAt(extraButtons - 1);
			}
		}

		//check to see if the first save file has been created yet
		if (File.Exists(MonsterObject.Instance.path + "monsterDesign1.txt")) 
		{
			int newButtons = 0;					
			// Starts at the slot just before the next save slot, wrapping 0 to 5. For example, if
			// the next index is 4, scanning starts at 3.
			int currentSaveFileIndex = MonsterObject.Instance.GetNextSaveIndex(MonsterObject.Instance.currentSaveFileIndex, false) - 1;
			
			if(currentSaveFileIndex <= 0)
				currentSaveFileIndex = 5;

			int loopingFileIndex = currentSaveFileIndex;
			MenuListing exampleListing = menuController.menuItems[0];	
			// Walks slots downward with 1 wrapping to 5, stops at the first missing file or after
			// a full lap. Each found slot is inserted at index 0, so the slot visited last ends up
			// first. With start 3 and all files present, it visits 3, 2, 1, 5, 4, giving 4, 5, 1,
			// 2, 3 at the front. With only slots 1 to 3 present, it gives 1, 2, 3.
			while (File.Exists(MonsterObject.Instance.path + "monsterDesign" + loopingFileIndex + ".txt")) 
			{
				MenuListing newListing = Instantiate(exampleListing) as MenuListing;									
									
				newListing.gameObject.name = loopingFileIndex.ToString();
				
				newListing.GetComponent<TextureManager>().enabled = false;
				// saveImages is indexed from 0 while slots start at 1. A slot without a cached
				// image shows the missing-monster texture.
				if (TempVariables.Instance.saveImages[loopingFileIndex - 1] != null) 
				{
					newListing.gameObject.renderer.material.mainTexture = TempVariables.Instance.saveImages[loopingFileIndex - 1];
				}
				else 
				{
					newListing.gameObject.renderer.material.mainTexture = Resources.Load("_Project/Textures/gui/Gallery/ShopPieces/MissingMonster") as Texture2D;
				}

				newListing.monsterSet = MonsterSet.NONE;

				newListing.transform.parent = menuController.menuItems[menuController.menuItems.Count - 1].transform.parent;
				
				//snap to starting position 
				newListing.transform.localEulerAngles = new Vector3(90, 180, 0);
				
				// The photo frame is a copy of the listing with its MenuListing removed, parented
				// to the listing, 8.6% larger and one render queue above it. Its collider is off,
				// so taps reach the listing underneath.
				GameObject savedPhotoBackground = Instantiate(newListing.gameObject) as GameObject;
				Destroy(savedPhotoBackground.GetComponent<MenuListing>());
				savedPhotoBackground.name = "SaveCover" + loopingFileIndex;
				savedPhotoBackground.transform.parent = newListing.gameObject.transform;
				savedPhotoBackground.transform.localEulerAngles = new Vector3(0, 0, 0);
				savedPhotoBackground.transform.localScale = new Vector3(1.086f, 1.086f, 1.086f);
				savedPhotoBackground.transform.localPosition = Vector3.zero;
				savedPhotoBackground.collider.enabled = false;
				savedPhotoBackground.renderer.material.mainTexture = Resources.Load("_Project/Textures/gui/HomeMenu/EditMenu/iPhone_Gallery_Save_Photo") as Texture2D;
				savedPhotoBackground.renderer.material.renderQueue = newListing.gameObject.renderer.material.renderQueue + 1;
				
				// Label under the frame, drawn one render queue above the frame.
				GameObject textObject = new GameObject();
				textObject.AddComponent<TextMesh>();
				TextMesh textmesh = textObject.GetComponent<TextMesh>();	
				textObject.layer = LayerMask.NameToLayer("UI");
				textObject.name = "SaveCoverName" +loopingFileIndex;
				textObject.transform.parent = savedPhotoBackground.gameObject.transform;
				textObject.transform.localEulerAngles = new Vector3(90, 180, 0);
				textObject.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
				textObject.transform.localPosition = new Vector3(0, 0, 3.67f);
				textmesh.font = Resources.Load("Courier") as Font;
				textmesh.fontSize = 30;
				textmesh.color = Color.black;
				textmesh.anchor = TextAnchor.MiddleCenter;
				textmesh.alignment = TextAlignment.Center;
					
				textObject.renderer.material = textmesh.font.material;
				textObject.renderer.material.renderQueue = savedPhotoBackground.renderer.material.renderQueue + 1;
	
				//set the name raw text of the file to the name
				string fileName = MonsterObject.Instance.path + "monsterDesign" + loopingFileIndex + ".txt";
				
				StreamReader fileReader = new StreamReader(fileName);
				bool EOF = false;
				
				string line;
				
				do
				{
					line = fileReader.ReadLine();
				
					if(line == null)
					{
						break;
					}
					
					string[] splitArray = line.Split(';');

					if(splitArray.Length > 0)
					{
						// Walks the dotted path through public fields by reflection, starting from
						// this object. The final segment is not followed, and the resulting object
						// is not used afterwards.
						object newMonInfo = this;

						string[] ids =  splitArray[1].Split('.');

						int curIndex = 0;
						foreach(string newId in ids)
						{
							if(curIndex < ids.Length - 1)
							{
								newMonInfo = newMonInfo.GetType().GetField(newId).GetValue(newMonInfo);
							}
							curIndex ++;
						}
						if (ids[0] == "name") 
						{
							if (splitArray.Length > 3) 
							{
								int count = 3;
								while (count < splitArray.Length) 
								{
									splitArray[2] += ";" + splitArray[count];
									
									count++;
								}
							}
							
							textmesh.text = splitArray[2];
							
							fileReader.Close();
							break;
						}
					}
				}
				while (!EOF);

				// Prepending keeps saves ahead of the original listings, and is what the removal
				// at the top of this method relies on.
				menuController.menuItems.Insert(0, newListing);
				newButtons++;
				
			   loopingFileIndex--;
				if(loopingFileIndex == 0)
				{
					loopingFileIndex = 5;
				}
				if(loopingFileIndex == currentSaveFileIndex)
				{
					break;
				}
			}
			
			//add the seperater at the end of the folder
			MenuListing lastListing = Instantiate(exampleListing) as MenuListing;
			lastListing.gameObject.name = "SaveSeperator";
			lastListing.GetComponent<TextureManager>().enabled = false;
			lastListing.gameObject.renderer.material.mainTexture = Resources.Load("_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/PartsMenu/iPhone_GallerySaved_Divider") as Texture2D;
			lastListing.monsterSet = MonsterSet.NONE;
			lastListing.desaturateOnNoFocus = false;
			lastListing.transform.parent = menuController.menuItems[menuController.menuItems.Count - 1].transform.parent;
			menuController.menuItems.Insert(newButtons, lastListing);
		}
		
		// Re-running Awake lets the controller lay out the changed list. The covers are then
		// forced so new clones show the right state.
		if(toAwake)
		{
			menuController.Awake();
			foreach(MenuListing listing in menuController.menuItems)
			{
				listing.ForceSetCover();
			}
		}
	}
	
	/**
     * This is called when the user is about to exit the starter menu (Main Menu) page.  If the was using
     * a premade monster this stops the default monster from using an existing slot.
     */
	public bool IsTryingToLeaveStarterMenu(string newMenu)
	{
		if (activeMenu != null && activeMenu.name == "StarterMenu") 
		{		
			MenuController menuController = (activeMenu.GetComponent("MenuController") as MenuController);
			
			//Make the coming soon go away
			ComingSoonFX.inst.Close();
			
			if(showingBigLock)
			{
				MonsterObject.Instance.TryToLoadMonster(0);
				CheckToShowBigLock(MonsterSet.NONE);
			}
			else
			{
				return false;
			}
		}
		return false;
	}
	
	// Closes the current design menu
	public Tweener CloseDesignMenu()
	{
		//this is to save the custom monster if it taht monster needs to be saved
		if(changedMonster && !TempVariables.tutorialActive && (activeMenu == null || activeMenu.name != "StarterMenu"))
		{
			MonsterObject.Instance.TryToSaveMonster(false, true);
		}
		
		// Update Achievement List
		if (usingPremade)
			Achievements.UnlockAchievement(AchievementList.SuchACharacter);
		
		CheckToDisplayXmasScene();

		PoseFX.inst.StartCloseSequence(true);
		if (activeMenu != null) 
		{
			SetCollisionActive(activeMenu, false);
			// Called for its side effects on the lock and Coming Soon display. The result is not
			// needed here.
			IsTryingToLeaveStarterMenu(string.Empty);

			if (activeMenu.name == "StarterMenu") 
			{
				CheckToShowBigLock(MonsterSet.NONE);
				if(activeMenu != null && activeMenu.name == "PoseMenu")
				{
					PoseFX.inst.StartCloseSequence(true);
				}
				if(activeMenu != null && activeMenu.name == "PaintMenu")
				{
					//CloseDesignMenu() would have not effect in Paint room so we needed a fix here
					CheckToShowBigLock(MonsterSet.NONE);
					ComingSoonFX.inst.Close();
				}
			}
			else if(activeMenu.name == "PaintMenu")
			{
				//CloseDesignMenu() would have not effect in Paint room so we needed a fix here
				CheckToShowBigLock(MonsterSet.NONE);
				ComingSoonFX.inst.Close();
			}
		}

		SoundManager.Instance.PlaySound("tabClose");

		menuExitButton.collider.enabled = false;
		
		//reset the position of the design menu, i don't know why this would need to be done, but it does
		
		//close the last menu
		GameObject closingMenu = activeMenu;
		activeMenu = null;

		return HOTween.To (designMenu.transform, 0.25f, 
		                   new TweenParms().Prop("localPosition", new Vector3(0, -0.22f, designMenu.transform.localPosition.z)).Ease(EaseType.EaseInQuad).OnComplete((o) =>
    	{
			TurnMenuOff(closingMenu);
		}));
	}
	
	/**
     *This takes the specified designMenu and turns it completely off
     */
	public void TurnMenuOff(GameObject offMenu)
	{
		offMenu.SetActive(false);
	}

	/// <summary>
	/// Turns input on or off for a menu. For a MenuController, it sets its active flag, tells
	/// MenuButtonManager to deactivate it when disabling, and toggles each listing's collider
	/// except those whose name contains "Organizer". For other menus, such as sliders, every
	/// collider in the hierarchy is toggled.
	/// </summary>
	public void SetCollisionActive (GameObject menuItem, bool isEnabled) 
	{
		if (menuItem.GetComponent("MenuController")) 
		{
			MenuController menuController = menuItem.GetComponent("MenuController") as MenuController;
			menuController.active = isEnabled;
			if(!isEnabled)
			{
				MenuButtonManager.Instance.Deactivate(menuController.name);
			}
			foreach (MenuListing menuListing in menuController.menuItems) 
			{
				if (menuListing.collider && !menuListing.name.Contains("Organizer")) 
				{
					menuListing.collider.enabled = isEnabled;
				}
			}
		}
		else 
		{
			List<GameObject> children = UsefulFunctions.GetAllGameObjectsInFamilyTree(menuItem, true);
			foreach(GameObject child in children)
			{
				if(child.collider != null)
					child.collider.enabled = isEnabled;
			}
		}
	}
	
	/// <summary>
	/// Applies cover states to the eight part menus from the same piece lists given in Awake. The
	/// bool matches the one passed to AssignListingPieces for each list.
	/// </summary>
	public void SetMenuListingCovers()
	{	
		GetTabMenu(2, "BodyTextureMenu").GetComponent<MenuController>().SetListingCovers(MonsterObject.Instance.pieces.skinTextures, false);
		GetTabMenu(2, "EyesTextureMenu").GetComponent<MenuController>().SetListingCovers(MonsterObject.Instance.pieces.eyeTextures, false);
		GetTabMenu(2, "ArmPiecesMenu").GetComponent<MenuController>().SetListingCovers(MonsterObject.Instance.pieces.arms, true);
		GetTabMenu(2, "LegPiecesMenu").GetComponent<MenuController>().SetListingCovers(MonsterObject.Instance.pieces.legs, true);
		GetTabMenu(2, "HeadPiecesMenu").GetComponent<MenuController>().SetListingCovers(MonsterObject.Instance.pieces.head, true);
		GetTabMenu(2, "OthersPiecesMenu").GetComponent<MenuController>().SetListingCovers(MonsterObject.Instance.pieces.others, true);
		GetTabMenu(2, "MouthPiecesMenu").GetComponent<MenuController>().SetListingCovers(MonsterObject.Instance.pieces.mouth, true);
		GetTabMenu(2, "FacePiecesMenu").GetComponent<MenuController>().SetListingCovers(MonsterObject.Instance.pieces.face, true);
	}
	
	/// <summary>
	/// Finds a design menu by exact GameObject name and returns null, with a log, if none matches.
	/// </summary>
	private GameObject GetTabMenu(int tabIndex, string menuName)
	{
		foreach(GameObject designMenu in designMenus)
		{
			if(designMenu.name == menuName)
				return designMenu;
		}
		Debug.Log("Can't find menu by name");
		return null;
	}		
	
	/// <summary>
	/// Searches the design menus, then the main menu, by name. It returns null with a log if none
	/// match, so callers that dereference the result need the name to exist.
	/// </summary>
	public MenuController GetMenuControllerByName(string menuName)
	{
		foreach(GameObject designMenu in designMenus)
		{
			if(designMenu.name == menuName)
				return designMenu.GetComponent("MenuController") as MenuController;
		}
		if(mainMenu.name == menuName)
			return mainMenu.GetComponent("MenuController") as MenuController;
		Debug.Log("Can't find menu by name");
		return null;
	}

	/// <summary>
	/// Shows a screenshot on a quad under the main camera. It is 0.045 high and as wide as the
	/// texture's aspect requires; for example, 1080x1920 gives 0.045 times 0.5625, about 0.0253. It
	/// slides up from y -0.6 to 0.09 while the dark background fades to half alpha.
	/// DismissScreenshot finds it by the name "Screenshot".
	/// </summary>
	public void PullUpScreenshot(Texture2D tex)
	{				
		//frames
		GameObject screenshotFrame = GameObject.CreatePrimitive(PrimitiveType.Quad);
		screenshotFrame.name = "Screenshot";
		float height = 0.045f;
		screenshotFrame.layer = LayerMask.NameToLayer("UI");
		screenshotFrame.transform.parent = Camera.main.transform;
		screenshotFrame.renderer.material.mainTexture = tex;
		screenshotFrame.transform.localPosition = new Vector3(0, -0.6f, 1.08f);
		screenshotFrame.transform.localEulerAngles = new Vector3(90, 180, 0);
		screenshotFrame.transform.localScale = new Vector3(height * tex.width / tex.height, height, height);
		screenshotFrame.renderer.material.shader = Shader.Find("Unlit/CustomTransparent");
		screenshotFrame.renderer.material.color = Color.white;
		screenshotFrame.renderer.material.renderQueue = 3008;
		
		GameObject outline = GameObject.CreatePrimitive(PrimitiveType.Quad);
		outline.layer = LayerMask.NameToLayer("UI");
		outline.name = "Outline";
		outline.transform.parent = screenshotFrame.transform;
		outline.transform.localPosition = Vector3.zero;
		outline.transform.localRotation = Quaternion.Euler(Vector3.zero);
		// The black outline is one render queue below the frame and larger by 17 texels' worth on
		// each axis. For example, a 1080-wide texture gives x 1 + 17/1080, about 1.0157.
		outline.transform.localScale = new Vector3(1 + (17f * (1f / tex.width)), 1f, 1 + (17f * (1f / tex.height)));		
		outline.renderer.material.shader = Shader.Find("Unlit/CustomTransparent");
		UsefulFunctions.SetNewTexture(outline, "_Project/Textures/gui/HomeMenu/Backgrounds/SolidBlack");		
		outline.renderer.material.color = Color.white;
		outline.renderer.material.renderQueue = 3007;
				
		HOTween.To(darkBackground.renderer.material, 0.6f, 
		           new TweenParms().Prop("color", new Color(1, 1, 1, 0.5f)).Ease(EaseType.EaseOutQuad));
		HOTween.To(screenshotFrame.transform, 0.4f, 
		           new TweenParms().Prop("localPosition", new Vector3(0, 0.09f, 1.08f)).Ease(EaseType.EaseOutQuad));
	}
	
	/// <summary>
	/// Fades the dark background out and drops the screenshot to y -0.55. When the drop ends, it
	/// destroys the screenshot and its outline child and asks ScreenshotTaker to free the texture.
	/// If no screenshot exists, only the fade runs.
	/// </summary>
	public void DismissScreenshot()
	{
		HOTween.To(darkBackground.renderer.material, 0.35f, 
		           new TweenParms().Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseOutQuad));
		GameObject screenshot = GameObject.Find("Screenshot");
		if(screenshot != null)
		{	
			Vector3 screenshotPos = screenshot.transform.localPosition;
			HOTween.To(screenshot.transform, 0.3f, 
			           new TweenParms().Prop("localPosition", 
		                                     new Vector3(screenshotPos.x, -0.55f, screenshotPos.z)).Ease(EaseType.EaseInQuad).OnComplete((o) =>
			    {
					Destroy(screenshot);
					ScreenshotTaker.Instance.DeleteTexture();
				}));
			                                                                                               
		}
	}
	/// <summary>
	/// Slides the main menu container down to y -0.15. RaiseBottomBar returns it to 0.
	/// </summary>
	public void LowerBottomBar()
	{
		HOTween.To(mainMenuContainer.transform, 0.25f, 
		           new TweenParms().Prop("localPosition", new Vector3(0, -0.15f, 0)).Ease(EaseType.EaseOutQuad));
	}
	
	public void RaiseBottomBar()
	{
		HOTween.To(mainMenuContainer.transform, 0.25f,
		           new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutQuad));
	}

	/// <summary>
	/// While recording, each listed button loses its collider and dims to 0.2 alpha. Both are
	/// restored when recording stops. Every listed object must have a renderer.
	/// </summary>
	public void ToggleMenuButtonsWhenRecording(bool isRecording)
	{
		foreach(GameObject button in disabledWhenRecording)
		{
			if(button.collider != null)
				button.collider.enabled = !isRecording;

			button.renderer.material.color = new Color(1f, 1f, 1f, (isRecording) ? 0.2f : 1f);
		}
	}

	// Experimental
	public void CheckToDisplayXmasScene()
	{
		CheckToDisplayXmasScene(false, false);
	}
	
	/// <summary>
	/// Ignores the parts and forces the scene on or off.
	/// </summary>
	public void CheckToDisplayXmasScene(bool forceOpen)
	{
		CheckToDisplayXmasScene(true, forceOpen);
	}
	
	/// <summary>
	/// Sets isChristmas and pops the snow scene open or closed only when it differs from the last
	/// check, so repeated calls with no change leave the scene alone.
	/// </summary>
	private void CheckToDisplayXmasScene(bool toForceOpen, bool forceOpen)
	{
		// True if the skin or any worn face, head, legs or mouth piece belongs to the XMAS set.
		// For these parts, an index of 0 means none worn, and index n reads element n-1. For
		// example, activeHeadIndex 3 checks head[2].
		containsAtLeastOneChristmasItem = !(MonsterObject.Instance.pieces.skinTextures[MonsterObject.Instance.activeSkinIndex].monsterSet != MonsterSet.XMAS &&
		          !(MonsterObject.Instance.activeFaceIndex > 0 && MonsterObject.Instance.pieces.face[MonsterObject.Instance.activeFaceIndex - 1].monsterSet == MonsterSet.XMAS) &&
		          !(MonsterObject.Instance.activeHeadIndex > 0 && MonsterObject.Instance.pieces.head[MonsterObject.Instance.activeHeadIndex - 1].monsterSet == MonsterSet.XMAS) &&
		          !(MonsterObject.Instance.activeLegsIndex > 0 && MonsterObject.Instance.pieces.legs[MonsterObject.Instance.activeLegsIndex - 1].monsterSet == MonsterSet.XMAS) &&
		          !(MonsterObject.Instance.activeMouthIndex > 0 && MonsterObject.Instance.pieces.mouth[MonsterObject.Instance.activeMouthIndex - 1].monsterSet == MonsterSet.XMAS));

		if(toForceOpen)
			containsAtLeastOneChristmasItem = forceOpen;

		isChristmas = containsAtLeastOneChristmasItem;

		if(isChristmas && !wasChristmas)
			PopOpenChristmas();
		else if(!isChristmas && wasChristmas)
			PopCloseChristmas();
		
		wasChristmas = isChristmas;
	}
	
	/// <summary>
	/// Stops the dust, starts the snow, and drops the hills, house and tree hotspots into view with
	/// a squash and recover bounce. The house (0.3 s), tree (0.6 s) and moon (2.15 s) first run a
	/// tween from their current rotation to the same rotation, which changes nothing and only
	/// delays the next step. Each step checks wasChristmas, so a chain stops if the scene was
	/// closed meanwhile.
	/// </summary>
	private void PopOpenChristmas()
	{
		worldDust.Stop();
		worldDust2.Stop();
		
		snow1.Play();
		snow2.Play();
		snow3.Play();
		
		hillsTween = HOTween.To(hillsHotSpot.transform, 1.10f,
		          new TweenParms().Prop("localPosition", new Vector3(hillsHotSpot.transform.localPosition.x, 0.047f, hillsHotSpot.transform.localPosition.z)).Ease(EaseType.EaseInCirc).OnComplete( (o) => 
		{
			if(wasChristmas)
			{
				hillsTween = HOTween.To(hillsHotSpot.transform, 0.075f, 
			              new TweenParms().Prop("localScale", new Vector3(1.0f, 0.875f, 1.0f)).Ease(EaseType.EaseOutCirc).OnComplete( (p) =>
				{
					if(wasChristmas)
					{
						hillsTween = HOTween.To(hillsHotSpot.transform, 0.15f, 
		            	       new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseInQuad));
					}
				}));
			}
		}));
		
		houseTween = HOTween.To(houseHotSpot.transform, 0.30f,
				new TweenParms().Prop("localRotation", houseHotSpot.transform.localRotation).OnComplete((o) =>
				{
					if(wasChristmas)
					{
						houseTween = HOTween.To(houseHotSpot.transform, 1.00f, 
				          new TweenParms().Prop("localPosition", new Vector3(houseHotSpot.transform.localPosition.x, -0.157f, houseHotSpot.transform.localPosition.z)).Ease(EaseType.EaseInCirc).OnComplete( (p) => 
				        {
							if(wasChristmas)
							{
								houseTween = HOTween.To(houseHotSpot.transform, 0.100f, 
				          			new TweenParms().Prop("localScale", new Vector3(1.0f, 0.8f, 1.0f)).Ease(EaseType.EaseOutCirc).OnComplete( (q) =>
				        			{			
										if(wasChristmas)
										{
											houseTween = HOTween.To(houseHotSpot.transform, 0.15f, 
				            							new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseInQuad));
										}
									}));
								}
							}));
						}
				}));	
		
		treeTween = HOTween.To(treeHotSpot.transform, 0.6f,
				new TweenParms().Prop("localRotation", treeHotSpot.transform.localRotation).OnComplete((o) => 
				{
					if(wasChristmas)
					{
						treeTween = HOTween.To(treeHotSpot.transform, 1.0f, 
				          new TweenParms().Prop("localPosition", new Vector3(treeHotSpot.transform.localPosition.x, -0.267f, treeHotSpot.transform.localPosition.z)).Ease(EaseType.EaseInCirc).OnComplete( (p) => 
				        {
							if(wasChristmas)
							{
								treeTween = HOTween.To(treeHotSpot.transform, 0.100f, 
				             new TweenParms().Prop("localScale", new Vector3(1.0f, 0.8f, 1.0f)).Ease(EaseType.EaseOutCirc).OnComplete( (q) =>
				        		{			
									if(wasChristmas)
									{
										treeTween = HOTween.To(treeHotSpot.transform, 0.15f, 
					                   new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseInQuad));
									}
								}));
							}
						}));
					}
				}));	
		
		HOTween.To(moonHotspot.transform, 2.15f, 
		           new TweenParms().Prop("localRotation", moonHotspot.transform.localRotation).OnComplete((o) =>
		{
			if(wasChristmas)
			{
				// The moon is moved to y 0.6 and popped from the zero scale set in Start up to
				// full size.
				moonHotspot.transform.localPosition = new Vector3 (moonHotspot.transform.localPosition.x, 0.6f, moonHotspot.transform.localPosition.z);
				
				UsefulFunctions.PopOpen(moonHotspot, new Vector3(1f, 1f, 1f));
			}	
		}));
	}
	
	/// <summary>
	/// Reverses PopOpenChristmas. It fades the Christmas music, swaps snow for dust, closes the
	/// moon, and gives each hotspot a rotation delay, a squash, a recover and a rise back to y 1.5,
	/// where Start placed them. Each step checks !wasChristmas, so reopening midway halts the
	/// chain.
	/// </summary>
	private void PopCloseChristmas()
	{
		SoundManager.Instance.FadeOutXmasMusic();
		
		snow1.Stop();
		snow2.Stop();
		snow3.Stop();
		
		worldDust.Play();
		worldDust2.Play();
		
		UsefulFunctions.PopClose(moonHotspot);
		
		treeTween = HOTween.To(treeHotSpot.transform, 0.3f,
				new TweenParms().Prop("localRotation", treeHotSpot.transform.localRotation).OnComplete((o) =>
				{
					if(!wasChristmas)
					{
						treeTween = HOTween.To(treeHotSpot.transform, 0.15f, 
					               new TweenParms().Prop("localScale", new Vector3(1.0f, 0.8f, 1.0f)).Ease(EaseType.EaseInQuad).OnComplete((p) =>
				      				{
											if(!wasChristmas)
											{
												treeTween = HOTween.To(treeHotSpot.transform, 0.100f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseInCirc).OnComplete( (q) =>
				        									{			
										if(!wasChristmas)
										{
											treeTween = HOTween.To(treeHotSpot.transform, 1.00f, new TweenParms().Prop("localPosition", new Vector3(treeHotSpot.transform.localPosition.x, 1.5f, treeHotSpot.transform.localPosition.z)).Ease(EaseType.EaseOutCirc));
										}
									}));
								}
							}));
						}
				}));	
		
		houseTween = HOTween.To(houseHotSpot.transform, 0.60f,
				new TweenParms().Prop("localRotation", houseHotSpot.transform.localRotation).OnComplete((o) =>
				{
					if(!wasChristmas)
					{
						houseTween = HOTween.To(houseHotSpot.transform, 0.15f,
			         				new TweenParms().Prop("localScale", new Vector3(1.0f, 0.8f, 1.0f)).Ease(EaseType.EaseInQuad).OnComplete((p) => 
				        			{
											if(!wasChristmas)
											{
												houseTween = HOTween.To(houseHotSpot.transform, 0.100f, 
				          								new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseInCirc).OnComplete( (q) =>
				        									{			
										if(!wasChristmas)
										{
											houseTween = HOTween.To(houseHotSpot.transform, 1.00f, 
				            							new TweenParms().Prop("localPosition", new Vector3(houseHotSpot.transform.localPosition.x, 1.5f, houseHotSpot.transform.localPosition.z)).Ease(EaseType.EaseOutCirc));
										}
									}));
								}
							}));
						}
				}));	
		
		hillsTween = HOTween.To(hillsHotSpot.transform, 0.90f,
				new TweenParms().Prop("localRotation", hillsHotSpot.transform.localRotation).OnComplete((o) =>
				{
					if(!wasChristmas)
					{
						hillsTween = HOTween.To(hillsHotSpot.transform, 0.15f,
			               new TweenParms().Prop("localScale", new Vector3(1.0f, 0.875f, 1.0f)).Ease(EaseType.EaseInQuad).OnComplete((p) =>
				        		{
											if(!wasChristmas)
											{
												hillsTween = HOTween.To(hillsHotSpot.transform, 0.075f, 
			              									new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseInCirc).OnComplete((q) =>
				        										{
										if(!wasChristmas)
										{
											hillsTween = HOTween.To(hillsHotSpot.transform, 1.35f, 
			              								new TweenParms().Prop("localPosition", new Vector3(hillsHotSpot.transform.localPosition.x, 1.5f, hillsHotSpot.transform.localPosition.z)).Ease(EaseType.EaseOutCirc));
										}
									}));
								}
							}));
						}
				}));
	}

	// End Experimental
	
	//this is the Status saving animation
	public void StartSaveSequence(Texture2D tex)
	{
		// The photo is placed relative to the camera, then reparented to the starter button. It
		// keeps its world pose, so the tweens below fly it into the button.
		GameObject flyingPhoto = GameObject.CreatePrimitive(PrimitiveType.Quad);
		flyingPhoto.name = "Flying Photo";
		flyingPhoto.gameObject.renderer.material.mainTexture = tex;
		flyingPhoto.transform.parent = Camera.main.gameObject.transform;
		flyingPhoto.transform.localPosition = new Vector3(0, 0.04232f, 0.41050f);
		flyingPhoto.transform.localEulerAngles = new Vector3(90, 180, 0);
		flyingPhoto.transform.localScale = new Vector3(.011f, .011f, .011f);
		flyingPhoto.renderer.material.shader = Shader.Find("Unlit/CustomTransparent");
		flyingPhoto.renderer.material.color = new Color(1,1,1,1);
		flyingPhoto.renderer.material.renderQueue = 3400;
		flyingPhoto.transform.parent = GameObject.Find("StarterButton").transform;
		
		// A frame quad 10% larger is drawn one queue above the photo, and the name label one queue
		// above that.
		GameObject savedPhotoBackground = GameObject.CreatePrimitive(PrimitiveType.Quad);
		savedPhotoBackground.transform.parent = flyingPhoto.transform;
		savedPhotoBackground.transform.localPosition = new Vector3(0, 0, 0);
		savedPhotoBackground.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		savedPhotoBackground.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		savedPhotoBackground.renderer.material.shader = Shader.Find("Unlit/CustomTransparent");
		savedPhotoBackground.renderer.material.mainTexture = Resources.Load("_Project/Textures/gui/HomeMenu/EditMenu/iPhone_Gallery_Save_Photo", typeof(Texture2D)) as Texture;
		savedPhotoBackground.renderer.material.color = new Color(1,1,1,1);
		savedPhotoBackground.renderer.material.renderQueue = flyingPhoto.renderer.material.renderQueue + 1;
		
		GameObject textObject = new GameObject();
		textObject.AddComponent<TextMesh>();
		TextMesh textmesh = textObject.GetComponent<TextMesh>();	
		textObject.name = "SavedName";
		textObject.transform.parent = savedPhotoBackground.gameObject.transform;
		textObject.transform.localScale = new Vector3(1f, 1f, 1f);
		textObject.transform.localPosition = new Vector3(0, 0, 3.670f);
		textObject.transform.localEulerAngles = new Vector3(90f, 180f, 0f);
		textmesh.font = Resources.Load("Courier") as Font;
		textmesh.fontSize = 25;
		textmesh.characterSize = .5f;
		textmesh.color = Color.black;
		textmesh.anchor = TextAnchor.MiddleCenter;
		textmesh.alignment = TextAlignment.Center;
		
		textObject.renderer.material = textmesh.font.material;
		textObject.renderer.material.renderQueue = savedPhotoBackground.renderer.material.renderQueue + 1;
		textmesh.text = MonsterObject.Instance.name;
		
		SoundManager.Instance.PlaySound("Screenshot");
		
		//do the scale then shrink tween then at finish of tween it will fly to top left corner then disappear
		HOTween.To(flyingPhoto.transform, 1.5f, 
		           new TweenParms().Prop("localScale", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseInCubic));
		HOTween.To(flyingPhoto.transform, 1.5f, 
		           new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseInCubic).OnComplete((o) =>
    	{
			EndSaveSequence(flyingPhoto);	
		}));
	}
	
	private void EndSaveSequence(GameObject flyingPhoto)
	{
		Destroy(flyingPhoto);
	}

	/// <summary>
	/// Sets the shrink-to-fit name and places the random button left of it. The name's width is
	/// measured at a reference scale of 0.0052 in parent space, and the button's width is 10 times
	/// its open scale. Both scales are restored afterwards. For example, a name 0.2 wide at x 0
	/// with a button scale of 0.01 gives x = 0 - 0.1 - 0.75 * 0.1 = -0.175.
	/// </summary>
	public void SetMonsterNameText(string monsterName)
	{
		homeName.text = monsterName;
		UsefulFunctions.ShrinkTextToFit(homeName, 1.0f, 0.1504079f);
		Vector3 tempScale = homeName.transform.localScale;
		homeName.transform.localScale = new Vector3(0.0052f, 0.0052f, 0.0052f);
		float nameLength = UsefulFunctions.GetTextMeshBounds(homeName).size.x / homeName.transform.parent.transform.lossyScale.x;
		homeName.transform.localScale = tempScale;
		
		Vector3 tempScaleButton = TopMenu.inst.randomButton.transform.localScale;
		TopMenu.inst.randomButton.transform.localScale = new Vector3(TopMenu.inst.openRandomButtonScale, TopMenu.inst.openRandomButtonScale, TopMenu.inst.openRandomButtonScale);
		float buttonSize = TopMenu.inst.randomButton.transform.localScale.x * 10;
		TopMenu.inst.randomButton.transform.localScale = tempScaleButton;

		float randomButtonPos = homeName.transform.localPosition.x - (nameLength / 2) - (buttonSize * 0.75f);
		
		TopMenu.inst.randomButton.transform.localPosition = new Vector3(randomButtonPos, homeName.transform.localPosition.y, homeName.transform.localPosition.z);
	}
}

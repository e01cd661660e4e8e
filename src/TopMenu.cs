/*
 * Controls the top bar of the home screen and the room-based navigation beneath it. Update spins
 * the Make button's halo and runs its portal animation, keeps the more-apps listing's saturation
 * in step with availability, and, when no popup is open, turns taps on the camera, Make, arrow,
 * play and random buttons into actions. SwitchRoom always calls CloseRoom for the outgoing room
 * before OpenRoom for the new one, so each room's metric is ended before the next starts and its
 * widgets are popped closed or open. The current room is static, and Awake opens Home so the room
 * is set before any Start runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class TopMenu : MonoBehaviour {
	public static TopMenu inst = null;
	
	[SerializeField] private GameObject internalContainer;
	
	[SerializeField] private TextMesh pageTitle;
	[SerializeField] private GameObject leftArrow;
	[SerializeField] private GameObject rightArrow;
	[SerializeField] private GameObject cameraButton;
	public GameObject makeButton;
	public GameObject makeButtonBottom;
	public GameObject makeHalo;
	public GameObject randomButton;
	[SerializeField] private TextMesh monsterName;
	private bool randomButtonDown = false;
	public GameObject playButton;

	/// <summary>
	/// Static, so GetRoom and the arrow logic read a single shared value; prevRoom is written only
	/// when entering Sleep.
	/// </summary>
	private static Room currentRoom;
	public static Room prevRoom;
	private GameObject moreAppsButton;
	
	/// <summary>
	/// Countdown for the Make-button portal animation: 15 seconds between cycles, 0.07 seconds
	/// between most frames.
	/// </summary>
	private float makeWaitTime = 15.0f;
	private int makeFrame = 1;
	
	/// <summary>
	/// Cooldown returned by PopOpen when a room opens; the arrows ignore taps until it reaches zero
	/// so a room's pop animation is not interrupted.
	/// </summary>
	private float switchTime = 0.0f;
	private const float makeFrameTime = 0.07f;
	private const float waitTillNextCycle = 15.0f;
	public float openRandomButtonScale = 0.0045f;
	
	private bool isMoreAppsReady = false;
	
	void Awake() {
		inst = this;
		
		OpenRoom(Room.Home);
	}
	
	// Use this for initialization
	void Start() {
		playButton.transform.localScale = Vector3.zero;
		randomButton.transform.localScale = Vector3.zero;
		UsefulFunctions.SetNewTexture(cameraButton, "_Project/Textures/gui/HomeMenu/TopBar/iPhone_Home_CameraButton");
		
		// Align Camera Button along the left side of the screen, vertically in line with the Make button
		Vector3 screenLoc = Camera.main.WorldToScreenPoint(makeButton.transform.position);
		// Places the camera button 0.1 inch (dpi times 0.1 pixels) from the left screen edge at
		// the Make button's screen height and depth, then moves it right by half its width,
		// treating the mesh as 10 units wide at unit scale.
		Vector3 worldLoc = Camera.main.ScreenToWorldPoint(new Vector3(TempVariables.dpi * 0.1f, screenLoc.y, screenLoc.z));
		worldLoc += new Vector3(cameraButton.transform.lossyScale.x * 10 / 2, 0, 0);
		cameraButton.transform.position = worldLoc;
		// Local y is then fixed to a set value, overriding the height taken from the Make button.
		cameraButton.transform.localPosition = new Vector3(cameraButton.transform.localPosition.x, -0.005980179f, cameraButton.transform.localPosition.z);
		
		// The same left-edge point is worked out with the Make button's own width, and its x is
		// negated so the Make button mirrors the camera button across world x = 0.
		worldLoc = Camera.main.ScreenToWorldPoint(new Vector3(TempVariables.dpi * 0.1f, screenLoc.y, screenLoc.z));
		worldLoc += new Vector3(makeButton.transform.lossyScale.x * 10 / 2, 0, 0);
		makeButton.transform.position = new Vector3(-worldLoc.x, worldLoc.y, worldLoc.z);
	}
	
	// Update is called once per frame
	void Update() {
		SpinMakeHalo();
		ManageOpeningPortal();
		
		bool more = false;
		// ChartboostManager.HasMoreApps() will when it goes from having more apps or not. Just update MenuListing.inst.listingOn whenever this switch occurs
		if(ChartboostManager.HasMoreApps() != isMoreAppsReady) {
			isMoreAppsReady = !isMoreAppsReady;
			more = true;
		}
		
		if(moreAppsButton == null || more == true) {
			moreAppsButton = GameObject.Find("MoreApps");
			
			if(moreAppsButton != null) {
				MenuListing ml = moreAppsButton.GetComponent("MenuListing") as MenuListing;
				
				if(ml != null) {
					ml.desaturateOnNoFocus = isMoreAppsReady;
					
					if(isMoreAppsReady == true) {
						ml.renderer.material.SetFloat("_Sat", 1);
					}
					
					else {
						ml.renderer.material.SetFloat("_Sat", 0);
					}
				}
			}
		}
		
		if(switchTime > 0) {
			switchTime -= Time.deltaTime;
		}
		
		// Navigation taps are ignored while a popup manager exists and is active or the state is
		// POPUP; they are also ignored when PopupManager.Inst is null.
		if(PopupManager.Inst != null && PopupManager.Inst.isActive == false && TempVariables.Instance.currentState != CurrentState.POPUP) {
			if(TouchManager.Inst.isObjectTapped(cameraButton.name)) {
				SwitchRoom(Room.Home);
				SoundManager.Instance.PlaySound("ButtonPress");
				SoundManager.Instance.PlaySound("Eat");
				
				GameplayCamera.Instance.StopGyro();
				
				// Closes the two AR door halves over one second; only the top half's completion
				// saves pending images and loads the AR scene, and interaction is disabled
				// meanwhile.
				HOTween.To(HomeGUI.Instance.ARDoorTop.transform, 1.0f, new TweenParms().Prop("localPosition", new Vector3(0, 0.00708f, 0)).Ease(EaseType.EaseOutBack).OnComplete((TweenEvent o) => {
					TempVariables.Instance.SaveAnySaveImages(false);
					LoadARScene();
				}));
				
				HOTween.To(HomeGUI.Instance.ARDoorBottom.transform, 1.0f, new TweenParms().Prop("localPosition", new Vector3(0, -0.00708f, 0)).Ease(EaseType.EaseOutBack));
				
				TempVariables.Instance.allowInteraction = false;
			}
			
			else if(TouchManager.Inst.isObjectTapped(makeButton.name)) {
				SoundManager.Instance.PlaySound("ButtonPress");
				SwitchRoom(Room.Make);
			}
			
			else if(TouchManager.Inst.isObjectTapped(leftArrow.name) && switchTime <= 0) {
				SoundManager.Instance.PlaySound("ButtonPress");
				
				Room newRoom = currentRoom;
				
				// Moving left from the room whose value is zero wraps to Feed, and from any room
				// after Play goes to Home.
				int newPageId = (int)currentRoom - 1;
				
				if(newPageId < 0) {
					newRoom = Room.Feed;
				}
				
				else if(newPageId >= (int)Room.Play) {
					newRoom = Room.Home;
				}
				
				else {
					newRoom = (Room)newPageId;
				}
				
				SwitchRoom(newRoom);
			}
			
			else if(TouchManager.Inst.isObjectTapped(rightArrow.name) && switchTime <= 0) {
				SoundManager.Instance.PlaySound("ButtonPress");
				
				Room newRoom = currentRoom;
				
				int newPageId = (int)currentRoom + 1;
				
				// Any room at Play or after wraps to Home when moving right; the second if-else
				// gives the same result as the first.
				if(newPageId >= (int)Room.Play + 1) {
					newRoom = Room.Home;
				}
				
				else {
					newRoom = (Room)newPageId;
				}
				
				if((int)currentRoom + 1 >= (int)Room.Play + 1) {
					newRoom = Room.Home;
				}
				
				else {
					newRoom = (Room)((int)currentRoom + 1);
				}
				
				SwitchRoom(newRoom);
			}
			
			if(TouchManager.Inst.isObjectTapped(playButton.name)) {
				FartGame.inst.StartGame();
			}
			
			else if(TouchManager.Inst.isObjectTapped(randomButton.name)) {
				MonsterObject.Instance.CreateRandomMonster(true);
				SoundManager.Instance.PlaySound("Explosion");
				Achievements.UnlockAchievement(AchievementList.DontTouchTheRedButton);
				Achievements.IncrementAchievement(AchievementList.TemptingAintIt, 1);
				Achievements.IncrementAchievement(AchievementList.Automator, 1);
			}
			
			// If the button Has been touched
			if(TouchManager.Inst.isObjectTouched(randomButton.name)) {
				// There should be no way to get a "false" ie held and released without Downtouch
				if(randomButtonDown == false) {
					UsefulFunctions.SetNewTexture(randomButton, "_Project/Textures/gui/HomeMenu/Random_button2");
					
					randomButtonDown = true;
				}

			}
			
			else {
				if(randomButton) {
					UsefulFunctions.SetNewTexture(randomButton, "_Project/Textures/gui/HomeMenu/Random_button1");
					
					randomButtonDown = false;
				}
			}
		}
	}
	
	public void Hide() {
		HOTween.To(transform, 0.25f, new TweenParms().Prop("localPosition", new Vector3(0, 0.4f, 0)).Ease(EaseType.EaseInQuad));
	}
	
	public void Show() {
		HOTween.To(transform, 0.25f, new TweenParms().Prop("localPosition", new Vector3(0, 0.25f, 0)).Ease(EaseType.EaseOutQuad));
	}
	
	public void HideInternal() {
		HOTween.To(internalContainer.transform, 0.25f, new TweenParms().Prop("localPosition", new Vector3(0, 0.075f, 0)).Ease(EaseType.EaseInQuad));
	}
	
	public void ShowInternal() {
		HOTween.To(internalContainer.transform, 0.25f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutQuad));
	}
	
	public Room GetRoom() {
		return currentRoom;
	}
	
	/*
	 * HANDLE ROOM SWITCH FUNCTIONALITY S
	 */
	public void SwitchRoom(Room newRoom) {
		CloseRoom(newRoom);	
		
		OpenRoom(newRoom);
	}
	
	private void LoadARScene() {
		// Saves the session time as a UTC string and the points total, and flushes PlayerPrefs
		// with Save before the asynchronous scene load begins.
		PlayerPrefs.SetString("LastSessionTime", System.DateTime.UtcNow.ToString());
		PlayerPrefs.SetFloat("TotalPointsGained", TempVariables.Instance.totalPointsGained);
		PlayerPrefs.Save();
		
		// The monster is unparented, its camera shake stopped, its collisions switched to the gyro
		// set and its animation paused before LoadingScene is requested.
		MonsterObject.Instance.mainMonster.transform.parent = null;
		
		GameplayCamera.Instance.StopShaking();
		
		MonsterObject.Instance.SetBodyCollisions("Gyro");
		
		MonsterAnimator.Instance.Pause();
		Application.LoadLevelAsync("LoadingScene");
	}
	
	/// <summary>
	/// Ends the outgoing room's metric and tears down its widgets. Closing Make calls Show because
	/// opening Make hid the bar; Sleep has no branch, so leaving it does nothing here.
	/// </summary>
	private void CloseRoom(Room nextRoom) {
		if(currentRoom == Room.Home) {
			Metrics.Inst.EndMetric("SceneHome");
		}
		
		else if(currentRoom == Room.Dress) {
			ComingSoonFX.inst.Close();
			
			Metrics.Inst.EndMetric("SceneCreate");
		}
		
		else if(currentRoom == Room.Play) {
			UsefulFunctions.PopClose(playButton);
			Metrics.Inst.EndMetric("ScenePlay");
		}
		
		else if(currentRoom == Room.Feed) {
			Food.inst.CloseFood();
			
			Metrics.Inst.EndMetric("SceneFeed");
		}
		
		else if(currentRoom == Room.Make) {
			Show();
			HomeGUI.Instance.CheckToDisplayXmasScene();
			Metrics.Inst.EndMetric("SceneMake");
		}
	}
	
	private void OpenRoom(Room newRoom) {
		if(newRoom == Room.Home) {
			Show();
			HomeGUI.Instance.SwitchMode(Mode.HOME);
			
			UsefulFunctions.PopOpen(monsterName.gameObject, new Vector3(0.0052f, 0.0052f, 0.0052f));
			// switchTime takes the pop duration that PopOpen returns, so the arrows stay locked
			// until the random button has finished opening.
			switchTime = UsefulFunctions.PopOpen(randomButton, new Vector3(openRandomButtonScale, openRandomButtonScale, openRandomButtonScale));
			
			ParticleSystem particle = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.InteractNoPoofLocal, 0.025f);
			particle.transform.position = randomButton.transform.position;
			
			Metrics.Inst.StartMetric("SceneHome");
		}
		
		else if(newRoom == Room.Dress) {
			Show();
			UsefulFunctions.PopClose(randomButton);
			
			Metrics.Inst.StartMetric("SceneCreate");
		}
		
		else if(newRoom == Room.Play) {
			Show();
			UsefulFunctions.PopClose(monsterName.gameObject);
			UsefulFunctions.PopClose(randomButton);
			switchTime = UsefulFunctions.PopOpen(playButton, new Vector3(0.0062f, 0.0062f, 0.0062f));
			
			ParticleSystem particle = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.InteractNoPoofLocal, 0.025f);
			particle.transform.position = playButton.transform.position;
			
			HomeGUI.Instance.SwitchMode(Mode.PLAY_GAME);
			
			Metrics.Inst.StartMetric("ScenePlay");
		}
		
		else if(newRoom == Room.Feed) {
			Show();
			HomeGUI.Instance.SwitchMode(Mode.FEEDING);
			UsefulFunctions.PopClose(randomButton);
			UsefulFunctions.PopClose(monsterName.gameObject);
			TempVariables.Instance.SetCurrentState(CurrentState.EATING);
			// Random.Range(0, 5) with integers yields 0 to 4, so the food is created with true
			// about one time in five.
			Food.inst.CreateNewFood((Random.Range (0, 5) == 0));
			
			Metrics.Inst.StartMetric("SceneFeed");
		}
		
		else if(newRoom == Room.Make) {
			Hide();
			
			Metrics.Inst.SendMetric("3DpRINT", new Dictionary<string, string>() {{"Button clicked", "3DpRESSED"}});
			
			UsefulFunctions.PopClose(randomButton);
			UsefulFunctions.PopClose(monsterName.gameObject);
			
			HomeGUI.Instance.CheckToDisplayXmasScene(false);
			
			OrderManager.inst.SetOrderTypeAndPrice(OrderType.FIGURINE);
			HomeGUI.Instance.OpenMenu("PoseMenu");
			PoseFX.inst.StartOpenSequence();
			
			string animName = "Pose" + MonsterObject.Instance.poseIndex;
			MonsterAnimator.Instance.PlayAnim(animName);
			
			TempVariables.Instance.SetCurrentState(CurrentState.POSING);
			
			Metrics.Inst.StartMetric("SceneMake");
		}
		
		else if(newRoom == Room.Sleep) {
			// Only Sleep records prevRoom, and it starts no metric, so it has no matching
			// EndMetric in CloseRoom.
			prevRoom = currentRoom;
			
			Hide();
			
			UsefulFunctions.PopClose(monsterName.gameObject);
			UsefulFunctions.PopClose(randomButton);
		}
		
		currentRoom = newRoom;
		
		// The title is the enum name in upper case, so Room.Feed shows as "FEED".
		pageTitle.text = currentRoom.ToString().ToUpper();
	}
	/*
	 * HANDLE ROOM SWITCH FUNCTIONALITY E
	 */
	
	public void SetButtonEnables(bool isEnabled) {
		leftArrow.collider.enabled = isEnabled;
		rightArrow.collider.enabled = isEnabled;
		cameraButton.collider.enabled = isEnabled;
		makeButton.collider.enabled = isEnabled;
		randomButton.collider.enabled = isEnabled;
		
		if(isEnabled == true) {
			leftArrow.renderer.material.color = new Color(1, 1, 1, 1);
			rightArrow.renderer.material.color = new Color(1, 1, 1, 1);
			cameraButton.renderer.material.color = new Color(1, 1, 1, 1);
			pageTitle.renderer.material.color = new Color(1, 1, 1, 1);
			randomButton.renderer.material.color = new Color(1, 1, 1, 1);
			monsterName.renderer.material.color = new Color(0, 0, 0, 1);
		}
		
		else {
			leftArrow.renderer.material.color = new Color(1, 1, 1, 0.1f);
			rightArrow.renderer.material.color = new Color(1, 1, 1, 0.1f);
			cameraButton.renderer.material.color = new Color(1, 1, 1, 0.1f);
			pageTitle.renderer.material.color = new Color(1, 1, 1, 0.1f);
			randomButton.renderer.material.color = Color.clear;
			monsterName.renderer.material.color = Color.clear;
		}
	}
	
	public void SetMakeButtonTexture(string newTextureLoc) {
		UsefulFunctions.SetNewTexture(makeButton, newTextureLoc);
	}
	
	private void SpinMakeHalo() {
		// Turns the halo 35 degrees per second about its local y axis.
		makeHalo.transform.Rotate(new Vector3(0.0f, (35.0f * Time.deltaTime), 0.0f));
	}
	
	// Opening Portal
	private void ManageOpeningPortal() {
		if(TempVariables.tutorialActive == false) {
			makeWaitTime -= Time.deltaTime;

			if(makeWaitTime <= 0) {
				makeWaitTime = makeFrameTime;
				makeFrame++;
				
				UsefulFunctions.SetNewTexture(makeButton, "_Project/Textures/gui/HomeMenu/TopBar/Tut_Unlocked_Portal_" + makeFrame);
				
				if(makeFrame == 5) {
					makeHalo.transform.localScale = Vector3.zero;
					makeWaitTime = 1.5f;
					
					makeButtonBottom.SetActive(true);
				}
				
				else if(makeFrame == 6) {
					makeButtonBottom.SetActive(false);
					UsefulFunctions.PopOpen(makeButton, makeButton.transform.localScale);
					UsefulFunctions.PopOpen(makeHalo, new Vector3(1.4f, 1.4f, 1.4f));
				}
				
				else if(makeFrame == 10) {
					makeFrame = 1;
					makeWaitTime = waitTillNextCycle;
				}
			}
			
			else if(makeFrame == 5) {
				float r = 0.4f;
				// The shake grows through the 1.5-second pause: with 0.75 seconds left the offset
				// range is (1.5 - 0.75) * 0.4 = 0.3, reaching 0.6 at the end.
				float adjustedRange = (1.5f - makeWaitTime) * r;
				makeButtonBottom.transform.localPosition = new Vector3(Random.Range(-adjustedRange, adjustedRange), Random.Range(-adjustedRange, adjustedRange), 0);
			}
		}
		
		else {
			makeWaitTime = waitTillNextCycle;
			makeFrame = 1;
		}
	}
}

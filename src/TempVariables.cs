/// <summary>
/// Holds the game's global settings and session state in static flags and a singleton instance.
/// Awake loads stored preferences and the saved monster thumbnails, and pause and quit write them
/// back. Each frame, Update counts idle time from TouchManager's touch list and saves one changed
/// thumbnail once the player has been idle long enough. SetCurrentState records the previous state
/// and drives PaintManager's enter and exit hooks, PauseGame freezes scaled time and input, and the
/// PSDK ready callback sets up rewarded ads.
/// </summary>
public class TempVariables : UnityEngine.MonoBehaviour
{
	public static bool IsUnityPro = true;

	public static TempVariables Instance;

	public static bool IsDevBuild;

	public static bool UnlockedAll;

	public static bool usingPSDK = true;

	public static bool usingCameraButton = true;

	/// <summary>
	/// Number of save slots; Awake and SaveAnySaveImages both loop this many times, so the two save
	/// lists must hold at least this many items.
	/// </summary>
	public static int maxSaveFiles = 5;

	public static bool useRealPayments = true;

	public static bool allowAds = true;

	private int _adCount;

	private int _coinsToRemove;

	private bool _busyCheckingForSuperSonicRewards;

	private bool _toRecheckForRewards;

	public static bool PSDKReady;

	public static string version = "1.1";

	public static float dpi = 133f;

	public CurrentState currentState = CurrentState.LOADING;

	public bool firstTime = true;

	public bool secondTime = true;

	public float cameraRotationX = 180f;

	public float cameraRotationY;

	public bool transitioning;

	public bool isTalking;

	public float talkOpenAmount;

	public static bool tutorialActive;

	public bool hasDoneHomeTutorial;

	public bool hasDoneGalleryTutorial = true;

	public bool hasDoneARTutorial;

	public static bool enoughSpaceToSave = true;

	public CurrentState prevState;

	public float cameraZDistance = 0.5f;

	public float cameraAddZDistance = 0.5f;

	public UnityEngine.Vector3 cameraPanPosition = UnityEngine.Vector3.zero;

	public UnityEngine.Vector3 cameraAddPanPosition = UnityEngine.Vector3.zero;

	public UnityEngine.Vector3 cameraPosition = new UnityEngine.Vector3(0f, 0.08f, -0.75f);

	public UnityEngine.Quaternion cameraRotation = UnityEngine.Quaternion.identity;

	public float shadowHeight;

	public int AppUsageCounter;

	public bool hasSetRingerSwitch;

	public bool changedCustomPaintedSkin;

	public float waitToDropTime;

	public int totalPointsGained;

	private float idleTime;

	public bool toShowAd;

	public int shippingMethod = 1;

	public static bool usingMicroCurrency;

	public static bool usingCoinIAP;

	public static bool usingSculpteo;

	public static bool slowDevice;

	public float hoursToDrainBar = 0.05f;

	/// <summary>
	/// One thumbnail per save slot, index i for slot i+1; a null entry means the slot has no saved
	/// design and image on disk.
	/// </summary>
	public System.Collections.Generic.List<UnityEngine.Texture2D> saveImages = new System.Collections.Generic.List<UnityEngine.Texture2D>();

	public System.Collections.Generic.List<bool> saveImagesChanged = new System.Collections.Generic.List<bool>();

	private string _userId = string.Empty;

	public bool musicOn = true;

	public bool soundfxOn = true;

	public bool autoProgression = true;

	public bool allowInteraction = true;

	public bool allowNameHint = true;

	public bool allowBellyHint = true;

	public bool allowShakeHint = true;

	public bool allowShareHint = true;

	private string _afterCoinRewardPopup = string.Empty;

	private float IdleTimeBetweenSaveImage = 10f;

	private void Awake()
	{
		UnityEngine.Application.targetFrameRate = 30;
		Instance = this;
		currentState = CurrentState.LOADING;
		// Flags are stored as the strings "True" or "False", and each check compares against one
		// literal, so a missing key keeps the default; e.g. firstTime stays true unless "False"
		// was stored.
		if (UnityEngine.PlayerPrefs.GetString("firstTime", "True") == "False")
		{
			firstTime = false;
		}
		if (UnityEngine.PlayerPrefs.GetString("secondTime", "True") == "False")
		{
			secondTime = false;
		}
		if (UnityEngine.PlayerPrefs.GetString("hasDoneHomeTutorial", "False") == "True")
		{
			hasDoneHomeTutorial = true;
		}
		if (UnityEngine.PlayerPrefs.GetString("hasDoneGalleryTutorial", "False") == "True")
		{
			hasDoneGalleryTutorial = true;
		}
		if (UnityEngine.PlayerPrefs.GetString("hasDoneARTutorial", "False") == "True")
		{
			hasDoneARTutorial = true;
		}
		if (UnityEngine.PlayerPrefs.GetString("MusicOn", "True") != "True")
		{
			musicOn = false;
		}
		if (UnityEngine.PlayerPrefs.GetString("SoundFXOn", "True") != "True")
		{
			soundfxOn = false;
		}
		if (UnityEngine.PlayerPrefs.GetString("AutoProgression", "True") != "True")
		{
			autoProgression = false;
		}
		if (UnityEngine.PlayerPrefs.GetString("AllowNamekeHint", "True") != "True")
		{
			allowNameHint = false;
		}
		if (UnityEngine.PlayerPrefs.GetString("AllowBellyHint", "True") != "True")
		{
			allowBellyHint = false;
		}
		if (UnityEngine.PlayerPrefs.GetString("AllowShakeHint", "True") != "True")
		{
			allowShakeHint = false;
		}
		if (UnityEngine.PlayerPrefs.GetString("AllowShareHint", "True") != "True")
		{
			allowShareHint = false;
		}
		if (UnityEngine.PlayerPrefs.GetString("UnlockedAll", "False") == "True")
		{
			UnlockedAll = true;
		}
		waitToDropTime = UnityEngine.PlayerPrefs.GetFloat("WaitToDropTime", 0f);
		// Stored as a float and truncated to int, so 12.9 becomes 12.
		totalPointsGained = (int)UnityEngine.PlayerPrefs.GetFloat("TotalPointsGained", 0f);
		// Counts launches: a stored 4 is read, raised to 5 and written back straight away.
		Instance.AppUsageCounter = UnityEngine.PlayerPrefs.GetInt("AppUsageCounter", 0);
		Instance.AppUsageCounter++;
		UnityEngine.PlayerPrefs.SetInt("AppUsageCounter", Instance.AppUsageCounter);
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>
		{
			"iPod1,1", "iPod2,1", "iPod3,1", "iPod4,1", "iPhone1,1", "iPhone1,2", "iPhone2,1", "iPad1,1", "iPad2,1", "iPad3,1",
			"iPhone3,1", "iPhone4,1", "iPad2,5"
		};
		string deviceModel = UnityEngine.SystemInfo.deviceModel;
		// A device whose model string matches one in the list is flagged slow; the loop stops at
		// the first match.
		foreach (string item in list)
		{
			if (deviceModel == item)
			{
				slowDevice = true;
				break;
			}
		}
		dpi = UnityEngine.Screen.dpi;
		// Screen.dpi is 0 when Unity cannot tell the density, so the 133 default is kept.
		if (dpi == 0f)
		{
			dpi = 133f;
		}
		for (int i = 0; i < maxSaveFiles; i++)
		{
			saveImagesChanged.Add(false);
			// A slot loads its thumbnail only when both its design text file and its image file
			// exist; LoadImage resizes the 128x128 texture to the image's own size.
			if (System.IO.File.Exists(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "monsterDesign" + (i + 1) + ".txt")) && System.IO.File.Exists(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "SavedMonster" + (i + 1) + ".png")))
			{
				byte[] data = System.IO.File.ReadAllBytes(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "SavedMonster" + (i + 1) + ".png"));
				UnityEngine.Texture2D texture2D = new UnityEngine.Texture2D(128, 128, UnityEngine.TextureFormat.ARGB32, false);
				texture2D.LoadImage(data);
				saveImages.Add(texture2D);
			}
			else
			{
				// Adding null keeps each list index equal to its slot number minus one.
				saveImages.Add(null);
			}
		}
	}

	private void Start()
	{
		IdleTimeBetweenSaveImage = ParseManager.GetVariable("IdleTimeBetweenSaveImage", 10f);
	}

	public static void InitPSDK()
	{
		Metrics.Inst.SetPSDKListeners();

		if (TabTale.Plugins.PSDK.PSDKMgr.Instance.Setup(null, null))
		{
			var appLifeCycleManager = TabTale.Plugins.PSDK.PSDKMgr.Instance.GetAppLifecycleManager();
			appLifeCycleManager.SetConfigParams(300L, 3600L);

			RewardedAds.init.InitRewardAdIds();

		}
	}

	private void OnApplicationPause(bool isPausing)
	{
		if (isPausing)
		{
			SaveAnySaveImages(onlySaveOne: false);
			SavePrefs();
		}
	}

	private void OnApplicationQuit()
	{
		SaveAnySaveImages(onlySaveOne: false);
		SavePrefs();
		// Flushes PlayerPrefs to disk, since values set through PlayerPrefs are otherwise held in
		// memory.
		UnityEngine.PlayerPrefs.Save();
	}

	public void SaveAnySaveImages(bool onlySaveOne)
	{
		// Each changed thumbnail is scaled to 128x128, encoded at quality 75, written to its
		// slot's SavedMonster file and marked clean. With onlySaveOne the loop stops after the
		// first changed slot, so idle saves spread the encoding out: if slots 2 and 4 changed,
		// slot 2 is saved now and slot 4 at the next idle save.
		for (int i = 0; i < maxSaveFiles; i++)
		{
			if (saveImagesChanged[i])
			{
				TextureScale.Bilinear(saveImages[i], 128, 128);
				byte[] bytes = new JPGEncoder(saveImages[i], 75f).GetBytes();
				string path = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "SavedMonster" + (i + 1) + ".png");
				System.IO.File.WriteAllBytes(path, bytes);
				saveImagesChanged[i] = false;
				if (onlySaveOne)
				{
					break;
				}
			}
		}
	}

	public void ManageSaveDuringIdleTime()
	{
		// deltaTime is scaled, so while PauseGame holds timeScale at 0, idle time does not build
		// up.
		idleTime += UnityEngine.Time.deltaTime;
		if (TouchManager.Inst.touchPos.Count > 0)
		{
			idleTime = 0f;
		}
		// At 30 frames per second and the 10 second default, about 300 untouched frames pass
		// before one thumbnail is saved.
		if (!(idleTime > IdleTimeBetweenSaveImage))
		{
			return;
		}
		SaveAnySaveImages(onlySaveOne: true);
		idleTime = 0f;
	}

	private void OnEnable()
	{
		// Subscriptions are made only when the PSDK is in use and its startup service exists;
		// OnDisable removes them under the same test, so each add is matched by a remove.
		if (usingPSDK && TabTale.Plugins.PSDK.PsdkSingleton<TabTale.Plugins.PSDK.PsdkStartupListnerService>.Instance != null)
		{
			TabTale.Plugins.PSDK.PsdkSingleton<TabTale.Plugins.PSDK.PsdkStartupListnerService>.Instance.onPsdkReady += OnPsdkReady;
			TabTale.Plugins.PSDK.PsdkSingleton<TabTale.Plugins.PSDK.PsdkEventSystem>.Instance.onResumeEvent += onPsdkResume;
		}
	}

	private void OnDisable()
	{
		if (usingPSDK && TabTale.Plugins.PSDK.PsdkSingleton<TabTale.Plugins.PSDK.PsdkStartupListnerService>.Instance != null)
		{
			TabTale.Plugins.PSDK.PsdkSingleton<TabTale.Plugins.PSDK.PsdkStartupListnerService>.Instance.onPsdkReady -= OnPsdkReady;
			TabTale.Plugins.PSDK.PsdkSingleton<TabTale.Plugins.PSDK.PsdkEventSystem>.Instance.onResumeEvent -= onPsdkResume;
		}
	}

	private void OnPsdkReady()
	{
		// Publishes readiness through PSDKReady and sets up rewarded ads only after the plugin
		// reports ready; InitPSDK just loads the ad ids.
		PSDKReady = true;
		RewardedAds.init.SetupRewardedAds();
	}

	private void onPsdkResume(TabTale.Plugins.PSDK.AppLifeCycleResumeState rs)
	{
		UnityEngine.Debug.Log("psdk resumed with state: " + rs);
		TabTale.Plugins.PSDK.PSDKMgr.Instance.AppIsReady();
	}

	public void testCallMe(string myString)
	{
		UnityEngine.Debug.Log("Recieved call from Android");
		UnityEngine.Debug.Log("testCallMe: " + myString);
	}

	public void SavePrefs()
	{
		// bool.ToString gives "True" or "False", the form Awake compares against, and these keys
		// match the ones read there.
		UnityEngine.PlayerPrefs.SetString("AllowNamekeHint", allowNameHint.ToString());
		UnityEngine.PlayerPrefs.SetString("AllowBellyHint", allowBellyHint.ToString());
		UnityEngine.PlayerPrefs.SetString("AllowShakeHint", allowShakeHint.ToString());
	}

	public void SetCurrentState(CurrentState newState)
	{
		prevState = currentState;
		MonsterAnimator.Instance.SetNewState();
		// Painting hooks run only on a change into or out of PAINTING. Entering is skipped when
		// coming back from a popup that PopupManager records as opened from painting.
		if (newState == CurrentState.PAINTING && currentState != CurrentState.PAINTING)
		{
			if (currentState != CurrentState.POPUP || PopupManager.Inst.prevState != CurrentState.PAINTING)
			{
				PaintManager.Inst.EnterPaitingState();
			}
		}
		else if (newState != CurrentState.PAINTING && currentState == CurrentState.PAINTING)
		{
			PaintManager.Inst.ExitPaintingState();
		}
		currentState = newState;
	}

	public static void PauseGame(bool toPause)
	{
		// timeScale 0 halts scaled time, and with allowInteraction false TouchManager clears its
		// input each frame until the game is unpaused.
		if (toPause)
		{
			UnityEngine.Time.timeScale = 0f;
			Instance.allowInteraction = false;
			SoundManager.Instance.PauseAllSounds();
		}
		else
		{
			UnityEngine.Time.timeScale = 1f;
			Instance.allowInteraction = true;
			SoundManager.Instance.ResumeAllSounds();
		}
	}

	public void Update()
	{
		ManageSaveDuringIdleTime();
	}

	public void RecieveFreeSpace(string freeSpace)
	{
		// Compares the parsed value against the MinStorageAmountInMB setting, 100 by default; an
		// equal value counts as not enough, and text that float.Parse cannot read throws.
		if (float.Parse(freeSpace) > ParseManager.GetVariable("MinStorageAmountInMB", 100f))
		{
			enoughSpaceToSave = true;
		}
		else
		{
			enoughSpaceToSave = false;
		}
	}
}

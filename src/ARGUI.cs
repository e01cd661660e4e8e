/*
 * Runs the augmented-reality photo scene: it shows the live device camera on a background plane,
 * places the monster in a gyro-driven scene in front of it, and lets the user scale, rotate and
 * drag the monster with touches. Start wraps the camera in a new camParent object, turns on the
 * gyroscope when there is one, enters gyro mode through ToggleARMode, opens a camera, and lays out
 * the on-screen buttons from TempVariables.dpi. Each Update opens the doors after a short wait and
 * turns the tapped object name, or the Android back key, into an action. In gyro mode it also
 * follows the gyro attitude and touch gestures, then fades the guide planes and animates the
 * processing text. Taking a photo hands the capture to Sharing and opens the share menu, and
 * shareMenuOpen then blocks the other buttons until MenuExitButton closes it. The back button
 * closes the doors, and when that tween completes LoadHomeScene restores the monster and loads the
 * home scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ARGUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts and this class's own Update can reach the scene's instance.
    /// Each new instance replaces the previous one.
    /// </summary>
    [HideInInspector]
    public static ARGUI Instance;

    //temp values
    private GameObject monster;
    /// <summary>
    /// Stays true until Update has counted waitTime down and tweened the doors open. After that the
    /// door block in Update is skipped for the rest of the scene.
    /// </summary>
    bool doorsClosed = true;
    /// <summary>
    /// Seconds left before the doors open. Update subtracts only frame times under one second, so
    /// one long stalled frame does not use up the delay.
    /// </summary>
    float waitTime = 1.5f;

    //speed variables
    private const float scaleSpeed = 0.005f;
    /// <summary>
    /// Turns sideways drag, measured in the monster's local space, into degrees of yaw. A drag of
    /// 0.001 local units turns the monster 2.4 degrees.
    /// </summary>
    private const float rotationSpeed = 2400f;

    //limit variables
    private const float minScale = 0.65f;
    /// <summary>
    /// Pinch scaling clamps the monster's uniform scale between minScale and this value.
    /// </summary>
    private const float maxScale = 2f;

    //remove plane alpha time
    private const float maxPlaneAlphaTime = 1.0f;

    /// <summary>
    /// The monster is parented to this root. In gyro mode Update places it in camera space every
    /// frame and then unparents it.
    /// </summary>
    public GameObject gyroScene;
    public GameObject actionButton;
    public GameObject gyroButton;
    public GameObject switchCameraButton;
    public GameObject recButton;
    public GameObject toggleInteractionsButton;
    public GameObject ARDoor;
	/// <summary>
	/// Shown only while in gyro mode; ToggleARMode switches it on and off.
	/// </summary>
	public GameObject plane;
    /// <summary>
    /// planeTop and planeBottom get planeAlpha times 0.7 as their material alpha, so they never go
    /// above 70 percent opacity.
    /// </summary>
    public GameObject planeTop;
    public GameObject planeBottom;
	
    /// <summary>
    /// Last touch point of a gesture. During rotation it is held in the monster's local space;
    /// during a drag it is a world point.
    /// </summary>
    Vector3 prevTouch = Vector3.zero;
    /// <summary>
    /// Offset from the grabbed world point to the monster's position. Keeping it stops the
    /// monster's origin from snapping under the finger when a drag starts.
    /// </summary>
    Vector3 touchDifference = Vector3.zero;
    /// <summary>
    /// The ActionButton case takes a photo only while this is true. SwitchToVideo clears it and
    /// SwitchToPhoto sets it.
    /// </summary>
    bool usingPhoto = true;
    /// <summary>
    /// Seconds the guide planes stay visible before SetPlaneAlpha starts fading them out. Gyro mode
    /// entry, camera changes, recalibration and touches on the monster reset it to
    /// maxPlaneAlphaTime.
    /// </summary>
    float planeAlphaTime = maxPlaneAlphaTime;
    float planeAlpha = 1.0f;
    /// <summary>
    /// Lets the first Recalibrate, which runs from Start through ToggleARMode, pass without setting
    /// calibrateFromTop.
    /// </summary>
    bool sceneStarting = true;
    /// <summary>
    /// Object under the touch on the previous gyro frame. A rotate or drag gesture starts only on a
    /// frame where this was empty.
    /// </summary>
    string prevTouchedObj = string.Empty;

    public GameObject flash;
    /// <summary>
    /// Update lowers this by the frame time until it reaches zero, so a value of 1 fades out over
    /// one second.
    /// </summary>
    float flashAlpha;
    
    //camera in AR
    GameObject camParent;
    /// <summary>
    /// Camera position captured in Start. ToggleARMode assigns it to camParent's local position
    /// whenever gyro mode is entered.
    /// </summary>
    Vector3 camParentStartPos;
    public GameObject camera;
    public Camera UICamera;
    public Camera SceneCamera;
    /// <summary>
    /// ARDoorTop and ARDoorBottom are the two door halves. They tween apart to open the scene and
    /// back together before it is left.
    /// </summary>
    public GameObject ARDoorTop;
    public GameObject ARDoorBottom;



    // --------------
    //GYRO AR STUFF--
    // --------------
    bool inGyroMode;
    /// <summary>
    /// Cached SystemInfo.supportsGyroscope. Without a gyroscope, gyro mode still runs the gesture
    /// handling but never rotates the camera or moves gyroScene.
    /// </summary>
    bool isGyro;
    Gyroscope gyro;
    /// <summary>
    /// Attitude at the last calibration. Update rotates the camera by the change from this value.
    /// </summary>
    Quaternion startRotation;
    /// <summary>
    /// Gesture states. Scaling is checked first in Update. Rotate or drag start only when no
    /// gesture is running, and each one ends when the touches lift.
    /// </summary>
    bool rotating = false;
    bool moving = false;
    bool scaling = false;
    /// <summary>
    /// Camera-space depth of the monster when a drag starts. Each dragged touch is projected to
    /// this depth, so the monster moves in a plane facing the camera.
    /// </summary>
    float monsterDistance;


    //share tab menu
    public GameObject backgroundPlane;

    /// <summary>
    /// Start sets targetTexture to null, so this camera renders to the screen.
    /// </summary>
    [SerializeField]
    private Camera recordingCamera;

    [SerializeField]
    private Camera backgroundCamera;

    [SerializeField]
    private GameObject shareTab;
    /// <summary>
    /// Set by OpenShareMenu and cleared by CloseShareMenu. While it is true, gyro tracking and
    /// gestures stop, and only the menu exit action is handled from the tap switch.
    /// </summary>
    private bool shareMenuOpen;

    [SerializeField]
    private GameObject darkBackground;
    public MenuController shareMenu;

    [SerializeField]
    private GameObject cameraRollButton;

    [SerializeField]
    private GameObject nativeShareButton;

    /// <summary>
    /// Set by any recalibration after the first. Once set, Update tilts the gyro scene 0 degrees
    /// instead of 92 when the back camera is in use.
    /// </summary>
    private bool calibrateFromTop;
    private float analyticsTimer = 0.0f;
    
    //pausing aspect
    public bool interacting = false;
    /// <summary>
    /// Set by OpenCamera from the chosen device. It flips the background plane's X scale and moves
    /// the monster 0.06 forward.
    /// </summary>
    bool usingBackCamera;
    /// <summary>
    /// currentWebCamTexture is the playing texture that is stopped and destroyed on pause, camera
    /// switch or exit. webCamTexture is read for its size when fitting the background, and
    /// OpenCamera points both at the same new texture.
    /// </summary>
    WebCamTexture currentWebCamTexture;
    WebCamTexture webCamTexture;
    bool isVerticallyMirrored;

    /// <summary>
    /// Its material alpha gates the dot animation in Update: the dots advance only while the alpha
    /// is exactly 1.
    /// </summary>
    public TextMesh processingText;
    //Number of dots to add to the end of the text
    private int dotCount = 0;
    //Time until we add the next dot
    private float dotTimer = 0f;
    /// <summary>
    /// With 0.35 seconds per step, the cycle of one to three dots repeats about every 1.05 seconds.
    /// </summary>
    private const float dotChangeTime = 0.35f;
    string processingString = "Please Wait";

    public GameObject menuExitButtonContainer;
    public GameObject menuExitButton;
    /// <summary>
    /// Holds the running colour tween, so opening or closing the share menu can kill it before the
    /// next fade starts.
    /// </summary>
    public Holoville.HOTween.Tweener menuExitButtonAlphaTween;

    public GameObject backButton;
    /// <summary>
    /// Scale saved in Start, so CloseShareMenu can pop the back button back to its layout size
    /// after OpenShareMenu hides it.
    /// </summary>
    Vector3 backButtonScale;

    public GameObject watermark;

    /// <summary>
    /// Set when the back button starts the exit. After that the Android back key no longer maps to
    /// BackButton.
    /// </summary>
    bool closing;
    /// <summary>
    /// Countdown while the share menu is open. Each time it runs out, the exit button gets a nudge
    /// animation and the countdown restarts at 3 seconds.
    /// </summary>
    private float timeTillAnimExitButton = 3.0f;


    //list of things to hide when recording
    [SerializeField]
    List<GameObject> disabledWhenRecording = new List<GameObject>();




    /// <summary>
    /// Awake runs before the Start methods of objects loaded with the scene, so Instance is set
    /// before those scripts look for it.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }
    
	// Use this for initialization
	void Start()
    {
        GameplayCamera.Instance.firstFrame = true;

        // HOTween is initialised before any tween in this class is created.
        HOTween.Init();

        // Cached reference to the monster that gyro mode moves and parents around.
        monster = MonsterObject.Instance.mainMonster;

        ARDoor.SetActive(true);
        TempVariables.Instance.allowInteraction = true;

        // Found by its object name in the scene, not through a field.
        GameObject ARDoorBackTop = GameObject.Find("PlaneTop");
        UsefulFunctions.SetNewTexture(ARDoorBackTop, "_Project/Textures/gui/ARScene/gridBack");
        

        //camParent
        Transform startingParent = camera.transform.parent;
        // The camera is wrapped in a new camParent that takes the camera's place under its old
        // parent. Gyro mode tilts camParent, and Update sets the camera's local rotation from the
        // attitude, so the two rotations add up.
        camParent = new GameObject("camParent");
        camParent.transform.position = camera.transform.position;
        camParentStartPos = camera.transform.position;
        camera.transform.parent = camParent.transform;
        camParent.transform.parent = startingParent;


        // Null target texture means the recording camera draws straight to the screen.
        recordingCamera.targetTexture = null;

        #region GYRO AR STUFF
        //Gyroscope Stuff
        isGyro = SystemInfo.supportsGyroscope;
        // With a gyroscope, it is enabled and the current attitude becomes the reference. The
        // 90/180 tilt set here is replaced moments later by ToggleARMode's 92/180.
        if (isGyro)
        {
            //change canvas size and position
            gyro = Input.gyro;
            gyro.enabled = true;

            camParent.transform.eulerAngles = new Vector3(90f, 180f, 0f);
            startRotation = gyro.attitude;
        }
        else
        {
            print("No gyroscope supported");
        }
        #endregion GYRO AR STUFF

        // inGyroMode starts false, so this call enters gyro mode, parents the monster to gyroScene
        // and runs the first Recalibrate.
        ToggleARMode();
        // Runs after ToggleARMode because both place the monster; this order keeps OpenCamera's
        // back-camera offset of 0.06.
        OpenCamera(true);

        //to setup the share menu
        shareMenu.active = false;
        
        //get the light
        GameObject light = GameObject.Find("Directional light");
        // Parented to the monster so the light keeps the same angle to it as it is moved and
        // turned. BackButton detaches it again before leaving.
        light.transform.parent = monster.transform;
        light.transform.localRotation = Quaternion.Euler(new Vector3(42f, 141f, 156f));

        TempVariables.Instance.currentState = CurrentState.AR;
        // Saved before the share menu can pop the button closed.
        backButtonScale = backButton.transform.localScale;
        Vector3 backButtonPos = Camera.main.WorldToScreenPoint(backButton.transform.position);
        // The button is moved to a tenth of TempVariables.dpi pixels from the left screen edge,
        // keeping its screen height and depth. With a dpi value of 320 that is 32 pixels.
        Vector3 backButtonNew = Camera.main.ScreenToWorldPoint(new Vector3(TempVariables.dpi * 0.1f, backButtonPos.y, backButtonPos.z));

        // lossyScale.x times 10 is the world width of a default 10-unit Unity plane, so half of it
        // shifts the button right until its left edge sits on the margin.
        backButtonNew += new Vector3((backButton.transform.lossyScale.x * 10f) / 2f, 0f, 0f);
        backButton.transform.position = backButtonNew;

        
        //Watermark time
        Vector3 watermarkPos = SceneCamera.WorldToScreenPoint(watermark.transform.position);
        // The watermark is first put at screen x 0 at its current height and depth.
        Vector3 watermarkNew = SceneCamera.ScreenToWorldPoint(new Vector3(TempVariables.dpi * 0f, watermarkPos.y, watermarkPos.z));
        watermarkNew -= new Vector3((watermark.transform.lossyScale.x * 10f) / 2f, 0f, 0f); // half of width of the plane
        watermark.transform.position = watermarkNew;

        // Negating the local X mirrors that spot across the parent's origin.
        watermark.transform.localPosition = new Vector3(-watermark.transform.localPosition.x, watermark.transform.localPosition.y, watermark.transform.localPosition.z);

        Vector3 menuExitPos = Camera.main.WorldToScreenPoint(menuExitButtonContainer.transform.position);
        // Same margin as the back button, but measured from the right screen edge, with a shift
        // left by half the container's width.
        Vector3 menuExitNew = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - TempVariables.dpi * 0.1f, menuExitPos.y, menuExitPos.z));
        menuExitNew -= new Vector3((menuExitButtonContainer.transform.lossyScale.x * 10f) / 2f, 0f, 0f); // half of width of the plane
        menuExitButtonContainer.transform.position = menuExitNew;

        // Starts fully clear; OpenShareMenu tweens it to opaque.
        menuExitButton.renderer.material.color = Color.clear;


        UsefulFunctions.SetNewTexture(cameraRollButton, "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/ShareMenu/iPhone_Cam_Gallery");
        UsefulFunctions.SetNewTexture(nativeShareButton, "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/ShareMenu/Free3DPrint2_02_share");

        //set up the camera buttons on the right in AR
        SetupCameraButtons();

    }

    /// <summary>
    /// Lays out the camera buttons in a row. The action button sits at the left margin, the last
    /// button in the list goes to the mirrored spot across world X zero, and the others are spaced
    /// between them in list order.
    /// </summary>
    private void SetupCameraButtons()
    {
        //Set up the photo button
        Vector3 cameraButtonPos = Camera.main.WorldToScreenPoint(actionButton.transform.position);
        // Same left-margin rule as the back button: a tenth of TempVariables.dpi pixels in, plus
        // half the button's world width.
        Vector3 cameraButtonNew = Camera.main.ScreenToWorldPoint(new Vector3(TempVariables.dpi * 0.1f, cameraButtonPos.y, cameraButtonPos.z));
        cameraButtonNew += new Vector3((actionButton.transform.lossyScale.x * 10f) / 2f, 0f, 0f);
        actionButton.transform.position = cameraButtonNew;

        bool showVideoButton = false;

		//Turn off the buttons if they're shown, we'll set them up below.
		gyroButton.SetActive(false);
		gyroButton.renderer.collider.enabled = false;
		switchCameraButton.SetActive(false);
		switchCameraButton.renderer.collider.enabled = false;
		recButton.SetActive(false);
		recButton.renderer.collider.enabled = false;
		

		// Order in this list is the order the buttons take across the row.
		List<GameObject> showingButtons = new List<GameObject>();
        if (SystemInfo.supportsGyroscope)
        {
            showingButtons.Add(gyroButton);
        }
		if (WebCamTexture.devices.Length > 1)
		{
			showingButtons.Add (switchCameraButton);
		}
        // Always added, so the list has at least one entry and the last-item lookup below always
        // finds a button. With no other buttons, this one alone takes the far spot.
        showingButtons.Add(toggleInteractionsButton);
		if (showVideoButton)
		{
            showingButtons.Add(recButton);
		}

        //Grab the last button in the list, finalize activating it.
		GameObject currActiveButton = showingButtons[showingButtons.Count - 1];
		currActiveButton.SetActive(true);
		currActiveButton.renderer.collider.enabled = true;

		//Set up it's position
        Vector3 currObjPos = Camera.main.WorldToScreenPoint(currActiveButton.transform.position);
		// Computed at the left margin first; the X is negated when it is assigned, which puts the
		// button at the matching spot on the other side of world X zero.
		Vector3 currObjNew = Camera.main.ScreenToWorldPoint(new Vector3(TempVariables.dpi * 0.1f, currObjPos.y, currObjPos.z));

		//Divide by 2 to get the left side point instead.
		currObjNew += new Vector3((currActiveButton.transform.lossyScale.x * 10f) / 2f, 0f, 0f);
        currActiveButton.transform.position = new Vector3(-currObjNew.x, currObjNew.y, currObjNew.z);

		//Set up the rest of the buttons.
		float totalDistance = currActiveButton.transform.position.x - actionButton.transform.position.x - (((actionButton.transform.lossyScale.x * 10f) / 2f) - ((currActiveButton.transform.lossyScale.x * 10) / 2));

		// totalDistance above is measured from the far button back toward the action button, with
		// a correction for the difference between their half widths.
		if (showingButtons.Count > 1)
		{
			for (int i = 0; i <= showingButtons.Count-2; ++i)
			{
				// Each remaining button i sits at 1 - (i + 1) / count of totalDistance back from
				// the far button. With three buttons, button 0 is at 2/3 of the way and button 1
				// at 1/3.
				float lerpAmountRaw = 1.0f / (showingButtons.Count) ;
				lerpAmountRaw *=  1 + i;
				lerpAmountRaw = 1 - lerpAmountRaw;

				showingButtons[i].transform.position = new Vector3(-currObjNew.x - (totalDistance * lerpAmountRaw), currObjNew.y, currObjNew.z);
				showingButtons[i].SetActive(true);
				showingButtons[i].renderer.collider.enabled = true;
			}
		}
    }
	
	// Update is called once per frame
	void Update()
    {
        //Door handling
        if (doorsClosed)
        {
            // Counts down until the doors may open.
            if (waitTime > 0)
            {
                // Frames of a second or more are skipped, so a load stall does not open the doors
                // early.
                if (Time.deltaTime < 1f)
                {
                    waitTime -= Time.deltaTime;
                }
            }
            else
            {
                // Both halves tween to 0.02 apart with an ease-in-back. The burp plays, the
                // monster animation resumes, and on the first visit the AR tutorial starts.
                // Clearing doorsClosed keeps this from running again.
                HOTween.To(ARDoorTop.transform, 1.0f, new TweenParms().Prop("localPosition", new Vector3(0f, 0.02f, 0f)).Ease(EaseType.EaseInBack));
                HOTween.To(ARDoorBottom.transform, 1.0f, new TweenParms().Prop("localPosition", new Vector3(0f, -0.02f, 0f)).Ease(EaseType.EaseInBack));
                SoundManager.Instance.PlaySound("Burp");
                doorsClosed = false;
                MonsterAnimator.Instance.Resume();

                if (!TempVariables.Instance.hasDoneARTutorial)
                {
                    TutorialManager.inst.StartTutorial(TutorialState.WELCOME_TO_AR);
                }
            }
        }

        //flash cam
        if (flashAlpha > 0f)
        {
            // Fades one alpha unit per second and clamps at zero, so the last step sets a fully
            // clear flash.
            flashAlpha -= Time.deltaTime;
            if (flashAlpha < 0f)
            {
                flashAlpha = 0f;
            }
            UsefulFunctions.SetAlphaOnObjectMaterials(flash, flashAlpha, false);
        }

        string tapped = TouchManager.Inst.getObjectTapped();

        // While a tutorial runs, no tap triggers a button; only the gesture handling further down
        // reacts.
        if (TempVariables.tutorialActive)
            tapped = string.Empty;

        //Android Handling.
        //So Android back button acts like tap on Back Button Object.
        if (TouchManager.Inst.hitBackButton && !TempVariables.tutorialActive)
        {
            // Cleared here so one key press maps to one action.
            TouchManager.Inst.hitBackButton = false;

            // With the share menu open, back closes it. Otherwise it acts as the back button,
            // unless an exit is already under way.
            if (shareMenuOpen)
            {
                tapped = "MenuExitButton";
            }
            else if (!closing)
            {
                tapped = "BackButton";
            }
        }

        switch (tapped)
        {
            case "BackButton":
                if (!shareMenuOpen)
                {
                    // Blocks the Android back key from starting the exit a second time.
                    closing = true;
                    SoundManager.Instance.PlaySound("ButtonPress");
                    SoundManager.Instance.PlaySound("Eat");
                    // The doors close to 0.00708 apart. LoadHomeScene runs only when the top
                    // door's tween completes, so the scene change waits for the close animation.
                    HOTween.To(ARDoorTop.transform, 1.0f, new TweenParms().Prop("localPosition", new Vector3(0f, 0.00708f, 0f)).Ease(EaseType.EaseOutBack).OnComplete(LoadHomeScene));
                    HOTween.To(ARDoorBottom.transform, 1.0f, new TweenParms().Prop("localPosition", new Vector3(0f, -0.00708f, 0f)).Ease(EaseType.EaseOutBack));
                    TempVariables.Instance.allowInteraction = false;

                    // Undoes Start's parenting of the light to the monster.
                    GameObject light = GameObject.Find("Directional light");
                    light.transform.parent = null;
                }
                break;
            case "MenuExitButton":
                if (shareMenuOpen)
                {
                    SoundManager.Instance.PlaySound("BackButton");
                    CloseShareMenu();
                }
                break;
            case "ActionButton":
                if (!shareMenuOpen && usingPhoto && !TempVariables.tutorialActive)
                {
                    if (TempVariables.enoughSpaceToSave)
                    {
                        // The UI camera is off and the guide planes are hidden while
                        // CaptureScreenshot is called, and the UI camera is turned back on right
                        // after.
                        UICamera.camera.enabled = false;
                        TurnOffPlanes();
                        Sharing.Instance.CaptureScreenshot();
                        UICamera.camera.enabled = true;

                        OpenShareMenu();

                        Achievements.UnlockAchievement(AchievementList.CameraMan);
                        Achievements.IncrementAchievement(AchievementList.Memories, 1);
                    }
                    else
                    {
                        PopupManager.Inst.LaunchPopup("Not enough storage.  Free some space on your device.", 22, PopupType.NOTIFICATION);
                    }
                }
                break;
            case "GyroButton":
                if (!shareMenuOpen)
                {
                    SoundManager.Instance.PlaySound("ButtonPress");
                    // Called through Instance, which Awake set to this object.
                    Instance.HitGyroButton();
                    // During the gyro-reset tutorial step, a press moves the tutorial on once
                    // TutorialManager reports it is ready.
                    if (TempVariables.tutorialActive && TutorialManager.inst.currentState == TutorialState.GYRO_RESET)
                    {
                        if (TutorialManager.inst.IsReadyForNextStep())
                            TutorialManager.inst.NextState();
                    }
                }
                break;
            case "VideoToggle":
                if (!shareMenuOpen)
                {
                    SoundManager.Instance.PlaySound("ButtonPress");
                }
                break;
            case "SwitchCamera":
                if (!shareMenuOpen)
                {
                    SoundManager.Instance.PlaySound("ButtonPress");
                    // Asks for the other side. OpenCamera sets usingBackCamera from the device it
                    // actually opened, which with a single device is that device's facing.
                    OpenCamera(!usingBackCamera);
                }
                break;
            case "ARButton":
                if (!shareMenuOpen)
                {
                    SoundManager.Instance.PlaySound("ButtonPress");
                    Instance.HitARButton();
                }
                break;
            case "RecButton":
                break;
            case "ToggleInteractions":
                if (!shareMenuOpen)
                {
                    SoundManager.Instance.PlaySound("ButtonPress");
                    // When interacting, the monster uses its Normal collision set and Update skips
                    // the gesture block. When not interacting, it uses the Gyro set and pinch,
                    // rotate and drag work.
                    if (interacting)
                    {
                        MonsterObject.Instance.SetBodyCollisions("Gyro");
                        UsefulFunctions.SetNewTexture(toggleInteractionsButton, "_Project/Textures/gui/ARScene/UI/iPhone_Photo_Play");
                    }
                    else
                    {
                        MonsterObject.Instance.SetBodyCollisions("Normal");
                        UsefulFunctions.SetNewTexture(toggleInteractionsButton, "_Project/Textures/gui/ARScene/UI/iPhone_Photo_Place");
                    }

                    interacting = !interacting;
                }
                break;
            default:
                break;
        }


        // Runs every frame so the guide plane timer and fades keep moving whatever mode is active.
        SetPlaneAlpha();
        
        #region GYRO AR STUFF
        if (inGyroMode && !shareMenuOpen)
        {
            if(isGyro)
            {
                // Rotation since the last calibration is inverse(start) times the current
                // attitude. The (0,0,1,0) quaternion then adds a 180-degree turn about Z before it
                // becomes the camera's local rotation under camParent.
                Quaternion rotFix = Quaternion.Inverse(startRotation) * gyro.attitude;
                Quaternion currRotation = rotFix * new Quaternion(0, 0, 1, 0);

                camera.transform.localRotation = currRotation;
                // gyroScene is parented to the camera only for the next lines. Its position is set
                // in camera space, 0.07 below and 0.7 ahead each frame, and its rotation in world
                // space, so its tilt stays fixed.
                gyroScene.transform.parent = camera.transform;

                //for some reason in ios10 the rotations are flipped when using the back camera
                gyroScene.transform.rotation = Quaternion.Euler(new Vector3((calibrateFromTop && usingBackCamera) ? 0f : 92f, 0f, 0f));

                gyroScene.transform.localPosition = new Vector3(0f, -0.07f, 0.7f);
                gyroScene.transform.parent = null;
            }

            if(!interacting)
            {
                // Name of the object under the current touch in the scene camera's view.
                string objectTouched = TouchManager.Inst.getObjectTouched(SceneCamera);

                //begin scaling/rotating/moving
                if (!scaling && TouchManager.Inst.touchPos.Count >= 2)
                {
                    scaling = true;
                }    
                else if(prevTouchedObj == string.Empty && objectTouched != string.Empty && !scaling && !rotating && !moving)
                {
                    // The touched joint picks the gesture: _Back2_JNT rotates, and the back,
                    // pelvis and foot joints listed next drag.
                    if (objectTouched == "_Back2_JNT")
                    {
                        rotating = true;
                        Vector3 v2 = TouchManager.Inst.touchPos[0];
                        // The starting point is the touch projected to the monster's camera-space
                        // depth and then expressed in the monster's local space, the same way the
                        // rotate branch measures later points.
                        prevTouch = UsefulFunctions.GetLocalPositionRelativeTo(SceneCamera.ScreenToWorldPoint(new Vector3(v2.x, v2.y, UsefulFunctions.GetLocalPositionRelativeTo(MonsterObject.Instance.mainMonster.gameObject, SceneCamera.gameObject).z)), MonsterObject.Instance.mainMonster);
                    }
                    else if (objectTouched == "_Back3_JNT" || objectTouched == "_Pelvis_JNT" || objectTouched == "_R_Foot_JNT" || objectTouched == "_L_Foot_JNT")
                    {
                        moving = true;
                        Vector3 v2 = TouchManager.Inst.touchPos[0];
                        Vector3 newTouch = SceneCamera.ScreenToWorldPoint(new Vector3(v2.x, v2.y, UsefulFunctions.GetLocalPositionRelativeTo(MonsterObject.Instance.mainMonster.gameObject, SceneCamera.gameObject).z));
                        // Depth is stored once, so the whole drag projects onto one plane.
                        monsterDistance = UsefulFunctions.GetLocalPositionRelativeTo(MonsterObject.Instance.mainMonster.gameObject, SceneCamera.gameObject).z;
                        touchDifference = newTouch - monster.transform.position;
						prevTouch = newTouch;
                    }
                }

                //keep track of scaling/rotating/moving
                if (scaling) //SCALE
                {
                    // Pinch change is the distance between the two touchPos points minus the
                    // distance between the two touchedPos points. At scaleSpeed 0.005, a growth of
                    // 100 adds 0.5 to the X scale. The result is clamped to 0.65 to 2 and applied
                    // to all three axes.
                    if (TouchManager.Inst.touchPos.Count >= 2 && TouchManager.Inst.touchedPos.Count >= 2)
                    {
                        var prevPinch = Vector3.Distance(TouchManager.Inst.touchedPos[0], TouchManager.Inst.touchedPos[1]);
                        var currPinch = Vector3.Distance(TouchManager.Inst.touchPos[0], TouchManager.Inst.touchPos[1]);

                        Vector3 currentMonsterScale = monster.transform.localScale;
                        float newScale = Mathf.Clamp(currentMonsterScale.x + (currPinch - prevPinch) * scaleSpeed, minScale, maxScale);
                        monster.transform.localScale = new Vector3(newScale, newScale, newScale);

                    }
                    else if(TouchManager.Inst.touchPos.Count < 2)
                    {
                        // Scaling ends once fewer than two touches remain. In the gyro-scale
                        // tutorial step this also sends the completion metric, unlocks the
                        // achievement, and quits the tutorial when TutorialManager is ready.
                        scaling = false;
                        if (TempVariables.tutorialActive && TutorialManager.inst.currentState == TutorialState.GYRO_SCALE)
                        {
                            Metrics.Inst.SendMetric("Photo Tutorial Complete", new Dictionary<string, string>
                            {
                                { string.Empty, "1" }
                            });
                            Achievements.UnlockAchievement(AchievementList.Photographer);
                            if (TutorialManager.inst.IsReadyForNextStep())
                                TutorialManager.inst.QuitTutorial();
                        }
                    }
                }
                else if (rotating) // ROTATE
                {
                    if (TouchManager.Inst.isTouching())
                    {
                        Vector3 v = TouchManager.Inst.touchPos[0];
                        Vector3 newTouch = SceneCamera.ScreenToWorldPoint(new Vector3(v.x, v.y, UsefulFunctions.GetLocalPositionRelativeTo(MonsterObject.Instance.mainMonster.gameObject, SceneCamera.gameObject).z));
                        newTouch = UsefulFunctions.GetLocalPositionRelativeTo(newTouch, MonsterObject.Instance.mainMonster);

                        // Only the change in local X counts. Going from 0.010 to 0.012 gives 0.002
                        // times 2400, a 4.8-degree turn about Y on monsterAll.
                        float turnValue = (newTouch.x - prevTouch.x) * rotationSpeed;
                        MonsterObject.Instance.monsterAll.transform.Rotate(new Vector3(0, turnValue, 0));
                        prevTouch = newTouch;
                    }
                    else
                    {
                        rotating = false;
                        if (TempVariables.tutorialActive && TutorialManager.inst.currentState == TutorialState.GYRO_ROTATE)
                        {
                            if (TutorialManager.inst.IsReadyForNextStep())
                                TutorialManager.inst.NextState();
                        }
                    }
                }
                else if (moving)
                {
                    if (TouchManager.Inst.isTouching())
                    {
                        Vector3 v = TouchManager.Inst.touchPos[0];
                        // The new touch is projected to the depth saved at drag start, and
                        // subtracting touchDifference keeps the grabbed point under the finger.
                        Vector3 newTouch = SceneCamera.ScreenToWorldPoint(new Vector3(v.x, v.y, monsterDistance));
						monster.transform.position = newTouch - touchDifference;

						prevTouch = newTouch;
                        
                    }
                    else
                    {
                        // The drag ends when no touch remains, and the gyro-move tutorial step
                        // advances if TutorialManager is ready.
                        moving = false;
                        if (TempVariables.tutorialActive && TutorialManager.inst.currentState == TutorialState.GYRO_MOVE)
                        {
                            if (TutorialManager.inst.IsReadyForNextStep())
                                TutorialManager.inst.NextState();
                        }
                    }
                }




                //set the plane
                string plTouch = TouchManager.Inst.getObjectTouched(SceneCamera);
                // Touching the listed monster joints or the background plane resets the timer, so
                // the guide planes stay shown while the user handles the monster.
                if (plTouch == "_Back2_JNT" || plTouch == "_Back3_JNT" || plTouch == "_Pelvis_JNT" || objectTouched == "_R_Foot_JNT" || objectTouched == "_L_Foot_JNT" || plTouch == "BackgroundPlane")
                {
                    planeAlphaTime = maxPlaneAlphaTime;
                }

                // Stored so that next frame's gesture start can tell whether this touch began on
                // an object.
                prevTouchedObj = objectTouched;
            }
        }
        #endregion GYRO AR STUFF


        //Animating Processing Text. 
        if (processingText.renderer.material.color.a == 1f)
        {
            //Add To The Timer.
            dotTimer += Time.deltaTime;

            // For example, with 0.4 seconds gathered one step fires and 0.05 carries into the next
            // count.
            if (dotTimer > dotChangeTime)
            {
                //Subtract the changeTime to save any overshot error.  
                dotTimer -= dotChangeTime;

                //Add A Dot!
                dotCount++;

                //if we hit our max number of dots, reset it to just one dot. 
                if (dotCount > 3)
                {
                    dotCount = 1;
                }

               
                string chainText = string.Empty;

                //Add the desired amount of dots as a set of characters.
                for (int i = 0; i < dotCount; i++)
                {
                    chainText += ".";
                }

                //Set the Text. The Processing Text String is persistent.
                processingText.text = processingString + chainText;
            }
        }

        analyticsTimer += Time.deltaTime;

        //Code to handle the hide / show state of the menu exit button with tweens.
        if (shareMenuOpen)
        {
            // Counts down only while the share menu is open.
            timeTillAnimExitButton -= Time.deltaTime;

            if (timeTillAnimExitButton < 0f)
            {
                timeTillAnimExitButton = 3.0f;

                // Each nudge slides the button to -3.5 in 0.2 seconds, then bounces it back to its
                // rest spot in 0.5 seconds.
                HOTween.To(menuExitButton.transform, 0.2f, new TweenParms()
                    .Prop("localPosition", new Vector3(-3.5f, 0, 0))
                    .Ease(EaseType.EaseOutQuad)
                    .OnComplete(
                        (TweenEvent) => { HOTween.To(menuExitButton.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBounce)); }
                        )
                );
            }
        }

        // Runs every frame, so the background plane follows the texture size the camera currently
        // reports.
        ManageCameraInversion(false);
    }

    /// <summary>
    /// Rescales the background plane to fit the web camera image to the screen.
    /// </summary>
    /// <param name="force"></param>
    void ManageCameraInversion(bool force)
    {
        // Nothing happens until OpenCamera has created a texture.
        if (webCamTexture != null)
        {
            float camTextureScaleX = 0.12055f;

            // camHeight is the texture's height over width, so the plane's Z scale follows the
            // camera's aspect ratio: a 640x360 feed gives 0.5625.
            float camHeight = (float)webCamTexture.height / (float)webCamTexture.width;
            float screenWH = (float)Screen.width / (float)Screen.height;

            //Resize the backgrounds scale to match the new update.
            backgroundPlane.transform.localScale = new Vector3(camTextureScaleX, 1f, camTextureScaleX * camHeight);
            // With those numbers screenFitWidth is 1.78*0.12055 and the Z scale is 0.12055*0.5625,
            // giving a factor near 3.2; the factor grows the plane until it covers the screen and
            // is clamped so it never shrinks it below the base size.
            float screenFitWidth = screenWH * backgroundPlane.transform.localScale.x;
            float texSizeFixer = Mathf.Clamp(screenFitWidth / backgroundPlane.transform.localScale.z, 1f, 100f);
            backgroundPlane.transform.localScale *= texSizeFixer;

            Vector3 oldScale = backgroundPlane.transform.localScale;
            // Sizes from the fit are kept as absolute values. X is negated for the back camera and
            // Z is always negated, so the image is flipped on Z for both cameras and also on X for
            // the back one.
            backgroundPlane.transform.localScale = new Vector3(Mathf.Abs(oldScale.x) * (usingBackCamera ? -1 : 1), oldScale.y, -Mathf.Abs(oldScale.z));
        }
    }

    /// <summary>
    /// The camera texture is released when the app pauses and reopened after it resumes, on the
    /// same side as before.
    /// </summary>
    void OnApplicationPause(bool isPausing)
    {
        if (isPausing)
        {
            if (currentWebCamTexture != null)
            {
                currentWebCamTexture.Stop();
                Destroy(currentWebCamTexture);
            }
        }
        else
        {
            StartCoroutine(ReopenCamera());
        }
    }

    IEnumerator ReopenCamera()
    {
        // Reopens only after one second and one more frame have passed.
        yield return new WaitForSeconds(1f);
        yield return null;
        OpenCamera(usingBackCamera);
    }

    private void LoadHomeScene()
    {
        //delete RenderTexture
        ScreenshotTaker.Instance.DeleteTexture();

        //move stuff back to the monster
        MonsterObject.Instance.mainMonster.transform.parent = null;
        // After unparenting, these local values are world values: the monster sits at the origin
        // at unit scale, turned 180 degrees about Y, and the gesture rotation on monsterAll is
        // cleared.
        MonsterObject.Instance.mainMonster.transform.localPosition = Vector3.zero;
        MonsterObject.Instance.mainMonster.transform.localScale = Vector3.one;
        MonsterObject.Instance.mainMonster.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        MonsterObject.Instance.monsterAll.transform.localEulerAngles = Vector3.zero;

        //enable the whole monster (because gyro disables whole heirarchy)
        List<GameObject> monsterChildren = UsefulFunctions.GetAllGameObjectsInFamilyTree(MonsterObject.Instance.mainMonster, true);
        // Turns back on every renderer and collider in the monster's hierarchy, which leaving gyro
        // mode may have switched off.
        foreach (GameObject go in monsterChildren)
        {
            if (go.renderer)
            {
                go.renderer.enabled = true;
            }

            if (go.collider)
            {
                go.collider.enabled = true;
            }
        }
        MonsterAnimator.Instance.Resume();

        //set the body collisions back to what they were
        MonsterObject.Instance.SetBodyCollisions("Normal");


        // The state becomes LOADING and transitioning is set before the level load starts.
        TempVariables.Instance.SetCurrentState(CurrentState.LOADING);
        TempVariables.Instance.transitioning = true;

        //so home page goes to photobooth
        MonsterObject.Instance.currentMainMenuIndex = 1;

        //monster picture takes on the mad state
        MonsterAnimator.Instance.PlayAnim("MadWait", true);


        // The camera is stopped and its texture destroyed before the scene changes.
        if (currentWebCamTexture != null)
        {
            currentWebCamTexture.Stop();
            Destroy(currentWebCamTexture);
        }

        Application.LoadLevelAsync("HomeMenu");
    }

    //toggle gyro mode
    public void ToggleARMode()
    {
        // Leaving gyro mode hides the plane, resets camParent, pauses the animation and hides
        // every renderer in the monster's hierarchy. Colliders are left as they were.
        if (inGyroMode)
        {
            inGyroMode = false;
            plane.SetActive(false);

            //move camera back
            camParent.transform.localPosition = Vector3.zero;
            camParent.transform.eulerAngles = Vector3.zero;

            MonsterAnimator.Instance.Pause();

            //disable the whole monster (because gyro disables whole heirarchy)
            List<GameObject> monsterChildren = UsefulFunctions.GetAllGameObjectsInFamilyTree(MonsterObject.Instance.mainMonster, true);
            foreach (GameObject go in monsterChildren)
            {
                if (go.renderer)
                {
                    go.renderer.enabled = false;
                }
            }

            

            //set the body collisions for the gui
            MonsterObject.Instance.SetBodyCollisions("Normal");
        }
        else
        {
            // Entering gyro mode tilts camParent 92 degrees about X and 180 about Y, which is the
            // base that the attitude rotation in Update is added to.
            camParent.transform.eulerAngles = new Vector3(92f, 180f, 0f);

            //to make sure this starts aligned the same as the monsterCam
            camParent.transform.localPosition = camParentStartPos;

            //set the body collisions for the gui
            MonsterObject.Instance.SetBodyCollisions("Gyro");

            //enable the whole monster (because gyro disables whole heirarchy)
            List<GameObject> monsterChildren = UsefulFunctions.GetAllGameObjectsInFamilyTree(MonsterObject.Instance.mainMonster, true);
            foreach (GameObject go in monsterChildren)
            {
                if (go.renderer)
                {
                    go.renderer.enabled = true;
                }

                if (go.collider)
                {
                    go.collider.enabled = true;
                }
            }
            MonsterAnimator.Instance.Resume();

            // The monster is reset under gyroScene: local origin, unit scale, turned 180 degrees
            // about Y, with the monsterAll rotation cleared.
            monster.transform.parent = gyroScene.transform;
            monster.transform.localPosition = Vector3.zero;
            monster.transform.localScale = Vector3.one;
            monster.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            MonsterObject.Instance.monsterAll.transform.localEulerAngles = Vector3.zero;

            inGyroMode = true;

            // Runs after inGyroMode is set, because Recalibrate does nothing outside gyro mode.
            Recalibrate();

            gyroScene.SetActive(true);
            plane.SetActive(true);

            //also show plane
            planeAlpha = 1.0f;
            planeAlphaTime = maxPlaneAlphaTime;
            UsefulFunctions.SetAlphaOnObjectMaterials(planeTop, planeAlpha * 0.7f, false);
            UsefulFunctions.SetAlphaOnObjectMaterials(planeBottom, planeAlpha * 0.7f, false);
        }
    }

    /// <summary>
    /// Makes the current attitude the new zero, so the camera's gyro rotation starts again from
    /// identity. Every calibration after the first sets calibrateFromTop, and nothing here clears
    /// it.
    /// </summary>
    public void Recalibrate()
    {
        if (inGyroMode)
        {  
            if (isGyro)
            {
                startRotation = gyro.attitude;

                if (!sceneStarting)
                {
                    calibrateFromTop = true;
                }
                sceneStarting = false;
            }

            //just in case
            planeAlphaTime = maxPlaneAlphaTime;
        }
    }

    //things to do when the reset button is hit
    public void HitGyroButton()
    {
        // In gyro mode the button recalibrates; outside it, the button enters gyro mode.
        if (inGyroMode)
        {
            Recalibrate();
        }
        else
        {
            ToggleARMode();
        }
    }

    /// <summary>
    /// Leaves gyro mode if it is on, then calls TouchManager.Update directly.
    /// </summary>
    public void HitARButton()
    {
        if (inGyroMode)
        {
            ToggleARMode();
        }

        TouchManager.Inst.Update();
    }

    //things to do when the Photo Button is hit
    public void SwitchToPhoto()
    {
        usingPhoto = true;
        UsefulFunctions.SetNewTexture(actionButton, "_Project/Textures/gui/ARScene/UI/iPhone_Photo_TakePhoto1");
    }
    
    //things to do when the Video Button is hit
    public void SwitchToVideo()
    {
        // Besides changing the action button's texture, this switches on every renderer and
        // collider in the monster's hierarchy.
        usingPhoto = false;
        UsefulFunctions.SetNewTexture(actionButton, "_Project/Textures/gui/ARScene/UI/iPhone_Photo_TakeVideo");

        List<GameObject> monsterChildren = UsefulFunctions.GetAllGameObjectsInFamilyTree(MonsterObject.Instance.mainMonster, true);
        foreach (GameObject go in monsterChildren)
        {
            if (go.renderer)
            {
                go.renderer.enabled = true;
            }

            if (go.collider)
            {
                go.collider.enabled = true;
            }
        }
    }

    public void OpenCamera(bool back)
    {
        // With no camera device, the texture steps are skipped but the monster is still placed
        // below.
        if(WebCamTexture.devices.Length > 0)
        {
            // Device 0 is used by default. With a single device, its facing decides
            // usingBackCamera. With two or more, asking for the front camera picks device 1 and
            // marks it as front; otherwise device 0 is treated as the back camera.
            string cameraNameDevice = WebCamTexture.devices[0].name;
            if(WebCamTexture.devices.Length == 1)
            {
                //More safety rework for ios methods.
                usingBackCamera = !WebCamTexture.devices[0].isFrontFacing;
            }
            else
            {
                usingBackCamera = true;

                //More safety rework for ios methods.
                if (back == false && WebCamTexture.devices.Length > 1)
                {
                    cameraNameDevice = WebCamTexture.devices[1].name;
                    usingBackCamera = false;
                }
            }

            // The previous texture is stopped and destroyed before a new one starts.
            if (currentWebCamTexture != null)
            {
                currentWebCamTexture.Stop();
                Destroy(currentWebCamTexture);
            }

            // starting it at 640x360, and manually rescale later for consistency, or it acts funky on ios
            webCamTexture = new WebCamTexture(cameraNameDevice, 640, 360, 30);
            webCamTexture.Play();
            // Both fields point at the same new texture from here on.
            currentWebCamTexture = webCamTexture;

            backgroundPlane.renderer.material.mainTexture = currentWebCamTexture;
            if (backgroundPlane.renderer != null)
            {
                backgroundPlane.renderer.material.color = Color.white;
            }

            //Scales the web camera image based on the device, and back/front.
            ManageCameraInversion(true);
        }

        // The monster is re-placed under gyroScene, pushed 0.06 forward on local Z when the back
        // camera is in use.
        monster.transform.parent = gyroScene.transform;
        monster.transform.localPosition = new Vector3(0f, 0f, usingBackCamera ? 0.06f : 0f);
        monster.transform.localScale = Vector3.one;
        monster.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        MonsterObject.Instance.monsterAll.transform.localEulerAngles = Vector3.zero;

        //also show plane
        planeAlphaTime = maxPlaneAlphaTime;
        // The guide planes are shown at full fade-in and will fade after maxPlaneAlphaTime.
        planeAlpha = 1.0f;
        UsefulFunctions.SetAlphaOnObjectMaterials(planeTop, planeAlpha * 0.7f, false);
        UsefulFunctions.SetAlphaOnObjectMaterials(planeBottom, planeAlpha * 0.7f, false);
    }

    /// <summary>
    /// Counts planeAlphaTime down to zero, then fades planeAlpha out at 3 units per second. While
    /// the timer is above zero, it fades back in at the same rate. A full fade takes about a third
    /// of a second.
    /// </summary>
    private void SetPlaneAlpha()
    {
        //update timer
        if (planeAlphaTime > 0f)
        {
            planeAlphaTime = Mathf.Max(planeAlphaTime - Time.deltaTime, 0f);
        }

        //set alpha
        if (planeAlphaTime == 0f && planeAlpha > 0f)
        {
            // The alpha is clamped at zero, so the final step sets the planes fully clear.
            planeAlpha = planeAlpha - (Time.deltaTime * 3f);
            if (planeAlpha < 0f)
            {
                planeAlpha = 0f;
            }

            UsefulFunctions.SetAlphaOnObjectMaterials(planeTop, planeAlpha * 0.7f, false);
            UsefulFunctions.SetAlphaOnObjectMaterials(planeBottom, planeAlpha * 0.7f, false);
        }
        else if (planeAlphaTime > 0f && planeAlpha < 1f)
        {
            // Reset touches start the fade back in from whatever alpha is current.
            planeAlpha = Mathf.Min(planeAlpha + (Time.deltaTime * 3f), 1f);
            UsefulFunctions.SetAlphaOnObjectMaterials(planeTop, planeAlpha * 0.7f, false);
            UsefulFunctions.SetAlphaOnObjectMaterials(planeBottom, planeAlpha * 0.7f, false);
        }
    }


    public bool IsInGyroMode()
    {
        return inGyroMode;
    }

    private void OpenShareMenu()
    {
        // Hides the back button; CloseShareMenu pops it back to backButtonScale.
        UsefulFunctions.PopClose(backButton);
        Sharing.Instance.SetShareMenu();
        TempVariables.Instance.SetCurrentState(CurrentState.SHARING);
        MonsterObject.Instance.ToggleBodyCollisions(false); //shut off monster collisions
        SoundManager.Instance.PlaySound("Screenshot");

        //make sure its all off
        shareMenu.SetToStartSpot();
        // The share menu is reset to its start spot before it is made active.
        shareMenu.active = true;

        //open tab
        HOTween.To(shareTab.transform, 0.250f, new TweenParms()
            .Prop("localPosition", new Vector3(0, -0.1003f, shareTab.transform.localPosition.z))
            .Ease(EaseType.EaseOutQuad)
        );
        SoundManager.Instance.PlaySound("tabOpen");

        shareMenuOpen = true;


        //open menu exit button
        if (menuExitButtonAlphaTween != null)
        {
            // The previous fade is killed so two colour tweens never fight over the material.
            menuExitButtonAlphaTween.Kill();
        }

        menuExitButtonAlphaTween = HOTween.To(menuExitButton.renderer.material, 0.1f, new TweenParms()
            .Prop("color", new Color(1, 1, 1, 1)));

        //Setup the initial flip start.
        menuExitButton.transform.localEulerAngles = new Vector3(0, 180, 0);
        menuExitButton.transform.localPosition = new Vector3(4.45f, 0, 0);

        HOTween.To(menuExitButton.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(-1.5f, 0, 0)).Ease(EaseType.EaseInQuad).Delay(0.1f)
                .OnComplete(
                (TweenEvent) =>
                {
                    menuExitButton.transform.localEulerAngles = new Vector3(0, 0, 0);
                    HOTween.To(menuExitButton.transform, 0.15f, new TweenParms()
                        .Prop("localPosition", new Vector3(0, 0, 0))
                        .Ease(EaseType.EaseOutQuad)
                        .OnComplete((TweenEvent2) => { menuExitButton.collider.enabled = true; }));
                }
                ));
    }

    /// <summary>
    /// Undoes OpenShareMenu: the back button pops back, the state returns to AR, the tab slides
    /// down, the exit button fades to clear, and the screenshot is dismissed.
    /// </summary>
    private void CloseShareMenu()
    {
        UsefulFunctions.PopOpen(backButton, backButtonScale);
        TempVariables.Instance.SetCurrentState(CurrentState.AR);

        // The screenshot render texture is deleted only after the tab has finished sliding away.
        HOTween.To(shareTab.transform, 0.250f, new TweenParms()
            .Prop("localPosition", new Vector3(0, -0.2f, shareTab.transform.localPosition.z))
            .Ease(EaseType.EaseInQuad)
            .OnComplete((TweenEvent) => { ScreenshotTaker.Instance.DeleteTexture(); }));

        SoundManager.Instance.PlaySound("tabClose");

        //turn back on gui
        MonsterObject.Instance.ToggleBodyCollisions(true);
        shareMenu.active = false;

        //close menu exit button
        if (menuExitButtonAlphaTween != null)
        {
            menuExitButtonAlphaTween.Kill();
        }

        menuExitButtonAlphaTween = HOTween.To(menuExitButton.renderer.material, 0.25f, new TweenParms()
            .Prop("color", Color.clear));

        DismissScreenshot();

        shareMenuOpen = false;
    }

    /// <summary>
    /// Builds a UI-layer quad that shows the captured texture, with a black outline quad behind it.
    /// The quad slides up while the dark backdrop fades to half alpha.
    /// </summary>
    public void PullUpScreenshot(Texture2D tex)
    {
        //set up quad
        GameObject screenshot = GameObject.CreatePrimitive(PrimitiveType.Quad);
        // DismissScreenshot finds the quad by this name.
        screenshot.name = "Screenshot";
        const float planeScale = 0.01095521f;

        screenshot.layer = LayerMask.NameToLayer("UI");
        // Parent is found by the object name "UI".
        screenshot.transform.parent = GameObject.Find("UI").transform;
        screenshot.renderer.material.mainTexture = tex;
        screenshot.transform.localPosition = new Vector3(0, -0.15f, -1.7977f);
        screenshot.transform.rotation = Quaternion.Euler(new Vector3(90f, 180f, 0f));
        // X scale is planeScale times the texture's aspect, so a 1920x1080 capture comes out about
        // 1.78 times as wide as it is tall.
        screenshot.transform.localScale = new Vector3(planeScale * tex.width / tex.height, planeScale, planeScale);
        screenshot.renderer.material.shader = Shader.Find("Unlit/CustomTransparent");
        screenshot.renderer.material.color = Color.white;
        // The outline's queue is one lower, so the outline is drawn first and the screenshot
        // covers all of it except the border.
        screenshot.renderer.material.renderQueue = 2908;
        if (screenshot.collider != null)
        {
            screenshot.collider.enabled = false;
        }

        GameObject screenshotOutline = GameObject.CreatePrimitive(PrimitiveType.Quad);
        screenshotOutline.layer = LayerMask.NameToLayer("UI");
        screenshotOutline.name = "Outline";
        screenshotOutline.transform.parent = screenshot.transform;
        screenshotOutline.transform.localPosition = Vector3.zero;
        screenshotOutline.transform.localRotation = Quaternion.Euler(Vector3.zero);
        // Grows the outline by 17 texels across each axis of the texture. For a 1000-pixel-wide
        // capture the X scale is 1.017, leaving 8.5 texels of border on each side.
        screenshotOutline.transform.localScale = new Vector3(1f + (17f * (1f / tex.width)), 1f, 1f + (17f * (1f / tex.height)));
        screenshotOutline.renderer.material.shader = Shader.Find("Unlit/CustomTransparent");
        UsefulFunctions.SetNewTexture(screenshotOutline, "_Project/Textures/gui/HomeMenu/Backgrounds/SolidBlack");
        screenshotOutline.renderer.material.color = Color.white;
        screenshotOutline.renderer.material.renderQueue = 2907;
        if (screenshotOutline.collider != null)
        {
            screenshotOutline.collider.enabled = false;
        }

        //tween it in
        HOTween.To(darkBackground.renderer.material, 0.60f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.5f)).Ease(EaseType.EaseOutQuad));
        // The quad rises from -0.15 to 0.034 on local Y in 0.4 seconds.
        HOTween.To(screenshot.transform, 0.40f, new TweenParms().Prop("localPosition", new Vector3(0f, 0.034f, -1.8f)).Ease(EaseType.EaseOutQuad));
    }

    private void DismissScreenshot()
    {
        // The backdrop fades back to clear, whether or not a screenshot quad exists.
        HOTween.To(darkBackground.renderer.material, 0.35f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.EaseOutQuad));
        GameObject screenshot = GameObject.Find("Screenshot");
        if (screenshot != null)
        {
            Vector3 pos = screenshot.transform.localPosition;
            // The quad slides back down to -0.15 and is destroyed when that tween completes.
            HOTween.To(screenshot.transform, 0.30f, new TweenParms().Prop("localPosition", new Vector3(pos.x, -0.15f, pos.z)).Ease(EaseType.EaseInQuad).OnComplete((TweenEvent o) => { Destroy(screenshot); }));
        }
    }

    /// <summary>
    /// Sets both the timer and alpha to zero, so SetPlaneAlpha leaves the planes hidden until
    /// something resets planeAlphaTime.
    /// </summary>
    public void TurnOffPlanes()
    {
        //also hide plane
        planeAlphaTime = 0.0f;
        planeAlpha = 0.0f;
        UsefulFunctions.SetAlphaOnObjectMaterials(planeTop, planeAlpha, false);
        UsefulFunctions.SetAlphaOnObjectMaterials(planeBottom, planeAlpha, false);
    }

    //kinda just a hack, but works well enough
    public void TrackingFound()
    {
        // Resumes the monster animation whenever tracking is found.
        MonsterAnimator.Instance.Resume();
    }

    public void TrackingLost()
    {
        // The animation pauses on tracking loss only outside gyro mode.
        if (!inGyroMode)
        {
            MonsterAnimator.Instance.Pause();
        }
    }

    public void SetProcessingText(string newText)
    {
        // The new base text is shown with three dots. From then on, the Update animation cycles
        // the dots on this base.
        processingString = newText;
        processingText.text = processingString + "...";
    }

    /// <summary>
    /// Changes the enabled state and texture of an intersecting set of buttons.
    /// </summary>
    /// <param name="isRecording"></param>
    public void ToggleMenuButtonsWhenRecording(bool isRecording)
    {
        // While recording, each listed object is dimmed to 0.2 alpha and its collider is turned
        // off; otherwise it goes back to full alpha with its collider on. Objects without a
        // collider only change alpha.
        float buttonAlpha = 1f;
        if (isRecording)
        {
            buttonAlpha = 0.2f;
        }

        foreach (GameObject buttonObject in disabledWhenRecording)
        {
            if (buttonObject.collider != null)
            {
                buttonObject.collider.enabled = !isRecording;
            }

            buttonObject.renderer.material.color = new Color(1, 1, 1, buttonAlpha);
        }
    }
}

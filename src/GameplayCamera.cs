/*
 * Runs an orbit camera around the monster's focus point. Each Update first sets the target yaw and
 * pitch from a one-finger drag on the monster, from the gyroscope in play mode, or from automatic
 * spinning during poses, and eases the camera's rotation toward them. It then eases the zoom
 * distance, height and pan, and places the camera relative to the target. Awake reads saved state
 * from TempVariables, and SaveCameraInfo writes it back. In the home state the view returns to its
 * default after three seconds without a touch on the monster, and ShakeCamera jitters a separate
 * world object rather than the camera.
 */
using UnityEngine;
using Holoville.HOTween;

public class GameplayCamera : MonoBehaviour
{
    public GameObject model;
    public Transform target;
    [HideInInspector]
    public OutLine avatarLine;
    [HideInInspector]
    static public GameplayCamera Instance;
	
	//new var
    public Camera currentCamera;
	/// <summary>
	/// Height of the camera above the target; SetPosition eases it toward targetYDistance, which
	/// Awake fixes at 0.08.
	/// </summary>
	[HideInInspector]
	public float yDistance;
	private float targetYDistance;

	/// <summary>
	/// Converts a drag measured in inches into degrees per second. For example, a 15 px drag at 150
	/// ppi is 0.1 inch, and 0.1 × 6500 × 0.016 s gives about 10.4 degrees in that frame.
	/// </summary>
	private float forceRotation = 6500.0f;
	public float lerpRotation = 4.0f;

	private float forceWheel = 0.3f;
    [HideInInspector]
    public float lerpWheel = 12.0f;
	[HideInInspector]
	public float forcePan;
    [HideInInspector]
    public float forcePanIOS;
    public float lerpPan = 12.0f;

    [HideInInspector]
    public float _addZDistance;
    float _currentZDistance = 0.5f;
    [HideInInspector]
    public float _currentRotationY;
    public float _currentRotationX;
    float resetCameraWaitTime = 3.0f;
    /// <summary>
    /// The camera sits (zDistance − _currentZDistance) units behind the target along its forward
    /// axis: 0.7 at the default zoom of 0.5 and 0.5 at the full zoom of 0.7.
    /// </summary>
    float zDistance = 1.2f;
	/// <summary>
	/// Multiplies the rotation, pan and height easing rates; each ResetCamera call replaces it, and
	/// the new value lasts until the next reset.
	/// </summary>
	private float transSpeed = 2.0f;
	
	Vector3 _addPanPosition;
	Vector3 _currentPanPosition;
	/// <summary>
	/// Finger spread in inches from the last pinch frame; comparing against it decides whether the
	/// pinch zooms in or out.
	/// </summary>
	private float _oldMagnitude = 0;
	private Vector3 _newTargetRotation;

	private float noTouchTimer;

    /// <summary>
    /// The object that ShakeUpdate offsets, so shaking leaves the camera's own transform untouched.
    /// </summary>
    [SerializeField]
    GameObject world;
    float shakingTime;
    float shakeIntensity;
	
	//new var
	private bool resetingRotate;
	
	private Gyroscope gyroscope;
    private bool supportsGyro;
    /// <summary>
    /// Reference attitude for the gyroscope; it is captured again once the device has been held
    /// still for about a second.
    /// </summary>
    private Quaternion gyroStartRotation;
    [SerializeField]
    private float autoRotateSpeed = 15f;
	
	private Vector3 prevGyroRot = Vector3.zero;
    /// <summary>
    /// Cleared only by StopGyro, which stops Update from rotating, positioning and auto-resetting
    /// the camera.
    /// </summary>
    private bool allowRotation = true;

    //resolution for retina displays.
    float ppi = 150;

    public void Awake()
    {


        Instance = this;


        // Needs MonsterObject.Instance and TempVariables.Instance to exist before this Awake runs.
        model = MonsterObject.Instance.body;
        target = MonsterObject.Instance.focusPoint.transform;

        _currentRotationX = TempVariables.Instance.cameraRotationX;
        _currentRotationY = TempVariables.Instance.cameraRotationY;
        _addZDistance = TempVariables.Instance.cameraAddZDistance;
        _currentZDistance = TempVariables.Instance.cameraZDistance;
        _currentPanPosition = TempVariables.Instance.cameraPanPosition;
        _addPanPosition = TempVariables.Instance.cameraAddPanPosition;
        
        targetYDistance = 0.08f;
        yDistance = targetYDistance;

        transform.position = TempVariables.Instance.cameraPosition;
        transform.rotation = TempVariables.Instance.cameraRotation;
		
        // Overwrites the rotation, zoom target and pan that were just restored, so only
        // _currentZDistance and the transform keep their saved values.
        ResetCamera();


        //when running on retina devices, the screen dpi = 0 so we'll just use this standard
        if(Screen.dpi != 0)
        {
            ppi = Screen.dpi;
        }
    }

    void Start()
    {
        supportsGyro = SystemInfo.supportsGyroscope;
        if (supportsGyro)
        {
            gyroscope = Input.gyro;
            gyroscope.enabled = true;
            // Gives the transform a fixed starting angle and takes the current device attitude as
            // neutral.
            transform.eulerAngles = new Vector3(90f, 180f, 0f);
            gyroStartRotation = gyroscope.attitude;
        }
        else
        {
            print("No gyroscope supported");
        }
    }

	/// <summary>
	/// Records whether the gyroscope drove the camera last frame, so that leaving gyro control
	/// resets the view just once.
	/// </summary>
	private bool wasInGyro = false;
	private float gyroTimeout;
	
    /// <summary>
    /// Rotation must run before positioning, because SetPosition offsets along the camera's forward
    /// axis that SetRotation has just updated.
    /// </summary>
    public void Update()
    {
        if (HomeGUI.Instance != null && allowRotation)
        {
            SetRotation();
            SetPosition();
            if (TempVariables.Instance.currentState == CurrentState.HOME)
            {
                ResetOnNoTouch();
            }
        }
        // Runs even when rotation is disabled, so a shake still plays out and ends.
        ShakeUpdate();
    }
	
	private bool isDraggingMonster;
	
	
	private void SetRotation()
	{
		#region check if we're posing
		// Posing here means edit mode, outside popups and the listed posing states, with a menu
		// other than StarterMenu open; in play mode it means zit popping.
		bool isPosing = false;
		if (HomeGUI.Instance.currentMode == Mode.EDIT)
		{
			// if we are rotating in a controlled state (not popup)
			if (TempVariables.Instance.currentState != CurrentState.POPUP)
			{
				if (TempVariables.Instance.currentState != CurrentState.SHIRT_CUSTOM_POSING
					&& TempVariables.Instance.currentState != CurrentState.SHIRT_PREMADE_POSING
					&& TempVariables.Instance.currentState != CurrentState.PHONE_CASE_POSING
                    && TempVariables.Instance.currentState != CurrentState.POSTCARD_POSING
					&& HomeGUI.Instance.activeMenu != null
					&& HomeGUI.Instance.activeMenu.name != "StarterMenu")
				{
					isPosing = true;
				}
			}
		}
		else if (HomeGUI.Instance.currentMode == Mode.PLAY_GAME)
		{
			if (TempVariables.Instance.currentState == CurrentState.ZIT_POPPING)
			{
				isPosing = true;
			}
		}
		#endregion
		
		#region check for drag
		bool bUsedDrag = false;
		// isDraggingMonster is set only in frames where isTouching holds and isTouched does not,
		// and it keeps its value until the next such frame. The drag below requires isTouched, so
		// the hit test and the drag run in different frames.
		if (!TouchManager.Inst.isTouched() && TouchManager.Inst.isTouching())
		{
			RaycastHit hit;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(TouchManager.Inst.touchPos[0]), out hit))
			{
				if (hit.transform.name == "MonsterWindow")
				{
					this.isDraggingMonster = true;
				}
				else
				{
					this.isDraggingMonster = false;
				}
			}
		}
		
		if (isPosing 
				&& isDraggingMonster 
				&& TouchManager.Inst.touchPos.Count == 1 
				&& TouchManager.Inst.isTouched())
		{
			RaycastHit hit;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(TouchManager.Inst.touchPos[0]), out hit))
			{
				if (hit.transform.name == "MonsterWindow")
				{
					if (TempVariables.Instance.currentState != CurrentState.PAINTING || PaintManager.Inst.isRotating)
					{
						bUsedDrag = true;
						// Offset of the current touch from the recorded touched position, in
						// pixels.
						Vector3 dragAmount = TouchManager.Inst.touchPos[0] - TouchManager.Inst.touchedPos[0];
						_currentRotationX += (dragAmount.x / ppi) * this.forceRotation * Time.deltaTime;
						_currentRotationY -= (dragAmount.y / ppi) * this.forceRotation * Time.deltaTime;
						// Keeps the pitch between −5° and 65°, so a drag cannot swing the camera
						// far below or over the monster.
						_currentRotationY = Mathf.Clamp(_currentRotationY, -5, 65);
					}
				}
			}
		}
		#endregion
		
		// Auto-spin is skipped in any frame where the user's drag rotated the view.
		AutorotateWhenPosing(bUsedDrag);
		
		#region handle gyro
        string monsterAnim = MonsterAnimator.Instance.currentAnim;
        if (supportsGyro 
            && HomeGUI.Instance.currentMode == Mode.PLAY_GAME 
            && monsterAnim != "FlySwatting"
            && monsterAnim != "RockThrow"
            && monsterAnim != "Rockstar")
        {
			wasInGyro = true;
            // Compares the lengths of the Euler-angle vectors rather than the true angle between
            // attitudes. If the change stays at or below 0.5 for one second, the current attitude
            // becomes the new neutral.
            float attitudeChange = Mathf.Abs(prevGyroRot.magnitude - gyroscope.attitude.eulerAngles.magnitude);
            if (attitudeChange <= 0.5f)
            {
                gyroTimeout -= Time.deltaTime;
                if (gyroTimeout <= 0)
                {
                    gyroStartRotation = gyroscope.attitude;
                }
            }
            else
            {
                gyroTimeout = 1;
            }

            Quaternion rotQuaternion = Quaternion.Inverse(gyroStartRotation) * gyroscope.attitude;
            // Multiplies by the quaternion (0,0,1,0), a 180° turn about Z, then inverts the result
            // to give the camera's tilt relative to the neutral attitude.
            rotQuaternion *= new Quaternion(0, 0, 1, 0);
            rotQuaternion = Quaternion.Inverse(rotQuaternion);

            float tempX = rotQuaternion.eulerAngles.x;
            float tempY = rotQuaternion.eulerAngles.y;
            // Maps angles from 0–360 onto −180–180, so that 350 becomes −10 and small tilts either
            // way stay small.
            if (tempX > 180)
            {
                tempX = -360 + tempX;
            }
            if (tempY > 180)
            {
                tempY = -360 + tempY;
            }

            _currentRotationY = Mathf.Clamp(-tempX, -5f, 30f);
            _currentRotationX = Mathf.Clamp(-tempY, -20f, 20f);
            // Yaw is clamped to ±20° and then centred on 180, the front-facing default used by
            // ResetCamera. For example, tempY 350 gives −10, so X becomes 10 and then 190.
            _currentRotationX += 180;

            prevGyroRot = gyroscope.attitude.eulerAngles;

            // On the first gyro frame the rotation is set directly, with no easing from the old
            // angle.
            if (firstFrame)
            {
                currentCamera.transform.rotation = target.rotation
                    * Quaternion.Euler(new Vector3(_currentRotationY, _currentRotationX, 0f));
                firstFrame = false;
            }
        }
		else if (wasInGyro)
		{
			wasInGyro = false;
			ResetCamera(2);
		}
		#endregion
		
		
		if (currentCamera.transform != null)
		{
			// Eases by a fraction of lerpRotation × transSpeed × deltaTime per frame, for example
			// 4 × 2 × 0.016 ≈ 0.13 of the remaining angle.
			currentCamera.transform.rotation = Quaternion.Lerp(currentCamera.transform.rotation, target.rotation
			                                                   * Quaternion.Euler(new Vector3(_currentRotationY,_currentRotationX,0f)), 
			                                                   lerpRotation * transSpeed * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Spins the yaw at autoRotateSpeed degrees per second during the Pose1–Pose3 animations,
	/// unless the user is dragging or ResetPoseToCenter has set resetingRotate; ForceFacingFront
	/// clears that flag.
	/// </summary>
	private void AutorotateWhenPosing(bool userRotating)
	{
		if (!userRotating && !resetingRotate)
        {
            string monsterAnim = MonsterAnimator.Instance.currentAnim;
			if (monsterAnim == "Pose1" || monsterAnim == "Pose2" || monsterAnim == "Pose3")
			{
				_currentRotationX += autoRotateSpeed * Time.deltaTime;
			}
		}
	}
	
	private void SetPosition()
	{
		// Uses a different rule from SetRotation: pinch zoom is allowed in edit mode when no menu
		// is open or the open menu is not PoseMenu.
		bool isPosing = false;
		if (HomeGUI.Instance.currentMode == Mode.EDIT)
		{
	        if (HomeGUI.Instance.activeMenu == null || HomeGUI.Instance.activeMenu.name != "PoseMenu")
	        {
				isPosing = true;
			}
		}
		
		if(isPosing)
		{
			if (TouchManager.Inst.touchPos.Count >=2 && TouchManager.Inst.touchedPos.Count >=2)
            {
                // Zoom changes only in frames where at least one of the two fingers has moved.
                if (TouchManager.Inst.touchPos[0] != TouchManager.Inst.touchedPos[0] || TouchManager.Inst.touchPos[1] != TouchManager.Inst.touchedPos[1])
                {
					int direction = (TouchManager.Inst.touchPos[0] - TouchManager.Inst.touchPos[1]).magnitude / ppi > _oldMagnitude ? 1 : -1;
                    // The zoom step grows with the two touches' distances from the screen origin,
                    // not with their spread; only the direction comes from the change in spread.
                    _addZDistance = _addZDistance + direction * ((TouchManager.Inst.touchPos[0].magnitude + TouchManager.Inst.touchPos[1].magnitude) / ppi) * forceWheel * Time.deltaTime;
                    _oldMagnitude = (TouchManager.Inst.touchPos[0] - TouchManager.Inst.touchPos[1]).magnitude / ppi;
                }
            }
			
		}
		else
		{
			// Outside the zoom-enabled case the zoom target returns to its minimum, 0.5.
			_addZDistance = 0.5f;
		}

		_addZDistance = Mathf.Clamp(_addZDistance, 0.5f, 0.7f);
		_currentZDistance = Mathf.Lerp(_currentZDistance, _addZDistance, lerpWheel * Time.deltaTime);
		
		
		
		// In the editor, holding the right or middle mouse button pans the camera against the
		// mouse motion.
		if (Application.isEditor)
		{
			if (Input.GetMouseButton(1) || Input.GetMouseButton(2))
			{
				_addPanPosition = _addPanPosition - currentCamera.transform.right * Input.GetAxis("Mouse X") * forcePan * Time.deltaTime;
				_addPanPosition = _addPanPosition - currentCamera.transform.up * Input.GetAxis("Mouse Y") * forcePan * Time.deltaTime;
			}
		}

		_currentPanPosition = Vector3.Lerp (_currentPanPosition, _addPanPosition, lerpPan * transSpeed * Time.deltaTime);
		
		
		
		if(currentCamera)
		{
           
            float dif = targetYDistance - yDistance;
            // Eases the height by 5 × transSpeed × deltaTime of the remaining gap each frame.
            yDistance = yDistance + dif * (5f * transSpeed * Time.deltaTime);
			// Final position: the target, raised by yDistance, pulled back along the camera's
			// forward axis by the zoom, plus the pan offset.
			currentCamera.transform.position = target.position 
				+ Vector3.up*yDistance
				+ currentCamera.transform.forward*(-zDistance + _currentZDistance)+_currentPanPosition;
		}
	}


	/// <summary>
	/// Counts time while nothing is pressing on the monster, checking the mouse in the editor and
	/// the first touch on a device. After more than resetCameraWaitTime (3 s), it resets the view
	/// and restarts the count; touching the monster zeroes the count.
	/// </summary>
	public void ResetOnNoTouch()
	{
		bool canReset = true;
		if (Application.isEditor)
		{
			//if they are touching monster, return
			RaycastHit hit;
			if (Input.GetMouseButton(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
			{
				if (hit.transform.name == "MonsterWindow")
				{
					canReset = false;
				}
			}
		}
		else //device
		{
			//if they are touching monster, return
			RaycastHit hit;
			if (Input.touchCount > 0 && Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[0].position), out hit))
			{
				if (hit.transform.name == "MonsterWindow")
				{
					canReset = false;
				}
			}
		}
		
		if (canReset)
		{
			noTouchTimer += Time.deltaTime;
			if (noTouchTimer > resetCameraWaitTime)
			{
				ResetCamera();
				noTouchTimer = 0f;
			}
		}
		else
		{
			noTouchTimer = 0f;
		}
	}
	
	public bool firstFrame = true;
	
	public void ResetCamera()
	{
		ResetCamera(2f);
	}
	
	/// <summary>
	/// Sets targets only; the camera then eases to the front view at the given speed.
	/// _currentZDistance is left to follow _addZDistance over time.
	/// </summary>
	public void ResetCamera(float transSpeed)
	{
		this.transSpeed = transSpeed;
		_currentRotationX = 180f;
		_currentRotationY = 0;
		_addZDistance = 0.5f;
		_currentPanPosition = Vector3.zero;
		_addPanPosition = Vector3.zero;
	}

    /// <summary>
    /// Stores the current state so that Awake can read it back later.
    /// </summary>
    public void SaveCameraInfo()
    {
        TempVariables.Instance.cameraRotationX = _currentRotationX;
        TempVariables.Instance.cameraRotationY = _currentRotationY;
        TempVariables.Instance.cameraAddZDistance = _addZDistance;
        TempVariables.Instance.cameraZDistance = _currentZDistance;
        TempVariables.Instance.cameraPanPosition = _currentPanPosition;
        TempVariables.Instance.cameraAddPanPosition = _addPanPosition;

        TempVariables.Instance.cameraPosition = transform.position;
        TempVariables.Instance.cameraRotation = transform.rotation;
    }
	

    /// <summary>
    /// Replaces any shake in progress rather than adding to it.
    /// </summary>
    public void ShakeCamera(float intensity, float duration)
    {
        shakeIntensity = intensity;
        shakingTime = duration;
    }

    /// <summary>
    /// Each frame of the shake moves the world to a random X/Y offset within ±intensity, and puts
    /// it back at zero once the time runs out.
    /// </summary>
    void ShakeUpdate()
    {
        if(shakingTime > 0.0f)
        {
            shakingTime -= Time.deltaTime;
            if(shakingTime <= 0.0f)
            {
                world.transform.localPosition = Vector3.zero;
            }
            else
            {
                world.transform.localPosition = new Vector3(Random.Range(-shakeIntensity,shakeIntensity),Random.Range(-shakeIntensity,shakeIntensity),0.0f);
            }
        }
    }
    
    public void StopShaking()
    {
        shakingTime = 0.0f;
        world.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// HOTween animates the two named fields back to the front view over 0.15 s. The resetingRotate
    /// flag set here stops auto-spin until ForceFacingFront clears it.
    /// </summary>
    public void ResetPoseToCenter(bool rotateAround)
    {
		resetingRotate = true;
        HOTween.To(this, 0.15f, new TweenParms().Prop("_currentRotationX", 180).Ease(EaseType.EaseOutQuad));
        HOTween.To(this, 0.15f, new TweenParms().Prop("_currentRotationY", 0).Ease(EaseType.EaseOutQuad).OnComplete(delegate(TweenEvent o) { }));
    }

    /// <summary>
    /// Sets the rotation and position immediately, with no easing, and allows auto-spin again.
    /// </summary>
    public void ForceFacingFront()
    {
        _currentRotationX = 180f;
        _currentRotationY = 0;
        currentCamera.transform.rotation = target.rotation
                    * Quaternion.Euler(new Vector3(_currentRotationY, _currentRotationX, 0f));
        currentCamera.transform.position = target.position
            + Vector3.up * yDistance
            + currentCamera.transform.forward * (-zDistance + _currentZDistance) + _currentPanPosition;

		resetingRotate = false;
    }
    /// <summary>
    /// Despite the name, this stops all of Update's camera movement, not only the gyroscope.
    /// </summary>
    public void StopGyro()
    {
        allowRotation = false;
    }
}

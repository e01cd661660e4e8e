/// <summary>
/// Polls touch or mouse input each frame into two lists, this frame's positions and last frame's,
/// and raycasts last frame's first position to find the object under the finger. A tap is reported
/// on the first frame with no input after a touch that began on an object. The touch must not have
/// hit a differently named object, must have moved no more than 23 units in total and must have
/// lasted under a second. Other scripts query by object name, and while TempVariables disallows
/// interaction, all input state is cleared.
/// </summary>
public class TouchManager : UnityEngine.MonoBehaviour
{
	public static TouchManager Inst;

	private bool touched;

	private bool tapped;

	private bool newTouch;

	private float tapTimer;

	private float addedMovement;

	public UnityEngine.Camera camera;

	public UnityEngine.RaycastHit touchedHitInfo;

	public UnityEngine.RaycastHit tappedHitInfo;

	private string tapQualifier = string.Empty;

	public bool qualifyAsTap;

	private System.Collections.Generic.List<UnityEngine.Vector3> _touchPos = new System.Collections.Generic.List<UnityEngine.Vector3>();

	private System.Collections.Generic.List<UnityEngine.Vector3> _touchedPos = new System.Collections.Generic.List<UnityEngine.Vector3>();

	public bool hitBackButton;

	public System.Collections.Generic.List<UnityEngine.Vector3> touchPos => _touchPos;

	public System.Collections.Generic.List<UnityEngine.Vector3> touchedPos => _touchedPos;

	private void Start()
	{
		Inst = this;
	}

	public void Update()
	{
		if (UnityEngine.Application.loadedLevelName == "StartMenu")
		{
			return;
		}
		if (camera == null)
		{
			camera = UnityEngine.Camera.main;
		}
		// The one-second window starts when a new touch lands on an object; holding longer cancels
		// the tap.
		if (qualifyAsTap)
		{
			tapTimer += UnityEngine.Time.deltaTime;
			if (tapTimer > 1f)
			{
				qualifyAsTap = false;
			}
		}
		if (TempVariables.Instance.allowInteraction)
		{
			// Last frame's positions move to _touchedPos before this frame's are read, so the
			// raycasts below use the previous frame.
			_touchedPos.Clear();
			foreach (UnityEngine.Vector3 item in _touchPos)
			{
				_touchedPos.Add(item);
			}
			_touchPos.Clear();
			if (!UnityEngine.Application.isEditor)
			{
				if (UnityEngine.Input.touchCount > 0)
				{
					UnityEngine.Touch[] touches = UnityEngine.Input.touches;
					foreach (UnityEngine.Touch touch in touches)
					{
						_touchPos.Add(touch.position);
					}
				}
			}
			else
			{
				if (UnityEngine.Input.GetMouseButton(0))
				{
					_touchPos.Add(UnityEngine.Input.mousePosition);
				}
				if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Q))
				{
					_touchPos.Add(UnityEngine.Vector3.zero);
				}
				if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.R))
				{
					StartCoroutine(PoseFX.inst.LogPriceWidthWhileTooWide());
				}
			}
			// True only on the frame Escape goes down, which is also how Android's back key
			// arrives in Unity.
			hitBackButton = UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape);
			touched = false;
			if (_touchedPos.Count > 0)
			{
				UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
				if (UnityEngine.Physics.Raycast(camera.ScreenPointToRay(_touchedPos[0]), out raycastHit))
				{
					touchedHitInfo = raycastHit;
					touched = true;
					// newTouch is set on frames with no previous positions, so the first hit after
					// a release starts a fresh tap with zero movement and the hit object's name as
					// qualifier.
					if (newTouch)
					{
						addedMovement = 0f;
						qualifyAsTap = true;
						tapTimer = 0f;
						tapQualifier = raycastHit.transform.name;
						newTouch = false;
					}
					else
					{
						if (_touchPos.Count > 0 && _touchedPos.Count > 0)
						{
							// Sums the change in distance from the screen origin between frames:
							// (100,0) then (0,100) adds 0, while (100,0) then (130,0) adds 30 and
							// cancels the tap.
							addedMovement += UnityEngine.Mathf.Abs(_touchPos[0].magnitude - _touchedPos[0].magnitude);
						}
						if (touchedHitInfo.transform.name != tapQualifier || addedMovement > 23f)
						{
							qualifyAsTap = false;
						}
					}
				}
			}
			else
			{
				newTouch = true;
			}
			tappedHitInfo = default(UnityEngine.RaycastHit);
			tapped = false;
			// Release frame: nothing held now, something held last frame, and the tap still
			// qualifies; the ray uses the last held position.
			if (!isTouching() && isTouched() && qualifyAsTap)
			{
				UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
				if (UnityEngine.Physics.Raycast(camera.ScreenPointToRay(_touchedPos[0]), out raycastHit))
				{
					tappedHitInfo = raycastHit;
					tapped = true;
				}
			}
			if (!isTouching())
			{
				addedMovement = 0f;
			}
		}
		else
		{
			// With interaction off, clearing the lists and tap state means nothing queued is
			// delivered once interaction returns.
			tapped = false;
			qualifyAsTap = false;
			newTouch = false;
			_touchPos.Clear();
			_touchedPos.Clear();
			tappedHitInfo = default(UnityEngine.RaycastHit);
		}
	}

	public bool isTouching()
	{
		bool awayFromSkipButtons = !isObjectTouched("SkipButton") && !isObjectTouched("SkipButton2");
		// While a tutorial runs, a touch on either skip button does not count as touching; the
		// skip test uses last frame's hit.
		return (!TempVariables.tutorialActive || awayFromSkipButtons) && _touchPos.Count > 0;
	}

	public bool isTouched()
	{
		return _touchedPos.Count > 0;
	}

	public bool isObjectTouched(string objectName)
	{
		if (touched)
		{
			if (TempVariables.Instance.currentState == CurrentState.POPUP || TempVariables.Instance.currentState == CurrentState.AD_POPUP)
			{
				// Over a popup, names other than the popup's own controls are never reported, so
				// objects behind it do not react.
				if (objectName != "CancelButton" && objectName != "DeleteButton" && objectName != "LoadButton" && objectName != "NoButton" && objectName != "YesButton" && objectName != "OkButton" && objectName != "PurchaseButton" && objectName != "PopupRateButton" && objectName != "PopupShareButton" && objectName != "PopupEmailBox" && objectName != "TopPart")
				{
					return false;
				}
			}
			if (touchedHitInfo.transform != null && FilterForTutorialMode(touchedHitInfo.transform.name) == objectName)
			{
				return true;
			}
		}
		return false;
	}

	public bool isObjectTapped(string objectName)
	{
		// FilterForTutorialMode returns names unchanged, so the match rests on tappedHitInfo's
		// name.
		if (tapped && FilterForTutorialMode(objectName) == objectName && touchedHitInfo.transform != null)
		{
			return FilterForTutorialMode(tappedHitInfo.transform.name) == objectName;
		}
		return false;
	}

	public string getObjectTapped()
	{
		if (!tapped)
		{
			return string.Empty;
		}
		return FilterForTutorialMode(tappedHitInfo.transform.name);
	}

	public string getObjectTouched(UnityEngine.Camera cam)
	{
		if (_touchPos.Count > 0)
		{
			UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
			if (UnityEngine.Physics.Raycast(cam.ScreenPointToRay(_touchPos[0]), out raycastHit))
			{
				// Also overwrites touchedHitInfo, which the one-argument isObjectTouched reads
				// afterwards.
				touchedHitInfo = raycastHit;
				return FilterForTutorialMode(raycastHit.transform.name);
			}
		}
		return string.Empty;
	}

	public string getObjectTouchedLastFrame(UnityEngine.Camera cam)
	{
		if (_touchedPos.Count > 0)
		{
			UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
			if (UnityEngine.Physics.Raycast(cam.ScreenPointToRay(_touchedPos[0]), out raycastHit))
			{
				touchedHitInfo = raycastHit;
				return FilterForTutorialMode(raycastHit.transform.name);
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Unlike the one-argument form, this raycasts this frame's position with the given camera and
	/// skips the popup filter.
	/// </summary>
	public bool isObjectTouched(string objectName, UnityEngine.Camera cam)
	{
		if (_touchPos.Count > 0)
		{
			UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
			if (UnityEngine.Physics.Raycast(cam.ScreenPointToRay(_touchPos[0]), out raycastHit))
			{
				return raycastHit.transform.name == objectName;
			}
		}
		return false;
	}

	public bool isTap()
	{
		return tapped;
	}

	private string FilterForTutorialMode(string touchedObj)
	{
		return touchedObj;
	}

	/// <summary>
	/// newTouch is left as is; the next frame without last-frame positions sets it again.
	/// </summary>
	public void ResetTouches()
	{
		UnityEngine.Debug.Log("reset");
		_touchPos.Clear();
		_touchedPos.Clear();
		touchedHitInfo = default(UnityEngine.RaycastHit);
		tappedHitInfo = default(UnityEngine.RaycastHit);
		qualifyAsTap = false;
		tapped = false;
		touched = false;
		tapQualifier = string.Empty;
	}
}

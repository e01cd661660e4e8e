/*
 * Shows timed hint popups and a rate-the-app prompt on this GameObject, driven every frame by
 * Update. While the state is HOME and no tutorial or popup is active, ManageHints accumulates
 * timers and launches a hint every five minutes or, after at least three app uses, a rating prompt
 * every three minutes outside the editor. Open hints alternate two textures every 0.1 s and close
 * on a released touch or on SLEEPING once the open animation ends. The rating prompt closes on
 * either button tap, notifies Android and returns to HOME.
 */
using UnityEngine;


public class HintsManager : MonoBehaviour {

	//Const values
	const float maxTimeToSwitchImage = 0.1f;
	const float minutesBetweenHints = 5f;
	const float minutesBetweenRateMe = 3f;
	
	/// <summary>
	/// Assigned in Start, so it stays null until this component's Start has run; ManageHints
	/// reaches LaunchRateMe through it.
	/// </summary>
	[HideInInspector] public static HintsManager inst;
	
	[SerializeField] private GameObject skipButton;
	[SerializeField] private GameObject beginButton;
	private string tex1, tex2;
	/// <summary>
	/// transTime holds the remaining animation time returned by PopOpen or PopClose, and a hint is
	/// only closed once it reaches zero.
	/// </summary>
	private float timeToSwitchImage, hintTime, rateHintTime, transTime;
	private bool toggleImage, activeHint, activeRateMe;
	
	
	
	// Use this for initialization
	void Start () 
	{
		inst = this;
	}
	
	
	void Update()
	{
		ManageHints();
		if (activeHint)
		{
			timeToSwitchImage -= Time.deltaTime;
			if (timeToSwitchImage <= 0)
			{	
				// For the name and belly hints tex1 and tex2 are the same path, so the swap shows
				// no change.
				UsefulFunctions.SetNewTexture(gameObject, toggleImage ? tex1 : tex2);
				toggleImage = !toggleImage;
				timeToSwitchImage = maxTimeToSwitchImage;
			}

			
			// Because && binds tighter than ||, a SLEEPING state closes the hint even without any
			// touch.
			if(TouchManager.Inst.isTouched() && !TouchManager.Inst.isTouching() || 
				TempVariables.Instance.currentState == CurrentState.SLEEPING)
			{	
				if(transTime <= 0)
				{
					CloseHint();
				}
			}
		}
		else if (activeRateMe)
		{
			timeToSwitchImage -= Time.deltaTime;
			
			if (timeToSwitchImage <= 0)
			{
				// Textures are reapplied only on every other 0.1 s tick; the other tick just flips
				// the flag.
				if (toggleImage)
				{
					UsefulFunctions.SetNewTexture(gameObject, "_Project/Textures/gui/Hints/RateUs_01");
					UsefulFunctions.SetNewTexture(beginButton, "_Project/Textures/gui/Hints/RateUs_Yes");
					UsefulFunctions.SetNewTexture(skipButton, "_Project/Textures/gui/Hints/RateUs_No");
				}
				
				toggleImage = !toggleImage;
				timeToSwitchImage = maxTimeToSwitchImage;
			}
			
			if(TouchManager.Inst.isObjectTapped("TutorialBeginButton"))
			{
				SoundManager.Instance.PlaySound("ButtonPress");
				
				if (!Application.isEditor)
					Android.android.Call ("RateTapped");
				
				CloseHint();
				activeRateMe = false;
				TempVariables.Instance.SetCurrentState(CurrentState.HOME);
			}
			else if (TouchManager.Inst.isObjectTapped("SkipButton2"))
			{
				SoundManager.Instance.PlaySound("BackButton");
				
				if (!Application.isEditor)
					Android.android.Call ("RateIgnored");
				
				CloseHint();
				activeRateMe = false;
				TempVariables.Instance.SetCurrentState(CurrentState.HOME);
			}
		}
		
		if(transTime > 0)
		{
			transTime -= Time.deltaTime;
		}
	}
	
	
	public void ManageHints()
	{
		// The timers pause while a popup or tutorial is active or the state is not HOME, so time
		// spent elsewhere does not count.
		if(!activeHint && !activeRateMe && !TempVariables.tutorialActive && TempVariables.Instance.currentState == CurrentState.HOME)
		{
			//Hint chech
			hintTime += Time.deltaTime;
			rateHintTime += Time.deltaTime;
			
			// 5 minutes times 60 gives 300 seconds.
			if (hintTime > minutesBetweenHints * 60f)
			{
				LaunchHint();
			}
			
			//Rate Me Check
			if (TempVariables.Instance.AppUsageCounter >= 3 &&
				rateHintTime > minutesBetweenRateMe * 60f && !Application.isEditor)
			{
				rateHintTime = 0f;
				HintsManager.inst.LaunchRateMe();
			}
		}
	}
	
	
	public void LaunchHint()
	{
		hintTime = 0f;
		// The name hint turns the collider back off below; the other hints keep it on.
		collider.enabled = true;
		
		Vector3 scale = Vector3.zero;
		
		if (TempVariables.Instance.allowNameHint)
		{
			tex1 = "_Project/Textures/gui/Hints/Tut_tap_01";
			tex2 = "_Project/Textures/gui/Hints/Tut_tap_01";
			scale = new Vector3(0.00718f, 0.0085f, 0.0062f);
			transform.localPosition = new Vector3(-0.00932f, -0.0218f,	0.4f);
			TempVariables.Instance.allowNameHint = false;
			collider.enabled = false;
			
		}
		else if (TempVariables.Instance.allowShakeHint)
		{
			tex1 = "_Project/Textures/gui/Tutorial/Tut_ShakePhone_01";
			tex2 = "_Project/Textures/gui/Tutorial/Tut_ShakePhone_02";
			scale = new Vector3(0.0137f, 0.0137f, 0.0039f);
			transform.localPosition = new Vector3(0, 0.0823f, 0.4f);
			TempVariables.Instance.allowShakeHint = false;
		}
		else if (TempVariables.Instance.allowBellyHint)
		{
			tex1 = "_Project/Textures/gui/Hints/Hint_Belly_Rub_01";
			tex2 = "_Project/Textures/gui/Hints/Hint_Belly_Rub_01";
			scale = new Vector3(0.0085f, 0.0085f, 0.0053f);
			transform.localPosition = new Vector3(0.025f, 0.025f, 0.4f);
			TempVariables.Instance.allowBellyHint = false;
		}
		else
			return;

		UsefulFunctions.SetNewTexture(gameObject, tex1);
		
		// Both buttons are made transparent and unclickable during hints; LaunchRateMe restores
		// them.
		skipButton.renderer.material.color = new Color(1,1,1,0);
		beginButton.renderer.material.color = new Color(1,1,1,0);
		skipButton.collider.enabled = false;
		beginButton.collider.enabled = false;
		
		SoundManager.Instance.PlaySound("popup");
		
		activeHint = true;
		
		// LaunchRateMe ignores PopOpen's return value, so transTime is only set here and in
		// CloseHint.
		transTime = UsefulFunctions.PopOpen(gameObject, scale, 1.1f, 0.35f);
	}
	
	
	private void CloseHint()
	{
		SoundManager.Instance.PlaySound("TutorialClose");
		transTime = UsefulFunctions.PopClose(gameObject);
		activeHint = false;
	}
	
	
	public void LaunchRateMe()
	{
		// Resetting the counter means three more app uses are needed before the next prompt.
		TempVariables.Instance.AppUsageCounter = 0;
		
		transform.localPosition = new Vector3(0f, 0.02814f,	0.4f);
		
		activeRateMe = true;
		skipButton.transform.localPosition = new Vector3(-2.47f, 0, 6.86f);
		skipButton.transform.localScale = new Vector3(0.353f, 0.477f, 0.3234f);
		beginButton.transform.localPosition = new Vector3(2.47f, 0, 6.86f);
		beginButton.transform.localScale = new Vector3(0.328f, 0.477f, 0.3234f);
		
		skipButton.renderer.material.color = Color.white;
		beginButton.renderer.material.color = Color.white;
		skipButton.collider.enabled = true;
		beginButton.collider.enabled = true;
		
		UsefulFunctions.SetNewTexture(gameObject, "_Project/Textures/gui/Hints/RateUs_01");
		UsefulFunctions.SetNewTexture(skipButton, "_Project/Textures/gui/Hints/RateUs_No");
		UsefulFunctions.SetNewTexture(beginButton, "_Project/Textures/gui/Hints/RateUs_Yes");
		
		TempVariables.Instance.SetCurrentState(CurrentState.RATE_ME);
		
		SoundManager.Instance.PlaySound("popup");
		
		UsefulFunctions.PopOpen(gameObject, new Vector3(0.01229f, 0.01229f, 0.0118f), 1.1f, 0.35f);
	}
	
	public void ForceRateApp()
	{
		if (!Application.isEditor)
			Android.android.Call ("RateTapped");
	}
}

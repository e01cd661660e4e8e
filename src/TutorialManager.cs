/*
 * Runs a scripted tutorial as a state machine over TutorialState, where advancing always means
 * moving to the enum value one higher. StartTutorial enters a first state through SwitchToState.
 * SwitchToState pops the speech-bubble graphic closed and then calls ChangeState, which logs step
 * metrics and sets up that step's bubble, hand prompt, monster walk, animation or menu
 * auto-scroll. Each frame, Update handles skip and back input, polls the current state for its
 * exit condition (a tap, elapsed time, an animation name or a tapped object) and animates the
 * pulsing glow. Three fields gate this flow: tweenTime holds input until the current pop tween has
 * run, transitioning blocks NextState until the pending ChangeState has run, and
 * waitingForNextState makes Update retry NextState. ManageHand, SummonHand and RemoveHand drive
 * the pointing-hand prompt with HOTween.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TutorialManager : MonoBehaviour {
	/// <summary>
	/// Scale the tutorial graphic pops open to at the end of ChangeState; each step sets it through
	/// SetTutorialFrame or its own AR case.
	/// </summary>
	private Vector3 targetScale = Vector3.zero;
	
	/// <summary>
	/// Size range that the glow pulse in Update moves between; the GYRO_RESET step overwrites both
	/// values with 0.0135 and 0.02.
	/// </summary>
	private float minGlowSize = .1f;
	private float maxGlowSize = .10f;
	/// <summary>
	/// Length of one glow pulse cycle in seconds; it also scales the shrink that runs after the
	/// glow is switched off.
	/// </summary>
	private const float maxGlowPulseTime = 1f;

	private float timeToSwitchImage = 0.12f;
	private const float maxTimeToSwitchImage = 0.1f;
	/// <summary>
	/// Seconds left on the current pop tween, set from the duration that PopOpen or PopClose
	/// returns and counted down in Update; while it is above zero, skip input and per-state polling
	/// are ignored.
	/// </summary>
	private float tweenTime = 0.15f;

	/// <summary>
	/// Texture path applied to the tutorial graphic when it pops open; tex2 is cleared on every
	/// ChangeState and set only by the AR steps.
	/// </summary>
	private string tex1;
	private string tex2;
	private GameObject tutorialGraphic;
	/// <summary>
	/// Set by steps whose bubble must stay on screen into the next step; SwitchToState then neither
	/// pops the graphic closed nor zeroes its scale, and ChangeState clears the flag again.
	/// </summary>
	private bool toKeepTipOpen;
	
	private GameObject glow;
	private float glowPulseTime;
	private bool glowActive;
	
	private bool toggleImage;
	
	/// <summary>
	/// Seconds spent in the current step; NextState and StartTutorial reset it, and I_AM_TRAPPED
	/// sets it to -500 so its 3-second check cannot fire a second time.
	/// </summary>
	private float timeInThisStep;
	
	[SerializeField] private GameObject beginButton;
	private GameObject skipButton;
	/// <summary>
	/// When these serialized buttons are left unassigned, Update and SwitchToState look them up by
	/// name in the scene.
	/// </summary>
	[SerializeField] private GameObject skipButton2;
	private bool skipActive;

	private Tweener tween;
	[SerializeField] private GameObject hand;
	/// <summary>
	/// Animation frame of the hand prompt, advanced by ManageHand whenever handWaitTime runs down
	/// to zero or below.
	/// </summary>
	private int handFrame = 1;
	private float handWaitTime;
	private readonly float handMaxResetTime = 4f;
	/// <summary>
	/// Time accumulated while the tapping hand loops; once it passes handMaxResetTime (4 s),
	/// ManageHand summons the hand again from its start position.
	/// </summary>
	private float handResetTime;
	private const float handFrameTime = 0.07f;
	/// <summary>
	/// Stored by SummonHand so that ManageHand can replay the same motion and RemoveHand can slide
	/// the hand back.
	/// </summary>
	private Vector3 handStartPos = Vector3.zero;
	private Vector3 handEndpos = Vector3.zero;
	private Vector3 handRotation = Vector3.zero;
	
	private Tweener handPosTween;
	private Tweener handAlphaTween;
	/// <summary>
	/// Chooses between the drag animation and the tap animation in ManageHand.
	/// </summary>
	private bool slidingHand;
	
	/// <summary>
	/// Frame of the portal-unlock animation in UNLOCKING_PORTAL; ChangeState resets it and
	/// makeWaitTime to 0, so the first polled frame shows frame 1.
	/// </summary>
	private int makeFrame = 1;
	private float makeWaitTime;
	private const float makeFrameTime = 0.07f;
	
	/// <summary>
	/// Decides where ChangeState places the skip button in HomeMenu: centred at (0, -0.07, 0.4)
	/// when true, otherwise at skipButtonHomePosition.
	/// </summary>
	private bool skipButtonInCenter = true;
	/// <summary>
	/// Vector3.zero means the home position has not been computed yet; SetupSkipbutton fills it in
	/// once.
	/// </summary>
	private Vector3 skipButtonHomePosition = Vector3.zero;
	
	private Tweener monsterWalkTween;
	private Tweener monsterRotateTween;
	
	/// <summary>
	/// True from a successful NextState until ChangeState runs, which can happen only after the
	/// bubble's pop-close callback; NextState calls made in that gap are ignored.
	/// </summary>
	private bool transitioning;
	public TutorialState currentState;
	private float transTime;
	
	/// <summary>
	/// While true, Update calls NextState every frame; NextState clears it when a transition
	/// starts, and StartTutorial clears it as well.
	/// </summary>
	private bool waitingForNextState;
	
	/// <summary>
	/// Set to true when the home tutorial starts at HEY_YOU.
	/// </summary>
	public static bool toDoHueSliderTutorial;
	
	/// <summary>
	/// Assigned in Start, so it stays null until this component's Start has run; the GYRO_RESET
	/// case in Update calls NextState through it.
	/// </summary>
	public static TutorialManager inst=null;
	// Use this for initialization
	void Start () {
		inst = this;
	}

	/// <summary>
	/// Computes the skip button's corner position once. It sets a fixed scale and local position,
	/// projects the button to screen space and moves it to x = dpi*0.1 pixels from the left edge at
	/// the same screen y and depth, then shifts it right by half of lossyScale.x*10. For example,
	/// at dpi 320 the target point is 32 pixels from the left. The resulting localPosition is
	/// stored and the earlier scale is restored.
	/// </summary>
	void SetupSkipbutton()
	{
		// A zero vector marks "not yet computed", so this runs only once per component.
		if(skipButtonHomePosition == Vector3.zero)
		{
			Vector3 tempScale = skipButton.transform.localScale;
			skipButton.transform.localScale = new Vector3(0.00354f, 0.00354f, 0.00354f);
			skipButton.transform.localPosition = new Vector3(-0.05f, -0.04f, 0.4f);
			
			Vector3 buttonPos = Camera.main.WorldToScreenPoint(skipButton.transform.position);
			Vector3 toPos = Camera.main.ScreenToWorldPoint(new Vector3(TempVariables.dpi*0.1f, buttonPos.y, buttonPos.z));
			
			// Offsetting by half of lossyScale.x*10 moves the button's centre inward, so its left
			// side sits at the dpi-based margin rather than its centre.
			toPos += new Vector3((skipButton.transform.lossyScale.x*10)/2,0,0);
			
			skipButton.transform.position = toPos;
			
			skipButtonHomePosition = skipButton.transform.localPosition;
			
			skipButton.transform.localScale = tempScale;
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// The countdown may overshoot below zero; every check uses <= 0, so this does no harm.
		if(tweenTime > 0)
		{
			tweenTime -= Time.deltaTime;
		}
		
		// This accumulates even while no tutorial is active; StartTutorial zeroes it on entry.
		timeInThisStep += Time.deltaTime;
		
		if(TempVariables.tutorialActive)
		{
			// Either skip button or the hardware back button quits, but only when no pop tween is
			// running; if a tween is running, the input is dropped.
			if( TouchManager.Inst.isObjectTapped("SkipButton") || TouchManager.Inst.isObjectTapped("SkipButton2") ||
				TouchManager.Inst.hitBackButton
				)
			{
				// Clearing the flag consumes the back press, so it cannot trigger a second time on
				// a later frame.
				TouchManager.Inst.hitBackButton = false;
				if(tweenTime <= 0)
				{
                    SoundManager.Instance.PlaySound("BackButton");
					glowActive = false;
					// Only SkipButton2 has separate copies of itself and the begin button shrunk
					// away before the quit.
					if(TouchManager.Inst.isObjectTapped("SkipButton2"))
					{
						ShrinkButtonsSeparately();
					}

					QuitTutorial();
				}
			}
		}
			
		// This retry runs before the state polling below, so a state can advance at most once from
		// here per frame, unless a state case also calls NextState.
		if(waitingForNextState)
		{
			NextState();
		}
			
		// State polling waits until the pop tween has finished, so a tap made while the bubble is
		// still growing does not skip the step.
		if(TempVariables.tutorialActive && tweenTime <= 0)
		{
					// When the graphic has not been found yet, or a transition is pending, the
					// else branch re-finds the scene objects instead of polling.
					if(tutorialGraphic != null && !transitioning)
					{
						switch(currentState)
						{
							case TutorialState.HEY_YOU:
							case TutorialState.YEAH_YOU:
							case TutorialState.DO_YOU_SEE_ME:
							case TutorialState.TRYING_TO_GET_OUT:
							case TutorialState.CANT_ESCAPE:
							case TutorialState.HELP_ME:
							case TutorialState.DONT_PUSH_ME:
							case TutorialState.NOT_GOING_ANYWHERE:
							case TutorialState.I_AM_TRAPPED_REMEMBER:
							case TutorialState.HELP_ME_GET_OUTTA_HERE:
							case TutorialState.CHANGE_MY_OUTFIT:
							case TutorialState.SO_I_CAN_SNEAK:
							case TutorialState.OMG_PORTAL_OPENED:
							case TutorialState.BUT_WAIT:
							case TutorialState.CANT_LEAVE_FRIENDS_BEHIND:
								// Dialogue steps advance when TouchManager reports a touch that is
								// no longer held, or after 3 seconds.
								if ((!TouchManager.Inst.isTouching() && TouchManager.Inst.isTouched()) || timeInThisStep >= 3f)
								{
									NextState();
								}
								break;
							case TutorialState.THEYRE_IMPRISONED:
								if (timeInThisStep >= 3f)
								{
									NextState();
								}
								break;
							case TutorialState.MUST_RESCUE_THEM:
								// Also clears the AutoProgression sequence queued by the
								// starter-menu steps, so it stops moving through listings once the
								// tutorial moves past this step.
								if (timeInThisStep >= 3f)
								{
									NextState();
									AutoProgression.Inst.ClearSequence();
								}
								break;
							case TutorialState.GOOD_LUCK:
								// The final step sends the completion metric, unlocks the
								// achievement and closes the tutorial through QuitTutorial.
								if ((!TouchManager.Inst.isTouching() && TouchManager.Inst.isTouched()) || timeInThisStep >= 3f)
								{
									Metrics.Inst.SendMetric("Tutorial Completed");

									Debug.Log("get professor achievement");
									Achievements.UnlockAchievement(AchievementList.Professor);

									QuitTutorial();
								}
								break;
							case TutorialState.I_AM_TRAPPED:
								// After 3 s the bubble closes, and moving the timer to -500 stops
								// this branch from running again.
								if (timeInThisStep >= 3f)
								{
									tweenTime = UsefulFunctions.PopClose(tutorialGraphic);
									timeInThisStep = -500f;
								}
							
								// This check does not wait for the timer: the state advances once
								// the monster is not in RockThrow, or RockThrow's normalizedTime
								// has reached 1.
								if((MonsterAnimator.Instance.currentAnim == "RockThrow" && MonsterAnimator.Instance.anim["RockThrow"].normalizedTime >= 1) || MonsterAnimator.Instance.currentAnim != "RockThrow")
								{
									NextState();
								}
								break;
							// The step is done when the monster's animation changes to
							// GeneralPush; body collisions are then switched off so that further
							// taps on the monster start nothing.
							case TutorialState.DEMO_TAP_MONSTER:
								ManageHand(false);
							
								if(MonsterAnimator.Instance.currentAnim == "GeneralPush")
								{
									RemoveHand();
									MonsterObject.Instance.ToggleBodyCollisions(false);
									NextState();
								}
								break;
							case TutorialState.DEMO_SOLICIT:
								ManageHand(true);
								if(MonsterAnimator.Instance.currentAnim == "MadStart")
								{
									RemoveHand();
									MonsterObject.Instance.ToggleBodyCollisions(false);
									NextState();
								}
								break;
							// This advances when the MadStart animation started in ChangeState has
							// reached MadWait.
							case TutorialState.PLAYING_ANGRY_ANIM:
								if(MonsterAnimator.Instance.currentAnim == "MadWait")
								{
									NextState();
								}
								break;
							case TutorialState.TAP_TO_COME_BACK:
								ManageHand(false);
								if(MonsterAnimator.Instance.currentAnim == "MadEnd")
								{
									RemoveHand();
									NextState();
								}
								break;
							// A one-frame step: it swaps in the locked-portal texture, pops the
							// make button and its halo, plays the sound and advances in the same
							// frame.
							case TutorialState.SHOW_LOCKED_PORTAL:
								UsefulFunctions.SetNewTexture(TopMenu.inst.makeButton, "_Project/Textures/gui/HomeMenu/TopBar/Tut_Locked_Portal2");
								UsefulFunctions.PopOpen(TopMenu.inst.makeButton, TopMenu.inst.makeButton.transform.localScale);
								
								UsefulFunctions.PopOpen(TopMenu.inst.makeHalo, new Vector3(1.4f,1.4f,1.4f));
								SoundManager.Instance.PlaySound("ConversionSound1");
								NextState();
								break;
							// Changing outfit
							case TutorialState.START_BY_CHANGING_SKIN:
								// Each tap step shows the hand until the named collider is tapped;
								// the matching CHANGING_* cases do nothing here, so nothing in
								// this switch advances them.
								ManageHand(false);
							
								if(TouchManager.Inst.isObjectTapped("Body"))
								{
									RemoveHand();
									NextState();
								}
								break;
							case TutorialState.CHANGING_SKIN:
								break;
							case TutorialState.THEN_CHANGE_HEAD:
								ManageHand(false);
							
								if(TouchManager.Inst.isObjectTapped("Head"))
								{
									RemoveHand();
									NextState();
								}
								break;
							case TutorialState.CHANGING_HEAD:
								break;
							case TutorialState.THEN_CHANGE_EYES:
								ManageHand(false);
							
								if(TouchManager.Inst.isObjectTapped("Face"))
								{
									RemoveHand();
									NextState();
								}
								break;
							case TutorialState.CHANGING_EYES:
								break;
							// Plays the unlock frames Tut_Unlocked_Portal_1 to 10, 0.07 s each.
							// Frame 5 holds for 1.5 s with makeButtonBottom shown, frame 6 hides
							// it and pops the button and halo, and frame 10 advances. The whole
							// run takes about 4 × 0.07 + 1.5 + 4 × 0.07 ≈ 2.1 s.
							case TutorialState.UNLOCKING_PORTAL:
							makeWaitTime -= Time.deltaTime;
							if (makeWaitTime <= 0)
							{
								TopMenu.inst.makeButton.renderer.material.SetFloat("_Progress", 0);
								
								makeWaitTime = makeFrameTime;
								makeFrame ++;
								UsefulFunctions.SetNewTexture(TopMenu.inst.makeButton, "_Project/Textures/gui/HomeMenu/TopBar/Tut_Unlocked_Portal_" + makeFrame);
								
								if (makeFrame == 5)
								{
									makeWaitTime = 1.5f;
									TopMenu.inst.makeButtonBottom.SetActive(true);
								} else if (makeFrame == 6)
								{
									SoundManager.Instance.PlaySound("ConversionSound1");
									TopMenu.inst.makeButtonBottom.SetActive(false);
									UsefulFunctions.PopOpen(TopMenu.inst.makeButton, TopMenu.inst.makeButton.transform.localScale);
									UsefulFunctions.PopOpen(TopMenu.inst.makeHalo, new Vector3(1.4f,1.4f,1.4f));
								} else if (makeFrame == 10) 
								{
									NextState();
								}
							} else if (makeFrame == 5)
							{
								// During the frame-5 hold the shake grows linearly: at
								// makeWaitTime 1.5 the amplitude is 0, and near 0 it reaches 1.5 ×
								// 0.4 = 0.6.
								float maxShake = 0.4f;
								float shakeAmt = (1.5f - makeWaitTime)*maxShake;
								TopMenu.inst.makeButtonBottom.transform.localPosition = new Vector3(UnityEngine.Random.Range(-shakeAmt,shakeAmt), UnityEngine.Random.Range(-shakeAmt,shakeAmt), 0);
							}
							
							break;
							case TutorialState.DEMO_TAP_MAKE_BUTTON:
								ManageHand(false);
							
							// The make button's collider is switched off after the first tap, so a
							// second tap cannot advance again.
							if(TouchManager.Inst.isObjectTapped("MakeButton"))
							{
								TopMenu.inst.makeButton.collider.enabled = false;
								NextState();
							}
							break;
							case TutorialState.DEMO_EXIT_MAKE_MENU:
								ManageHand(false);
							
							// Either the menu's exit button or its back button returns the player
							// to the Home room.
							if(TouchManager.Inst.isObjectTapped("MenuExitButton") || TouchManager.Inst.isObjectTapped("BackButton"))
							{
								RemoveHand();
								TopMenu.inst.SwitchRoom(Room.Home);

								NextState();
							}
							break;
							case TutorialState.TAP_PRE_MADE:
								ManageHand(false);
							
							if(TouchManager.Inst.isObjectTapped("StarterButton"))
							{
								RemoveHand();
								SoundManager.Instance.PlaySound("ButtonPress");
								HomeGUI.Instance.OpenMenu("StarterMenu");
								NextState();
							}
							break;
							case TutorialState.CYCLE_THROUGH_STARTERS:
								if(!AutoProgression.Inst.isInSequence())
								{
									NextState();
								}
								break;
							// AR CAM TUTORIAL
							case TutorialState.GYRO_SCALE:
								break;
							// The AR steps WELCOME_TO_AR and GYRO_HOLD_DEVICE advance only on a
							// released touch, with no timeout; GYRO_SCALE does not advance from
							// here.
							case TutorialState.WELCOME_TO_AR:
							case TutorialState.GYRO_HOLD_DEVICE:
								if(!TouchManager.Inst.isTouching() && TouchManager.Inst.isTouched())
								{
									NextState();
								}
								break;
							// Tapping the gyro button during this step triggers the button's own
							// action through ARGUI, as well as advancing the step.
							case TutorialState.GYRO_RESET:
								if(TouchManager.Inst.isObjectTapped("GyroButton"))
								{
									SoundManager.Instance.PlaySound("ButtonPress");
									ARGUI.Instance.HitGyroButton();
									inst.NextState();
								}
								break;
							// The last AR step closes its bubble and ends the tutorial by clearing
							// the active flag directly, without running QuitTutorial's metrics and
							// cleanup.
							case TutorialState.FIND_IN_OPTIONS:
								if(!TouchManager.Inst.isTouching() && TouchManager.Inst.isTouched())
								{
									if(tweenTime <= 0)
									{
										tweenTime = UsefulFunctions.PopClose(tutorialGraphic);
										TempVariables.tutorialActive = false;
									}
								}
								break;
						}
			} else {
				tutorialGraphic = GameObject.Find("TutorialGraphic");
				glow = GameObject.Find("Glow");
				
				if(skipButton == null)
				{
					skipButton = GameObject.Find("SkipButton");
				}
				if(skipButton != null)
				{
					SetupSkipbutton();
				}
				
				if(beginButton == null)
				{
					beginButton = GameObject.Find("TutorialBeginButton");
				}
				
				
				if(skipButton2 == null)
				{
					skipButton2 = GameObject.Find("SkipButton2");
				}
				
				
				if(hand == null)
				{
					hand = GameObject.Find("TutorialHand");
				}
			}
		}
		
		// Each 1 s cycle grows the glow quadratically from min to max while alpha falls from 1 to
		// 0.5, then reverses in the second half. For example, at t = 0.25 the progress becomes
		// 0.5, the size is min + dif × 0.25 and the alpha is 0.5 + 0.5 × 0.75 = 0.875.
		if(glowActive)
		{
			glowPulseTime += Time.deltaTime;
			
			if (glowPulseTime >= maxGlowPulseTime)
			{
				// Subtracting instead of zeroing keeps the overshoot, so the pulse does not drift
				// at uneven frame rates.
				glowPulseTime -= maxGlowPulseTime;
			}
			float pulseProgress = glowPulseTime/maxGlowPulseTime;
			float glowSizeAmt = 1;
			float alpha = 1;
			
			if (pulseProgress < 0.5f)
			{
				pulseProgress = pulseProgress/(1f/2);
				
				float dif = maxGlowSize - minGlowSize;
				glowSizeAmt = minGlowSize+dif*pulseProgress*pulseProgress;
				
				alpha = (1f/2) + (1f/2)*(1 - (pulseProgress*pulseProgress));
			} else {
				pulseProgress = (pulseProgress-(1f/2))/(1f/2);
				
				float dif = maxGlowSize - minGlowSize;
				glowSizeAmt = minGlowSize+dif*(1 - (pulseProgress*pulseProgress));
				alpha = (1f/2) + (1f/2)*(pulseProgress*pulseProgress);
			}
			
			
			glow.renderer.material.color = new Color(1,1,1,alpha);
			glow.transform.localScale = new Vector3(glowSizeAmt,glowSizeAmt,glowSizeAmt);
		} else if(glowPulseTime > 0)
		{
			glowPulseTime -= Time.deltaTime;
			if(glowPulseTime <= 0)
			{
				glowPulseTime = 0;
			}
			
			float shrinkAmt = minGlowSize*(glowPulseTime/maxGlowPulseTime);
			
			glow.transform.localScale = new Vector3(shrinkAmt,shrinkAmt,shrinkAmt);
		}
	}
	
	/// <summary>
	/// Clones the begin button and SkipButton2 and pops the clones closed while hiding the
	/// originals. Each clone's completion callback destroys the clone and reactivates its original.
	/// The originals are never tweened, so they keep their scale.
	/// </summary>
	void ShrinkButtonsSeparately()
	{
		GameObject tempBeginButton = (GameObject) Instantiate(beginButton, beginButton.transform.position, beginButton.transform.rotation);
		tempBeginButton.transform.parent = beginButton.transform.parent;
		tempBeginButton.transform.localScale = beginButton.transform.localScale;
		// Giving the clone the original's parent and local scale, and then detaching it, leaves
		// the clone with the original's world scale as a root object.
		tempBeginButton.transform.parent = null;
		
		beginButton.SetActive(false);
		UsefulFunctions.PopClose(tempBeginButton, delegate(TweenEvent o) {
			Destroy(tempBeginButton);
			beginButton.SetActive(true);
		});
		
		GameObject tempSkipButton = (GameObject) Instantiate(skipButton2, skipButton2.transform.position, skipButton2.transform.rotation);
		tempSkipButton.transform.parent = skipButton2.transform.parent;
		tempSkipButton.transform.localScale = skipButton2.transform.localScale;
		tempSkipButton.transform.parent = null;
		
		skipButton2.SetActive(false);
		UsefulFunctions.PopClose(tempSkipButton, delegate(TweenEvent o) {
			Destroy(tempSkipButton);
			skipButton2.SetActive(true);
		});
	}

	/// <summary>
	/// Enters the tutorial at startState. It resets the transition flags and the step timer and
	/// switches off monster body collisions. HEY_YOU builds a fresh monster and sets the
	/// persistence and metric flags, while WELCOME_TO_AR marks the photo tutorial as done. In
	/// HomeMenu it disables the top buttons and shows the locked portal, then runs SwitchToState.
	/// </summary>
	public void StartTutorial(TutorialState startState)
	{
		TempVariables.tutorialActive = true;
		
		transitioning = false;
		waitingForNextState = false;
		
		timeInThisStep = 0;
		
		// Collisions stay off until a tap step such as DEMO_TAP_MONSTER switches them on, so the
		// monster cannot be poked between steps.
		MonsterObject.Instance.ToggleBodyCollisions(false);
		
		switch (startState)
		{
			case TutorialState.HEY_YOU:
				MonsterAnimator.Instance.PlayAnim("Idle");
			
				MonsterObject.Instance.CreateNewMonster();

				HomeGUI.Instance.CheckToDisplayXmasScene();
			
				// The done flags are stored as soon as the tutorial starts, so a skipped tutorial
				// also counts as done.
				TempVariables.Instance.hasDoneHomeTutorial = true;

				skipButtonInCenter = true;
				PlayerPrefs.SetString("hasDoneHomeTutorial", "True");
				
				toDoHueSliderTutorial = true;
			
				// The "First Start" metric is sent only while the stored string is still the
				// default "False", so it is sent at most once for as long as PlayerPrefs keeps its
				// values.
				if(PlayerPrefs.GetString("FirstTimeInTutorial", "False") == "False")
				{
					Metrics.Inst.SendMetric("Tutorial Start First Start");

					PlayerPrefs.SetString("FirstTimeInTutorial", "True");
				}


				Metrics.Inst.SendMetric("Tutorial Start");
				break;
			case TutorialState.WELCOME_TO_AR:
				TempVariables.Instance.hasDoneARTutorial = true;
				PlayerPrefs.SetString("hasDoneARTutorial", "True");

				Metrics.Inst.SendMetric("Photo Tutorial Start");

				break;
		}
		
		// Outside HomeMenu the top menu is left untouched.
		if(Application.loadedLevelName == "HomeMenu")
		{
			TopMenu.inst.SetButtonEnables(false);
			TopMenu.inst.makeButtonBottom.SetActive(false);
			UsefulFunctions.PopClose(TopMenu.inst.makeHalo);
			UsefulFunctions.SetNewTexture(TopMenu.inst.makeButton, "_Project/Textures/gui/HomeMenu/TopBar/Tut_Locked_Portal");
		}
		
		// Setting currentState first means that for any start state other than HEY_YOU or
		// WELCOME_TO_AR, ChangeState's "Complete" metric names the start state itself.
		currentState = startState;
		SwitchToState(startState);
	}
	
	public void NextState()
	{
		// Ignored while a previous transition's ChangeState is still pending. ChangeState clears
		// transitioning before its switch, so states that call NextState there chain straight on
		// to the next value.
		if(TempVariables.tutorialActive && !transitioning)
		{
			transitioning = true;
			// When SwitchToState runs ChangeState synchronously, nested transitions finish first,
			// and the two resets below then apply to whatever state that chain ended in.
			SwitchToState((TutorialState)((int)currentState+1));
			timeInThisStep = 0;
			waitingForNextState = false;
		} else {
			Debug.Log("waiting...");
		}
	}
	
	/// <summary>
	/// Ends the tutorial from any step. It logs the current step as complete, pops away the bubble
	/// and skip button, restores monster collisions and shows the portal as unlocked. In HomeMenu
	/// it also walks an off-centre monster back to the origin and retracts the hand.
	/// </summary>
	public void QuitTutorial()
	{
		Metrics.Inst.StartMetric("Tutorial Step" + (int) currentState, new Dictionary<string, string>() { {"Complete","1"} } );

		// tweenTime is set to the close duration, so IsReadyForNextStep stays false until the
		// bubble has closed.
		tweenTime = UsefulFunctions.PopClose(tutorialGraphic);
		skipButton.collider.enabled = false;
		UsefulFunctions.PopClose(skipButton);
		
		TempVariables.tutorialActive = false;
	
		MonsterObject.Instance.ToggleBodyCollisions(true);
		
		
		if(TopMenu.inst != null)
		{
			TopMenu.inst.makeButtonBottom.SetActive(false);
			UsefulFunctions.PopOpen(TopMenu.inst.makeHalo, new Vector3(1.4f,1.4f,1.4f));
			UsefulFunctions.SetNewTexture(TopMenu.inst.makeButton, "_Project/Textures/gui/HomeMenu/TopBar/Tut_Unlocked_Portal_10");
			
			if(!Application.isEditor)
			{
				Achievements.Login();
			}
		}
		
		if(HomeGUI.Instance != null)
		{
			// MOVING MONSTER BACK HOME
			if(MonsterObject.Instance.monsterAll.transform.position.x != 0)
			{
				// Any running walk or turn tween is killed first, so it cannot keep pulling the
				// monster toward an old target.
				if(monsterRotateTween != null)
				{
					monsterRotateTween.Kill();
				}
				if(monsterWalkTween != null)
				{
					monsterWalkTween.Kill();
				}
				
				// Euler y = -90 faces the -x direction and y = 90 faces +x, so the monster always
				// faces the origin before walking.
				if(MonsterObject.Instance.monsterAll.transform.position.x > 0)
				{
					MonsterObject.Instance.monsterAll.transform.rotation = Quaternion.Euler(new Vector3(0,-90,0));
				} else {
					MonsterObject.Instance.monsterAll.transform.rotation = Quaternion.Euler(new Vector3(0,90,0));
				}
				
				MonsterAnimator.Instance.PlayAnim("Walk_Normal");
				
				// After a 1 s walk to the origin, a 0.1 s turn to y = 180 runs and Idle plays once
				// the turn completes.
				monsterWalkTween = HOTween.To(MonsterObject.Instance.monsterAll.transform, 1f,new TweenParms().Prop("position", new Vector3(0,0,0)).OnComplete(delegate(TweenEvent o) {
					monsterRotateTween = HOTween.To(MonsterObject.Instance.monsterAll.transform, 0.1f, new TweenParms().Prop("rotation", Quaternion.Euler(new Vector3(0,180,0))).Ease (EaseType.EaseOutQuad).OnComplete(delegate(TweenEvent p) {
						MonsterAnimator.Instance.PlayAnim("Idle");
					}));
				}));
				
				
			}
			
			RemoveHand();
			
		}

		if (TopMenu.inst)
			TopMenu.inst.SetButtonEnables(true);

		glowActive = false;
	}
	
	/// <summary>
	/// Leaves the current step. It blocks interaction, re-finds the tutorial objects by name and
	/// pops the bubble closed, calling ChangeState from the close callback. When the bubble is
	/// inactive or kept open, it calls ChangeState at once. tutorialGraphic must exist in the
	/// scene.
	/// </summary>
	public void SwitchToState(TutorialState newState)
	{
		TempVariables.Instance.allowInteraction = false;
		
		
		
		
		tutorialGraphic = GameObject.Find("TutorialGraphic");
		glow = GameObject.Find("Glow");
		
		if(skipButton == null)
		{
			skipButton = GameObject.Find("SkipButton");
		}
		
		if(skipButton != null)
		{
			SetupSkipbutton();
		}
		
		if(beginButton == null)
		{
			beginButton = GameObject.Find("TutorialBeginButton");
		}
		
		
		if(skipButton2 == null)
		{
			skipButton2 = GameObject.Find("SkipButton2");
		}
		
		
		if(hand == null)
		{
			hand = GameObject.Find("TutorialHand");
		}
		
		// tweenTime is set to the close duration so that Update polling and the skip input wait
		// until the close has finished.
		if (tutorialGraphic.activeSelf && !toKeepTipOpen)
		{	
			tweenTime = UsefulFunctions.PopClose(tutorialGraphic,delegate(TweenEvent o) {
				
				ChangeState(newState);
				
			});
		} else {
			
			// When the bubble is kept open, its scale is left alone, so it stays visible into the
			// next step.
			if(!toKeepTipOpen)
				tutorialGraphic.transform.localScale = Vector3.zero;
			ChangeState(newState);
		}
	}
	
	/// <summary>
	/// Sets up newState. It logs "Complete" for the previous step and "Start" for the new one,
	/// resets the per-step defaults and runs the state's setup case. It then places or hides the
	/// skip button and finally pops the bubble open with tex1 at targetScale, unless the case
	/// cleared popOpen.
	/// </summary>
	private void ChangeState(TutorialState newState)
	{
		// Values below WELCOME_TO_AR count as the home tutorial and are logged as "Tutorial Step
		// N"; the rest are logged as "PhotoTutorial Step N". This relies on every AR state coming
		// after WELCOME_TO_AR in the enum.
		if (newState < TutorialState.WELCOME_TO_AR)
		{ // regular tutorial
			// Special case for the first tutorial step
			if (newState != TutorialState.HEY_YOU)
			{
				// End the step started
				Metrics.Inst.StartMetric("Tutorial Step" + (int) currentState, new Dictionary<string, string>() { {"Complete","1"} } );
			}

			Metrics.Inst.StartMetric("Tutorial Step" + (int) newState, new Dictionary<string, string>() { {"Start","1"} } );
		} else {
			if(newState != TutorialState.WELCOME_TO_AR)
				Metrics.Inst.StartMetric("PhotoTutorial Step" + (int) currentState, new Dictionary<string, string>() { {"Complete","1"} } );

			Metrics.Inst.StartMetric("PhotoTutorial Step" + (int) newState, new Dictionary<string, string>() { {"Start","1"} } );
		}
		
		// transitioning is cleared before the switch so that cases calling NextState below can
		// chain on.
		transitioning = false;
		toKeepTipOpen = false;
		TempVariables.Instance.allowInteraction = true;
		currentState = newState;
		bool popOpen = true;
		skipActive = true;
		Vector3 endScale = Vector3.zero;
		tutorialGraphic.transform.localRotation = Quaternion.Euler(new Vector3(90,180,0));
		tutorialGraphic.collider.enabled = false;
		glowActive = false;
		tex2 = string.Empty;
		
		// The begin button and SkipButton2 are made transparent and unclickable on every step.
		if(beginButton != null)
		{
			beginButton.renderer.material.color = new Color(1,1,1,0);
			beginButton.collider.enabled = false;
		}
		
		if(skipButton2 != null)
		{
			skipButton2.renderer.material.color = new Color(1,1,1,0);
			skipButton2.collider.enabled = false;
		}
		
		switch (currentState)
		{
			case TutorialState.HEY_YOU:
				SetTutorialFrame("Tut_Panel_1_0",new Vector3(.0155379800f,0.07741015f,0.4f),new Vector3(.0153500000f,.0153500000f,.0153500000f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 00");
				break;
			case TutorialState.YEAH_YOU:
				SetTutorialFrame("Tut_Panel_2_1",new Vector3(0,0.0857f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 01");
				break;
			case TutorialState.DO_YOU_SEE_ME:
				SetTutorialFrame("Tut_Panel_2_2",new Vector3(0.028f,0.0847f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				MonsterAnimator.Instance.PlayAnim("Wave");
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 02");
				break;
			case TutorialState.I_AM_TRAPPED:
				SetTutorialFrame("Tut_Panel_1_1",new Vector3(-0.032f,0.0775f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 03");
				break;
			// Starts RockThrow and chains to the next state immediately. The nested setup runs
			// before this call returns, and the rest of this call still runs afterward with
			// popOpen false.
			case TutorialState.PLAYING_LAVA_ANIM:
				popOpen = false;
				MonsterAnimator.Instance.PlayAnim("RockThrow");
				NextState();
				break;
			case TutorialState.TRYING_TO_GET_OUT:
				SetTutorialFrame("Tut_Panel_1_2",new Vector3(0.0202f,0.0775f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 04");
				break;
			case TutorialState.CANT_ESCAPE:
				SetTutorialFrame("Tut_Panel_1_3",new Vector3(.0273502800f,.0854940600f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 05");
				break;
			case TutorialState.HELP_ME:
				SetTutorialFrame("Tut_Panel_1_4",new Vector3(0.0f,0.089f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 06");
				break;
			// Collisions are switched on so that a tap on the monster reaches it; the hand
			// demonstrates the tap at a fixed spot.
			case TutorialState.DEMO_TAP_MONSTER:
				MonsterObject.Instance.ToggleBodyCollisions(true);
				SummonHand(new Vector3(0.0242f,-0.010f,0.4f),new Vector3(0.0242f,0.0016f,0.4f), new Vector3(60,-270,-90), false);
				popOpen = false;
				break;
			case TutorialState.DONT_PUSH_ME:
				SetTutorialFrame("Tut_Panel_2_3",new Vector3(0f,0.0867f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 07");
				break;
			case TutorialState.DEMO_SOLICIT:
				MonsterObject.Instance.ToggleBodyCollisions(true);
				SummonHand(new Vector3(0.0242f,-0.010f,0.4f),new Vector3(0.0242f,0.0016f,0.4f), new Vector3(60,-270,-90), false);
				popOpen = false;
				break;
			case TutorialState.PLAYING_ANGRY_ANIM:
				MonsterAnimator.Instance.PlayAnim("MadStart");
				popOpen = false;
				break;
			case TutorialState.TAP_TO_COME_BACK:
				SummonHand(new Vector3(0.0242f,-0.010f,0.4f),new Vector3(0.0242f,0.0016f,0.4f), new Vector3(60,-270,-90), false);
				popOpen = false;
				break;
			case TutorialState.NOT_GOING_ANYWHERE:
				SetTutorialFrame("Tut_Panel_3_1",new Vector3(0.0f,0.0867f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 08");
				break;
			case TutorialState.I_AM_TRAPPED_REMEMBER:
				SetTutorialFrame("Tut_Panel_3_2",new Vector3(0.01898456f,0.08190362f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 09");
				break;
			case TutorialState.HELP_ME_GET_OUTTA_HERE:
				SetTutorialFrame("Tut_Panel_3_3",new Vector3(-0.01106027f,.0795053700f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 10");
				break;
			case TutorialState.CHANGE_MY_OUTFIT:
				SetTutorialFrame("Tut_Panel_4_1",new Vector3(0.0f,0.0867f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 00");
				break;
			case TutorialState.SO_I_CAN_SNEAK:
				SetTutorialFrame("Tut_Panel_4_2",new Vector3(-0.02197585f,0.0867f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 11");
				break;
			
			case TutorialState.SHOW_LOCKED_PORTAL:
				transTime = 0;
				popOpen = false;
				break;
			// Shows the bubble and hand and has AutoProgression scroll PartsMenu to listing 0.
			case TutorialState.START_BY_CHANGING_SKIN:
				SetTutorialFrame("Tutorial_Panel_12", new Vector3(.0252806f,.0890982f,0.4f), new Vector3(.014f,.014f,.014f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 12");

				SummonHand(new Vector3(0.04f,-.1025f,0.4f),new Vector3(0.028f,-.1025f,0.4f), new Vector3(40,90,270), false);
			
				MenuController tempMenu1 = HomeGUI.Instance.GetMenuControllerByName("PartsMenu");
			
				AutoProgression.Inst.ClearSequence();
				AutoProgression.Inst.AddMoveToMenuListing(tempMenu1, 0, true, false);
				AutoProgression.Inst.StartSequence();

				// Keeping the tip open carries this bubble into CHANGING_SKIN, which itself pops
				// nothing.
				toKeepTipOpen = true;
				break;
			case TutorialState.CHANGING_SKIN:
				// Zeroing the scale makes the skip-button block at the end of ChangeState pop the
				// button in again at its home spot, because its scale then differs from endScale.
				skipButton.transform.localScale = Vector3.zero;
				skipButtonInCenter = false;
				
				SoundManager.Instance.PlaySound("ButtonPress");
				MenuController tempMenu2 = HomeGUI.Instance.GetMenuControllerByName("BodyTextureMenu");
				int tempLoopInt2 = 0;
				// Finds the listing of the active skin. If no item matches, the index ends at
				// Count and neither of the follow-up moves is added.
				for(tempLoopInt2=0;tempLoopInt2 < tempMenu2.menuItems.Count; tempLoopInt2 ++)
				{
					if(tempMenu2.menuItems[tempLoopInt2].menuIndex == MonsterObject.Instance.activeSkinIndex)
					{
						break;
					}
				}
				AutoProgression.Inst.ClearSequence();
				AutoProgression.Inst.AddOpenMenu("BodyTextureMenu", HomeGUI.Instance.GetMenuControllerByName("BodyTextureMenu"));
				// Queues a move to the active listing and to at most two listings after it that
				// exist. For example, with 5 items and the active one at 3, the moves go to 3 and
				// 4.
				AutoProgression.Inst.AddMoveToMenuListing(tempMenu2, tempLoopInt2, true , false);
				if(tempLoopInt2+1 <= tempMenu2.menuItems.Count-1) {
					AutoProgression.Inst.AddMoveToMenuListing(tempMenu2, tempLoopInt2+1, true , false);
				}
				if(tempLoopInt2+2 <= tempMenu2.menuItems.Count-1) {
					AutoProgression.Inst.AddMoveToMenuListing(tempMenu2, tempLoopInt2+2, true , false);
				}
				AutoProgression.Inst.StartSequence();
				popOpen = false;
				break;
			case TutorialState.THEN_CHANGE_HEAD:
				SetTutorialFrame("Tutorial_Panel_13", new Vector3(0.00663f,-.0032000000f,0.4f), new Vector3(.012f,.012f,.012f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 13");

				SummonHand(new Vector3(0.04f,-.1025f,0.4f),new Vector3(0.028f,-.1025f,0.4f), new Vector3(40,90,270), false);
			
				MenuController tempMenu3 = HomeGUI.Instance.GetMenuControllerByName("PartsMenu");
			
				AutoProgression.Inst.ClearSequence();
				AutoProgression.Inst.AddMoveToMenuListing(tempMenu3, 2, true, false);
				AutoProgression.Inst.StartSequence();

				toKeepTipOpen = true;
				break;
			case TutorialState.CHANGING_HEAD:
				SoundManager.Instance.PlaySound("ButtonPress");
				MenuController tempMenu4 = HomeGUI.Instance.GetMenuControllerByName("HeadPiecesMenu");
				int tempLoopInt4 = 0;
				for(tempLoopInt4=0;tempLoopInt4 < tempMenu4.menuItems.Count; tempLoopInt4 ++)
				{
					if(tempMenu4.menuItems[tempLoopInt4].menuIndex == MonsterObject.Instance.activeHeadIndex)
					{
						break;
					}
				}
				AutoProgression.Inst.ClearSequence();
				AutoProgression.Inst.AddOpenMenu("HeadPiecesMenu", HomeGUI.Instance.GetMenuControllerByName("HeadPiecesMenu"));
				AutoProgression.Inst.AddMoveToMenuListing(tempMenu4, tempLoopInt4, true , false);
				if(tempLoopInt4+1 <= tempMenu4.menuItems.Count-1) {
					AutoProgression.Inst.AddMoveToMenuListing(tempMenu4, tempLoopInt4+1, true , false);
				}
				if(tempLoopInt4+2 <= tempMenu4.menuItems.Count-1) {
					AutoProgression.Inst.AddMoveToMenuListing(tempMenu4, tempLoopInt4+2, true , false);
				}
				AutoProgression.Inst.StartSequence();
				popOpen = false;
				break;
			case TutorialState.THEN_CHANGE_EYES:
				SetTutorialFrame("Tutorial_Panel_14", new Vector3(-0.0246f,0.00646f,0.4f), new Vector3(.014f,.014f,.014f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 14");

				SummonHand(new Vector3(0.04f,-.1025f,0.4f),new Vector3(0.028f,-.1025f,0.4f), new Vector3(40,90,270), false);
			
				MenuController tempMenu5 = HomeGUI.Instance.GetMenuControllerByName("PartsMenu");
			
				AutoProgression.Inst.ClearSequence();
				AutoProgression.Inst.AddMoveToMenuListing(tempMenu5, 3, true, false);
				AutoProgression.Inst.StartSequence();
				
				toKeepTipOpen = true;
				break;
			case TutorialState.CHANGING_EYES:
				SoundManager.Instance.PlaySound("ButtonPress");
				MenuController tempMenu6 = HomeGUI.Instance.GetMenuControllerByName("FacePiecesMenu");
				int tempLoopInt6 = 0;
				for(tempLoopInt6=0;tempLoopInt6 < tempMenu6.menuItems.Count; tempLoopInt6 ++)
				{
					if(tempMenu6.menuItems[tempLoopInt6].menuIndex == MonsterObject.Instance.activeFaceIndex)
					{
						break;
					}
				}
				AutoProgression.Inst.ClearSequence();
				AutoProgression.Inst.AddOpenMenu("FacePiecesMenu", HomeGUI.Instance.GetMenuControllerByName("FacePiecesMenu"));
				AutoProgression.Inst.AddMoveToMenuListing(tempMenu6, tempLoopInt6, true , false);
				if(tempLoopInt6+1 <= tempMenu6.menuItems.Count-1) {
					AutoProgression.Inst.AddMoveToMenuListing(tempMenu6, tempLoopInt6+1, true , false);
				}
				if(tempLoopInt6+2 <= tempMenu6.menuItems.Count-1) {
					AutoProgression.Inst.AddMoveToMenuListing(tempMenu6, tempLoopInt6+2, true , false);
				}
				AutoProgression.Inst.StartSequence();
				popOpen = false;
				break;
			// Resets the frame counters that Update's UNLOCKING_PORTAL case plays, and hides the
			// skip button for the animation.
			case TutorialState.UNLOCKING_PORTAL:
				skipButton.transform.localScale = Vector3.zero;
				skipButtonInCenter = true;
				
				UsefulFunctions.PopClose(TopMenu.inst.makeHalo);
				
				makeWaitTime = 0;
				makeFrame = 0;
				
				HomeGUI.Instance.SwitchMode(Mode.HOME);
				popOpen = false;
				break;
			case TutorialState.OMG_PORTAL_OPENED:
				SetTutorialFrame("Tutorial_Panel_15", new Vector3(-0.02760243f,0.08909826f,0.4f), new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 15");
				break;
			case TutorialState.DEMO_TAP_MAKE_BUTTON:
				TopMenu.inst.makeButton.collider.enabled = true;
				
				MonsterObject.Instance.TryToSaveMonster(true, false);
				
				// Projects the make button to screen space, takes the world point at depth 0.4 and
				// converts it to camera-local coordinates. It then shifts it 0.025 left, and the
				// hand slides to it from a further 0.02 left.
				Vector3 screenMakePos = Camera.main.WorldToScreenPoint(TopMenu.inst.makeButton.transform.position);
				Vector3 worldMakePos = Camera.main.ScreenToWorldPoint(new Vector3(screenMakePos.x, screenMakePos.y, 0.4f));
				worldMakePos = UsefulFunctions.GetLocalPositionRelativeTo(worldMakePos, Camera.main.gameObject);
				worldMakePos += new Vector3(-0.025f,0,0);
			
				SummonHand(worldMakePos - new Vector3(0.02f,0,0),worldMakePos,new Vector3(17,270,90), false);
				popOpen = false;
				break;
			case TutorialState.DEMO_EXIT_MAKE_MENU:
				skipButton.transform.localScale = Vector3.zero;
				skipButtonInCenter = false;
			
				MonsterObject.Instance.TryToSaveMonster(true, false);
			
				Vector3 screenMenuPos = Camera.main.WorldToScreenPoint(HomeGUI.Instance.menuExitButton.transform.position);
				Vector3 worldMenuPos = Camera.main.ScreenToWorldPoint(new Vector3(screenMenuPos.x, screenMenuPos.y, 0.4f));
				worldMenuPos = UsefulFunctions.GetLocalPositionRelativeTo(worldMenuPos, Camera.main.gameObject);
				worldMenuPos += new Vector3(-0.02f,-0.07f,0);
				// The y value is fixed rather than taken from the exit button.
				worldMenuPos.y = -0.0554671f;
			
				SummonHand(worldMenuPos - new Vector3(0.02f,0,0),worldMenuPos,new Vector3(17,270,90), false);
				popOpen = false;
				break;
			case TutorialState.BUT_WAIT:
				SetTutorialFrame("Tutorial_Panel_16", new Vector3(0f,0.0867f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 16");
				break;
			case TutorialState.CANT_LEAVE_FRIENDS_BEHIND:
				SetTutorialFrame("Tutorial_Panel_17", new Vector3(.0189604500f,0.0867f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 17");
				break;
			case TutorialState.RUN_OFF_SCREEN:
				// Turns the monster to face +x and walks it to x = 0.3 over 1 s, then plays Idle.
				MonsterAnimator.Instance.PlayAnim("Walk_Normal");
				
			monsterRotateTween = HOTween.To(MonsterObject.Instance.monsterAll.transform, 0.1f, new TweenParms().Prop("rotation", Quaternion.Euler(new Vector3(0,90,0))).Ease (EaseType.EaseOutQuad));
				
				monsterWalkTween = HOTween.To(MonsterObject.Instance.monsterAll.transform, 1f,new TweenParms().Prop("position", new Vector3(0.3f,0,0)).OnComplete(delegate(TweenEvent t) {
					MonsterAnimator.Instance.PlayAnim("Idle");
				}));
				// The step advances immediately, without waiting for the walk to finish.
				NextState();
				popOpen = false;
				break;
			case TutorialState.TAP_PRE_MADE:
				MonsterObject.Instance.TryToSaveMonster(true, false);

				Vector3 screenPos = Camera.main.WorldToScreenPoint(HomeGUI.Instance.starterButtonBackground.transform.position);
				Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0.4f));
				worldPos = UsefulFunctions.GetLocalPositionRelativeTo(worldPos, Camera.main.gameObject);
				worldPos += new Vector3(.025f,0,0);
			
			SummonHand(worldPos + new Vector3(0.02f,0,0),worldPos,new Vector3(40,-270,-90), false);
				popOpen = false;
				break;
			case TutorialState.STARTER_RUN_BACK_IN:
				MonsterAnimator.Instance.PlayAnim("Walk_Normal");
				// Placed off to the left facing +x, the monster walks to the origin. NextState is
				// called when the walk completes, while the turn to y = 180 still runs.
				MonsterObject.Instance.monsterAll.transform.position = new Vector3(-0.3f,0,0);
				MonsterObject.Instance.monsterAll.transform.eulerAngles = new Vector3(0,90,0);
				monsterWalkTween = HOTween.To(MonsterObject.Instance.monsterAll.transform, 1f,new TweenParms().Prop("position", new Vector3(0f,0,0)).OnComplete(delegate(TweenEvent o) {
					
					monsterRotateTween = HOTween.To(MonsterObject.Instance.monsterAll.transform, 0.1f, new TweenParms().Prop("rotation", Quaternion.Euler(new Vector3(0,180,0))).Ease (EaseType.EaseOutQuad).OnComplete(delegate(TweenEvent p) {
						MonsterAnimator.Instance.PlayAnim("Idle");
					}));
					NextState();
				}));
				popOpen = false;
				break;
			case TutorialState.CYCLE_THROUGH_STARTERS:
				SoundManager.Instance.PlaySound("ButtonPress");
				MenuController tempMenu7 = HomeGUI.Instance.GetMenuControllerByName("StarterMenu");
				// Starts 13 items from the end and queues that listing plus up to three after it.
				// For example, with 20 items the moves go to 7, 8, 9 and 10.
				int tempLoopInt7 = tempMenu7.menuItems.Count - 13;
				AutoProgression.Inst.ClearSequence();
				AutoProgression.Inst.AddOpenMenu("StarterMenu", HomeGUI.Instance.GetMenuControllerByName("StarterMenu"));
				AutoProgression.Inst.AddMoveToMenuListing(tempMenu7, tempLoopInt7, true, false);			
				if(tempLoopInt7+1 <= tempMenu7.menuItems.Count-1) {
					AutoProgression.Inst.AddMoveToMenuListing(tempMenu7, tempLoopInt7+1, true, false);
				}
				if(tempLoopInt7+2 <= tempMenu7.menuItems.Count-1) {
					AutoProgression.Inst.AddMoveToMenuListing(tempMenu7, tempLoopInt7+2, true, false);
				}
				if(tempLoopInt7+3 <= tempMenu7.menuItems.Count-1) {
					AutoProgression.Inst.AddMoveToMenuListing(tempMenu7, tempLoopInt7+3, true, false);
				}
				AutoProgression.Inst.StartSequence();
				
				NextState();
				popOpen = false;
				break;
			case TutorialState.THEYRE_IMPRISONED:
				SetTutorialFrame("Tutorial_Panel_18", new Vector3(0.0266f,0.0867f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySound("Sequence 18");
				break;
			case TutorialState.MUST_RESCUE_THEM:
				SetTutorialFrame("Tutorial_Panel_19", new Vector3(0.0266f,0.0867f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySound("Sequence 19");
				break;
			case TutorialState.STARTER_RUN_OUT:

				TopMenu.inst.SwitchRoom(Room.Home);

				skipButton.transform.localScale = Vector3.zero;
				skipButtonInCenter = true;
				
				MonsterAnimator.Instance.PlayAnim("Walk_Normal");
				MonsterObject.Instance.monsterAll.transform.position = new Vector3(0,0,0);
				monsterRotateTween = HOTween.To(MonsterObject.Instance.monsterAll.transform, 0.1f,new TweenParms().Prop("rotation", Quaternion.Euler(new Vector3(0,-90,0))).Ease (EaseType.EaseOutQuad));
				// Walks the monster from the origin to x = -0.3 facing -x over 1 s; NextState is
				// attached as a completion callback of this walk.
				monsterWalkTween = HOTween.To(MonsterObject.Instance.monsterAll.transform, 1f,new TweenParms().Prop("position", new Vector3(-0.3f,0,0)).OnComplete(delegate(TweenEvent t) {
					MonsterAnimator.Instance.PlayAnim("Idle");
				}).OnComplete(delegate(TweenEvent w) {
					NextState();
				}));
				
				popOpen = false;
				break;
			case TutorialState.BRING_MONSTER_BACK:
				// Reloads saved monster 0 and walks it in from x = 0.3. This step advances only
				// after both the walk and the 0.1 s turn to y = 180 have completed.
				MonsterObject.Instance.TryToLoadMonster(0);
				MonsterAnimator.Instance.PlayAnim("Walk_Normal");
				MonsterObject.Instance.monsterAll.transform.position = new Vector3(0.3f,0,0);
				MonsterObject.Instance.monsterAll.transform.eulerAngles = new Vector3(0,-90,0);
				monsterWalkTween = HOTween.To(MonsterObject.Instance.monsterAll.transform, 1f,new TweenParms().Prop("position", new Vector3(0f,0,0)).OnComplete(delegate(TweenEvent o) {
					
					monsterRotateTween = HOTween.To(MonsterObject.Instance.monsterAll.transform, 0.1f, new TweenParms().Prop("rotation", Quaternion.Euler(new Vector3(0,180,0))).Ease (EaseType.EaseOutQuad).OnComplete(delegate(TweenEvent s) {
						MonsterAnimator.Instance.PlayAnim("Idle");
						NextState();
					}));
				}));
				
				popOpen = false;
				break;
			case TutorialState.GOOD_LUCK:
				SetTutorialFrame("Tutorial_Panel_20", new Vector3(.0205404800f,.0779065900f,0.4f),new Vector3(.0108f,.0108f,.0108f));
				SoundManager.Instance.PlaySoundWithMouthFlap("Sequence 20");
				break;
			case TutorialState.WELCOME_TO_AR:
				tex1 = "_Project/Textures/gui/Tutorial/Tut_Photo_WelcomeToPhoto_01";
				tex2 = "_Project/Textures/gui/Tutorial/Tut_Photo_WelcomeToPhoto_02";
				targetScale = new Vector3(0.0502f,0.0502f,0.0502f);
				tutorialGraphic.transform.localPosition = new Vector3(0.05645f,0.507f,0.4f);
				break;
			case TutorialState.GYRO_HOLD_DEVICE:
				// Devices without a gyroscope go straight to GYRO_MOVE through a nested
				// ChangeState, which logs this step as complete.
				if(SystemInfo.supportsGyroscope)
				{
					tex1 = "_Project/Textures/gui/Tutorial/Tut_Photo_HoldPhone_01";
					tex2 = "_Project/Textures/gui/Tutorial/Tut_Photo_HoldPhone_02";
					targetScale = new Vector3(0.049f,0.049f,0.049f);
					tutorialGraphic.transform.localRotation = Quaternion.Euler(new Vector3(90,270,90));
					tutorialGraphic.transform.localPosition = new Vector3(-0.0709f,0.4479f,-0.1059f);
				} else {
					ChangeState(TutorialState.GYRO_MOVE);
				}
				break;
			case TutorialState.GYRO_RESET:
				tex1 = "_Project/Textures/gui/Tutorial/Tut_Photo_PressGyro_01";
				tex2 = "_Project/Textures/gui/Tutorial/Tut_Photo_PressGyro_02";
				targetScale = new Vector3(0.0396f,0.0396f,0.0396f);
				tutorialGraphic.transform.localRotation = Quaternion.Euler(new Vector3(83.5f,270f,90));
			// The bubble is placed 0.1 to the right of the gyro button, and the glow is centred on
			// the button.
			tutorialGraphic.transform.position = new Vector3(ARGUI.Instance.gyroButton.transform.position.x+.1f, -0.327f, 2.079f);
			glowActive = true;

			glow.transform.position = ARGUI.Instance.gyroButton.transform.position;
			// A render queue of 3011 draws the glow after objects in Unity's default transparent
			// queue of 3000.
			glow.renderer.material.renderQueue = 3011;
			
			minGlowSize = 0.0135f;
			maxGlowSize = 0.02f;
			
				break;
			case TutorialState.GYRO_MOVE:
				tex1 = "_Project/Textures/gui/Tutorial/Tut_AR_Move_01";
				tex2 = "_Project/Textures/gui/Tutorial/Tut_AR_Move_02";
				targetScale = new Vector3(0.0396f,0.0396f,0.0396f);
				tutorialGraphic.transform.localPosition = new Vector3(-0.14728f,0.4820f,-0.1060f);
				break;
			case TutorialState.GYRO_ROTATE:
				tex1 = "_Project/Textures/gui/Tutorial/Tut_AR_Rotate_01";
				tex2 = "_Project/Textures/gui/Tutorial/Tut_AR_Rotate_02";
				targetScale = new Vector3(0.0396f,0.0396f,0.0396f);
				tutorialGraphic.transform.localPosition = new Vector3(-0.14728f,0.4820f,-0.1060f);
				break;
			case TutorialState.GYRO_SCALE:
				tex1 = "_Project/Textures/gui/Tutorial/Tut_AR_Scale_01";
				tex2 = "_Project/Textures/gui/Tutorial/Tut_AR_Scale_02";
				targetScale = new Vector3(0.0396f,0.0396f,0.0396f);
				tutorialGraphic.transform.localPosition = new Vector3(-0.14728f,0.4820f,-0.1060f);
				break;
			case TutorialState.FIND_IN_OPTIONS:
				tex1 = "_Project/Textures/gui/Tutorial/Tut_FindTutorial_01";
				tex2 = "_Project/Textures/gui/Tutorial/Tut_FindTutorial_02";
				
				if(Application.loadedLevelName == "HomeMenu")
				{
					targetScale = new Vector3(0.00943f,0.00943f,0.00917f);
					tutorialGraphic.transform.localPosition = new Vector3(0.0f,0.0266f, 0.4f);
				} else {
					targetScale = new Vector3(0.0555f,0.0555f,0.05398f);
					tutorialGraphic.transform.localPosition = new Vector3(0.0f,0.1187f,-.1060f);
				}
				// This last AR step hides the skip button, since skipActive false leads to the
				// PopClose branch below.
				skipActive = false;
				
				break;
			default:
				// States without a case open no bubble.
				popOpen = false;
				break;
		}
		
		if(glowActive == true)
		{
			// The glow starts at its smallest size; Update then pulses it.
			glow.transform.localScale = new Vector3(minGlowSize,minGlowSize,minGlowSize);
		}

		if(skipButton != null)
		{
			if (skipActive)
			{
				// In HomeMenu the fixed scale 0.00354 becomes the pop target. The position is
				// chosen from skipButtonInCenter, and the button's current scale is then restored
				// so that the pop below can animate from it.
				if(Application.loadedLevelName == "HomeMenu")
				{
					Vector3 tempScale = skipButton.transform.localScale;
					skipButton.transform.localScale = new Vector3(0.00354f, 0.00354f, 0.00354f);
					endScale = skipButton.transform.localScale;
					if(skipButtonInCenter)
					{
						skipButton.transform.localPosition = new Vector3(0f, -0.07f, 0.4f);
					} else {
						skipButton.transform.localPosition = skipButtonHomePosition;
					}
					skipButton.transform.localScale = tempScale;
				} else if(Application.loadedLevelName == "ARScene")
				{

					// In ARScene the button is placed at a fixed spot and projected to the
					// dpi-based left margin, as in SetupSkipbutton, and the world x of that point
					// is then negated.
					Vector3 tempScale = skipButton.transform.localScale;
					
					endScale = new Vector3(0.01376333f,0.01376333f,0.01376333f);
				
					skipButton.transform.localScale = endScale;
				
					skipButton.transform.localPosition = new Vector3(0.2628638f,0.559578200f,-.1069651f);
				
					Vector3 buttonPos = Camera.main.WorldToScreenPoint(skipButton.transform.position);
					Vector3 toPos = Camera.main.ScreenToWorldPoint(new Vector3(TempVariables.dpi*0.1f, buttonPos.y, buttonPos.z));
				
					toPos += new Vector3((skipButton.transform.lossyScale.x*10)/2,0,0);
				
					skipButton.transform.position = new Vector3(-toPos.x,toPos.y,toPos.z);
				
					skipButton.transform.localScale = tempScale;
				
				}
				
				skipButton.collider.enabled = true;
				// The pop runs only when the scale differs from its target, so a button already at
				// full size is not re-animated on each step.
				if(skipButton.transform.localScale != endScale)
				{
					UsefulFunctions.PopOpen(skipButton, endScale,1.1f, 0.32f*1f, 0);
				}
			} else {
				skipButton.collider.enabled = false;
				UsefulFunctions.PopClose(skipButton);
			}
		}
		
		// The bubble pops open to targetScale, and tweenTime holds state polling until the pop has
		// finished; the sound plays only when targetScale is non-zero.
		if(popOpen)
		{
			UsefulFunctions.SetNewTexture(tutorialGraphic, tex1);
			
			timeToSwitchImage = maxTimeToSwitchImage;
			
			toggleImage = false;
			tutorialGraphic.SetActive(true);
			
			tweenTime = UsefulFunctions.PopOpen(tutorialGraphic, targetScale, 1.1f, 0.32f*1f, 0);
			if(targetScale.magnitude > 0) {
				SoundManager.Instance.PlaySound("popup");
			}
		}
	}

	void SetTutorialFrame(string frameName, Vector3 framePosition, Vector3 endingScale)
	{
		// Only records the texture, position and scale; the pop that uses them happens at the end
		// of ChangeState.
		tex1 = "_Project/Textures/gui/Tutorial/NewTutorial/" + frameName;
			
		tutorialGraphic.transform.localPosition = framePosition;
		targetScale = endingScale;
	}
	
	/// <summary>
	/// Called each frame by Update for hand steps, and does nothing until the fade-in tween has
	/// finished. For a drag, frame 2 shows HandDrag_02 and frame 3 starts a 0.35 s slide. Frames 4
	/// to 6 show HandDrag_03 to 05 for 0.07, 0.275 and 0.14 s, frames 7 and 8 pass on the next two
	/// calls, and frame 9 restarts the drag. handAlphaTween must already be set by SummonHand.
	/// </summary>
	public void ManageHand(bool fastRepeat)
	{
		if(handAlphaTween.isComplete)
		{
			handWaitTime -= Time.deltaTime;
			handResetTime += Time.deltaTime;
			
			// Drags repeat only through SummonHand at frame 9; handResetTime is not used for them.
			if(slidingHand)
			{
				if(handWaitTime <= 0)
				{
					handFrame ++;
					if(handFrame == 1 || handFrame == 2)
					{
						handWaitTime = handFrameTime;
						UsefulFunctions.SetNewTexture(hand, "_Project/Textures/gui/Tutorial/NewTutorial/HandDrag_0" + handFrame);
					} else if(handFrame == 3) 
					{
						handWaitTime = 0.05f;
						handPosTween = HOTween.To(hand.transform,0.35f,new TweenParms().Prop("localPosition", new Vector3(-0.0113f,handEndpos.y,handEndpos.z)) );
					}
					else if(handFrame == 4) 
					{
						handWaitTime = handFrameTime;
						UsefulFunctions.SetNewTexture(hand, "_Project/Textures/gui/Tutorial/NewTutorial/HandDrag_03");
					}
					else if(handFrame == 5) 
					{
						handWaitTime = 0.275f;
						UsefulFunctions.SetNewTexture(hand, "_Project/Textures/gui/Tutorial/NewTutorial/HandDrag_04");
					}
					else if(handFrame == 6) 
					{
						handWaitTime = 0.14f;
						UsefulFunctions.SetNewTexture(hand, "_Project/Textures/gui/Tutorial/NewTutorial/HandDrag_05");
					} else if(handFrame == 9)
					{
						SummonHand(handStartPos, handEndpos, handRotation, true);
					}
				}
			} else {
				// The tap cycle shows Hand_02 to Hand_04 for 0.07 s each. Frame 5 wraps to Hand_01
				// and waits 1.5 s, or 0.014 s when fastRepeat is set.
				if(handWaitTime <= 0)
				{
					handFrame ++;
					if (handFrame == 5)
					{
						handFrame = 1;
						
						if(fastRepeat)
						{
							handWaitTime = 0.014f;
						} else {
							handWaitTime = 1.5f;
						}
					} else {
						handWaitTime = 0.07f;
					}
					UsefulFunctions.SetNewTexture(hand, "_Project/Textures/gui/Tutorial/NewTutorial/Hand_0" + handFrame);
				}
				
				// After 4 s of looping, the hand fades in again from its start position.
				if(handResetTime > handMaxResetTime)
				{
					SummonHand(handStartPos, handEndpos, handRotation, false);
				}
			}
		
		}
	}

	/// <summary>
	/// Restarts the hand prompt. It resets its timers and frame, chooses the texture and scale for
	/// a drag or a tap, and makes the hand fully clear at startPos with the given rotation. It then
	/// kills old tweens and fades the hand in over 0.35 s while easing it to endPos. Because
	/// ManageHand waits for the fade and handWaitTime is 0.35, the first frame change comes about
	/// 0.7 s after the call.
	/// </summary>
	public void SummonHand(Vector3 startPos, Vector3 endPos, Vector3 rotation, bool sliding)
	{
		handResetTime = 0;
		handWaitTime = 0.35f;
		handFrame = 1;
		
		slidingHand = sliding;
		
		if(sliding)
		{
			UsefulFunctions.SetNewTexture(hand, "_Project/Textures/gui/Tutorial/NewTutorial/HandDrag_01");
			hand.transform.localScale = new Vector3(0.00626f, 0.00626f, 0.00626f);
		} else {
			UsefulFunctions.SetNewTexture(hand, "_Project/Textures/gui/Tutorial/NewTutorial/Hand_01");
			hand.transform.localScale = new Vector3(0.005f,0.005f,0.005f);
		}
		// The hand starts clear, so the alpha tween below fades it in from nothing.
		hand.renderer.material.color = Color.clear;
		
		hand.transform.localPosition = startPos;
		hand.transform.localEulerAngles = rotation;

		handStartPos = startPos;
		handEndpos = endPos;
		handRotation = rotation;
		
		// Earlier tweens are killed so that they cannot keep moving or fading the hand against the
		// new ones.
		if(handPosTween != null)
		{
			handPosTween.Kill();
		}
		if(handAlphaTween != null)
		{
			handAlphaTween.Kill();
		}
		
		if(hand != null)
		{
			handPosTween = HOTween.To(hand.transform,0.35f,new TweenParms().Prop("localPosition", endPos).Ease (EaseType.EaseInQuad) );
			handAlphaTween = HOTween.To(hand.renderer.material,0.35f,new TweenParms().Prop("color", Color.white) );
		}
	}
	
	public void RemoveHand()
	{
		// Retracts the hand over 0.15 s, sliding it back to the stored start position while fading
		// it to clear.
		if(handPosTween != null)
		{
			handPosTween.Kill();
		}
		if(handAlphaTween != null)
		{
			handAlphaTween.Kill();
		}
		
		if(hand != null)
		{
			handPosTween = HOTween.To(hand.transform,0.15f,new TweenParms().Prop("localPosition", handStartPos) );
			handAlphaTween = HOTween.To(hand.renderer.material,0.15f,new TweenParms().Prop("color", Color.clear) );
		}
	}
	
	public bool IsReadyForNextStep()
	{
		// True once the current pop tween's duration has elapsed.
		if(tweenTime <= 0)
		{
			return true;
		}
		
		return false;
		
	}
	
	
	
}

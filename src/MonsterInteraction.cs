/*
 * Turns touches on the monster's body into reactions: taps on arms, back and feet play animations,
 * sounds and particles, while fast drags produce slaps, a leg sweep or a tickle laugh. Update runs
 * each frame. It sends the monster to sleep after 30 idle seconds in the Home room, and in the
 * HOME or AR state it reads the touched collider name from TouchManager and branches on it. Most
 * reactions add to adInteractCount, which opens an internal ad at 30 in the HomeMenu scene.
 * CheckIfInterupted turns reactions repeated during a running animation into MadStart.
 * ManageWalkAway runs a countdown that touches reset and that, on expiry, may start a walk-out or
 * idle animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterInteraction : MonoBehaviour
{
	/// <summary>
	/// Length in seconds of the walk-away countdown; Start and ResetWalkAwayTimer both restore
	/// walkAwayTimer to this value.
	/// </summary>
	private const float maxWalkAwayTimer = 20f;

	// Monster colliders
	private string touchedObject = string.Empty;
	/// <summary>
	/// World hit point of the latest touch, used as the spawn position for tap particles.
	/// </summary>
	private Vector3 touchedHitPoint = Vector3.zero;

	/// <summary>
	/// SetYield overwrites this from PlayerPrefs, falling back to 1 when the key is absent.
	/// </summary>
	private int coinYieldFactor = 1;

	// Singleton
	public static MonsterInteraction inst;

	/// <summary>
	/// Reaction counter; once it reaches 30, Update opens the internal ad (HomeMenu scene, no
	/// tutorial) and sets it back to zero.
	/// </summary>
	private int adInteractCount;
	/// <summary>
	/// Reactions requested while an animation was already running; CheckIfInterupted raises
	/// MadStart past four, and Update clears it when interuptedTime runs out.
	/// </summary>
	private int interuptedCount;
	/// <summary>
	/// Smoothed drag speed: each frame averages the old value with the new touch distance. Starting
	/// from 0, a steady distance of 30 gives 15, 22.5, 26.25, so the first frame passes the
	/// threshold of 10 only when the distance exceeds 20.
	/// </summary>
	private float velocity = 0;
	private float idleTime;
	/// <summary>
	/// Time spent rubbing the back fast; reaching 0.5 seconds starts giggling.
	/// </summary>
	private float startGiggleTimer = 0;
	/// <summary>
	/// Grace period refilled to 0.2 seconds by every fast back rub; giggling stops once it drains.
	/// </summary>
	private float loseGiggleTimer = 0;
	/// <summary>
	/// Set to 0.5 seconds by each counted interrupt, so only pokes less than half a second apart
	/// keep building interuptedCount.
	/// </summary>
	private float interuptedTime = 0;
	/// <summary>
	/// hitLeft and hitRight record which feet a fast drag crossed; both set at once triggers Sweep.
	/// </summary>
	private bool hitLeft = false;
	private bool hitRight = false;
	private bool giggling = false;
	/// <summary>
	/// Side on which a fast body drag started: left below 40% of the screen width, right above 60%;
	/// the middle band sets neither.
	/// </summary>
	private bool swipeLeft = false;
	private bool swipeRight = false;
	private bool hitBody = false;
	private bool toWalkOff = false;

	// Walk off timer
	private float walkAwayTimer = 10f;

	// Try Feeding Popup
	[SerializeField] private GameObject tryFeedingPopup;
	private bool tryFeedingOpen;
	private float tryFeedingAnimTime;

	private void Awake()
	{
		// Singleton reference; the most recent Awake wins if several instances exist.
		inst = this;
	}

	// Use this for initialization
	private void Start()
	{
		this.walkAwayTimer = maxWalkAwayTimer;
	}

	// Update is called once per frame
	private void Update()
	{
		// Idle time only accumulates in the Home room with no touch, no tutorial and no popup;
		// any of those resets it to zero.
		if(TopMenu.inst != null && TopMenu.inst.GetRoom() == Room.Home && !TouchManager.Inst.isTouching() && !TempVariables.tutorialActive && TempVariables.Instance.currentState != CurrentState.POPUP)
			this.idleTime += Time.deltaTime;
		else
			this.idleTime = 0f;

		// Sleep needs 30 seconds of idle time plus an Idle animation, no talking and no mouth-flap
		// sound still playing.
		if(this.idleTime >= 30f && MonsterAnimator.Instance.currentAnim == "Idle" && !TempVariables.Instance.isTalking && SoundManager.Instance.mouthFlapSound == string.Empty)
			Sleeping.inst.FallAsleep();

		if(TempVariables.Instance.currentState == CurrentState.HOME || TempVariables.Instance.currentState == CurrentState.AR)
		{
			#region Touch interaction

			// The interrupt window only decays outside the tutorial, so during the tutorial
			// interuptedCount keeps growing across calls.
			if(this.interuptedTime > 0f && !TempVariables.tutorialActive)
			{
				this.interuptedTime -= Time.deltaTime;
				if(this.interuptedTime <= 0f)
					this.interuptedCount = 0;
			}

			// Touch input is ignored while the angry start or loading animation plays.
			if(MonsterAnimator.Instance.currentAnim != "MadStart" && MonsterAnimator.Instance.currentAnim != "Loading")
			{
				bool interact = false;
				Camera cam = null;

				// So you can't interact while feeding texts are showing.
				if(HomeGUI.Instance != null)
				{
					// The raycast camera depends on the scene: the main camera in the home GUI,
					// the AR scene camera while AR is interacting; otherwise nothing is handled.
					if(HomeGUI.Instance.currentMode == Mode.HOME)
					{
						interact = true;
						cam = Camera.main;
					}
				}
				else
				{
					if(TempVariables.Instance.currentState == CurrentState.AR && ARGUI.Instance.interacting)
					{
						interact = true;
						cam = ARGUI.Instance.SceneCamera;
					}
				}

				if(interact)
				{
					if(TouchManager.Inst.isTouching())
					{
						// Recorded every frame the finger is down, so a tap resolves against the
						// collider under the finger on its last touching frame.
						touchedObject = TouchManager.Inst.getObjectTouched(cam);
						touchedHitPoint = TouchManager.Inst.touchedHitInfo.point;
					}

					// Tap interaction

					if(!TouchManager.Inst.isTouching() && TouchManager.Inst.isTouched() && (TempVariables.Instance.currentState == CurrentState.AR  || TouchManager.Inst.qualifyAsTap))
					{
						// Taps resolve on the release frame, when TouchManager reports not
						// touching but touched; in AR any release counts, elsewhere it must also
						// qualify as a tap.
						switch(touchedObject)
						{
							case "_L_Elbow":
							case "_L_wrist":
							case "_L_fingers_01":
								ResetWalkAwayTimer();
								// During the tap demo and solicit tutorial steps, every tapped
								// part plays GeneralPush, passing true as the second argument.
								if(TempVariables.tutorialActive && (TutorialManager.inst.currentState == TutorialState.DEMO_TAP_MONSTER || TutorialManager.inst.currentState == TutorialState.DEMO_SOLICIT))
								{
									if(!CheckIfInterupted())
									{
										MonsterAnimator.Instance.PlayAnim("GeneralPush",true);
									}
								}
								else
								{
									if(MonsterAnimator.Instance.currentAnim == "LeftArm")
									{
										MonsterAnimator.Instance.anim.Stop(MonsterAnimator.Instance.currentAnim);
									}
									if(!CheckIfInterupted())
									{
										MonsterAnimator.Instance.PlayAnim("LeftArm");
									}
								}
								// Random.Range with ints excludes the upper bound, so this picks
								// Pop1, Pop2 or Pop3.
								SoundManager.Instance.PlaySound("Pop" + UnityEngine.Random.Range(1,4));
								ParticleManager.Inst.CreateInteractParticle(touchedHitPoint,ParticleManager.Inst.InteractPoof);
								adInteractCount++;
								break;
							case "_R_Elbow":
							case "_R_wrist":
							case "_R_fingers_01":
								ResetWalkAwayTimer();
								if(TempVariables.tutorialActive && (TutorialManager.inst.currentState == TutorialState.DEMO_TAP_MONSTER || TutorialManager.inst.currentState == TutorialState.DEMO_SOLICIT))
								{
									if(!CheckIfInterupted())
									{
										MonsterAnimator.Instance.PlayAnim("GeneralPush",true);
									}
								}
								else if(UnityEngine.Random.Range(0,2)== 0)
								{
									// Outside the tutorial, a right-arm tap picks Wave or RightArm
									// with equal odds from Range(0,2).
									if(MonsterAnimator.Instance.currentAnim == "Wave")
									{
										MonsterAnimator.Instance.anim.Stop(MonsterAnimator.Instance.currentAnim);
									}
									if(!CheckIfInterupted())
									{
										MonsterAnimator.Instance.PlayAnim("Wave");
									}
								}
								else
								{
									if(MonsterAnimator.Instance.currentAnim == "RightArm")
									{
										MonsterAnimator.Instance.anim.Stop(MonsterAnimator.Instance.currentAnim);
									}
									if(!CheckIfInterupted())
									{
										MonsterAnimator.Instance.PlayAnim("RightArm");
									}
								}
								SoundManager.Instance.PlaySound("Pop" + UnityEngine.Random.Range(1,4));
								ParticleManager.Inst.CreateInteractParticle(touchedHitPoint,ParticleManager.Inst.InteractPoof);
								adInteractCount++;
								break;
							case "_Back2_JNT":
							case "_Back3_JNT":
								ResetWalkAwayTimer();
								if(TempVariables.tutorialActive && (TutorialManager.inst.currentState == TutorialState.DEMO_TAP_MONSTER || TutorialManager.inst.currentState == TutorialState.DEMO_SOLICIT))
								{
									// In the tutorial, back taps play a sound but spawn no
									// particle and do not count toward the ad.
									SoundManager.Instance.PlaySound("Pop" + UnityEngine.Random.Range(1,4));
									if(!CheckIfInterupted())
									{
										MonsterAnimator.Instance.PlayAnim("GeneralPush",true);
									}
								}
								else if(MonsterAnimator.Instance.currentAnim != "Laugh")
								{
									// Back taps are ignored while Laugh plays, so a tap does not
									// cut off tickling.
									if(MonsterAnimator.Instance.currentAnim == "GeneralPush")
									{
										MonsterAnimator.Instance.anim.Stop(MonsterAnimator.Instance.currentAnim);
									}

									if(!CheckIfInterupted())
									{
										// PlayPersonalAnim2 reports false when it plays nothing,
										// and GeneralPush is used instead.
										if(!MonsterAnimator.Instance.PlayPersonalAnim2())
											MonsterAnimator.Instance.PlayAnim("GeneralPush");
									}
									SoundManager.Instance.PlaySound("Pop" + UnityEngine.Random.Range(1,4));
									ParticleManager.Inst.CreateInteractParticle(touchedHitPoint,ParticleManager.Inst.InteractPoof);
									adInteractCount++;
								}
								break;
							case "_L_Foot_JNT":
							case "_R_Foot_JNT":
								ResetWalkAwayTimer();
								if(TempVariables.tutorialActive && (TutorialManager.inst.currentState == TutorialState.DEMO_TAP_MONSTER || TutorialManager.inst.currentState == TutorialState.DEMO_SOLICIT))
								{
									SoundManager.Instance.PlaySound("Pop" + UnityEngine.Random.Range(1,4));
									if(!CheckIfInterupted())
									{
										MonsterAnimator.Instance.PlayAnim("GeneralPush",true);
									}
								}
								else
								{
									var randomAnims = new List<string>() { "Spongebob", "RunningMan" , "RussianDanceFull" };
									int animIndex = 0;
									// Re-rolls until the chosen dance differs from the current
									// animation, so a foot tap never restarts the dance already
									// playing.
									do
										animIndex = UnityEngine.Random.Range(0,3);
									while(randomAnims[animIndex] == MonsterAnimator.Instance.currentAnim);

									if(!CheckIfInterupted())
									{
										MonsterAnimator.Instance.PlayAnim(randomAnims[animIndex]);
									}
									SoundManager.Instance.PlaySound("Pop" + UnityEngine.Random.Range(1,4));
									ParticleManager.Inst.CreateInteractParticle(touchedHitPoint,ParticleManager.Inst.InteractPoof);
								}
								adInteractCount++;
								break;
						}
						// Cleared so a later release with no fresh touch cannot replay this
						// reaction.
						touchedObject = string.Empty;
					}
					else
					{
						// Swipe and Drag interaction
						if (TouchManager.Inst.isTouching() && TouchManager.Inst.isTouched())
						{
							touchedObject = TouchManager.Inst.getObjectTouched(cam);

							// Distance between the two positions TouchManager holds for the first
							// touch, fed into the smoothed velocity.
							float touchDistance = Vector3.Distance(TouchManager.Inst.touchPos[0], TouchManager.Inst.touchedPos[0]);
							velocity = (velocity + Mathf.Abs(touchDistance))/2;

							if(velocity <= 10)
							{
								swipeLeft = false;
								swipeRight = false;
								hitBody = false;
							}
							else
							{
								// Do the monster reaction here.
								if (touchedObject == "_Back2_JNT" || touchedObject == "_Back3_JNT")
								{
									ResetWalkAwayTimer();
									hitBody = true;
								}

								// The starting side is latched once per swipe and held until a
								// slap fires or speed drops to 10 or below.
								if(!swipeLeft && !swipeRight)
								{
									if(TouchManager.Inst.touchPos[0].x < 0.4f * Screen.width)
									{
										swipeLeft = true;
									}
									else if(TouchManager.Inst.touchPos[0].x > 0.6f * Screen.width)
									{
										swipeRight = true;
									}
								}

								// A slap needs a fast drag that started on the right, crossed the
								// back, and then reached the left 40% of the screen; SlapRight
								// below mirrors this.
								if(swipeRight == true && hitBody == true)
								{
									if(TouchManager.Inst.touchPos[0].x < 0.4f * Screen.width)
									{
										// Do interaction here
										if(!CheckIfInterupted())
										{
											MonsterAnimator.Instance.PlayAnim("SlapLeft");
										}
										startGiggleTimer = 0f;
										swipeLeft = false;
										swipeRight = false;
										hitBody = false;

										// In the HomeMenu scene the particle goes to a fixed point
										// whose x sign matches the slap side; elsewhere it goes to
										// the back joint.
										Vector3 backJointPos = Application.loadedLevelName == "HomeMenu"
											? new Vector3(0.03003151f, 0.1166055f, 0.0006586481f)
											: MonsterObject.Instance.joints.back2JNT.joint.transform.position;
										ParticleManager.Inst.CreateInteractParticle(backJointPos, ParticleManager.Inst.RandomBam);
										adInteractCount++;
									}
								}
								else if(swipeLeft == true && hitBody == true)
								{
									if(TouchManager.Inst.touchPos[0].x > 0.6f * Screen.width)
									{
										// Do interaction here
										if(!CheckIfInterupted())
										{
											MonsterAnimator.Instance.PlayAnim("SlapRight");
										}
										startGiggleTimer = 0f;
										swipeLeft = false;
										swipeRight = false;
										hitBody = false;

										Vector3 backJointPos = Application.loadedLevelName == "HomeMenu"
											? new Vector3(-0.03003151f, 0.1166055f, 0.0006586481f)
											: MonsterObject.Instance.joints.back2JNT.joint.transform.position;
										ParticleManager.Inst.CreateInteractParticle(backJointPos, ParticleManager.Inst.RandomBam);
										adInteractCount++;
									}
								}
							}

							// Sweep fires when one fast drag crosses both feet while Sweep is not
							// already playing; a slow frame clears both flags.
							if(MonsterAnimator.Instance.currentAnim != "Sweep")
							{
								if(velocity <= 10)
								{
									hitRight = false;
									hitLeft = false;
								}
								else
								{
									// Do the monster reaction here.
									if (touchedObject == "_L_Foot_JNT")
									{
										ResetWalkAwayTimer();
										hitLeft = true;
									}
									if (touchedObject == "_R_Foot_JNT")
									{
										ResetWalkAwayTimer();
										hitRight = true;
									}
								}
								if(hitRight == true && hitLeft == true)
								{
									if(!CheckIfInterupted())
									{
										MonsterAnimator.Instance.PlayAnim("Sweep");
										// The Oops achievement unlocks only when Sweep actually
										// starts.
										Achievements.UnlockAchievement(AchievementList.Oops);
									}
									startGiggleTimer = 0f;
									ParticleManager.Inst.CreateInteractParticle(MonsterObject.Instance.monsterAll.transform.position, ParticleManager.Inst.InteractSwoosh);
									adInteractCount++;
								}
							}

							if(MonsterAnimator.Instance.currentAnim != "SlapRight" && MonsterAnimator.Instance.currentAnim != "SlapLeft")
							{
								if (touchedObject == "_Back2_JNT" || touchedObject == "_Back3_JNT")
								{
									ResetWalkAwayTimer();

									// Each fast frame on the back refills the grace period; the
									// giggle timer counts up only until giggling begins.
									if(velocity > 10f)
									{
										loseGiggleTimer = 0.2f;
										if(!giggling)
										{
											startGiggleTimer += Time.deltaTime;
											if(startGiggleTimer >= 0.5f)
												giggling = true;

											// Clearing the foot flags stops a back rub from
											// completing a sweep.
											hitRight = false;
											hitLeft = false;
										}
									}
								}
							}
						}
						else
						{
							// Lifting the finger ends the drag: speed, foot flags and giggling all
							// reset.
							velocity = 0;
							hitRight = false;
							hitLeft = false;
							giggling = false;
						}

						if(giggling)
						{
							if(MonsterAnimator.Instance.currentAnim != "Laugh" && !CheckIfInterupted())
							{
								MonsterAnimator.Instance.PlayAnim("Laugh");
								Achievements.UnlockAchievement(AchievementList.Tickler);
							}

							// While giggling, this timer wraps every 0.5 seconds, and the 0.2
							// second grace period ends the giggle about 0.2 seconds after the last
							// fast rub.
							startGiggleTimer += Time.deltaTime;
							if(startGiggleTimer > 0.5f)
							{
								startGiggleTimer = 0;
							}

							loseGiggleTimer -= Time.deltaTime;
							if(loseGiggleTimer <= 0f)
							{
								giggling = false;
								startGiggleTimer = 0;
							}
						}
						else if(MonsterAnimator.Instance.currentAnim == "Laugh")
						{
							// Once giggling ends, a Laugh still running returns to Idle and counts
							// as one interaction.
							MonsterAnimator.Instance.PlayAnim("Idle");
							adInteractCount++;
						}
					}
				}
			}
			#endregion
			
			if(adInteractCount >= 30 )
			{
				if (Application.loadedLevelName == "HomeMenu" && !TempVariables.tutorialActive)
				{
						InternalAd.inst.Open();
				}
				adInteractCount = 0;
			}

			// Walk-away runs only outside the tutorial and outside the AR, SHARING and SLEEPING
			// states.
			if(!TempVariables.tutorialActive && TempVariables.Instance.currentState != CurrentState.AR && TempVariables.Instance.currentState != CurrentState.SHARING && TempVariables.Instance.currentState != CurrentState.SLEEPING)
				ManageWalkAway();
		}
	}

	public void SetYield ()
	{
		this.coinYieldFactor = PlayerPrefs.GetInt("monsterInteractionRewardCoins", 1);
	}


	public void ResetWalkAwayTimer()
	{
		this.walkAwayTimer = maxWalkAwayTimer;
	}

	/// <summary>
	/// Each untouched frame takes the frame time off the timer unless one of the listed animations
	/// runs. On expiry it resets to 20 seconds and a coin flip picks one of three actions; with
	/// isChristmas set, the fly-swatting choice plays nothing.
	/// </summary>
	private void ManageWalkAway()
	{
		string currentAnim = MonsterAnimator.Instance.currentAnim;

		// Touching resets the timer every frame, so the countdown only runs while the screen is
		// untouched.
		if (TouchManager.Inst.isTouching())
		{
			ResetWalkAwayTimer();
		}

		if (this.walkAwayTimer > 0f && currentAnim != "WalkOut" && currentAnim != "WalkInBounce" && currentAnim != "WalkInSad" &&
			currentAnim != "WalkOutWait" && currentAnim != "MadStart" && currentAnim != "MadWait" && currentAnim != "LookAround" && currentAnim != "ShakeLegs" && currentAnim != "ScratchBelly" && currentAnim != "FlySwatting")
		{
			this.walkAwayTimer -= Time.deltaTime;
			if (this.walkAwayTimer <= 0f)
			{
				this.walkAwayTimer = maxWalkAwayTimer;
				if(UnityEngine.Random.Range(0, 2) == 0)
				{
					int animNum = UnityEngine.Random.Range(0, 3);
					switch(animNum)
					{
						case 0:
							MonsterAnimator.Instance.PlayAnim("WalkOut");
							break;
						case 1:
							if(!HomeGUI.Instance.isChristmas)
							{
								MonsterAnimator.Instance.PlayAnim("FlySwatting");
							}
							break;
						case 2:
							MonsterAnimator.Instance.PlayPersonalAnim2();
							break;
						default:
							break;
					}

					toWalkOff = !toWalkOff;
				}
			}
		}
	}

	/// <summary>
	/// Returns true only when it has just started MadStart, and callers then skip their own
	/// animation. Outside DEMO_SOLICIT, calls made while Idle plays count nothing; five counted
	/// calls in a row, each within 0.5 seconds of the last, reach 5 &gt; 4 and trigger anger. In
	/// DEMO_SOLICIT every call counts and the third triggers it.
	/// </summary>
	private bool CheckIfInterupted()
	{
		if(MonsterAnimator.Instance.currentAnim != "Idle" || (TempVariables.tutorialActive && TutorialManager.inst.currentState == TutorialState.DEMO_SOLICIT))
		{
			interuptedCount++;
			this.interuptedTime = 0.5f;
			if(this.interuptedCount > 4 || (TempVariables.tutorialActive && TutorialManager.inst.currentState == TutorialState.DEMO_SOLICIT && this.interuptedCount >= 3))
			{
				MonsterAnimator.Instance.PlayAnim("MadStart");

				if(!TempVariables.tutorialActive)
					Achievements.UnlockAchievement(AchievementList.Upset); //Upset!

				this.interuptedCount = 0;
				return true;
			}
		}
		return false;
	}
}

/*
 * Drives the character's legacy Unity Animation component as a state machine keyed by clip name.
 * PlayAnim switches clips, picks and plays a matching sound, and clears away props and particle
 * effects left from the previous clip. Each frame, Update ticks cooldowns and lets
 * ManageAnimEffects fire timed effects at normalized-time thresholds of the current clip. It then
 * fades the screen overlay and puke decal and picks the next clip from
 * TempVariables.Instance.currentState. The shared state is currentAnim plus animStep: PlayAnim
 * resets animStep to 0 whenever it switches clips, and the effect sequences advance it. Awake must
 * run before anything touches anim, and InitPersonalAnims must run before either PlayPersonalAnim
 * method, because both iterate personalAnims.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;


public class MonsterAnimator : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently awoken instance is the one other components reach through
	/// this field.
	/// </summary>
	public static MonsterAnimator Instance;
	public Animation anim;
	public float count;
	public int touchCount;
	public float timerToJump;
	public float animSpeed;
	public List<AnimClipInfo> clipInfo;

	/// <summary>
	/// Set by SetNewState and cleared at the end of every Update, so the MOUTH state sees it on
	/// exactly one frame and starts TeethTrans once per state change.
	/// </summary>
	private bool isNewState;
	/// <summary>
	/// Seconds spent in Idle while in the starter menu or gallery. Once it passes 1, Update tries a
	/// personal clip. PlayAnim zeroes it for any clip other than Idle, so a successful attempt
	/// restarts the count.
	/// </summary>
	private float idleTime;
	/// <summary>
	/// Countdown used in the ARMS and LEGS states. PlayAddOnAnim plays a check clip only when it is
	/// at or below 0 and then sets it to 6. SetNewState zeroes it, so the first request in a new
	/// state plays at once.
	/// </summary>
	private float timeTillRepeatAnim;
	/// <summary>
	/// Clip name used as the key into anim on almost every frame, so it must name an existing clip.
	/// Update sets it to an empty string only for the moment before it calls PlayAnim("Idle").
	/// </summary>
	public string currentAnim = "Idle";
	/// <summary>
	/// Sound chosen by the last PlayAnim call. The next clip switch stops it, and so does Pause.
	/// </summary>
	private string currentAnimSound = string.Empty;
	/// <summary>
	/// Counts ForcePersonalAnimation calls. On the third call the monster switches to MadIdle and
	/// the count resets. In HOME/AR it also resets when Loading or any non-looping clip ends and
	/// returns to Idle.
	/// </summary>
	private int consecutiveInteruptions;
	/// <summary>
	/// Stage index for ManageAnimEffects. Each stage fires once when the clip passes its
	/// normalizedTime threshold, then moves the index on. The IceCream hearts also use it as a
	/// running counter.
	/// </summary>
	private int animStep;
	/// <summary>
	/// Countdown shared by the Scifi boot-flame flicker and the IceCream heart bursts.
	/// </summary>
	private float particleTimer;
	/// <summary>
	/// Seconds left in MadWait or WalkOutWait, which Update sets to 4 when those clips begin.
	/// </summary>
	private float waitToComeBack;
	/// <summary>
	/// Seconds the two dance clips keep looping before Update returns to Idle. PlayAnim sets it to
	/// 3.5.
	/// </summary>
	private float danceLoopTime;
	/// <summary>
	/// One cooldown per MonsterSet, indexed by the enum's int value. Awake fills 14 zeros, so every
	/// MonsterSet cast to int must be below 14. Update counts each slot down, and PlayPersonalAnim
	/// sets a slot to 30 when a locked set's clip becomes a candidate.
	/// </summary>
	private List<float> galleryAnimWaitTime = new List<float>();
	private List<PersonalAnim> personalAnims;
	/// <summary>
	/// Seconds of unbroken Idle. After more than 5 seconds, Update rolls a random idle action and
	/// restarts the count.
	/// </summary>
	private float idleActionTimer;
	/// <summary>
	/// Which of the two burp textures shows next. The Fart2 flipbook swaps it every burpFlipTime
	/// seconds.
	/// </summary>
	private bool burpFrame1;
	private float burpFlipTime = 0.1f;

	[SerializeField]
	private GameObject paintball;
	/// <summary>
	/// The tween moving the single paintball object. Each new throw kills it first, so two tweens
	/// never drive the ball at once.
	/// </summary>
	private Tweener paintballTween;
	/// <summary>
	/// Overlay alpha. While screenSplatWait is above 0 the overlay stays at this alpha. After that,
	/// Update lowers it by Time.deltaTime each frame, so a full fade from 1 takes one second.
	/// </summary>
	private float screenSplatAlpha;
	/// <summary>
	/// Hold time in seconds before the overlay starts fading. Effects that reset it to 1 during a
	/// sequence keep the overlay fully visible between hits.
	/// </summary>
	private float screenSplatWait;
	[SerializeField]
	private GameObject screenCover;
	/// <summary>
	/// True from the first RockThrow stage until the extra rocks are removed. PlayAnim uses it to
	/// clean up rocks when RockThrow is interrupted.
	/// </summary>
	private bool rocksActive;
	private List<GameObject> extraRocks = new List<GameObject>();

	/// <summary>
	/// Flame particles on the left and right boots. They are created lazily by the Scifi sequence
	/// and reused across runs. PlayAnim stops them when any other clip plays.
	/// </summary>
	private ParticleSystem bootFlame1;
	private ParticleSystem bootFlame2;
	private ParticleSystem skyLight;
	/// <summary>
	/// Speed-line particles for the Scifi flight. The sequence creates them at two stages, and
	/// PlayAnim stops them when leaving Scifi.
	/// </summary>
	private ParticleSystem flyingSpeed;
	public ParticleSystem pukeFountain;
	public GameObject burp;
	[SerializeField]
	private GameObject pukeGroundPlane;
	/// <summary>
	/// Angle offset for PukePiece3 during the last Puke stages. The x angle set there is 60 plus
	/// this value.
	/// </summary>
	private float pukePiece3Rotation = 30f;

	/// <summary>
	/// The twelve clips counted by CheckForAllOfThemAchievement. Each one has its own "Played" key
	/// in PlayerPrefs.
	/// </summary>
	private List<string> allPremadeAnimations = new List<string>
	{
		"RockThrow",
		"Rockstar",
		"Scifi",
		"Werewolf",
		"Paintball",
		"Walk_Scary",
		"SnowballThrow",
		"IceCream",
		"Beast",
		"WalkOutBounceIn",
		"Laugh",
		"RussianDanceFull"
	};

	/// <summary>
	/// Records animName as played if it is one of the listed clips, then unlocks the achievement
	/// when every other listed clip is already recorded. A clip that is not listed still runs the
	/// check, so once all twelve are stored, any later clip switch repeats the unlock call.
	/// Example: with eleven stored and "Laugh" still missing, playing Laugh stores it and, finding
	/// no other unplayed entries, unlocks.
	/// </summary>
	private void CheckForAllOfThemAchievement(string animName)
	{
		bool allOthersPlayed = true;
		foreach (string text in this.allPremadeAnimations)
		{
			if (text == animName)
			{
				// Stored as the string "True" under "Played" plus the clip name. The check below
				// treats a missing key as "False".
				PlayerPrefs.SetString("Played" + text, "True");
			}
			else if (PlayerPrefs.GetString("Played" + text, "False") == "False")
			{
				allOthersPlayed = false;
			}
		}
		if (allOthersPlayed)
		{
			Achievements.UnlockAchievement(AchievementList.AllOfThem);
		}
	}

	/// <summary>
	/// Requires MonsterObject.Instance and its monsterAll Animation to exist already, since the
	/// anim reference and Walk_Normal's speed come from them.
	/// </summary>
	private void Awake()
	{
		MonsterAnimator.Instance = this;
		this.count = 0f;
		this.animSpeed = 1f;
		this.idleTime = 0f;
		this.anim = MonsterObject.Instance.monsterAll.animation;
		// Walk_Normal plays at triple speed. PlayAnim reapplies this because Pause and Resume
		// overwrite every state's speed.
		this.anim["Walk_Normal"].speed = 3f;
		for (int i = 0; i < 14; i++)
		{
			this.galleryAnimWaitTime.Add(0f);
		}
	}

	/// <summary>
	/// Pairs each personal clip with the costume piece whose active state and MonsterSet gate it.
	/// Order matters: the Christmas branches in both PlayPersonalAnim methods append the last
	/// entry, SnowballThrow, by index Count - 1.
	/// </summary>
	public void InitPersonalAnims()
	{
		Pieces pieces = MonsterObject.Instance.pieces;
		this.personalAnims = new List<PersonalAnim>();
		this.personalAnims.Add(new PersonalAnim("IceCream", pieces.iceCreamHat));
		this.personalAnims.Add(new PersonalAnim("RockThrow", pieces.rocks));
		this.personalAnims.Add(new PersonalAnim("Rockstar", pieces.rockstarGuitar));
		this.personalAnims.Add(new PersonalAnim("Scifi", pieces.scifiBoots));
		this.personalAnims.Add(new PersonalAnim("Werewolf", pieces.bwArms));
		this.personalAnims.Add(new PersonalAnim("Paintball", pieces.paintballArms));
		this.personalAnims.Add(new PersonalAnim("Walk_Scary", pieces.tikiMask));
		this.personalAnims.Add(new PersonalAnim("SnowballThrow", pieces.xmasHat));
	}

	/// <summary>
	/// Crossfades to the clip without restarting it if it is already current.
	/// </summary>
	public void PlayAnim(string animToPlay)
	{
		this.PlayAnim(animToPlay, false);
	}

	/// <summary>
	/// The first block switches clips only when the name differs or startOver is set. The rest
	/// always runs: it picks the clip's sound and tears down effects that belong to other clips, so
	/// asking for the current clip again still replays its sound and runs cleanup.
	/// </summary>
	public void PlayAnim(string animToPlay, bool startOver)
	{
		if (animToPlay != this.currentAnim || startOver)
		{
			// While the clip that disables interaction is current, or the body is hidden, every
			// switch is refused. Update clears currentAnim when that clip ends so the guard lets
			// Idle through.
			if (this.currentAnim != "NiNoKuni" && MonsterObject.Instance.body.activeSelf)
			{
				// Starts the new clip's ManageAnimEffects sequence from its first stage.
				this.animStep = 0;
				// Runs on every real switch, including a startOver restart of the same clip.
				this.CheckForAllOfThemAchievement(animToPlay);
				// Christmas music fades on any clip other than SnowballThrow and Idle, so it
				// survives returning to Idle after the snowball throw.
				if (animToPlay != "SnowballThrow" && animToPlay != "Idle")
				{
					SoundManager.Instance.FadeOutXmasMusic();
				}
				if (animToPlay != "Idle")
				{
					this.idleTime = 0f;
				}
				// Rockstar swaps the back guitar for the smash guitar partway through. An
				// interrupted Rockstar would otherwise leave the swap in place.
				if (MonsterObject.Instance.smashGuitar.activeSelf)
				{
					MonsterObject.Instance.backGuitar.SetActive(true);
					MonsterObject.Instance.smashGuitar.SetActive(false);
				}
				// Eating clips hide a worn tiki or paintball mask and show the full eyes instead;
				// any other clip puts the mask back. activeFaceIndex is 1-based into pieces.face,
				// with 0 meaning no face piece, hence the guard and the minus one.
				if (animToPlay == "Eating" || animToPlay == "Eating2" || animToPlay == "Puke")
				{
					if (MonsterObject.Instance.activeFaceIndex > 0)
					{
						Piece piece = MonsterObject.Instance.pieces.face[MonsterObject.Instance.activeFaceIndex - 1];
						if (piece == MonsterObject.Instance.pieces.tikiMask || piece == MonsterObject.Instance.pieces.paintballMask)
						{
							piece.gameObject.SetActive(false);
							MonsterObject.Instance.pieces.eyesFull.gameObject.SetActive(true);
						}
					}
				}
				else if (MonsterObject.Instance.activeFaceIndex > 0)
				{
					Piece piece = MonsterObject.Instance.pieces.face[MonsterObject.Instance.activeFaceIndex - 1];
					if (piece == MonsterObject.Instance.pieces.tikiMask || piece == MonsterObject.Instance.pieces.paintballMask)
					{
						piece.gameObject.SetActive(true);
						MonsterObject.Instance.pieces.eyesFull.gameObject.SetActive(false);
					}
				}
				// Stops the outgoing clip's sound before the new one is chosen below.
				if (this.currentAnimSound != string.Empty)
				{
					SoundManager.Instance.StopSound(this.currentAnimSound);
				}
				// Rewinding makes the clip start from its beginning. It also keeps end-of-clip
				// checks (normalizedTime >= 1) from firing at once because of a previous run.
				this.anim[animToPlay].normalizedTime = 0f;
				// Leaving Loading or Werewolf stops that clip outright, resets the CTL and JNT
				// joint scales to one, and starts the new clip with no blend.
				if (this.currentAnim == "Loading" || this.currentAnim == "Werewolf")
				{
					this.anim.Stop(this.currentAnim);
					MonsterObject.Instance.joints.CTL.joint.transform.localScale = Vector3.one;
					MonsterObject.Instance.joints.JNT.joint.transform.localScale = Vector3.one;
					this.anim.Play(animToPlay);
				}
				else if (startOver)
				{
					this.anim.Play(animToPlay);
				}
				else
				{
					this.anim.CrossFade(animToPlay);
				}
				// These two dance clips loop in Update for 3.5 seconds and then return to Idle.
				if (animToPlay == "Spongebob" || animToPlay == "RunningMan")
				{
					this.danceLoopTime = 3.5f;
				}
				if (GameplayCamera.Instance != null)
				{
					GameplayCamera.Instance.StopShaking();
				}
				if (animToPlay == "Walk_Normal")
				{
					this.anim["Walk_Normal"].speed = 3f;
				}
				// Interaction stays off until Update sees this clip reach its end.
				if (animToPlay == "NiNoKuni")
				{
					TempVariables.Instance.allowInteraction = false;
				}
				this.currentAnim = animToPlay;
			}
		}
		// Chooses the clip's sound even when no switch happened. Clips without a case use their
		// own name as the sound, so PlayAnim("Laugh") asks for the sound "Laugh".
		this.currentAnimSound = string.Empty;
		switch (animToPlay)
		{
		case "SlapLeft":
		case "SlapRight":
			// Random.Range(0, 2) on ints returns 0 or 1, an even choice between the two slap
			// sounds.
			this.currentAnimSound = ((UnityEngine.Random.Range(0, 2) != 0) ? "Slap2" : "Slap1");
			break;
		case "RunningMan":
			this.currentAnimSound = "Dance1";
			break;
		case "Spongebob":
			this.currentAnimSound = "Dance2";
			break;
		case "WalkOut":
			this.currentAnimSound = "SneakOut";
			break;
		case "WalkInSad":
			this.currentAnimSound = "SneakIn";
			break;
		case "WalkInBounce":
			this.currentAnimSound = "BounceIn";
			break;
		case "MadStart":
			this.currentAnimSound = "AngryLeave";
			break;
		case "MadEnd":
			this.currentAnimSound = "AngryComeBack";
			break;
		case "RussianDanceFull":
			this.currentAnimSound = "RussianDance";
			break;
		case "RockThrow":
			// The tutorial gets a rock-throw sound variant without the laugh.
			if (TempVariables.tutorialActive)
			{
				this.currentAnimSound = "RockThrowNoLaugh";
			}
			else
			{
				this.currentAnimSound = "RockThrow";
			}
			break;
		case "LeftArm":
		case "RightArm":
		case "GeneralPush":
			this.currentAnimSound = ((UnityEngine.Random.Range(0, 2) != 0) ? "Grunt2" : "Grunt1");
			break;
		case "Wave":
			// A new wave sound is chosen only when neither wave sound is already playing.
			// Otherwise the name stays empty and nothing plays.
			if (!SoundManager.Instance.IsSoundPlaying("Wave1") && !SoundManager.Instance.IsSoundPlaying("Wave2"))
			{
				this.currentAnimSound = ((UnityEngine.Random.Range(0, 2) != 0) ? "Wave2" : "Wave1");
			}
			break;
		case "Sweep":
			this.currentAnimSound = "SweepFeet";
			break;
		case "Scifi":
			this.currentAnimSound = "RocketBoots";
			break;
		case "Beast":
			this.currentAnimSound = "AngryFull";
			break;
		case "WalkOutBounceIn":
			this.currentAnimSound = "SneakFull";
			break;
		case "DizzyLoop":
			this.currentAnimSound = "Shaking";
			break;
		case "DizzyEnd":
			this.currentAnimSound = "FinalShake";
			break;
		case "DoneCustomizing":
			this.currentAnimSound = "Whirlwind";
			break;
		case "Sleeping":
			this.currentAnimSound = "Sleep";
			break;
		case "SnowballThrow":
			// Starts the Christmas track once and stops the background music so the two do not
			// overlap.
			if (!SoundManager.Instance.IsSoundPlaying("XmasMusic"))
			{
				SoundManager.Instance.PlaySound("XmasMusic");
				SoundManager.Instance.StopMusic(0f);
			}
			this.currentAnimSound = "Xmas";
			break;
		default:
			this.currentAnimSound = animToPlay;
			break;
		}
		// Plays the chosen sound only if it is non-empty, the current clip is not paused (speed
		// above 0), and the body is visible. It must also not be playing already, unless the clip
		// is one of the arm, push or wave clips, which may stack. Wave stays silent during the
		// tutorial. Because the test uses currentAnim, a refused switch judges the clip still
		// playing.
		if (this.currentAnimSound != string.Empty && this.anim[this.currentAnim].speed > 0f && (!SoundManager.Instance.IsSoundPlaying(this.currentAnimSound) || this.currentAnim == "RightArm" || this.currentAnim == "LeftArm" || this.currentAnim == "GeneralPush" || this.currentAnim == "Wave") && (!(this.currentAnim == "Wave") || !TempVariables.tutorialActive) && MonsterObject.Instance.body.activeSelf)
		{
			SoundManager.Instance.PlaySound(this.currentAnimSound);
		}
		// Leaving RockThrow hides the hand and ground rocks and shrinks every spawned rock to
		// nothing over 0.15 seconds. Each tween's completion calls DestoryExtraRocks, which
		// empties the whole list, so later completions find it already empty.
		if (this.currentAnim != "RockThrow" && this.rocksActive)
		{
			MonsterObject.Instance.handRock.SetActive(false);
			MonsterObject.Instance.groundRock1.SetActive(false);
			MonsterObject.Instance.groundRock2.SetActive(false);
			MonsterObject.Instance.groundRock3.SetActive(false);
			foreach (GameObject gameObject in this.extraRocks)
			{
				if (gameObject != null)
				{
					HOTween.To(gameObject.transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(0f, 0f, 0f)).OnComplete(delegate(TweenEvent o)
					{
						this.DestoryExtraRocks();
					}));
				}
			}
			this.rocksActive = false;
		}
		// Any clip other than Scifi stops the boot flames and speed lines and drops the shadow
		// back to the ground.
		if (this.currentAnim != "Scifi")
		{
			if (this.bootFlame1 != null && this.bootFlame1.isPlaying)
			{
				this.bootFlame1.Stop();
			}
			if (this.bootFlame2 != null && this.bootFlame2.isPlaying)
			{
				this.bootFlame2.Stop();
			}
			if (this.flyingSpeed != null && this.flyingSpeed.isPlaying)
			{
				this.flyingSpeed.Stop();
			}
			TempVariables.Instance.shadowHeight = 0f;
		}
		// The fly prop exists only for FlySwatting.
		if (this.currentAnim != "FlySwatting" && MonsterObject.Instance.fly.activeSelf)
		{
			MonsterObject.Instance.fly.SetActive(false);
		}
	}

	/// <summary>
	/// Gathers clips whose piece is worn and which are not already playing. A clip from a locked
	/// MonsterSet qualifies only when its gallery cooldown has run out, and becoming a candidate at
	/// once restarts that cooldown at 30 seconds, even if another clip is picked. A random
	/// candidate plays, or Idle when there are none, and the result reports whether a candidate
	/// existed.
	/// </summary>
	public bool PlayPersonalAnim()
	{
		List<PersonalAnim> list = new List<PersonalAnim>();
		foreach (PersonalAnim personalAnim in this.personalAnims)
		{
			if (personalAnim.connectedPiece.gameObject.activeSelf && !(personalAnim.animName == this.currentAnim))
			{
				MonsterSet monsterSet = personalAnim.connectedPiece.monsterSet;
				if (!UnlockManager.Inst.IsUnlocked(monsterSet))
				{
					if (this.galleryAnimWaitTime[(int)monsterSet] <= 0f)
					{
						list.Add(personalAnim);
						this.galleryAnimWaitTime[(int)monsterSet] = 30f;
					}
				}
				else
				{
					list.Add(personalAnim);
				}
			}
		}
		if (HomeGUI.Instance.isChristmas)
		{
			// Added whether or not the hat is worn or its clip is playing. If the hat was already
			// a candidate, it appears twice: with two other candidates, its chance rises from 1 in
			// 3 to 2 in 4.
			list.Add(this.personalAnims[this.personalAnims.Count - 1]);
		}
		foreach (PersonalAnim personalAnim2 in list)
		{
			Debug.Log(personalAnim2.animName);
		}
		bool flag = list.Count > 0;
		// Random.Range on ints excludes the upper bound, so any index from 0 to Count - 1 can be
		// drawn.
		this.PlayAnim((!flag) ? "Idle" : list[UnityEngine.Random.Range(0, list.Count)].animName);
		return flag;
	}

	/// <summary>
	/// Unlike PlayPersonalAnim, only Paintball, Scifi, IceCream and SnowballThrow require their
	/// piece to be worn. Every candidate must belong to an unlocked set, no cooldown applies, and
	/// nothing is logged. As before, Idle plays when the list is empty and the return value reports
	/// whether a candidate existed.
	/// </summary>
	public bool PlayPersonalAnim2()
	{
		List<PersonalAnim> list = new List<PersonalAnim>();
		foreach (PersonalAnim personalAnim in this.personalAnims)
		{
			if (!(personalAnim.animName == this.currentAnim))
			{
				bool flag = true;
				if (personalAnim.animName == "Paintball" || personalAnim.animName == "Scifi" || personalAnim.animName == "IceCream" || personalAnim.animName == "SnowballThrow")
				{
					if (!personalAnim.connectedPiece.gameObject.activeSelf)
					{
						flag = false;
					}
				}
				if (flag)
				{
					MonsterSet monsterSet = personalAnim.connectedPiece.monsterSet;
					if (UnlockManager.Inst.IsUnlocked(monsterSet))
					{
						list.Add(personalAnim);
					}
				}
			}
		}
		if (HomeGUI.Instance.isChristmas)
		{
			list.Add(this.personalAnims[this.personalAnims.Count - 1]);
		}
		bool flag2 = list.Count > 0;
		this.PlayAnim((!flag2) ? "Idle" : list[UnityEngine.Random.Range(0, list.Count)].animName);
		return flag2;
	}

	/// <summary>
	/// Zeroing the hold lets Update begin fading the overlay on the next frame from its current
	/// alpha. The collider is turned off so the overlay stops receiving input.
	/// </summary>
	public void StartFadeOutOfScreenCover()
	{
		this.screenSplatWait = 0f;
		this.screenCover.collider.enabled = false;
	}

	/// <summary>
	/// Order matters: the interaction-locking check and cooldowns come first, then the effects for
	/// the current clip, then overlay and prop cleanup, then the state-driven choice of the next
	/// clip. Idle actions are rolled last, and isNewState is cleared at the very end.
	/// </summary>
	private void Update()
	{
		// Clearing currentAnim first is required, because PlayAnim refuses to switch while this
		// clip is current.
		if (this.currentAnim == "NiNoKuni" && this.anim[this.currentAnim].normalizedTime >= 1f)
		{
			this.currentAnim = string.Empty;
			this.PlayAnim("Idle");
			TempVariables.Instance.allowInteraction = true;
		}
		// Cooldowns may dip slightly below zero; any value at or below zero counts as ready.
		for (int i = 0; i < this.galleryAnimWaitTime.Count; i++)
		{
			if (this.galleryAnimWaitTime[i] > 0f)
			{
				this.galleryAnimWaitTime[i] -= Time.deltaTime;
			}
		}
		// The indexer yields null for a name with no clip, so the null test guards the re-enable.
		// Re-enabling keeps a disabled state from freezing the monster.
		if (this.anim[this.currentAnim] != null && !this.anim[this.currentAnim].enabled)
		{
			this.anim[this.currentAnim].enabled = true;
		}
		this.ManageAnimEffects();
		// The overlay holds for screenSplatWait seconds, then fades at one alpha unit per second.
		// Example: a wait of 1.5 with alpha 1 shows it fully for 1.5 seconds, then it fades over 1
		// second. The first fading frame also ends puke cleaning by moving CLEANING_PUKE back to
		// HOME.
		if (this.screenSplatAlpha > 0f || this.screenSplatWait > 0f)
		{
			if (this.screenCover != null)
			{
				if (this.screenSplatWait > 0f)
				{
					this.screenSplatWait -= Time.deltaTime;
				}
				if (this.screenSplatWait <= 0f)
				{
					this.screenSplatAlpha -= Time.deltaTime;
					if (this.screenSplatAlpha <= 0f)
					{
						this.screenSplatAlpha = 0f;
					}
					this.screenCover.collider.enabled = false;
					UsefulFunctions.SetAlphaOnObjectMaterials(this.screenCover, this.screenSplatAlpha, false);
					if (TempVariables.Instance.currentState == CurrentState.CLEANING_PUKE)
					{
						TempVariables.Instance.SetCurrentState(CurrentState.HOME);
					}
				}
			}
		}
		// Props tied to one clip are hidden each frame once another clip is current.
		if (this.currentAnim != "IceCream" && MonsterObject.Instance.iceCreamTaste.activeSelf)
		{
			MonsterObject.Instance.iceCreamTaste.SetActive(false);
		}
		// FlySwatting hides the shadow on purpose during its effect sequence, and painting mode
		// also keeps it off, so neither case is overridden here.
		if (this.currentAnim != "FlySwatting" && !MonsterObject.Instance.shadow.activeSelf && !PaintManager.Inst.isPainting)
		{
			MonsterObject.Instance.shadow.SetActive(true);
		}
		// The tongue stays visible during Fart3 and while a mouth-flap sound is active.
		if (this.currentAnim != "Fart3" && SoundManager.Instance.mouthFlapSound == string.Empty && MonsterObject.Instance.tongue.activeSelf)
		{
			MonsterObject.Instance.tongue.SetActive(false);
		}
		if (this.currentAnim != "Fart2" && this.burp.activeSelf)
		{
			this.burp.SetActive(false);
		}
		if (this.currentAnim != "Puke")
		{
			if (this.pukeFountain != null && this.pukeFountain.isPlaying)
			{
				this.pukeFountain.Stop();
			}
			// After Puke ends, the ground decal loses one alpha unit per second. The clamp lands
			// it exactly on 0, which is what lets the equality test deactivate it.
			if (this.pukeGroundPlane.renderer.material.color.a > 0f)
			{
				float fadedAlpha = Mathf.Clamp(this.pukeGroundPlane.renderer.material.color.a - Time.deltaTime, 0f, 1f);
				UsefulFunctions.SetAlphaOnObjectMaterials(this.pukeGroundPlane, fadedAlpha, false);
				if (this.pukeGroundPlane.renderer.material.color.a == 0f)
				{
					this.pukeGroundPlane.SetActive(false);
				}
			}
		}
		// Each app state decides which clip should follow the current one. Most cases wait for
		// normalizedTime >= 1, meaning one full play-through.
		switch (TempVariables.Instance.currentState)
		{
		// Home and AR chain multi-part clips together and return any finished non-looping clip to
		// Idle.
		case CurrentState.HOME:
		case CurrentState.AR:
			switch (this.currentAnim)
			{
			case "Loading":
				if (this.anim[this.currentAnim].normalizedTime >= 1f)
				{
					this.PlayAnim("Idle");
					this.consecutiveInteruptions = 0;
				}
				break;
			case "MadStart":
				if (this.anim[this.currentAnim].normalizedTime >= 1f)
				{
					this.PlayAnim("MadWait");
					this.waitToComeBack = 4f;
				}
				break;
			case "MadWait":
				this.waitToComeBack -= Time.deltaTime;
				// The timeout is ignored during the tutorial, so there only a touch brings the
				// monster back.
				if ((this.waitToComeBack <= 0f && !TempVariables.tutorialActive) || TouchManager.Inst.isTouched())
				{
					// startOver restarts MadEnd from its first frame with a hard cut.
					this.PlayAnim("MadEnd", true);
					this.waitToComeBack = 0f;
				}
				break;
			// After walking off, the monster waits 4 seconds. A touch within that time brings it
			// back with WalkInBounce; otherwise it returns with WalkInSad.
			case "WalkOut":
				if (this.anim[this.currentAnim].normalizedTime >= 1f)
				{
					this.PlayAnim("WalkOutWait", true);
					this.waitToComeBack = 4f;
				}
				break;
			case "WalkOutWait":
				this.waitToComeBack -= Time.deltaTime;
				if (this.waitToComeBack <= 0f)
				{
					this.waitToComeBack = 0f;
					this.PlayAnim("WalkInSad", true);
				}
				else if (TouchManager.Inst.isTouched())
				{
					this.waitToComeBack = 0f;
					this.PlayAnim("WalkInBounce", true);
				}
				break;
			case "Spongebob":
			case "RunningMan":
				this.danceLoopTime -= Time.deltaTime;
				if (this.danceLoopTime <= 0f)
				{
					this.danceLoopTime = 0f;
					this.PlayAnim("Idle");
				}
				break;
			case "ListenStart":
				if (this.anim[this.currentAnim].normalizedTime >= 1f)
				{
					this.PlayAnim("ListenLoop");
				}
				break;
			// The T-pose is never kept in these states.
			case "TPose_Idle":
				this.PlayAnim("Idle");
				break;
			default:
				// Looping clips play until something else replaces them. The interruption count
				// resets whenever a clip finishes naturally.
				if (this.anim[this.currentAnim].wrapMode != WrapMode.Loop && this.currentAnim != "Idle" && this.anim[this.currentAnim].normalizedTime >= 1f)
				{
					this.PlayAnim("Idle");
					this.consecutiveInteruptions = 0;
				}
				break;
			}
			break;
		// In the starter menu, finished clips (except the walk) return to Idle, and after more
		// than a second of Idle a clip is tried. Outside the starter menu the monster is driven
		// into the T-pose once any Jump or Loading clip has finished.
		case CurrentState.EDIT:
			if (HomeGUI.Instance != null && HomeGUI.Instance.activeMenu != null && HomeGUI.Instance.activeMenu.name == "StarterMenu")
			{
				if (this.currentAnim != "Walk_Normal" && this.anim[this.currentAnim].normalizedTime >= 1f)
				{
					this.PlayAnim("Idle");
				}
				if (this.currentAnim == "Idle" && MonsterObject.Instance.monsterAll.activeSelf)
				{
					this.idleTime += Time.deltaTime;
					// PlayPersonalAnim runs only after the idle second has passed. If it finds
					// nothing, it leaves Idle in place without resetting idleTime, so the starter
					// clip below plays instead. During the tutorial, or for an unmatched starter
					// name, the attempt repeats every frame.
					if (this.idleTime > 1f && !this.PlayPersonalAnim() && !TempVariables.tutorialActive)
					{
						MenuController starterMenu = HomeGUI.Instance.GetMenuControllerByName("StarterMenu");
						string starterName = starterMenu.menuItems[starterMenu.currentIndex].name;
						switch (starterName)
						{
						case "BeastMonster":
							this.PlayAnim("Beast");
							break;
						case "EyesMonster":
							this.PlayAnim("WalkOutBounceIn");
							break;
						case "HawaiianMonster":
							this.PlayAnim("Laugh");
							break;
						case "PatchMonster":
							this.PlayAnim("RussianDanceFull");
							break;
						}
					}
				}
			}
			else if ((this.currentAnim != "Jump" && this.currentAnim != "Loading") || (this.anim["Jump"].normalizedTime >= 1f || this.anim["Loading"].normalizedTime >= 1f))
			{
				this.PlayTPose();
			}
			break;
		// This only starts the transition; unlike PlayTPose it never advances to TPose_Idle.
		case CurrentState.PAINTING:
			if (this.currentAnim != "TPose_Transition" && this.currentAnim != "TPose_Idle")
			{
				this.PlayAnim("TPose_Transition");
			}
			break;
		// A SnowballThrow in progress may finish before the T-pose takes over.
		case CurrentState.BODY:
		case CurrentState.FACE:
			if (this.anim["SnowballThrow"].normalizedTime >= 1f || this.currentAnim != "SnowballThrow")
			{
				this.PlayAnim("TPose_Idle");
			}
			break;
		// Calling every frame is harmless for the switch, since the name matches, but it reruns
		// PlayAnim's sound and cleanup part each frame.
		case CurrentState.EYES:
		case CurrentState.MASK:
		case CurrentState.OTHER:
		case CurrentState.SHARING:
			this.PlayAnim("Idle");
			break;
		case CurrentState.OPTIONS_MENU:
			break;
		case CurrentState.MOUTH:
			// TeethTrans starts only on the frame after SetNewState. TeethLoop follows once the
			// transition or a snowball throw has finished, or at once if neither is current.
			if (this.isNewState)
			{
				this.PlayAnim("TeethTrans");
			}
			if (this.anim["TeethTrans"].normalizedTime >= 1f || this.anim["SnowballThrow"].normalizedTime >= 1f || (this.currentAnim != "TeethTrans" && this.currentAnim != "SnowballThrow"))
			{
				this.PlayAnim("TeethLoop");
			}
			break;
		// Both states tick the timer that PlayAddOnAnim checks, and return to TPose_Idle once
		// their check clip or showcase clip ends.
		case CurrentState.ARMS:
			this.timeTillRepeatAnim -= Time.deltaTime;
			if (this.anim["ArmCheck"].normalizedTime >= 1f || this.anim["Paintball"].normalizedTime >= 1f || (this.currentAnim != "ArmCheck" && this.currentAnim != "Paintball"))
			{
				this.PlayAnim("TPose_Idle");
			}
			break;
		case CurrentState.LEGS:
			this.timeTillRepeatAnim -= Time.deltaTime;
			if (this.anim["FeetCheck"].normalizedTime >= 1f || this.anim["Scifi"].normalizedTime >= 1f || this.anim["SnowballThrow"].normalizedTime >= 1f || (this.currentAnim != "FeetCheck" && this.currentAnim != "Scifi" && this.currentAnim != "SnowballThrow"))
			{
				this.PlayAnim("TPose_Idle");
			}
			break;
		case CurrentState.HEAD:
			if (this.anim["IceCream"].normalizedTime >= 1f || this.anim["SnowballThrow"].normalizedTime >= 1f || (this.currentAnim != "IceCream" && this.currentAnim != "SnowballThrow"))
			{
				this.PlayAnim("TPose_Idle");
			}
			break;
		// After the posing jump ends, the stored pose index picks the clip: poseIndex 2 plays
		// "Pose2".
		case CurrentState.SHIRT_CUSTOM_POSING:
		case CurrentState.SHIRT_PREMADE_POSING:
		case CurrentState.PHONE_CASE_POSING:
		case CurrentState.POSTCARD_POSING:
			if (this.currentAnim == "Jump" && this.anim[this.currentAnim].normalizedTime >= 1f)
			{
				this.PlayAnim("Pose" + MonsterObject.Instance.poseIndex.ToString());
			}
			break;
		// Starts FallingAsleep unless already asleep, then moves on to the looping Sleeping clip.
		case CurrentState.SLEEPING:
			if (this.currentAnim != "FallingAsleep" && this.currentAnim != "Sleeping")
			{
				this.PlayAnim("FallingAsleep");
			}
			// On a frame where FallingAsleep has just started, PlayAnim rewound it to 0, so this
			// does not skip straight to Sleeping.
			if (this.anim[this.currentAnim].normalizedTime >= 1f && this.currentAnim != "Sleeping")
			{
				this.PlayAnim("Sleeping");
			}
			// normalizedTime keeps growing across loops, so modulo 1 gives the position within the
			// current loop. At 3.1 that is 0.1, inside the first quarter, and the snore restarts
			// if it has stopped.
			if (this.currentAnim == "Sleeping" && this.anim["Sleeping"].normalizedTime % 1f < 0.25f && !SoundManager.Instance.IsSoundPlaying("Sleep"))
			{
				SoundManager.Instance.PlaySound("Sleep");
			}
			break;
		// Only the eating and puke clips may run while eating, and each returns to Idle when done;
		// any other clip is replaced at once.
		case CurrentState.EATING:
			switch (this.currentAnim)
			{
			case "Eating":
			case "Eating2":
			case "Puke":
				if (this.anim[this.currentAnim].normalizedTime >= 1f)
				{
					this.PlayAnim("Idle");
				}
				break;
			default:
				this.PlayAnim("Idle");
				break;
			}
			break;
		case CurrentState.FARTING_SIMON:
		case CurrentState.CLEANING_PUKE:
			if (this.anim[this.currentAnim].normalizedTime >= 1f)
			{
				this.PlayAnim("Idle");
			}
			break;
		// Same idle routine as the starter menu, but with no tutorial check.
		case CurrentState.GALLERY:
			if (this.anim[this.currentAnim].normalizedTime >= 1f)
			{
				this.PlayAnim("Idle");
			}
			if (this.currentAnim == "Idle" && MonsterObject.Instance.monsterAll.activeSelf)
			{
				this.idleTime += Time.deltaTime;
				if (this.idleTime > 1f && !this.PlayPersonalAnim())
				{
					MenuController starterMenu = HomeGUI.Instance.GetMenuControllerByName("StarterMenu");
					string starterName = starterMenu.menuItems[starterMenu.currentIndex].name;
					switch (starterName)
					{
					case "BeastMonster":
						this.PlayAnim("Beast");
						break;
					case "EyesMonster":
						this.PlayAnim("WalkOutBounceIn");
						break;
					case "HawaiianMonster":
						this.PlayAnim("Laugh");
						break;
					case "PatchMonster":
						this.PlayAnim("RussianDanceFull");
						break;
					}
				}
			}
			break;
		// Poses and looping clips stay up during popups; other finished clips return to Idle.
		case CurrentState.POPUP:
			if (this.anim[this.currentAnim].normalizedTime >= 1f && this.anim[this.currentAnim].wrapMode != WrapMode.Loop && !this.currentAnim.Contains("Pose"))
			{
				this.PlayAnim("Idle");
			}
			break;
		case CurrentState.ZIT_POPPING:
			this.PlayTPose();
			break;
		// These states leave the current clip untouched.
		case CurrentState.LOADING:
		case CurrentState.POSING:
		case CurrentState.ORDERING:
		case CurrentState.PROCESSING_ORDER:
			break;
		// Any state not listed returns to Idle, but lets a running Loading clip finish first.
		default:
			if (this.currentAnim != "Idle")
			{
				if (this.currentAnim != "Loading" || (this.currentAnim == "Loading" && this.anim[this.currentAnim].normalizedTime >= 1f))
				{
					this.PlayAnim("Idle");
				}
			}
			break;
		}
		// After more than 5 seconds of Idle, a roll picks an idle action. A fuller monster rolls
		// from a higher floor, which excludes the low rolls that give Hungry. The upper bound 8 is
		// exclusive, so rolls run up to 7.
		if (this.currentAnim == "Idle")
		{
			this.idleActionTimer += Time.deltaTime;
			if (this.idleActionTimer > 5f)
			{
				if (TempVariables.Instance.currentState != CurrentState.FARTING_SIMON && !TempVariables.tutorialActive && !TempVariables.Instance.isTalking)
				{
					int idleActionRoll;
					// Example: with hunger below 0.2, rolls 0 to 7 give Hungry on five of eight
					// values, but only in the Feed room. Above 0.6 the floor of 5 means Hungry
					// never comes up.
					if (Feeding.inst.hungerPercent < 0.2f)
					{
						idleActionRoll = UnityEngine.Random.Range(0, 8);
					}
					else if (Feeding.inst.hungerPercent <= 0.45f)
					{
						idleActionRoll = UnityEngine.Random.Range(2, 8);
					}
					else if (Feeding.inst.hungerPercent <= 0.6f)
					{
						idleActionRoll = UnityEngine.Random.Range(4, 8);
					}
					else
					{
						idleActionRoll = UnityEngine.Random.Range(5, 8);
					}
					switch (idleActionRoll)
					{
					case 5:
						this.PlayAnim("ScratchBelly");
						break;
					case 6:
						this.PlayAnim("LookAround");
						break;
					case 7:
						this.PlayAnim("ShakeLegs");
						break;
					default:
						if (TopMenu.inst != null && TopMenu.inst.GetRoom() == Room.Feed)
						{
							this.PlayAnim("Hungry");
						}
						break;
					}
				}
				// The timer restarts even when the roll was skipped because of the tutorial,
				// talking or the farting game, so checks happen at most every 5 seconds.
				this.idleActionTimer = 0f;
			}
		}
		else
		{
			// Any other clip breaks the streak, so the 5 seconds must be unbroken Idle.
			this.idleActionTimer = 0f;
		}
		this.isNewState = false;
	}

	/// <summary>
	/// Two steps across frames: first the transition starts, then TPose_Idle follows once the
	/// transition has finished. PlayAnim rewinds the transition to 0, so the second test cannot
	/// fire on the same frame the transition starts.
	/// </summary>
	public void PlayTPose()
	{
		if (this.currentAnim != "TPose_Transition" && this.currentAnim != "TPose_Idle")
		{
			this.PlayAnim("TPose_Transition");
		}
		if (this.anim[this.currentAnim].normalizedTime >= 1f && this.currentAnim != "TPose_Idle")
		{
			this.PlayAnim("TPose_Idle");
		}
	}

	/// <summary>
	/// Plays the arm or leg check clip at most once every 6 seconds. In between, any other clip is
	/// replaced by TPose_Idle. Outside ARMS and LEGS it does nothing.
	/// </summary>
	public void PlayAddOnAnim()
	{
		if (TempVariables.Instance.currentState == CurrentState.ARMS)
		{
			if (this.timeTillRepeatAnim <= 0f)
			{
				this.timeTillRepeatAnim = 6f;
				this.PlayAnim("ArmCheck");
			}
			else if (this.currentAnim != "ArmCheck")
			{
				this.PlayAnim("TPose_Idle");
			}
		}
		else if (TempVariables.Instance.currentState == CurrentState.LEGS)
		{
			if (this.timeTillRepeatAnim <= 0f)
			{
				this.timeTillRepeatAnim = 6f;
				this.PlayAnim("FeetCheck");
			}
			else if (this.currentAnim != "FeetCheck")
			{
				this.PlayAnim("TPose_Idle");
			}
		}
	}

	/// <summary>
	/// Ignored while MadIdle or Loading is playing. Otherwise it plays a personal clip and counts
	/// the interruption, so the third call without the count being reset ends in MadIdle.
	/// </summary>
	public void ForcePersonalAnimation()
	{
		if (this.currentAnim != "MadIdle" && this.currentAnim != "Loading")
		{
			this.idleTime = 0f;
			if (!this.PlayPersonalAnim())
			{
				// If no candidate existed, PlayPersonalAnim has already switched to Idle, so this
				// call only reruns the sound and cleanup part for the clip that is now current.
				this.PlayAnim(this.currentAnim);
			}
			this.consecutiveInteruptions++;
			if (this.consecutiveInteruptions >= 3)
			{
				this.PlayAnim("MadIdle");
				this.consecutiveInteruptions = 0;
			}
		}
	}

	/// <summary>
	/// Freezes every animation state and silences the clip's sound. PlayAnim's sound check requires
	/// speed above 0, so switching clips while paused stays silent.
	/// </summary>
	public void Pause()
	{
		foreach (AnimationState animationState in this.anim)
		{
			animationState.speed = 0f;
		}
		SoundManager.Instance.StopSound(this.currentAnimSound);
	}

	/// <summary>
	/// Sets every state back to speed 1, which also drops Walk_Normal to normal speed until
	/// PlayAnim next starts it. Then returns to Idle.
	/// </summary>
	public void Resume()
	{
		foreach (AnimationState animationState in this.anim)
		{
			animationState.speed = 1f;
		}
		this.PlayAnim("Idle");
	}

	/// <summary>
	/// The MOUTH state replays its transition on the next Update, and ARMS or LEGS play their check
	/// clip on the next PlayAddOnAnim call.
	/// </summary>
	public void SetNewState()
	{
		this.timeTillRepeatAnim = 0f;
		this.isNewState = true;
	}

	/// <summary>
	/// A value above 1 makes the next Idle frame in the starter menu or gallery try a clip at once.
	/// </summary>
	public void ForceIdleTime(float newIdleTime)
	{
		this.idleTime = newIdleTime;
	}

	/// <summary>
	/// Attached to the right foot joint and started at once. The Scifi sequence calls this whenever
	/// the right flame is missing.
	/// </summary>
	private void CreateBrokenBootFlame()
	{
		this.bootFlame2 = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.Boot2Flames, 1f);
		this.bootFlame2.transform.parent = MonsterObject.Instance.joints.rightFootJNT.joint.transform;
		this.bootFlame2.transform.localPosition = new Vector3(0f, -0.025f, 0f);
		this.bootFlame2.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
		this.bootFlame2.Play();
	}

	/// <summary>
	/// Fires each clip's effects at fixed points of its normalized time. Each stage checks one
	/// threshold, does its work once and moves animStep on, so at most one stage fires per frame.
	/// Example for Rockstar: three ground bashes at 0.615, 0.7 and 0.79 of the clip.
	/// </summary>
	private void ManageAnimEffects()
	{
		switch (this.currentAnim)
		{
		case "Rockstar":
			// The smash guitar shows between 0.43 and 0.75 of the clip and the back guitar returns
			// from 0.93 on. PlayAnim also restores it if the clip is cut short.
			if (this.anim[this.currentAnim].normalizedTime >= 0.43f && this.anim[this.currentAnim].normalizedTime <= 0.75 && !MonsterObject.Instance.smashGuitar.activeSelf)
			{
				MonsterObject.Instance.backGuitar.SetActive(false);
				MonsterObject.Instance.smashGuitar.SetActive(true);
			}
			else if (this.anim[this.currentAnim].normalizedTime >= 0.93f)
			{
				MonsterObject.Instance.backGuitar.SetActive(true);
				MonsterObject.Instance.smashGuitar.SetActive(false);
			}
			switch (this.animStep)
			{
			case 0:
				if (this.anim[this.currentAnim].normalizedTime >= 0.615f)
				{
					this.animStep = 1;
					ParticleSystem groundBash = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.GroundBash, 0.1f);
					groundBash.transform.localPosition = new Vector3(0.00075f, 0f, -0.2656778f);
					groundBash.Play();
					GameplayCamera.Instance.ShakeCamera(0.002f, 0.1f);
				}
				break;
			case 1:
				if (this.anim[this.currentAnim].normalizedTime >= 0.7f)
				{
					this.animStep = 2;
					ParticleSystem groundBash = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.GroundBash, 0.1f);
					groundBash.transform.localPosition = new Vector3(0.0456f, 0f, -0.2755f);
					groundBash.Play();
					GameplayCamera.Instance.ShakeCamera(0.002f, 0.1f);
				}
				break;
			case 2:
				if (this.anim[this.currentAnim].normalizedTime >= 0.79f)
				{
					this.animStep = 3;
					ParticleSystem groundBash = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.GroundBash, 0.2f);
					groundBash.transform.localPosition = new Vector3(0.0473f, 0f, -0.283f);
					groundBash.Play();
					// The third bash shakes the camera more than the first two.
					GameplayCamera.Instance.ShakeCamera(0.005f, 0.1f);
				}
				break;
			}
			break;
		// No effects for this clip.
		case "DizzyLoop":
			return;
		case "Scifi":
			switch (this.animStep)
			{
			case 0:
				if (this.anim[this.currentAnim].normalizedTime >= 0.07f)
				{
					this.animStep = 1;
					// Flames survive between runs and are only re-created if missing.
					if (this.bootFlame1 == null)
					{
						this.bootFlame1 = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.Boot1Flames, 1f);
						this.bootFlame1.transform.parent = MonsterObject.Instance.joints.leftFootJNT.joint.transform;
						this.bootFlame1.transform.localPosition = new Vector3(0f, 0.025f, 0f);
						this.bootFlame1.transform.localEulerAngles = new Vector3(270f, 0f, 0f);
						this.bootFlame1.Play();
					}
					if (this.bootFlame2 == null)
					{
						this.CreateBrokenBootFlame();
					}
					this.flyingSpeed = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.FlyingSpeed, 1f);
					this.flyingSpeed.transform.localPosition = new Vector3(0f, 0.075f, 0f);
					this.flyingSpeed.transform.localEulerAngles = new Vector3(90f, 180f, 0f);
					// HOTween raises the shadow to 0.25 over one second while the monster lifts
					// off. PlayAnim and stage 6 bring it back to 0.
					HOTween.To(TempVariables.Instance, 1f, new TweenParms().Prop("shadowHeight", 0.25f));
					GameplayCamera.Instance.ShakeCamera(0.0005f, 2.5f);
					this.particleTimer = 0f;
				}
				break;
			case 1:
				if (this.anim[this.currentAnim].normalizedTime >= 0.04f)
				{
					this.animStep = 2;
					ParticleSystem sparks = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.BootSparks, 1f);
					sparks.transform.parent = MonsterObject.Instance.joints.rightFootJNT.joint.transform;
					sparks.transform.localPosition = new Vector3(-0.011f, 0.012f, 0.008f);
					sparks.transform.localEulerAngles = Vector3.zero;
				}
				break;
			case 2:
				if (this.anim[this.currentAnim].normalizedTime >= 0.36f)
				{
					this.animStep = 3;
					ParticleSystem sparks = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.BootSparks, 1f);
					sparks.transform.parent = MonsterObject.Instance.joints.rightFootJNT.joint.transform;
					sparks.transform.localPosition = new Vector3(-0.011f, 0.012f, 0.008f);
					sparks.transform.localEulerAngles = Vector3.zero;
				}
				break;
			case 3:
				if (this.anim[this.currentAnim].normalizedTime >= 0.42f)
				{
					this.animStep = 4;
					ParticleSystem explosion = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.Explosion, 1f);
					explosion.transform.parent = MonsterObject.Instance.joints.rightFootJNT.joint.transform;
					explosion.transform.localPosition = Vector3.zero;
					explosion.transform.localEulerAngles = Vector3.zero;
					GameplayCamera.Instance.ShakeCamera(0.01f, 0.35f);
				}
				break;
			case 4:
				if (this.anim[this.currentAnim].normalizedTime >= 0.72f)
				{
					this.animStep = 5;
					this.flyingSpeed = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.FlyingSpeed, 1f);
					this.flyingSpeed.transform.localPosition = new Vector3(0f, 0.075f, 0f);
					this.flyingSpeed.transform.localEulerAngles = new Vector3(0f, 270f, 90f);
					GameplayCamera.Instance.ShakeCamera(0.0005f, 1.25f);
				}
				break;
			case 5:
				if (this.anim[this.currentAnim].normalizedTime >= 0.9f)
				{
					this.animStep = 6;
					if (this.flyingSpeed != null)
					{
						this.flyingSpeed.Stop();
					}
				}
				break;
			case 6:
				if (this.anim[this.currentAnim].normalizedTime >= 0.94f)
				{
					this.animStep = 7;
					if (this.bootFlame1 != null)
					{
						this.bootFlame1.Stop();
					}
					if (this.bootFlame2 != null)
					{
						this.bootFlame2.Stop();
					}
					HOTween.To(TempVariables.Instance, 0.15f, new TweenParms().Prop("shadowHeight", 0));
				}
				break;
			}
			// The right boot flame flickers for the whole clip: once lit it stays on for 0.09 to
			// 0.3 seconds, then goes off for 0.05 to 0.08 seconds. Between 0.25 and 0.42 of the
			// clip, each re-lighting also throws sparks.
			if (this.bootFlame2 == null)
			{
				this.CreateBrokenBootFlame();
			}
			this.particleTimer -= Time.deltaTime;
			if (this.particleTimer <= 0f)
			{
				if (this.bootFlame2.isPlaying)
				{
					this.particleTimer = UnityEngine.Random.Range(0.05f, 0.08f);
					this.bootFlame2.Stop();
				}
				else
				{
					this.particleTimer = UnityEngine.Random.Range(0.09f, 0.3f);
					this.bootFlame2.Play();
					if (this.anim[this.currentAnim].normalizedTime >= 0.25f && this.anim[this.currentAnim].normalizedTime <= 0.42f)
					{
						ParticleSystem sparks = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.BootSparks, 1f);
						sparks.transform.parent = MonsterObject.Instance.joints.rightFootJNT.joint.transform;
						sparks.transform.localPosition = new Vector3(-0.011f, 0.012f, 0.008f);
						sparks.transform.localEulerAngles = Vector3.zero;
					}
				}
			}
			break;
		// A burst of pieces at the left hand and the hued taste prop come at 0.05. At 0.34 the
		// taste is hidden and a light effect starts.
		case "IceCream":
			switch (this.animStep)
			{
			case 0:
				if (this.anim[this.currentAnim].normalizedTime >= 0.05f)
				{
					this.animStep = 1;
					ParticleSystem iceCreamPieces = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.IceCreamPieces, 1f);
					iceCreamPieces.transform.position = MonsterObject.Instance.joints.leftFingersJNT.joint.transform.position;
					iceCreamPieces.loop = false;
					UsefulFunctions.SetHueOnObjectMaterials(MonsterObject.Instance.iceCreamTaste, MonsterObject.Instance.headHue);
					MonsterObject.Instance.iceCreamTaste.SetActive(true);
				}
				break;
			case 1:
				if (this.anim[this.currentAnim].normalizedTime >= 0.34f)
				{
					this.animStep = 2;
					// Outside AR a sky-light particle is used. In AR the scene's BrightLight
					// material and directional light are tweened up after half a second and back
					// down after three.
					if (TempVariables.Instance.currentState != CurrentState.AR)
					{
						this.skyLight = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.SkyLight, 1f);
						this.skyLight.transform.localPosition = new Vector3(0f, 0.27f, -0.11f);
						this.skyLight.transform.localEulerAngles = new Vector3(0f, 270f, 90f);
						this.skyLight.loop = false;
					}
					else
					{
						GameObject gameObject = GameObject.Find("BrightLight");
						if (gameObject != null)
						{
							HOTween.To(gameObject.renderer.material, 1f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.44f)).Delay(0.5f));
							HOTween.To(gameObject.renderer.material, 0.25f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Delay(3f));
						}
						Light component = GameObject.Find("Directional light").GetComponent<Light>();
						if (component != null)
						{
							HOTween.To(component, 1f, new TweenParms().Prop("intensity", 1.35f).Delay(0.5f));
							HOTween.To(component, 0.25f, new TweenParms().Prop("intensity", 1f).Delay(3f));
						}
					}
					MonsterObject.Instance.iceCreamTaste.SetActive(false);
				}
				break;
			}
			// Between 0.38 and 0.68, hearts spawn every 0.2 or 0.3 seconds. animStep doubles as
			// their counter, so its parity alternates the left-right offset, and the stage cases
			// above no longer match once it passes 2.
			if (this.anim[this.currentAnim].normalizedTime >= 0.38f && this.anim[this.currentAnim].normalizedTime <= 0.68f)
			{
				this.particleTimer -= Time.deltaTime;
				if (this.particleTimer <= 0f)
				{
					this.animStep++;
					ParticleSystem hearts = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.Hearts, 1f);
					// Int Range(2, 7) gives 2 to 6, so the sideways offset is 0.02 to 0.06. The
					// vertical offset is 0.01 or 0.02 with a random sign, plus 0.04, giving 0.02
					// to 0.06.
					float offsetX = UnityEngine.Random.Range(2, 7) / 100f;
					if (this.animStep % 2 == 0)
					{
						offsetX *= -1f;
					}
					float offsetY = UnityEngine.Random.Range(1, 3) / 100f;
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						offsetY *= -1f;
					}
					offsetY += 0.04f;
					hearts.transform.position = MonsterObject.Instance.joints.back4JNT.joint.transform.position;
					hearts.transform.localPosition += new Vector3(offsetX, offsetY, -0.1f);
					// The burst faces the camera, then tilts 90 degrees about x.
					hearts.transform.LookAt(Camera.main.transform);
					hearts.transform.localEulerAngles += new Vector3(90f, 0f, 0f);
					this.particleTimer = UnityEngine.Random.Range(2, 4) / 10f;
				}
			}
			break;
		// The paintball is thrown left at 0.09 and right at 0.3. From 0.77 three balls fly at the
		// camera, each followed by a splat texture on the overlay at 0.8, 0.86 and 0.93. Every
		// splat restarts the one-second hold so the overlay stays fully visible until the last
		// one.
		case "Paintball":
			switch (this.animStep)
			{
			case 0:
				if (this.anim[this.currentAnim].normalizedTime >= 0.09f)
				{
					this.animStep = 1;
					if (this.paintballTween != null)
					{
						this.paintballTween.Kill();
					}
					UsefulFunctions.SetLocalPositionRelativeTo(this.paintball, new Vector3(0.017f, -0.033f, 0.029f), MonsterObject.Instance.joints.rightFingers2JNT.joint.gameObject);
					this.paintball.SetActive(true);
					// The ball's _HueShift is the arms' hue times 360, the same value the splat
					// overlay uses.
					this.paintball.renderer.material.SetFloat("_HueShift", MonsterObject.Instance.armsHue * 360f);
					this.paintballTween = HOTween.To(this.paintball.transform, 0.5f, new TweenParms().Prop("position", this.paintball.transform.position + new Vector3(-0.4f, 0f, 0f)).OnComplete(delegate(TweenEvent o)
					{
						this.paintball.SetActive(false);
					}));
				}
				break;
			case 1:
				if (this.anim[this.currentAnim].normalizedTime >= 0.3f)
				{
					this.animStep = 2;
					if (this.paintballTween != null)
					{
						this.paintballTween.Kill();
					}
					this.paintball.SetActive(true);
					UsefulFunctions.SetLocalPositionRelativeTo(this.paintball, new Vector3(0.017f, -0.033f, 0.029f), MonsterObject.Instance.joints.rightFingers2JNT.joint.gameObject);
					this.paintballTween = HOTween.To(this.paintball.transform, 0.5f, new TweenParms().Prop("position", this.paintball.transform.position + new Vector3(0.4f, 0f, 0f)).OnComplete(delegate(TweenEvent o)
					{
						this.paintball.SetActive(false);
					}));
				}
				break;
			case 2:
				if (this.anim[this.currentAnim].normalizedTime >= 0.77f)
				{
					this.animStep = 3;
					if (this.paintballTween != null)
					{
						this.paintballTween.Kill();
					}
					this.paintball.SetActive(true);
					UsefulFunctions.SetLocalPositionRelativeTo(this.paintball, new Vector3(0f, -0.033f, 0.027f), MonsterObject.Instance.joints.rightFingers2JNT.joint.gameObject);
					this.paintballTween = HOTween.To(this.paintball.transform, 0.15f, new TweenParms().Prop("position", Camera.main.transform.position).OnComplete(delegate(TweenEvent o)
					{
						this.paintball.SetActive(false);
					}));
				}
				break;
			case 3:
				if (this.anim[this.currentAnim].normalizedTime >= 0.8f)
				{
					this.animStep = 4;
					// Looked up by name if the serialized reference is missing; every effect below
					// tolerates not finding it.
					if (this.screenCover == null)
					{
						this.screenCover = GameObject.Find("ScreenCover");
					}
					if (this.screenCover != null)
					{
						this.particleTimer = 1f;
						this.screenSplatAlpha = 1f;
						UsefulFunctions.SetAlphaOnObjectMaterials(this.screenCover, this.screenSplatAlpha, false);
						this.screenSplatWait = 1f;
						this.screenCover.renderer.material.SetFloat("_HueShift", MonsterObject.Instance.armsHue * 360f);
						UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/PaintballSplats/Splat1");
					}
				}
				break;
			case 4:
				if (this.anim[this.currentAnim].normalizedTime >= 0.83f)
				{
					this.animStep = 5;
					if (this.paintballTween != null)
					{
						this.paintballTween.Kill();
					}
					this.paintball.SetActive(true);
					UsefulFunctions.SetLocalPositionRelativeTo(this.paintball, new Vector3(0f, -0.033f, 0.027f), MonsterObject.Instance.joints.rightFingers2JNT.joint.gameObject);
					this.paintballTween = HOTween.To(this.paintball.transform, 0.15f, new TweenParms().Prop("position", Camera.main.transform.position).OnComplete(delegate(TweenEvent o)
					{
						this.paintball.SetActive(false);
					}));
				}
				break;
			case 5:
				if (this.anim[this.currentAnim].normalizedTime >= 0.86f)
				{
					this.animStep = 6;
					this.screenSplatWait = 1f;
					if (this.screenCover != null)
					{
						UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/PaintballSplats/Splat2");
					}
				}
				break;
			case 6:
				if (this.anim[this.currentAnim].normalizedTime >= 0.9f)
				{
					this.animStep = 7;
					if (this.paintballTween != null)
					{
						this.paintballTween.Kill();
					}
					this.paintball.SetActive(true);
					UsefulFunctions.SetLocalPositionRelativeTo(this.paintball, new Vector3(0f, -0.033f, 0.027f), MonsterObject.Instance.joints.rightFingers2JNT.joint.gameObject);
					this.paintballTween = HOTween.To(this.paintball.transform, 0.15f, new TweenParms().Prop("position", Camera.main.transform.position).OnComplete(delegate(TweenEvent o)
					{
						this.paintball.SetActive(false);
					}));
				}
				break;
			case 7:
				if (this.anim[this.currentAnim].normalizedTime >= 0.93f)
				{
					this.animStep = 8;
					this.screenSplatWait = 1f;
					if (this.screenCover != null)
					{
						UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/PaintballSplats/Splat3");
					}
				}
				break;
			}
			break;
		// Rock stages: at 0.13 a ground rock appears with a bash, and at 0.29 and 0.34 it grows
		// through the next models while clones scatter. At 0.5 the rock moves to the hand, and at
		// 0.66 it is thrown and the clones shrink away.
		case "RockThrow":
			switch (this.animStep)
			{
			case 0:
				if (this.anim[this.currentAnim].normalizedTime >= 0.13f)
				{
					this.animStep = 1;
					MonsterObject.Instance.handRock.SetActive(false);
					MonsterObject.Instance.groundRock2.SetActive(false);
					MonsterObject.Instance.groundRock3.SetActive(false);
					MonsterObject.Instance.groundRock1.transform.localPosition = new Vector3(0.05813f, -0.02776f, 0.0404f);
					MonsterObject.Instance.groundRock1.transform.localScale = new Vector3(4.124f, 4.124f, 4.124f);
					MonsterObject.Instance.groundRock1.transform.localRotation = Quaternion.Euler(new Vector3(357.4f, 6.55f, 1.6f));
					ParticleSystem groundRockBash = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.GroundBash, 0.1f);
					groundRockBash.transform.localPosition = new Vector3(-0.058f, 0f, -0.03338f);
					groundRockBash.Play();
					GameplayCamera.Instance.ShakeCamera(0.003f, 0.1f);
					MonsterObject.Instance.groundRock1.SetActive(true);
					// From here on PlayAnim treats the rocks as needing cleanup if the clip is
					// interrupted.
					this.rocksActive = true;
				}
				break;
			case 1:
				if (this.anim[this.currentAnim].normalizedTime >= 0.29f)
				{
					this.animStep = 2;
					GameObject firstRock = UnityEngine.Object.Instantiate(MonsterObject.Instance.groundRock1) as GameObject;
					firstRock.transform.parent = MonsterObject.Instance.mainMonster.transform.parent;
					firstRock.transform.localPosition = new Vector3(0.0913f, -0.0277f, 0.0347f);
					firstRock.transform.localEulerAngles = new Vector3(0f, 70f, 0f);
					firstRock.transform.localScale = new Vector3(4.124f, 4.124f, 4.124f);
					GameObject secondRock = UnityEngine.Object.Instantiate(MonsterObject.Instance.groundRock1) as GameObject;
					secondRock.transform.parent = MonsterObject.Instance.mainMonster.transform.parent;
					secondRock.transform.localPosition = new Vector3(0.0107f, -0.022f, 0.0654f);
					secondRock.transform.localEulerAngles = new Vector3(0f, 281f, 0f);
					secondRock.transform.localScale = new Vector3(3.3f, 3.3f, 3.3f);
					// The clones are tracked so the next stage, PlayAnim or DestoryExtraRocks can
					// remove them.
					this.extraRocks = new List<GameObject>();
					this.extraRocks.Add(firstRock);
					this.extraRocks.Add(secondRock);
					ParticleSystem extraRocksBash = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.GroundBash, 0.1f);
					extraRocksBash.transform.localPosition = new Vector3(0.07f, 0f, 0.0108f);
					extraRocksBash.Play();
					GameplayCamera.Instance.ShakeCamera(0.004f, 0.1f);
					MonsterObject.Instance.groundRock1.SetActive(false);
					MonsterObject.Instance.groundRock2.SetActive(true);
					MonsterObject.Instance.groundRock2.transform.localPosition = new Vector3(0.05813f, -0.01557f, 0.0404f);
					MonsterObject.Instance.groundRock2.transform.localScale = new Vector3(4.124f, 4.124f, 4.124f);
					MonsterObject.Instance.groundRock2.transform.localRotation = Quaternion.Euler(new Vector3(357.4f, 6.55f, 1.6f));
					ParticleSystem groundRockBash = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.GroundBash, 0.2f);
					groundRockBash.transform.localPosition = new Vector3(-0.058f, 0f, -0.03338f);
					groundRockBash.Play();
				}
				break;
			case 2:
				if (this.anim[this.currentAnim].normalizedTime >= 0.34f)
				{
					this.animStep = 3;
					// The two earlier clones are replaced by three new ones built from both rock
					// models.
					foreach (GameObject rock in this.extraRocks)
					{
						UnityEngine.Object.Destroy(rock);
					}
					this.extraRocks = new List<GameObject>();
					GameObject firstRock = UnityEngine.Object.Instantiate(MonsterObject.Instance.groundRock2) as GameObject;
					firstRock.transform.parent = MonsterObject.Instance.mainMonster.transform.parent;
					firstRock.transform.localPosition = new Vector3(0.0913f, -0.01521591f, 0.0347f);
					firstRock.transform.localEulerAngles = new Vector3(0f, 70f, 0f);
					firstRock.transform.localScale = new Vector3(4.124f, 4.124f, 4.124f);
					firstRock.name = "rock1";
					GameObject secondRock = UnityEngine.Object.Instantiate(MonsterObject.Instance.groundRock2) as GameObject;
					secondRock.transform.parent = MonsterObject.Instance.mainMonster.transform.parent;
					secondRock.transform.localPosition = new Vector3(0.0107f, -0.01115663f, 0.0654f);
					secondRock.transform.localEulerAngles = new Vector3(0f, 281f, 0f);
					secondRock.transform.localScale = new Vector3(3.3f, 3.3f, 3.3f);
					secondRock.name = "rock2";
					GameObject thirdRock = UnityEngine.Object.Instantiate(MonsterObject.Instance.groundRock1) as GameObject;
					thirdRock.transform.parent = MonsterObject.Instance.mainMonster.transform.parent;
					thirdRock.transform.localPosition = new Vector3(0.0347f, -0.0277f, -0.0502f);
					thirdRock.transform.localEulerAngles = new Vector3(0f, 7f, 0f);
					thirdRock.transform.localScale = new Vector3(4.124f, 4.124f, 4.124f);
					thirdRock.SetActive(true);
					thirdRock.name = "rock3";
					this.extraRocks.Add(firstRock);
					this.extraRocks.Add(secondRock);
					this.extraRocks.Add(thirdRock);
					ParticleSystem extraRocksBash = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.GroundBash, 0.2f);
					extraRocksBash.transform.localPosition = new Vector3(0.07f, 0f, 0.0108f);
					extraRocksBash.Play();
					GameplayCamera.Instance.ShakeCamera(0.005f, 0.1f);
					MonsterObject.Instance.groundRock2.SetActive(false);
					MonsterObject.Instance.groundRock3.SetActive(true);
					// A previous throw may have left this rock with gravity and velocity from
					// SmashScreenWithRock, so physics is neutralised before it is placed again.
					if (MonsterObject.Instance.groundRock3.rigidbody != null)
					{
						MonsterObject.Instance.groundRock3.rigidbody.useGravity = false;
						MonsterObject.Instance.groundRock3.rigidbody.velocity = Vector3.zero;
					}
					MonsterObject.Instance.groundRock3.transform.localPosition = new Vector3(0.05813f, -0.003954f, 0.0404f);
					MonsterObject.Instance.groundRock3.transform.localScale = new Vector3(4.124f, 4.124f, 4.124f);
					MonsterObject.Instance.groundRock3.transform.localRotation = Quaternion.Euler(new Vector3(357.4f, 6.55f, 1.6f));
					ParticleSystem groundRockBash = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.GroundBash, 0.3f);
					groundRockBash.transform.localPosition = new Vector3(-0.058f, 0f, -0.03338f);
					groundRockBash.Play();
				}
				break;
			case 3:
				if (this.anim[this.currentAnim].normalizedTime >= 0.5f)
				{
					this.animStep = 4;
					MonsterObject.Instance.handRock.SetActive(true);
					MonsterObject.Instance.groundRock3.SetActive(false);
				}
				break;
			case 4:
				if (this.anim[this.currentAnim].normalizedTime >= 0.66f)
				{
					this.animStep = 5;
					MonsterObject.Instance.handRock.SetActive(false);
					MonsterObject.Instance.groundRock3.SetActive(true);
					MonsterObject.Instance.groundRock3.transform.localPosition = new Vector3(-0.01709f, 0.2568f, 0.0524f);
					MonsterObject.Instance.groundRock3.transform.localRotation = Quaternion.Euler(new Vector3(29.255f, 214.58f, 164.34f));
					// In AR the rock flies off into the scene and is hidden. Otherwise it reaches
					// a fixed world point in 0.085 seconds and cracks the screen.
					if (TempVariables.Instance.currentState == CurrentState.AR)
					{
						HOTween.To(MonsterObject.Instance.groundRock3.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(-0.1f, 0.5189f, 1.907f)).OnComplete(delegate(TweenEvent o)
						{
							MonsterObject.Instance.groundRock3.SetActive(false);
						}));
					}
					else
					{
						HOTween.To(MonsterObject.Instance.groundRock3.transform, 0.085f, new TweenParms().Prop("position", new Vector3(0.016f, 0.1025f, -0.574f)).OnComplete(delegate(TweenEvent o)
						{
							this.SmashScreenWithRock();
						}));
					}
					foreach (GameObject rock in this.extraRocks)
					{
						HOTween.To(rock.transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(0f, 0f, 0f)).OnComplete(delegate(TweenEvent o)
						{
							this.DestoryExtraRocks();
						}));
					}
				}
				break;
			}
			break;
		// Three scratch textures at 0.68, 0.76 and 0.88, each restarting the one-second overlay
		// hold, with the camera shake growing each time.
		case "Werewolf":
			switch (this.animStep)
			{
			case 0:
				if (this.anim[this.currentAnim].normalizedTime >= 0.68f)
				{
					this.animStep = 1;
					if (this.screenCover == null)
					{
						this.screenCover = GameObject.Find("ScreenCover");
					}
					if (this.screenCover != null)
					{
						this.screenSplatAlpha = 1f;
						UsefulFunctions.SetAlphaOnObjectMaterials(this.screenCover, this.screenSplatAlpha, false);
						this.screenCover.SetActive(true);
						this.screenSplatWait = 1f;
						UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/WerewolfScratches/WW_Scratch_01");
						GameplayCamera.Instance.ShakeCamera(0.002f, 0.1f);
					}
				}
				break;
			case 1:
				if (this.anim[this.currentAnim].normalizedTime >= 0.76f)
				{
					this.animStep = 2;
					this.screenSplatWait = 1f;
					if (this.screenCover != null)
					{
						UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/WerewolfScratches/WW_Scratch_02");
					}
					GameplayCamera.Instance.ShakeCamera(0.003f, 0.1f);
				}
				break;
			case 2:
				if (this.anim[this.currentAnim].normalizedTime >= 0.88f)
				{
					this.animStep = 3;
					this.screenSplatWait = 1f;
					if (this.screenCover != null)
					{
						UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/WerewolfScratches/WW_Scratch_04");
					}
					GameplayCamera.Instance.ShakeCamera(0.005f, 0.1f);
				}
				break;
			}
			break;
		// The tornado is instantiated directly at the monster's position rather than through
		// ParticleManager.
		case "DoneCustomizing":
			if (this.animStep == 0 && this.anim[this.currentAnim].normalizedTime >= 0.2f)
			{
				this.animStep = 1;
				ParticleSystem tornado = UnityEngine.Object.Instantiate(ParticleManager.Inst.Tornado) as ParticleSystem;
				tornado.transform.position = MonsterObject.Instance.mainMonster.transform.position;
			}
			break;
		// The fly appears on the clip's first frame. The shadow is hidden at 0.66, which Update
		// allows only during this clip, and shown again from 0.928.
		case "FlySwatting":
			switch (this.animStep)
			{
			case 0:
				this.animStep = 1;
				MonsterObject.Instance.fly.SetActive(true);
				break;
			case 1:
				if (this.anim[this.currentAnim].normalizedTime >= 0.66f)
				{
					this.animStep = 2;
					MonsterObject.Instance.shadow.SetActive(false);
				}
				break;
			case 2:
				if (this.anim[this.currentAnim].normalizedTime >= 0.86f)
				{
					this.animStep = 3;
					if (this.screenCover == null)
					{
						this.screenCover = GameObject.Find("ScreenCover");
					}
					// Full-alpha splat held for one second, then faded by Update.
					this.screenSplatWait = 1f;
					this.screenSplatAlpha = 1f;
					UsefulFunctions.SetAlphaOnObjectMaterials(this.screenCover, this.screenSplatAlpha, false);
					if (this.screenCover != null)
					{
						UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/FlySplat");
						this.screenCover.SetActive(true);
					}
					GameplayCamera.Instance.ShakeCamera(0.005f, 0.1f);
					MonsterObject.Instance.fly.SetActive(false);
				}
				break;
			case 3:
				if (this.anim[this.currentAnim].normalizedTime >= 0.928f)
				{
					MonsterObject.Instance.shadow.SetActive(true);
				}
				break;
			}
			break;
		// Fires on the clip's first frame. x is fixed while y and z follow the back1 joint.
		case "Fart1":
			if (this.animStep == 0)
			{
				this.animStep = 1;
				ParticleSystem fart = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.Fart1, 0.05f);
				fart.transform.position = new Vector3(-0.004f, MonsterObject.Instance.joints.back1JNT.joint.transform.position.y, MonsterObject.Instance.joints.back1JNT.joint.transform.position.z);
				fart.transform.localEulerAngles = new Vector3(278f, 270f, 90f);
			}
			break;
		// From 0.15 to 0.9 the burp is shown as a two-texture flipbook; Update also hides it if
		// the clip is cut short.
		case "Fart2":
			switch (this.animStep)
			{
			case 0:
				if (this.anim[this.currentAnim].normalizedTime >= 0.15f)
				{
					this.animStep = 1;
					this.burp.SetActive(true);
					this.burpFrame1 = true;
					UsefulFunctions.SetNewTexture(this.burp, "_Project/Textures/Games/FartSimon/Burp_01");
					this.burpFlipTime = 0.05f;
				}
				break;
			case 1:
				if (this.anim[this.currentAnim].normalizedTime >= 0.9f)
				{
					this.animStep = 2;
					this.burp.SetActive(false);
				}
				break;
			}
			if (this.burp.activeSelf)
			{
				this.burpFlipTime -= Time.deltaTime;
				if (this.burpFlipTime <= 0f)
				{
					string id = "_Project/Textures/Games/FartSimon/";
					// When burpFrame1 is true the second texture is set and the flag flips, so the
					// frames alternate every 0.05 seconds.
					UsefulFunctions.SetNewTexture(this.burp, id + ((!this.burpFrame1) ? "Burp_01" : "Burp_02"));
					this.burpFrame1 = !this.burpFrame1;
					this.burpFlipTime = 0.05f;
				}
			}
			break;
		// The tongue shows from 0.2 to 0.85, with a spit burst when it appears.
		case "Fart3":
			switch (this.animStep)
			{
			case 0:
				if (this.anim[this.currentAnim].normalizedTime >= 0.2f)
				{
					this.animStep = 1;
					MonsterObject.Instance.tongue.SetActive(true);
					ParticleSystem spit = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.TongueSpit, 0.05f);
					spit.transform.parent = MonsterObject.Instance.joints.mouthUpperLeftJNT.joint.transform;
					spit.transform.localPosition = new Vector3(0.0059f, 0f, 0.001654f);
					spit.transform.localEulerAngles = new Vector3(26f, 185f, 233f);
				}
				break;
			case 1:
				if (this.anim[this.currentAnim].normalizedTime >= 0.85f)
				{
					this.animStep = 2;
					MonsterObject.Instance.tongue.SetActive(false);
				}
				break;
			}
			break;
		case "Fart4":
			if (this.animStep == 0)
			{
				this.animStep = 1;
				ParticleSystem thunderbolt = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.Thunderbolt, 0.05f);
				thunderbolt.transform.position = MonsterObject.Instance.monsterAll.transform.position + new Vector3(0f, 0f, 0.02f);
				thunderbolt.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
			}
			break;
		// At 0.3 the state moves to CLEANING_PUKE, so Update later returns the clip to Idle when
		// it ends. A fountain runs from 0.45 to 0.51 and again from 0.67, and three screen splats
		// land at 0.68, 0.72 and 0.73. A final callback then sets up paint-based cleaning.
		case "Puke":
			switch (this.animStep)
			{
			case 0:
				this.animStep = 1;
				// Interaction is switched off on the clip's first frame and only restored by the
				// final callback.
				TempVariables.Instance.allowInteraction = false;
				break;
			case 1:
				if (this.anim[this.currentAnim].normalizedTime >= 0.3f)
				{
					this.animStep = 2;
					TempVariables.Instance.SetCurrentState(CurrentState.CLEANING_PUKE);
					TempVariables.Instance.allowInteraction = false;
					ParticleSystem rightPuke = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.MiniPukeFountain, 0.05f);
					rightPuke.transform.parent = MonsterObject.Instance.joints.mouthUpperRightJNT.joint.transform;
					rightPuke.transform.localPosition = Vector3.zero;
					rightPuke.transform.localEulerAngles = new Vector3(6f, 270f, 280f);
					ParticleSystem leftPuke = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.MiniPukeFountain, 0.05f);
					leftPuke.transform.parent = MonsterObject.Instance.joints.mouthUpperLeftJNT.joint.transform;
					leftPuke.transform.localPosition = Vector3.zero;
					leftPuke.transform.localEulerAngles = new Vector3(346f, 247f, 277f);
				}
				break;
			case 2:
				if (this.anim[this.currentAnim].normalizedTime >= 0.45f)
				{
					this.animStep = 3;
					if (this.pukeFountain != null)
					{
						// The old fountain is destroyed so only one exists.
						UnityEngine.Object.Destroy(this.pukeFountain.gameObject);
						this.pukeFountain = null;
					}
					this.pukeFountain = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.PukeFountain, 0.05f);
					this.pukeFountain.transform.parent = MonsterObject.Instance.joints.mouthUpperMidJNT.joint.transform;
					this.pukeFountain.transform.localPosition = new Vector3(0.02f, 0.015f, 0f);
					this.pukeFountain.transform.localEulerAngles = new Vector3(90f, 180f, 180f);
					// Parenting to the mouth joint places it, and detaching keeps that world pose
					// so it stays put while the head moves.
					this.pukeFountain.transform.parent = null;
					this.pukeFountain.Play();
				}
				break;
			case 3:
				if (this.anim[this.currentAnim].normalizedTime >= 0.48f)
				{
					this.animStep = 4;
					SoundManager.Instance.PlaySound("Splat4");
					UsefulFunctions.SetAlphaOnObjectMaterials(this.pukeGroundPlane, 1f, false);
					this.pukeGroundPlane.SetActive(true);
					this.pukeGroundPlane.transform.localPosition = new Vector3(0.0396f, -0.02f, 0.079f);
					this.pukeGroundPlane.transform.localEulerAngles = Vector3.zero;
					this.pukeGroundPlane.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
					// The ground decal grows from 0.02 to 0.033 scale over 0.1 seconds; Update
					// fades it after the clip.
					HOTween.To(this.pukeGroundPlane.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(0.033f, 0.033f, 0.033f)));
				}
				break;
			case 4:
				if (this.anim[this.currentAnim].normalizedTime >= 0.51f)
				{
					this.animStep = 5;
					this.pukeFountain.Stop();
				}
				break;
			case 5:
				if (this.anim[this.currentAnim].normalizedTime >= 0.67f)
				{
					this.animStep = 6;
					if (this.pukeFountain == null)
					{
						this.pukeFountain = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.PukeFountain, 0.05f);
					}
					this.pukeFountain.transform.parent = MonsterObject.Instance.joints.mouthUpperMidJNT.joint.transform;
					this.pukeFountain.transform.localPosition = new Vector3(0.02f, 0.015f, 0f);
					this.pukeFountain.transform.localEulerAngles = new Vector3(90f, 180f, 180f);
					this.pukeFountain.transform.parent = null;
					this.pukeFountain.Play();
				}
				break;
			case 6:
				if (this.anim[this.currentAnim].normalizedTime >= 0.68f)
				{
					this.animStep = 7;
					if (this.screenCover == null)
					{
						this.screenCover = GameObject.Find("ScreenCover");
					}
					if (this.screenCover != null)
					{
						SoundManager.Instance.PlaySound("Splat1");
						UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/Puke/PukeScreen1");
						this.screenCover.SetActive(true);
						this.screenSplatAlpha = 1f;
						// A 20-second hold keeps this splat up while the next ones arrive.
						this.screenSplatWait = 20f;
						UsefulFunctions.SetAlphaOnObjectMaterials(this.screenCover, this.screenSplatAlpha, false);
					}
					GameObject pukePiece1 = GameObject.Find("PukePiece1");
					if (pukePiece1 != null)
					{
						pukePiece1.SetActive(true);
						pukePiece1.transform.localScale = new Vector3(0.4640153f, 0.4640153f, 0.4640153f);
						pukePiece1.transform.localPosition = new Vector3(-1.534562f, 0f, 1f);
						HOTween.To(pukePiece1.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(-1.534562f, 0f, 1.230642f)));
					}
				}
				break;
			case 7:
				if (this.anim[this.currentAnim].normalizedTime >= 0.72f)
				{
					this.animStep = 8;
					if (this.screenCover == null)
					{
						this.screenCover = GameObject.Find("ScreenCover");
					}
					if (this.screenCover != null)
					{
						SoundManager.Instance.PlaySound("Splat2");
						UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/Puke/PukeScreen2");
						this.screenCover.SetActive(true);
						this.screenSplatAlpha = 1f;
						this.screenSplatWait = 20f;
						UsefulFunctions.SetAlphaOnObjectMaterials(this.screenCover, this.screenSplatAlpha, false);
					}
					GameObject pukePiece2 = GameObject.Find("PukePiece2");
					if (pukePiece2 != null)
					{
						pukePiece2.SetActive(true);
						pukePiece2.transform.localScale = new Vector3(0.2849099f, 0.2849099f, 0.2849099f);
						pukePiece2.transform.localPosition = new Vector3(1.296081f, 0f, -1.6f);
						HOTween.To(pukePiece2.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(1.296081f, 0f, -0.87606f)));
					}
				}
				break;
			case 8:
				if (this.anim[this.currentAnim].normalizedTime >= 0.73f)
				{
					this.animStep = 9;
					if (this.screenCover == null)
					{
						this.screenCover = GameObject.Find("ScreenCover");
					}
					if (this.screenCover != null)
					{
						SoundManager.Instance.PlaySound("Splat4");
						UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/Puke/PukeScreen3");
						this.screenCover.SetActive(true);
						this.screenSplatAlpha = 1f;
						// This hold far outlasts the clip, so the overlay stays until the callback
						// below sets a 60-second hold.
						this.screenSplatWait = 2000f;
						UsefulFunctions.SetAlphaOnObjectMaterials(this.screenCover, this.screenSplatAlpha, false);
					}
					GameObject pukePiece3 = GameObject.Find("PukePiece3");
					if (pukePiece3 != null)
					{
						pukePiece3.SetActive(true);
						pukePiece3.transform.localScale = new Vector3(0.152179f, 0.152179f, 0.152179f);
						pukePiece3.transform.localPosition = new Vector3(-1.478089f, 0f, -1.592036f);
						pukePiece3.transform.eulerAngles = new Vector3(45f, 90f, 270f);
						this.pukePiece3Rotation = 0f;
						HOTween.To(pukePiece3.transform, 0.75f, new TweenParms().Prop("localPosition", new Vector3(-1.478089f, 0f, -1.29258f)).OnComplete(delegate(TweenEvent o)
						{
							// Once the last piece has slid in: hunger is set to 50, the three
							// pieces collapse to zero scale, the final splat appears, and the
							// overlay becomes paintable and clickable. The state returns to
							// CLEANING_PUKE with interaction back on. Cleaning ends when Update's
							// fade begins, after 60 seconds or sooner through
							// StartFadeOutOfScreenCover.
							Feeding.inst.hungerLevel = 50f;
							GameObject firstPiece = GameObject.Find("PukePiece1");
							if (firstPiece != null)
							{
								firstPiece.transform.localScale = Vector3.zero;
							}
							GameObject secondPiece = GameObject.Find("PukePiece2");
							if (secondPiece != null)
							{
								secondPiece.transform.localScale = Vector3.zero;
							}
							GameObject thirdPiece = GameObject.Find("PukePiece3");
							if (thirdPiece != null)
							{
								thirdPiece.transform.localScale = Vector3.zero;
							}
							if (this.screenCover == null)
							{
								this.screenCover = GameObject.Find("ScreenCover");
							}
							if (this.screenCover != null)
							{
								SoundManager.Instance.PlaySound("Splat3");
								UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/Puke/PukeScreen_Final");
								this.screenCover.SetActive(true);
								this.screenSplatAlpha = 1f;
								this.screenSplatWait = 60f;
								UsefulFunctions.SetAlphaOnObjectMaterials(this.screenCover, this.screenSplatAlpha, false);
							}
							TempVariables.Instance.changedCustomPaintedSkin = true;
							// Any earlier paint script is removed so painting starts from the new
							// splat texture.
							if (this.screenCover.GetComponent<TexturePaintScript>() != null)
							{
								UnityEngine.Object.Destroy(this.screenCover.GetComponent<TexturePaintScript>());
							}
							TexturePaintScript texturePaintScript = this.screenCover.AddComponent<TexturePaintScript>();
							texturePaintScript.materialTextureSlot = "_MainTex";
							texturePaintScript.startingColorTextureSource = (this.screenCover.renderer.material.GetTexture("_MainTex") as Texture2D);
							texturePaintScript.use3DPaint = false;
							texturePaintScript.uvScaleBias = 0.1f;
							texturePaintScript.resolution = 512;
							texturePaintScript.useStartColorTexture = true;
							texturePaintScript.syncWithUpdate = false;
							texturePaintScript.colorUpdateFPS = 30f;
							// Slow devices paint at 256 instead of 512.
							if (TempVariables.slowDevice)
							{
								texturePaintScript.resolution = 256;
							}
							GameObject.Find("paintBrush").GetComponent<PukeCleaning>().Setup();
							this.screenCover.collider.enabled = true;
							TopMenu.inst.SwitchRoom(Room.Home);
							TempVariables.Instance.SetCurrentState(CurrentState.CLEANING_PUKE);
							TempVariables.Instance.allowInteraction = true;
						}));
					}
				}
				break;
			case 9:
				if (this.anim[this.currentAnim].normalizedTime >= 0.95f)
				{
					this.animStep = 10;
					if (this.pukeFountain != null)
					{
						this.pukeFountain.Stop();
					}
				}
				break;
			}
			// During the last two stages the value is clamped to 30; for any time from 0.73 on, it
			// is exactly 30, giving an x angle of 90.
			if (this.animStep == 9 || this.animStep == 10)
			{
				this.pukePiece3Rotation = Mathf.Clamp(30f + (this.anim[this.currentAnim].normalizedTime - 0.73f) / 1f, 0f, 30f);
				GameObject pukePiece3 = GameObject.Find("PukePiece3");
				if (pukePiece3 != null)
				{
					// World angles are set while detached, then the old parent is restored. The
					// local scale is reapplied unless the final callback has collapsed the piece
					// to zero.
					Transform parent = pukePiece3.transform.parent;
					pukePiece3.transform.parent = null;
					pukePiece3.transform.eulerAngles = new Vector3(60f + this.pukePiece3Rotation, 90f, 270f);
					pukePiece3.transform.parent = parent;
					if (pukePiece3.transform.localScale != Vector3.zero)
					{
						pukePiece3.transform.localScale = new Vector3(0.152179f, 0.152179f, 0.152179f);
					}
				}
			}
			break;
		// The snowball appears at 0.7; at 0.9 it becomes a screen splat held 1.5 seconds, with
		// sounds, vibration and a camera shake.
		case "SnowballThrow":
			switch (this.animStep)
			{
			case 0:
				if (this.anim[this.currentAnim].normalizedTime >= 0.7f)
				{
					MonsterObject.Instance.snowball.SetActive(true);
					this.animStep = 1;
				}
				break;
			case 1:
				if (this.anim[this.currentAnim].normalizedTime >= 0.9f)
				{
					this.animStep = 2;
					if (this.screenCover == null)
					{
						this.screenCover = GameObject.Find("ScreenCover");
					}
					if (this.screenCover != null)
					{
						UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/XmasSnowBall_Final");
						this.screenCover.SetActive(true);
						this.screenSplatAlpha = 1f;
						this.screenSplatWait = 1.5f;
						UsefulFunctions.SetAlphaOnObjectMaterials(this.screenCover, this.screenSplatAlpha, false);
					}
					MonsterObject.Instance.snowball.SetActive(false);
					SoundManager.Instance.PlaySound("SnowballSplat");
					SoundManager.Instance.PlaySound("XmasLaugh");
					this.VibrateDevice();
					GameplayCamera.Instance.ShakeCamera(0.009f, 0.08f);
				}
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Covers the screen with broken glass for 1.5 seconds, then hands the rock to physics: a
	/// Rigidbody is added if missing and given gravity and an upward, forward impulse. RockThrow's
	/// next run turns gravity off again before reusing it.
	/// </summary>
	private void SmashScreenWithRock()
	{
		if (this.screenCover == null)
		{
			this.screenCover = GameObject.Find("ScreenCover");
		}
		if (this.screenCover != null)
		{
			UsefulFunctions.SetNewTexture(this.screenCover, "_Project/Textures/FX/BrokenGlass_02");
			this.screenCover.SetActive(true);
			this.screenSplatAlpha = 1f;
			this.screenSplatWait = 1.5f;
			UsefulFunctions.SetAlphaOnObjectMaterials(this.screenCover, this.screenSplatAlpha, false);
		}
		this.VibrateDevice();
		GameplayCamera.Instance.ShakeCamera(0.009f, 0.08f);
		if (MonsterObject.Instance.groundRock3.rigidbody == null)
		{
			MonsterObject.Instance.groundRock3.AddComponent("Rigidbody");
		}
		MonsterObject.Instance.groundRock3.rigidbody.velocity = Vector3.zero;
		MonsterObject.Instance.groundRock3.rigidbody.useGravity = true;
		MonsterObject.Instance.groundRock3.rigidbody.mass = 1f;
		MonsterObject.Instance.groundRock3.rigidbody.AddForce(new Vector3(0.08f, 0.35f, 0.55f), ForceMode.Impulse);
	}

	/// <summary>
	/// Entries may already be destroyed by an earlier pass; Unity's null comparison skips them.
	/// Replacing the list lets later tween callbacks find nothing left.
	/// </summary>
	private void DestoryExtraRocks()
	{
		foreach (GameObject gameObject in this.extraRocks)
		{
			if (gameObject != null)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		this.rocksActive = false;
		this.extraRocks = new List<GameObject>();
	}

	/// <summary>
	/// Vibration is skipped in the editor.
	/// </summary>
	public void VibrateDevice()
	{
		if (!Application.isEditor)
		{
			Handheld.Vibrate();
		}
	}
}

/*
 * Runs a single on-screen popup for the game: LaunchPopup lays out the buttons and background for
 * a PopupType, Update reads taps while the popup is open, and ClosePopup plays the closing
 * animation. The popup is opened with a short HOTween "bulge" tween and closed with a matching
 * one. Each button handler writes an action key into whenFinished. DoWhenFinished runs that key
 * only after the popup has shrunk to zero, and it can chain into another popup. The popping flag,
 * isActive and the saved prevState are shared across these steps, so launch, animate, input and
 * finish must run in that order.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// Scene singleton, reached through Inst, that owns the popup's child objects (buttons,
/// backgrounds, text) assigned in the inspector.
/// </summary>
public class PopupManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so other scripts can reach the popup only after this object has woken;
	/// DoWhenFinished also goes through it to chain popups.
	/// </summary>
	public static PopupManager Inst;
	/// <summary>
	/// Scale the popup was placed at in the scene, captured in Start; the open tween grows to this
	/// size and the close tween shrinks from it.
	/// </summary>
	Vector3 startScale;
	/// <summary>
	/// Chosen by LaunchPopup and read by Update to decide which buttons are listened to.
	/// </summary>
	PopupType popupType;
	/// <summary>
	/// Action key run by DoWhenFinished after the close animation; LaunchPopup clears it, so any
	/// key set from outside must be set after the launch.
	/// </summary>
	string whenFinished = string.Empty;
	/// <summary>
	/// Menu name used only by the "SwapToMenu" action.
	/// </summary>
	public string menuToSwapTo = string.Empty;
	/// <summary>
	/// Overshoot factor for the pop animation: with 1.1 the popup briefly reaches 110% of
	/// startScale before settling or vanishing.
	/// </summary>
	const float maxBulgePercent = 1.1f;
	Piece selection1Piece, selection2Piece;
	
	/// <summary>
	/// True from LaunchPopup until DoWhenFinished; while true a second LaunchPopup call is ignored.
	/// </summary>
	public bool isActive;
	public GameObject background;
	public GameObject okButton;
	public GameObject cancelButton;
	public GameObject purchaseButton;
	public GameObject watchVideoButton;
	public GameObject orIcon;
	
	public GameObject noButton;
	public GameObject yesButton;
	public GameObject rateButton;
	public GameObject shareButton;
	
	public GameObject SweepstakesShareButton;
	public GameObject WinnerEveryWeek;

	
	public GameObject achivementsButton;
	public GameObject leaderboardButton;
	
	public GameObject SweepstakesLinkButton;
	
	/// <summary>
	/// Text field shown only for EMAIL_COLLECTOR; its text is checked and sent by the "SubmitEmail"
	/// action.
	/// </summary>
	public OrderTextBox emailBox;
	
	/// <summary>
	/// Receives the wrapped message, but image-based types (unlock, sweepstakes, GPLAY) blank it
	/// because their texture carries the message.
	/// </summary>
	public TextMesh text;//this is where the message will be displayed
	
	/// <summary>
	/// Textured panel used instead of the sized background for the unlock, sweepstakes and GPLAY
	/// layouts.
	/// </summary>
	public GameObject unlockBackground;
	public TextMesh unlockAllPriceText;
	
	//global state variables
	public CurrentState prevState;
	
	/// <summary>
	/// Monster set the "GoToMakeMenu" action looks for among the MakeMenu items to decide where to
	/// scroll.
	/// </summary>
	public MonsterSet passingMonsterSet;
	
	
	/// <summary>
	/// True while the open animation plays; Update ignores taps and ClosePopup does nothing until
	/// BackToNormalSize's tween completes.
	/// </summary>
	bool popping;
	/// <summary>
	/// Countdown in seconds that makes the sweepstakes share button pulse again every 3 seconds
	/// while that popup is open.
	/// </summary>
	float facebookButtonPopTimer;
	
	
	// Use this for initialization
	void Awake() {
		// Assigned in Awake rather than Start so scripts calling Inst from their own Start already
		// find it.
		Inst = this;
	}
	
	void Start() {
		// Keeps the authored scale as the open target before hiding the popup.
		startScale = transform.localScale;
		// Sets a default position; LaunchPopup later moves the popup per type relative to the main
		// camera.
		transform.localPosition = new Vector3(0, 0.0335f, 0.385f);
		// Zero scale keeps the popup invisible until LaunchPopup tweens it up.
		transform.localScale = Vector3.zero;
	}

	// Update is called once per frame
	void Update () {
		// Taps are read only once the popup is fully open, so a tap during the open tween does not
		// trigger a button or a close.
		if (isActive && !popping) {
			// Each case checks its buttons in else-if order, so at most one button acts per frame;
			// the back key is treated like the cancel or OK button of the type.
			switch (popupType) {
			case PopupType.UNLOCK_MONSTER:
			case PopupType.UNLOCK_MONSTER_OR_VIDEO:
				// The back key is folded into cancel, and hitBackButton is reset so the same press
				// is consumed here and not acted on again.
				if (TouchManager.Inst.isObjectTapped(cancelButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("BackButton");
					TouchManager.Inst.hitBackButton = false;
					// ClosePopup only starts an animation, so whenFinished can still be set after
					// it, as the video branch does; DoWhenFinished reads the key about 0.2 seconds
					// later.
					ClosePopup();
				} else if (TouchManager.Inst.isObjectTapped(unlockAllPriceText.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					UnlockManager.Purchase("com.LittleMonster.UnlockAll");
					ClosePopup();
				} else if (TouchManager.Inst.isObjectTapped(watchVideoButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					ClosePopup();
					// Starts the rewarded ad through the "ShowRewardedAd" action once the popup
					// has fully closed.
					whenFinished = "ShowRewardedAd";
				}
				break;
			case PopupType.PURCHASE:
				if (TouchManager.Inst.isObjectTapped(cancelButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("BackButton");
					TouchManager.Inst.hitBackButton = false;
					// Cancelling a purchase reloads the monster from the current save slot before
					// the popup closes.
					MonsterObject.Instance.TryToLoadMonster(MonsterObject.Instance.currentSaveFileIndex);
					ClosePopup();
				} else if (TouchManager.Inst.isObjectTapped(purchaseButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					UnlockManager.Purchase("com.LittleMonster.UnlockAll");
					ClosePopup();
				}
				break;
			case PopupType.EARN_COINS:
				if (TouchManager.Inst.isObjectTapped(cancelButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("BackButton");
					TouchManager.Inst.hitBackButton = false;
					ClosePopup();
				} else if (TouchManager.Inst.isObjectTapped(yesButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					ClosePopup();
					whenFinished = "GoToEarnCoinsMenu";
				}
				break;
			case PopupType.CONFIRMATION:
				if (TouchManager.Inst.isObjectTapped(cancelButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("BackButton");
					TouchManager.Inst.hitBackButton = false;
					ClosePopup();
				} else if (TouchManager.Inst.isObjectTapped(purchaseButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					okButton.SetActive(false);
					whenFinished = "BuyMonster";
					ClosePopup();
				}
				break;
			case PopupType.FIND_IN_GALLERY:
				if (TouchManager.Inst.isObjectTapped(okButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("ButtonPress");
					TouchManager.Inst.hitBackButton = false;
					whenFinished = string.Empty;
					ClosePopup();
				}
				break;
			case PopupType.NOTIFICATION:
				if (TouchManager.Inst.isObjectTapped(okButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("ButtonPress");
					TouchManager.Inst.hitBackButton = false;
					ClosePopup();
				}
				break;
			case PopupType.NOTIFICATION_AND_X:
				if (TouchManager.Inst.isObjectTapped(okButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					ClosePopup();
				} else if (TouchManager.Inst.isObjectTapped(cancelButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("BackButton");
					TouchManager.Inst.hitBackButton = false;
					// Sets the action that, after closing, opens a follow-up NOTIFICATION with
					// upload instructions.
					whenFinished = (popupType == PopupType.NOTIFICATION_AND_X ? "PressContinueToUpload" : string.Empty);
					ClosePopup();
				}
				break;
			case PopupType.BUY_OR_RATE:
				if (TouchManager.Inst.isObjectTapped(rateButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					whenFinished = "RateApp";
					ClosePopup();
				} else if (TouchManager.Inst.isObjectTapped(purchaseButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					whenFinished = "BuyMonster";
					ClosePopup();
				} else if (TouchManager.Inst.isObjectTapped(cancelButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("BackButton");
					TouchManager.Inst.hitBackButton = false;
					whenFinished = string.Empty;
					ClosePopup();
				}
				break;
			case PopupType.BUY_OR_SHARE:
				if (TouchManager.Inst.isObjectTapped(purchaseButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					whenFinished = "BuyMonster";
					ClosePopup();
				} else if (TouchManager.Inst.isObjectTapped(shareButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					whenFinished = "Share";
					ClosePopup();
				} else if (TouchManager.Inst.isObjectTapped(cancelButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("BackButton");
					TouchManager.Inst.hitBackButton = false;
					whenFinished = string.Empty;
					ClosePopup();
				}
				break;
			case PopupType.CLEAR_ALL_PAINT:
				if (TouchManager.Inst.isObjectTapped(cancelButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("BackButton");
					TouchManager.Inst.hitBackButton = false;
					whenFinished = string.Empty;
					ClosePopup();
				}
				else if (TouchManager.Inst.isObjectTapped(noButton.name)) {
					SoundManager.Instance.PlaySound("BackButton");
					whenFinished = string.Empty;
					ClosePopup();
				}
				else if (TouchManager.Inst.isObjectTapped(yesButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					whenFinished = string.Empty;
					// Paint is cleared at once on tap, before the close animation, and no
					// follow-up action is queued.
					PaintManager.Inst.ClearAllPaint();
					ClosePopup();
				}
				break;
			case PopupType.SHOULD_EXIT_APP:
				if (TouchManager.Inst.isObjectTapped(cancelButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("BackButton");
					TouchManager.Inst.hitBackButton = false;
					whenFinished = string.Empty;
					ClosePopup();
				}
				else if (TouchManager.Inst.isObjectTapped(noButton.name)) {
					SoundManager.Instance.PlaySound("BackButton");
					whenFinished = string.Empty;
					ClosePopup();
				}
				else if (TouchManager.Inst.isObjectTapped(yesButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					// The app is minimized through the "MinimizeApp" action only after the close
					// animation ends.
					whenFinished = "MinimizeApp";
					ClosePopup();
				}
				break;
			case PopupType.EMAIL_COLLECTOR:
				if (TouchManager.Inst.isObjectTapped(cancelButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("BackButton");
					TouchManager.Inst.hitBackButton = false;
					ClosePopup();
				}
				else if (TouchManager.Inst.isObjectTapped(yesButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					whenFinished = "SubmitEmail";
					ClosePopup();
				}
				break;
			case PopupType.KEEP_DESIGN:
				// Discarding the design reloads save slot 0 (see the note below), while Yes saves
				// and then, on tab 0, asks HomeGUI to check for the Christmas scene.
				if (TouchManager.Inst.isObjectTapped(noButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("BackButton");
					
					//resetting for next time! because on Beta, they might redesign the monster a lot in one sitting and keep discarding (especially in redesign review mode)
					MonsterObject.Instance.TryToLoadMonster(0);
					TouchManager.Inst.hitBackButton = false;
					ClosePopup();
				}
				else if (TouchManager.Inst.isObjectTapped(yesButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					MonsterObject.Instance.TryToSaveMonster(true, false);
					if (HomeGUI.Instance.currentTab == 0) {
						HomeGUI.Instance.CheckToDisplayXmasScene();
					}
					ClosePopup();
				}
				break;
			case PopupType.SWEEPSTAKES:
				// Entering the sweepstakes disables app interaction and recenters the camera pose,
				// and the popup stays open.
				if (TouchManager.Inst.isObjectTapped(SweepstakesShareButton.name)) {
					Metrics.Inst.SendMetric("ClickedEnterSweepstakes");
					SoundManager.Instance.PlaySound("ButtonPress");
					UnlockManager.DisableApp();
					TempVariables.Instance.allowInteraction = false;
					GameplayCamera.Instance.ResetPoseToCenter(false);
					
					// The tween targets the popup's current position, so nothing moves; it acts as
					// a 0.5 second timer before the screenshot flags are set and interaction is
					// allowed again.
					HOTween.To(transform, 0.5f, new TweenParms()
						        .Prop("localPosition", transform.localPosition)
						        .OnComplete(delegate (TweenEvent o) {
								ScreenshotTaker.Instance.hasSavedThisScreenshot = true;
								ScreenshotTaker.Instance.toSaveSweepstakesImage = true;
								TempVariables.Instance.allowInteraction = true;
								
							}));
				} else if (TouchManager.Inst.isObjectTapped(cancelButton.name) || TouchManager.Inst.hitBackButton) {
					// The share button is popped closed and its collider turned off at once, so it
					// can't be tapped during the close animation.
					UsefulFunctions.PopClose(SweepstakesShareButton);
					SweepstakesShareButton.collider.enabled = false;
					SoundManager.Instance.PlaySound("BackButton");
					TouchManager.Inst.hitBackButton = false;
					ClosePopup();
				} else if (TouchManager.Inst.isObjectTapped(SweepstakesLinkButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					Application.OpenURL("http://www.sweepstakes-rules.example/official-rules/");
				}

				// Runs every frame this popup is open, apart from during the open tween. Starting
				// from 3, after about 3 seconds the timer reaches 0, the button pops with the 1.1
				// bulge, and the timer resets to 3.
				facebookButtonPopTimer -= Time.deltaTime;
				if (facebookButtonPopTimer <= 0) {
					facebookButtonPopTimer = 3;
					UsefulFunctions.PopOpen(SweepstakesShareButton, new Vector3(0.008138178f, 0.008138178f, 0.008138178f), maxBulgePercent, 0.32f);
				}
				break;
			case PopupType.GPLAY:
				// In GPLAY only cancel or back closes the popup; the achievements and leaderboard
				// buttons open their views while the popup stays up.
				if (TouchManager.Inst.isObjectTapped(cancelButton.name) || TouchManager.Inst.hitBackButton) {
					SoundManager.Instance.PlaySound("BackButton");
					TouchManager.Inst.hitBackButton = false;
					ClosePopup();
				}
				else if (TouchManager.Inst.isObjectTapped(achivementsButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					Achievements.ShowAchievementList();
				}
				else if (TouchManager.Inst.isObjectTapped(leaderboardButton.name)) {
					SoundManager.Instance.PlaySound("ButtonPress");
					Achievements.ShowLeaderboard();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Shows a popup of the given type with text wrapped to lineLength characters per line. The
	/// call is ignored while a popup is active. It resets every optional control to hidden, sizes
	/// the generic background from the wrapped text, applies the type's fixed layout, saves the
	/// game state and starts the open tween. The popping flag is set first, so input and ClosePopup
	/// wait until the tween ends.
	/// </summary>
	public void LaunchPopup(string _text, int lineLength, PopupType _popupType) {
		if (!isActive) {
			popping = true;
			// Clears any action left from the previous popup; callers wanting an action call
			// SetWhenFinished after this method returns.
			whenFinished = string.Empty;
			
			popupType = _popupType;
			// Everything is hidden first so each type below only has to turn on its own controls;
			// the null checks let scenes omit the optional objects.
			if (unlockBackground != null) {
				unlockBackground.SetActive(false);
			}
			if(watchVideoButton != null)
			{
				watchVideoButton.SetActive(false);
				watchVideoButton.collider.enabled = false;
			}
			if (unlockAllPriceText != null) {
				unlockAllPriceText.collider.enabled = false;
				unlockAllPriceText.gameObject.SetActive(false);
			}
			
			okButton.SetActive(false);
			cancelButton.SetActive(false);
			// UNLOCK_MONSTER hides the cancel renderer to use it as an invisible tap area over its
			// texture, so the renderer is turned back on for every other type.
			cancelButton.renderer.enabled = true;
			purchaseButton.SetActive(false);
			orIcon.SetActive(false);
			
			noButton.SetActive(false);
			yesButton.SetActive(false);
			rateButton.SetActive(false);
			shareButton.SetActive(false);
			
			emailBox.gameObject.SetActive(false);
			emailBox.collider.enabled = false;
			
			text.renderer.enabled = true;
			
			if (achivementsButton != null) {
				achivementsButton.collider.enabled = false;
			}
			if (leaderboardButton != null) {
				leaderboardButton.collider.enabled = false;
			}
			
			if(SweepstakesShareButton != null) {
				SweepstakesShareButton.SetActive(false);
			}
			if(SweepstakesShareButton != null) {
				SweepstakesShareButton.collider.enabled = false;
			}
			if (SweepstakesLinkButton != null) {
				SweepstakesLinkButton.collider.enabled = false;
			}
			if (WinnerEveryWeek != null) {
				WinnerEveryWeek.SetActive(false);
			}
			
			// Wrapping happens before the line count is taken, so the background height follows
			// the wrapped text, not the caller's raw string.
			_text = UsefulFunctions.GetWrappedText(_text, lineLength);//so the text always fits in the box
			
													//get the line count so it sets the background correctly
			string[] lines = _text.Split('\n');
			// Split on newline, so a message wrapped into 4 lines gives lineCount 4 and an
			// unwrapped one gives 1.
			int lineCount = lines.Length;
			
			//these get modified to account for larger background as line count goes up or longer lines
			int remnantLength = Mathf.Clamp(lineLength - 14, 0, 1000);
			// Width grows 0.001 per character beyond 14: lineLength 24 gives remnantLength 10 and
			// a width of 0.029, while any lineLength of 14 or less stays at 0.019.
			float backgroundScaleX = 0.019f + 0.001f * remnantLength;//not perfect, but enough
			// Height grows 0.0025 per line beyond 2: 4 lines give 0.0142 + 0.005 = 0.0192, while 1
			// or 2 lines stay at 0.0142.
			float backgroundScaleZ = 0.0142f + 0.0025f * Mathf.Clamp(lineCount - 2, 0, 1000);
			
			// Set before the switch because the image-based types below overwrite it with an empty
			// string.
			text.text = _text;
			// Layout values are fixed per type, except the notification and buy-or types, which
			// take their size from the computed background scales.
			switch (popupType) {
			case PopupType.UNLOCK_MONSTER_OR_VIDEO:
				// The generic background is scaled to zero and the text blanked, so only the
				// unlock texture, the price and the two buttons show.
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0.02527171f, 0.385f), Camera.main.gameObject);
				background.transform.localPosition = Vector3.zero;
				background.transform.localScale = Vector3.zero;
				text.text = string.Empty;
				text.transform.localPosition = new Vector3(0, 0, 0.0286f);
				
				unlockBackground.SetActive(true);
				unlockBackground.transform.localPosition = Vector3.zero;
				unlockBackground.transform.localScale = new Vector3(0.03564066f, 0.03564066f, 0.03564066f);
				UsefulFunctions.SetNewTexture(unlockBackground, "_Project/Textures/gui/Popups/IAPorVIDEO");
				
				cancelButton.SetActive(true);
                cancelButton.transform.localPosition = new Vector3(-0.1250772f, 0, 0.1204469f);
				
				unlockAllPriceText.transform.localPosition = new Vector3(-0.069f, 0, 0.05f);
				unlockAllPriceText.transform.localScale = new Vector3(0.0055f, 0.0055f, 0.0055f);
				// The price label gets "$" before the value ParseManager returns for
				// "UnlockAllPrice", with 1.99f passed as the second argument; a returned 1.99
				// shows "$1.99".
				unlockAllPriceText.text = "$" + ParseManager.GetVariable("UnlockAllPrice", 1.99f).ToString();
				unlockAllPriceText.gameObject.SetActive(true);
				unlockAllPriceText.collider.enabled = true;
				
                watchVideoButton.transform.localPosition = new Vector3(-0.07124742f, 0, -0.08791837f);
				watchVideoButton.transform.localScale = new Vector3(0.01125422f, 0.0108766f, 0.0108766f);
				watchVideoButton.SetActive(true);
				watchVideoButton.collider.enabled = true;
				break;
			case PopupType.UNLOCK_MONSTER:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0.02527171f, 0.385f), Camera.main.gameObject);
				background.transform.localPosition = Vector3.zero;
				background.transform.localScale = Vector3.zero;
				text.text = string.Empty;
				text.transform.localPosition = new Vector3(0, 0, 0.0286f);
				
				unlockBackground.SetActive(true);
				unlockBackground.transform.localPosition = Vector3.zero;
				unlockBackground.transform.localScale = new Vector3(0.02549983f, 0.02549983f, 0.02549983f);
				UsefulFunctions.SetNewTexture(unlockBackground, "_Project/Textures/gui/Popups/IAPOnly");
				
				cancelButton.SetActive(true);
                // The cancel button is active but invisible here, leaving a tap area over the
                // close mark drawn in the IAPOnly texture.
                cancelButton.renderer.enabled = false;
				cancelButton.transform.localPosition = new Vector3(-0.1109868f, 0, 0.05568205f);
				
				unlockAllPriceText.transform.localPosition = new Vector3(-0.05894515f, 0, -0.0156965f);
				unlockAllPriceText.transform.localScale = new Vector3(0.0055f, 0.0055f, 0.0055f);
				unlockAllPriceText.text = "$" + ParseManager.GetVariable("UnlockAllPrice", 1.99f).ToString();
				unlockAllPriceText.gameObject.SetActive(true);
				unlockAllPriceText.collider.enabled = true;
				break;
			case PopupType.PURCHASE:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, -0.081f, 0.385f), Camera.main.gameObject);
				background.transform.localPosition = Vector3.zero;
				background.transform.localScale = new Vector3(0.0247f, 0.0165f, 0.0184f);
				text.transform.localPosition = new Vector3(0, 0, 0.0286f);

				cancelButton.SetActive(true);
				cancelButton.transform.localPosition = new Vector3(-0.1125f, 0, 0.08233f);
				purchaseButton.SetActive(true);
				purchaseButton.transform.localPosition = new Vector3(0, 0, -0.049f);
				purchaseButton.transform.localScale = new Vector3(0.0054f, 0.0054f, 0.0054f);
				break;
			case PopupType.CONFIRMATION:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0.0155f, 0.385f), Camera.main.gameObject);
				background.transform.localPosition = Vector3.zero;
				background.transform.localScale = new Vector3(0.0247f, 0.0165f, 0.0184f);
				text.transform.localPosition = new Vector3(0, 0, 0.0218f);

				cancelButton.SetActive(true);
				cancelButton.transform.localPosition = new Vector3(-0.097f, 0, 0.0655f);
				purchaseButton.SetActive(true);
				purchaseButton.transform.localPosition = new Vector3(0.001f, 0, -0.043f);
				purchaseButton.transform.localScale = new Vector3(0.0054f, 0.0054f, 0.0054f);
				break;
			case PopupType.FIND_IN_GALLERY:
			case PopupType.NOTIFICATION:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0.034f, 0.385f), Camera.main.gameObject);
				// Uses the text-derived width and height, so longer or more lines give a bigger
				// panel.
				background.transform.localScale = new Vector3(backgroundScaleX, 0.0112f, backgroundScaleZ);
				background.transform.localPosition = Vector3.zero;
				text.transform.localPosition = new Vector3(0, 0, 0.026f);
				
				okButton.SetActive(true);
				// The OK button sits below centre in proportion to the height: with height 0.0192
				// it lands at 0.0192 / 2 × -5.25 = -0.0504.
				okButton.transform.localPosition = new Vector3(0, 0, backgroundScaleZ / 2f * -5.25f);
				break;
			case PopupType.NOTIFICATION_AND_X:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0.034f, 0.385f), Camera.main.gameObject);
				background.transform.localScale = new Vector3(backgroundScaleX, 0.0112f, backgroundScaleZ);
				background.transform.localPosition = Vector3.zero;
				text.transform.localPosition = new Vector3(0, 0, 0.026f);
				
				okButton.SetActive(true);
				okButton.transform.localPosition = new Vector3(0, 0, backgroundScaleZ / 2f * -5.25f);
				
				cancelButton.SetActive(true);
				// The X is pinned to the top-left corner in proportion to the panel: width 0.029
				// and height 0.0192 give (-0.1334, 0, 0.08544).
				cancelButton.transform.localPosition = new Vector3(backgroundScaleX / 2f * -9.2f, 0, backgroundScaleZ / 2f * 8.9f);
				break;
			case PopupType.DELETE_OR_LOAD:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0, 0.385f), Camera.main.gameObject);
				background.transform.localPosition = Vector3.zero;
				background.transform.localScale = new Vector3(0.029876f, 0.01459f, 0.0185f);
				text.transform.localPosition = new Vector3(0, 0, 0.026f);
				
				orIcon.SetActive(true);
				cancelButton.SetActive(true);
				cancelButton.transform.localPosition = new Vector3(-0.1389f, 0f, 0.08497f);
				break;
			case PopupType.BUY_OR_RATE:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0.034f, 0.385f), Camera.main.gameObject);
				background.transform.localScale = new Vector3(backgroundScaleX, 0.0112f, backgroundScaleZ);
				background.transform.localPosition = Vector3.zero;
				text.transform.localPosition = new Vector3(0, 0, 0.026f);
				
				purchaseButton.SetActive(true);
				rateButton.SetActive(true);
				// Purchase and rate sit side by side at ±0.0529 on the same row the OK button uses
				// in the notification types.
				purchaseButton.transform.localPosition = new Vector3(0.0529f, 0, backgroundScaleZ / 2f * -5.25f);
				rateButton.transform.localPosition = new Vector3(-0.0529f, 0, backgroundScaleZ / 2f * -5.25f);
				
				cancelButton.SetActive(true);
				cancelButton.transform.localPosition = new Vector3(backgroundScaleX / 2f * -9.2f, 0, backgroundScaleZ / 2f * 8.9f);
				break;
			case PopupType.BUY_OR_SHARE:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0.034f, 0.385f), Camera.main.gameObject);
				background.transform.localScale = new Vector3(backgroundScaleX, 0.0112f, backgroundScaleZ);
				background.transform.localPosition = Vector3.zero;
				text.transform.localPosition = new Vector3(0, 0, 0.026f);
				
				purchaseButton.SetActive(true);
				shareButton.SetActive(true);
				// Same two-button row as BUY_OR_RATE, with share in the left slot.
				purchaseButton.transform.localPosition = new Vector3(0.0529f, 0, backgroundScaleZ / 2f * -5.25f);
				shareButton.transform.localPosition = new Vector3(-0.0529f, 0, backgroundScaleZ / 2f * -5.25f);
				
				cancelButton.SetActive(true);
				cancelButton.transform.localPosition = new Vector3(backgroundScaleX / 2f * -9.2f, 0, backgroundScaleZ / 2f * 8.9f);
				break;
			case PopupType.SAVE_TEMP_MONSTER:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0.02f, 0.385f), Camera.main.gameObject);
				background.transform.localPosition = Vector3.zero;
				background.transform.localScale = new Vector3(0.0256f, 0.0171f, 0.0184f);
				text.transform.localPosition = new Vector3(0, 0, 0.029f);
				
				cancelButton.SetActive(true);
				cancelButton.transform.localPosition = new Vector3(-0.1176f, 0, 0.084876f);

				noButton.SetActive(true);
				noButton.transform.localPosition = new Vector3(-0.055f, 0, -0.0326465f);
				noButton.transform.localScale = new Vector3(0.0048f, 0.0048f, 0.0048f);
				
				yesButton.SetActive(true);
				yesButton.transform.localPosition = new Vector3(0.055f, 0, -0.0326465f);
				yesButton.transform.localScale = new Vector3(0.0048f, 0.0048f, 0.0048f);
				break;
			case PopupType.CLEAR_ALL_PAINT:
			case PopupType.SHOULD_EXIT_APP:
				// Both yes/no dialogs share one layout; Update tells them apart by popupType.
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0.017162f, 0.385f), Camera.main.gameObject);
				background.transform.localPosition = Vector3.zero;
				background.transform.localScale = new Vector3(0.0256f, 0.0171f, 0.0165f);
				text.transform.localPosition = new Vector3(0, 0, 0.029f);
				
				cancelButton.SetActive(true);
				cancelButton.transform.localPosition = new Vector3(-0.119f, 0, 0.07305f);
				
				noButton.SetActive(true);
				noButton.transform.localPosition = new Vector3(-0.055f, 0f, -0.04354f);
				noButton.transform.localScale = new Vector3(0.0048f, 0.0048f, 0.0048f);
				yesButton.SetActive(true);
				yesButton.transform.localPosition = new Vector3(0.055f, 0f, -0.04354f);
				yesButton.transform.localScale = new Vector3(0.0048f, 0.0048f, 0.0048f);
				break;
			case PopupType.EARN_COINS:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0.034f, 0.385f), Camera.main.gameObject);
				background.transform.localPosition = Vector3.zero;
				background.transform.localScale = new Vector3(0.027f, 0.0165f, 0.0184f);
				text.transform.localPosition = new Vector3(0, 0, 0.0286f);
				
				cancelButton.SetActive(true);
				cancelButton.transform.localPosition = new Vector3(-0.127f, 0, 0.08424f);
				
				yesButton.SetActive(true);
				yesButton.transform.localPosition = new Vector3(0.001f, 0f, -0.043f);
				yesButton.transform.localScale = new Vector3(0.0054f, 0.0054f, 0.0054f);
				break;
			case PopupType.KEEP_DESIGN:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, -0.085f, 0.385f), Camera.main.gameObject);
				background.transform.localPosition = Vector3.zero;
				background.transform.localScale = new Vector3(0.0256f, 0.0171f, 0.0165f);
				text.transform.localPosition = new Vector3(0, 0, 0.029f);

				noButton.SetActive(true);
				noButton.transform.localPosition = new Vector3(-0.055f, 0f, -0.034f);
				noButton.transform.localScale = new Vector3(0.0048f, 0.0048f, 0.0048f);
				yesButton.SetActive(true);
				yesButton.transform.localPosition = new Vector3(0.055f, 0f, -0.034f);
				yesButton.transform.localScale = new Vector3(0.0048f, 0.0048f, 0.0048f);
				break;
			case PopupType.EMAIL_COLLECTOR:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0.02f, 0.385f), Camera.main.gameObject);
				background.transform.localPosition = Vector3.zero;
				background.transform.localScale = new Vector3(0.02913f, 0.0171f, 0.01924f);
				text.transform.localPosition = new Vector3(0, 0, 0.0467f);

				cancelButton.SetActive(true);
				cancelButton.transform.localPosition = new Vector3(-0.1354f, 0, 0.0871f);

				yesButton.SetActive(true);
				yesButton.transform.localPosition = new Vector3(0, 0f, -0.0575f);
				yesButton.transform.localScale = new Vector3(0.0048f, 0.0048f, 0.0048f);

				// The email field and its collider are enabled only for this type; LaunchPopup
				// hides them again for every other launch.
				emailBox.gameObject.SetActive(true);
				emailBox.collider.enabled = true;
				break;
			case PopupType.SWEEPSTAKES:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0.02527171f, 0.385f), Camera.main.gameObject);
				background.transform.localPosition = Vector3.zero;
				background.transform.localScale = Vector3.zero;
				text.text = string.Empty;
				text.transform.localPosition = new Vector3(0, 0, 0.0286f);
				
				unlockBackground.SetActive(true);
				unlockBackground.transform.localPosition = new Vector3(0, 0, -0.039f);
				unlockBackground.transform.localScale = new Vector3(0.02652586f, 0.1f, 0.047424f);
				
				cancelButton.SetActive(true);
				cancelButton.transform.localPosition = new Vector3(-0.129f, 0, 0.197f);
				
				SweepstakesShareButton.transform.localPosition = new Vector3(0.036f, 0, -0.12f);
				SweepstakesShareButton.transform.localScale = Vector3.zero;
				// The share button starts at zero scale and pops open with a larger 1.4 bulge; the
				// countdown set below then drives the smaller repeating pulses in Update.
				UsefulFunctions.PopOpen(SweepstakesShareButton, new Vector3(0.008138178f, 0.008138178f, 0.008138178f), 1.4f, 0.32f, 0.15f);
				SweepstakesShareButton.SetActive(true);
				SweepstakesShareButton.collider.enabled = true;
				
				SweepstakesShareButton.transform.localPosition = new Vector3(0, 0, -0.23f);
				
				SweepstakesLinkButton.collider.enabled = true;
				SweepstakesShareButton.transform.localPosition = new Vector3(0.036f, 0, -0.046f);
				
				UsefulFunctions.SetNewTexture(unlockBackground, "_Project/Textures/gui/Popups/Free3DPrint_Android_PopUp");
				UsefulFunctions.SetNewTexture(SweepstakesShareButton, "_Project/Textures/gui/Popups/Free3DPrint_Cam");
				
				// The first repeat pulse comes 3 seconds after launch.
				facebookButtonPopTimer = 3f;
				break;
			case PopupType.GPLAY:
				UsefulFunctions.SetLocalPositionRelativeTo(gameObject, new Vector3(0, 0, 0.385f), Camera.main.gameObject);
				cancelButton.SetActive(true);
                cancelButton.transform.localPosition = new Vector3(-0.1268f, 0, 0.1274f);
				
				background.transform.localPosition = Vector3.zero;
				background.transform.localScale = Vector3.zero;
				text.text = string.Empty;
				text.transform.localPosition = new Vector3(0, 0, 0.0286f);
				
				unlockBackground.SetActive(true);
				unlockBackground.transform.localPosition = new Vector3(0, 0, 0.045f);
				unlockBackground.transform.localScale = new Vector3(0.02858322f, 0.02858322f, 0.02858322f);
				
				UsefulFunctions.SetNewTexture(unlockBackground, "_Project/Textures/gui/Popups/AchievementLeaderboardPopUp");
				
				// Only the colliders are enabled, since the buttons' visuals are part of the
				// AchievementLeaderboardPopUp texture applied above.
				leaderboardButton.collider.enabled = true;
				leaderboardButton.transform.localPosition = new Vector3(0, 0, 0.0818f);
				achivementsButton.collider.enabled = true;
				achivementsButton.transform.localPosition = new Vector3(0, 0, 0.0133f);
				break;
			}
			
			// The previous state is saved before switching to POPUP, so DoWhenFinished can restore
			// it; other systems can check for POPUP to know a popup is up.
			prevState = TempVariables.Instance.currentState;
			TempVariables.Instance.currentState = CurrentState.POPUP;
			isActive = true;
			SoundManager.Instance.PlaySound("PopupOpen");
			
			// Open animation: 0.1 seconds easing out to 1.1 × startScale, then BackToNormalSize
			// eases back to startScale, about 0.2 seconds in all.
			HOTween.To(transform, 0.1f, new TweenParms()
				        .Prop("localScale", startScale * maxBulgePercent)
				        .Ease(EaseType.EaseOutQuad)
				        .OnComplete(delegate (TweenEvent o) {
						BackToNormalSize();
						}));
		}
	}

	/// <summary>
	/// Second half of the open animation; clearing popping when it completes is what lets Update
	/// and ClosePopup act again.
	/// </summary>
	void BackToNormalSize() {
		HOTween.To(transform, 0.1f, new TweenParms()
			        .Prop("localScale", startScale)
			        .Ease(EaseType.EaseInQuad)
			        .OnComplete(delegate (TweenEvent o) {
					popping = false;
				}));
	}
	
	/// <summary>
	/// Starts the close animation: 0.1 seconds up to 1.1 × startScale, then BackToNothing shrinks
	/// to zero and runs DoWhenFinished. While popping is true the call does nothing, so a close
	/// requested during the open tween is dropped.
	/// </summary>
	public void ClosePopup() {
		if (!popping) {
			HOTween.To(transform, 0.1f, new TweenParms()
				        .Prop("localScale", startScale * maxBulgePercent)
				        .Ease(EaseType.EaseOutQuad)
				        .OnComplete(delegate (TweenEvent o) {
						BackToNothing();
					}));
			SoundManager.Instance.PlaySound("PopupClose");
		}
	}
	
	/// <summary>
	/// Second half of the close animation; the action in whenFinished runs only once the popup is
	/// fully invisible.
	/// </summary>
	void BackToNothing() {
		HOTween.To(transform, 0.1f, new TweenParms()
			        .Prop("localScale", Vector3.zero)
			        .Ease(EaseType.EaseInQuad)
			        .OnComplete(delegate (TweenEvent o) {
					DoWhenFinished();
			}));
	}
	
	/// <summary>
	/// Ends the popup and runs the queued action. isActive is cleared first, so actions that call
	/// LaunchPopup can open a new popup right away. The earlier state is restored only when it was
	/// not itself POPUP, so the game is not left stuck in the popup state.
	/// </summary>
	void DoWhenFinished() {
		//separating out the 'isActive = false' and the 'setCurrentState' calls was actually a good idea
			//because then the mouse at the same spot will click what appears there instead of what was in the popup!
		isActive = false;
		if (prevState != CurrentState.POPUP) {
			TempVariables.Instance.SetCurrentState(prevState);
		}
		switch (whenFinished) {
		case "GoToMakeMenu":
			MenuController menuController = HomeGUI.Instance.GetMenuControllerByName("MakeMenu");
			HomeGUI.Instance.SetMakeMenu();
			
			// If no menu item holds passingMonsterSet, the index stays 0 and the sequence moves to
			// the first listing.
			int indexFound = 0;
			for(int i=0 ; i<menuController.menuItems.Count ; i++)
			{
				if(menuController.menuItems[i].monsterSet == passingMonsterSet)
				{
					indexFound = i;
					break;
				}
			}
			
			// The sequence is cleared before steps are added, so no steps from an earlier run are
			// replayed; the steps then close the current menu, open MakeMenu, scroll to the
			// listing and start.
			AutoProgression.Inst.ClearSequence();
			AutoProgression.Inst.AddCloseMenu();
			AutoProgression.Inst.AddOpenMenu("MakeMenu", menuController);
			AutoProgression.Inst.AddMoveToMenuListing(menuController, indexFound, true, true);
			AutoProgression.Inst.StartSequence();
			break;
		case "FindInGallery":
			// Chained popup: DoWhenFinished has already cleared isActive, so this launch is not
			// ignored.
			LaunchPopup("Find your new monster in the gallery!", 15, PopupType.FIND_IN_GALLERY);
			break;
		case "GoHome":
			TempVariables.Instance.SetCurrentState(CurrentState.HOME);
			break;
		case "CloseDesignMenu":
			HomeGUI.Instance.SwitchMode(Mode.HOME);
			TopMenu.inst.SwitchRoom(Room.Home);
			break;
		case "SwapToMenu":
			HomeGUI.Instance.SwapMenuWithNewMenu(menuToSwapTo, string.Empty);
			break;
		case "RunAttemptedPayment":
			OrderManager.inst.RunLeftoverPaymentFromPopup();
			break;
		case "RunAttemptedUpload":
			OrderManager.inst.RunLeftoverUploadFromPopup();
			break;
		case "PressContinueToUpload":
			Inst.LaunchPopup("Push the 'Paypal' button on the order form to finish uploading your monster design.", 24, PopupType.NOTIFICATION);
			break;
		case "GoToPose":
			TempVariables.Instance.SetCurrentState(CurrentState.POSING);
			break;
		case "GoToShirtPose":
			TempVariables.Instance.SetCurrentState(CurrentState.SHIRT_CUSTOM_POSING);
			break;
		case "GoToPremadeShirtPose":
			TempVariables.Instance.SetCurrentState(CurrentState.SHIRT_PREMADE_POSING);
			break;
		case "GoToPhoneCasePose":
			TempVariables.Instance.SetCurrentState(CurrentState.PHONE_CASE_POSING);
			break;
		case "GoToPostcardPose":
			TempVariables.Instance.SetCurrentState(CurrentState.POSTCARD_POSING);
			break;
		case "OpenTxtMessageView":
			Sharing.Instance.GoStraightToSendingTextMessage();
			break;
		case "RateApp":
			HintsManager.inst.ForceRateApp();
			break;
		case "Share":
			break;
		case "BuyMonster":
			break;
		case "GoToEarnCoinsMenu":
			// Scrolls MakeMenu to its first listing without the close and open steps that
			// GoToMakeMenu uses.
			AutoProgression.Inst.ClearSequence();
			AutoProgression.Inst.AddMoveToMenuListing(HomeGUI.Instance.GetMenuControllerByName("MakeMenu"), 0, false, true);
			AutoProgression.Inst.StartSequence();
			break;
		case "RequestEmail":
			Inst.LaunchPopup("Subscribe to our newsletter to stay up to date with Pellavan.", 24, PopupType.EMAIL_COLLECTOR);
			break;
		case "SubmitEmail":
			if (emailBox.GetText().Contains("@") && emailBox.GetText().Contains(".")) {
				// The address is sent in the background by a coroutine while the confirmation
				// popup opens at once.
				StartCoroutine(CollectEmail());
				Inst.LaunchPopup("You are now subscribed to the Pellavan newsletter.", 20, PopupType.NOTIFICATION);
			} else {
				Inst.LaunchPopup("Invalid email address.", 20, PopupType.NOTIFICATION);
				// Set after LaunchPopup, which clears whenFinished, so closing the "Invalid email"
				// notice reopens the email request popup.
				whenFinished = "RequestEmail";
			}
			break;
		case "ShowRewardedAd":
			RewardedAds.init.Show();
			break;
		case "MinimizeApp":
			// Calls the "MinimizeApp" method through Android.android once the exit popup has
			// closed.
			Android.android.Call("MinimizeApp");
			break;
		}
	}
	
	/// <summary>
	/// Lets other scripts queue an action for the current popup; it must be called after
	/// LaunchPopup, which resets the key.
	/// </summary>
	public void SetWhenFinished(string _whenFinished) {
		whenFinished = _whenFinished;
	}
	
	/// <summary>
	/// Sends the entered address, URL-escaped, to the newsletter endpoint and waits for the reply.
	/// A transport error is printed. A reply containing "Error" is logged as is, and a reply of
	/// exactly "Success" logs a confirmation. Any other reply is ignored, and the player has
	/// already been told they are subscribed either way.
	/// </summary>
	IEnumerator CollectEmail() {
		WWW w = new WWW("http://newsletter.example/CustomMonsters/CollectEmail.php?EmailAddress="+WWW.EscapeURL(emailBox.GetText()));
		yield return w;
		if (w.error != null) {
			print ("error");
			print (w.error);
		} else {
			if (w.text.Contains("Error")) {
				Debug.Log(w.text);
			} else if (w.text == "Success") {
				Debug.Log("Successfully collected email address.");
			}
		}
	}
}

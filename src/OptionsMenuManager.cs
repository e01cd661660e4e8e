/*
 * Runs a pop-up options menu with two panels: a main panel of buttons and an inner panel holding
 * the music and sound-effect toggles. Update handles taps only while isActive. Buttons that leave
 * the current panel store a key in whenFinished and call Close, which grows the menu to 110% and
 * then shrinks it to zero; once that finishes, DoWhenFinished acts on the key, either swapping
 * panels and relaunching or handing control to another screen. Launch does the reverse pop, and
 * prevState remembers the state to return to when the menu is dismissed.
 */
using UnityEngine;
using Holoville.HOTween;

public class OptionsMenuManager : MonoBehaviour {
	public static OptionsMenuManager inst;
	
	[SerializeField] private GameObject MainMenu;
	[SerializeField] private GameObject InsideOptionsMenu;
	
	[SerializeField] private GameObject musicToggleButton;
	[SerializeField] private GameObject soundfxToggleButton;
	[SerializeField] private Texture2D soundOnTex;
	[SerializeField] private Texture2D soundOffTex;
	
	public bool isActive = false;
	
	/// <summary>
	/// Scale set in the editor; Start records it and then collapses the menu to zero until the
	/// first Launch.
	/// </summary>
	private Vector3 startScale;
	
	/// <summary>
	/// Deferred action key read by DoWhenFinished after the close animation; an unknown or empty
	/// key only leaves the menu hidden.
	/// </summary>
	private string whenFinished = string.Empty;
	private CurrentState prevState = CurrentState.HOME;
	
	private const float maxBulgePercent = 1.10f;
	
	void Start() {
		inst = this;
		
		startScale = transform.localScale;
		transform.localScale = Vector3.zero;
	}
	
	void Update() {
		if(isActive == true) {
			if(TouchManager.Inst.isObjectTapped("OptionsButton")) {
				SoundManager.Instance.PlaySound("ButtonPress");
				whenFinished = "OpenOptions";
				Close();
			}
			
			else if(TouchManager.Inst.isObjectTapped("CreditsButton")) {
				SoundManager.Instance.PlaySound("ButtonPress");
				whenFinished = "LaunchCredits";
				Close();
			}
			
			else if(TouchManager.Inst.isObjectTapped("DisclaimerButton")) {
				SoundManager.Instance.PlaySound("ButtonPress");
				whenFinished = "LaunchDisclaimer";
				Close();
			}
			
			else if(TouchManager.Inst.isObjectTapped("WarningButton")) {
				SoundManager.Instance.PlaySound("ButtonPress");
				whenFinished = "LaunchWarning";
				Close();
			}
			
			else if(TouchManager.Inst.isObjectTapped("FAQButton")) {
				SoundManager.Instance.PlaySound("ButtonPress");
				// The address comes from a remote variable, with the literal used as the default
				// when none is set.
				Application.OpenURL(ParseManager.GetVariable("FAQ_URL", "http://www.creature-studio.example/faq.pdf"));
			}
			
			else if(TouchManager.Inst.isObjectTapped("RestoreButton")) {
				SoundManager.Instance.PlaySound("ButtonPress");
				UnlockManager.RestorePurchases(true);
			}
			
			else if(MainMenu.activeSelf && (TouchManager.Inst.isObjectTapped("OptionsCancelButton") || TouchManager.Inst.hitBackButton)) {
				SoundManager.Instance.PlaySound("BackButton");
				TouchManager.Inst.hitBackButton = false;
				whenFinished = "BackToMakeMenu";
				Close();
			}
			
			else if(InsideOptionsMenu.activeSelf && (TouchManager.Inst.isObjectTapped("OptionsCancelButton2") || TouchManager.Inst.hitBackButton)) {
				SoundManager.Instance.PlaySound("BackButton");
				TouchManager.Inst.hitBackButton = false;
				whenFinished = "BackToMainMenu";
				Close();
			}
			
			else if(TouchManager.Inst.isObjectTapped("MusicToggle")) {
				SoundManager.Instance.PlaySound("ButtonPress");
				
				TempVariables.Instance.musicOn = !TempVariables.Instance.musicOn;
				
				// Saved as the bool's ToString text, "True" or "False", the same form
				// StartTutorial writes.
				PlayerPrefs.SetString("MusicOn", TempVariables.Instance.musicOn.ToString());
				
				if(TempVariables.Instance.musicOn == true) {
					musicToggleButton.renderer.material.mainTexture = soundOnTex;
				}
				
				else {
					musicToggleButton.renderer.material.mainTexture = soundOffTex;
					// Zero fade time stops the music at once instead of fading it out.
					SoundManager.Instance.StopMusic(0f);
				}
			}
			
			else if(TouchManager.Inst.isObjectTapped("FXToggle")) {
				TempVariables.Instance.soundfxOn = !TempVariables.Instance.soundfxOn;
				
				PlayerPrefs.SetString("SoundFXOn", TempVariables.Instance.soundfxOn.ToString());
				
				if(TempVariables.Instance.soundfxOn == true) {
					soundfxToggleButton.renderer.material.mainTexture = soundOnTex;
				}
				
				else {
					soundfxToggleButton.renderer.material.mainTexture = soundOffTex;
					SoundManager.Instance.StopAllSound();
				}
				
				// Played after the toggle and after any StopAllSound, so stopping sounds cannot
				// cut off this click.
				SoundManager.Instance.PlaySound("ButtonPress");
			}
			
			else if(TouchManager.Inst.isObjectTapped("TutorialRestartButton")) {
				SoundManager.Instance.PlaySound("ButtonPress");
				whenFinished = "StartTutorial";
				Close();
			}
		}
	}
	
	public void LaunchMainMenu() {
		// Keeps the state from before the menu opened; relaunching from inside the menu
		// (BackToMainMenu) must not overwrite it with OPTIONS_MENU, or BackToMakeMenu would return
		// to the menu state.
		if(TempVariables.Instance.currentState != CurrentState.OPTIONS_MENU) {
			prevState = TempVariables.Instance.currentState;
		}
		
		MainMenu.SetActive(true);
		InsideOptionsMenu.SetActive(false);
		
		Launch();
	}
	
	private void Launch() {
		isActive = true;
		TempVariables.Instance.SetCurrentState(CurrentState.OPTIONS_MENU);
		SoundManager.Instance.PlaySound("PopupOpen");
		// Pops open in two 0.1-second tweens: out to 110% of startScale, then back to startScale
		// in BackToNormalSize.
		HOTween.To(transform, 0.1f, new TweenParms().Prop("localScale", startScale * maxBulgePercent).Ease(EaseType.EaseOutQuad).OnComplete((TweenEvent o) => {
				BackToNormalSize();
			}));
	}
	
	private void BackToNormalSize() {
		HOTween.To(transform, 0.1f, new TweenParms().Prop("localScale", startScale).Ease(EaseType.EaseInQuad));
	}
	
	private void Close() {
		SoundManager.Instance.PlaySound("PopupClose");
		// Mirror of Launch: bulge to 110% for 0.1 seconds, then BackToNothing shrinks to zero over
		// 0.1 seconds and only then runs DoWhenFinished, so the deferred action happens once the
		// menu is fully hidden.
		HOTween.To(transform, 0.1f, new TweenParms().Prop("localScale", startScale * maxBulgePercent).Ease(EaseType.EaseOutQuad).OnComplete((TweenEvent o) => {
				BackToNothing();
			}));
	}
	
	private void BackToNothing() {
		HOTween.To(transform, 0.1f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInQuad).OnComplete((TweenEvent o) => {
				DoWhenFinished();
			}));
	}
	
	/// <summary>
	/// isActive stays true through the close animation and is cleared only by the branches that
	/// leave the menu; OpenOptions and BackToMainMenu relaunch instead, which sets it true again.
	/// </summary>
	private void DoWhenFinished() {
		switch(whenFinished) {
			case "OpenOptions":
				MainMenu.SetActive(false);
				InsideOptionsMenu.SetActive(true);
				
				// Toggle textures are refreshed from the stored settings each time the inner panel
				// opens, because the settings may have changed since it last showed.
				if(TempVariables.Instance.musicOn == true) {
					musicToggleButton.renderer.material.mainTexture = soundOnTex;
				}
				
				else {
					musicToggleButton.renderer.material.mainTexture = soundOffTex;
				}
				
				if(TempVariables.Instance.soundfxOn == true) {
					soundfxToggleButton.renderer.material.mainTexture = soundOnTex;
				}
				
				else {
					soundfxToggleButton.renderer.material.mainTexture = soundOffTex;
				}
				
				Launch();
				break;
			case "BackToMainMenu":
				LaunchMainMenu();
				break;
			case "BackToMakeMenu":
				isActive = false;
				
				TempVariables.Instance.SetCurrentState(prevState);
				break;
			case "StartTutorial":
				// Replays both tutorials by clearing their flags in memory and in PlayerPrefs,
				// then switches to the Home room and starts the tutorial from its first step.
				isActive = false;
				TempVariables.Instance.hasDoneHomeTutorial = false;
				PlayerPrefs.SetString("hasDoneHomeTutorial", "False");
				TempVariables.Instance.hasDoneARTutorial = false;
				PlayerPrefs.SetString("hasDoneARTutorial", "False");
				TempVariables.Instance.SetCurrentState(CurrentState.HOME);
				TopMenu.inst.SwitchRoom(Room.Home);
				TutorialManager.inst.StartTutorial(TutorialState.HEY_YOU);
				break;
			case "LaunchCredits":
				SlidingPages.inst.LaunchPages(SlidingPageType.CREDITS);
				isActive = false;
				break;
			case "LaunchDisclaimer":
				SlidingPages.inst.LaunchPages(SlidingPageType.DISCLAIMER);
				isActive = false;
				break;
			case "LaunchWarning":
				SlidingPages.inst.LaunchPages(SlidingPageType.WARNING);
				isActive = false;
				break;
		}
	}
	
	public void LaunchPrivacyPolicy() {
		Application.OpenURL(ParseManager.GetVariable("PrivacyPolicyURL", "http://www.creature-studio.example/privacypolicy.pdf"));
	}
}

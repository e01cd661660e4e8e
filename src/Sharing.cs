/*
 * Shares the saved monster screenshot to Facebook, Twitter, text, email, the camera roll or a
 * share intent, mostly by calling methods on the Android object. Facebook and Twitter work in two
 * stages: a PullUp method opens the on-screen keyboard with an optional default message and sets a
 * typing flag, then Update polls the keyboard each frame and, once it closes as done, disables the
 * app and passes the photo path and typed text to Android. The public result methods, such as
 * FacebookPostSuccess or TwitterPostFailed, re-enable the app, restore interaction, unlock the
 * SocialBee achievement on success and show a popup. Every path reads the same file from
 * GetFullPhotoPath, and Start publishes the component through the static Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Prime31;

public class Sharing : MonoBehaviour {
  public static string screenshotFilename = "MyLittleMonsterScreenshot.jpg";
  /// <summary>
  /// Assigned in Start, so code reading it before this component starts gets null.
  /// </summary>
  public static Sharing Instance;

  bool _canUserUseFacebookComposer;
  bool canUseTweetSheet;
  /// <summary>
  /// typingFacebook and typingTwitter pick which Update branch runs; because of the else-if,
  /// Facebook is checked first and only one branch runs per frame.
  /// </summary>
  bool typingFacebook = false;
  bool pullUpFacebookOnReturn = false;
  bool typingTwitter = false;
  bool pullUpTwitterOnReturn = false;
  public int sharePointsToGive;
  /// <summary>
  /// Set by ShareWithFacebook and ShareViaIntent; when true the Facebook text comes from the
  /// SweepstakesMessage variable, and facebookCompletionHandler leaves PopupManager's prevState
  /// alone.
  /// </summary>
  bool sharingSweepstakes = false;

  void reauthorizationSucceededEvent() {

  }

  void reauthorizationFailedEvent( P31Error error ) {
    Debug.Log("Facebook Reauth failed");
    Debug.Log( error.message );
    Debug.Log( error );
  }

  void sessionOpenedEvent() {
  }

  void loginFailedEvent( P31Error error ) {
    Debug.Log("Facebook login failed");
    Debug.Log( error.message );
    Debug.Log( error );
  }

  void Start() {
    Instance = this;
  }

  void Update() {
    // The flag is cleared as soon as the keyboard stops being in use, so the post is attempted
    // once; if the keyboard closes without isDone, nothing is sent and the app is not disabled.
    if(typingFacebook) {
      if(!Keyboard.inst.isInUse()) {
        typingFacebook = false;
        if(Keyboard.inst.isDone()) {
          // Interaction and the app are switched off before the native call; FacebookPostSuccess
          // or FacebookPostFailed turn them back on.
          TempVariables.Instance.allowInteraction = false;

          UnlockManager.DisableApp();
          string photoPath = GetFullPhotoPath();
          // If the screenshot is missing, the post fails at once, which gives the app back.
          if(!System.IO.File.Exists(photoPath)) {
            Debug.LogError("there is no screenshot avaialable at path: " + photoPath);
            FacebookPostFailed();
            return;
          }

          Android.android.Call("ShareWithFacebook", photoPath, Keyboard.inst.getText());
        }
      }
    } else if(typingTwitter) {
      // Trims the typed text every frame while typing, e.g. 120 characters become the first 114.
      if(Keyboard.inst.getText().Length > 114) {
        Keyboard.inst.setText(Keyboard.inst.getText().Substring(0, 114));
      }
      if(!Keyboard.inst.isInUse()) {
        typingTwitter = false;
        if(Keyboard.inst.isDone()) {
          TempVariables.Instance.allowInteraction = false;
          UnlockManager.DisableApp();
          // The photo path and the trimmed text go to the native share; TwitterPostSuccess or
          // TwitterPostFailed undo the disabling done just above.
          Android.android.Call("ShareWithTwitter", GetFullPhotoPath(), Keyboard.inst.getText());
        }
      }
    }
  }

  /// <summary>
  /// Logs the error when one is given, otherwise logs the result object.
  /// </summary>
  private void completionHandler( string error, object result ) {
    if( error != null ) {
      Debug.LogError( error );
    } else {
      Utils.logObject( result );
    }
  }

  public void SetShareMenu() {
    MenuController cont = null;
    GameObject obj = GameObject.Find("ShareMenu");
    cont = obj.GetComponent<MenuController>();
  }

  private void tweetSheetCompletedEvent(bool didSucceed) {
    if(didSucceed) {
      Achievements.UnlockAchievement(AchievementList.SocialBee);
      PopupManager.Inst.LaunchPopup("Thanks for sharing!", 22, PopupType.NOTIFICATION);
    }
    UnlockManager.ReenableApp();
  }

  private void facebookComposerCompletedEvent(bool didSucceed) {
    if(didSucceed) {
      Achievements.UnlockAchievement(AchievementList.SocialBee);
      PopupManager.Inst.LaunchPopup("Thanks for sharing!", 22, PopupType.NOTIFICATION);
    }
    UnlockManager.ReenableApp();
  }

  /// <summary>
  /// A null error counts as success; either way the app and interaction are restored first, and
  /// prevState returns to SHARING unless this was a sweepstakes share.
  /// </summary>
  private void facebookCompletionHandler(string error, object result) {
    UnlockManager.ReenableApp();
    TempVariables.Instance.allowInteraction = true;
    if(error == null) {
      Achievements.UnlockAchievement(AchievementList.SocialBee);
      PopupManager.Inst.LaunchPopup("Thanks for sharing!", 22, PopupType.NOTIFICATION);
    } else {
      Debug.Log(error);
      PopupManager.Inst.LaunchPopup("Facebook post failed.", 20, PopupType.NOTIFICATION);
    }
    if(!sharingSweepstakes) {
      PopupManager.Inst.prevState = CurrentState.SHARING;
    }
  }

  private void TwitterCompletionHandler(object result) {
    UnlockManager.ReenableApp();
    TempVariables.Instance.allowInteraction = true;
    // Success needs a non-null result whose text has no "errors"; a null result shows the failure
    // popup.
    if(result != null && !result.ToString().Contains("errors")) {
      Achievements.UnlockAchievement(AchievementList.SocialBee);
      PopupManager.Inst.LaunchPopup("Thanks for sharing!", 22, PopupType.NOTIFICATION);
    } else {
      PopupManager.Inst.LaunchPopup("Twitter post failed.", 20, PopupType.NOTIFICATION);
    }
    if(!sharingSweepstakes) {
      PopupManager.Inst.prevState = CurrentState.SHARING;
    }
  }

  private void TwitterFailHandler(string error) {
    Debug.Log("Failed: " + error);
    UnlockManager.ReenableApp();
    TempVariables.Instance.allowInteraction = true;
    PopupManager.Inst.LaunchPopup("Twitter post failed.", 20, PopupType.NOTIFICATION);
    // Unlike the completion handlers, prevState is reset here whether or not a sweepstakes share
    // was running.
    PopupManager.Inst.prevState = CurrentState.SHARING;
  }

  private bool SetupFacebook() {
    Debug.Log("Facebook Setup Success");
    return true;
  }

  public void CaptureScreenshot() {
    // Only raises a flag on ScreenshotTaker; no capture happens in this method.
    ScreenshotTaker.Instance.toTakeARScreenshot = true;
  }

  public void CaptureHomeScreenshot() {
    ScreenshotTaker.Instance.toTakeHomeScreenshot = true;
  }

  public string GetFullPhotoPath() {
    // The file lives under persistentDataPath with the fixed screenshotFilename, so each new
    // screenshot replaces the file that every share method reads.
    return Path.Combine(Application.persistentDataPath, screenshotFilename);
  }

  public void SaveImageToDevice() {
    // In the editor only the fly-away animation plays; in the shown code the device path starts it
    // only through PictureSaveSucceeded.
    if( !Application.isEditor ) {
      Android.android.Call("SaveImageToCameraRoll", GetFullPhotoPath());
	} else {
      StartCoroutine(SaveToCameraRollAnimation());
      Debug.Log( "Only saves to camera roll on device" );
    }

  }

  public void SendMessage() {
    if( !Application.isEditor ) {
      // The subject line uses the current monster's name; the photo path goes along as the
      // attachment.
      string subject = "Meet my monster " + MonsterObject.Instance.name + "!";
      Android.android.Call("SendTextMessage", subject, GetFullPhotoPath());
    } else {
      Debug.Log( "Can only send text message from phone." );
    }
  }

  public void GoStraightToSendingTextMessage() {
  }

  public void TriggerSendEmail() {
    if( !Application.isEditor ) {
      string subject = "Meet my monster " + MonsterObject.Instance.name + "!";
      string body = "Hey, \n Isn't " + MonsterObject.Instance.name + " totally awesome?  You can make your own 3D Printed monster by downloading the free My Little Monster app from the App Store! \n\n Download My Little Monster:\n" + GetAppLink();
      body = "Hey, \n Isn't " + MonsterObject.Instance.name + " totally awesome?  You can make your own 3D Printed monster by downloading the free My Little Monster app from the Google Play Store! \n\n Download My Little Monster:\n" + GetAppLink();
      // The body sent is the one with the app link from GetAppLink appended.
      Android.android.Call("SendEmail", subject, body, GetFullPhotoPath());
    } else {
      Debug.Log( "Can only send email from device" );
    }
  }

  void OnApplicationPause(bool isPausing)
  {

  }

  /// <summary>
  /// The default text starts as a message with the monster name and app link, becomes the
  /// SweepstakesMessage variable for sweepstakes, and is then emptied unless UseDefaultSharingText
  /// is true; that variable defaults to false, so the keyboard usually opens blank.
  /// </summary>
  void PullUpFacebookEntry(bool sweepstakes) {
    sharingSweepstakes = sweepstakes;

    string finalMessage = string.Empty;
    string defaultMessage = "Check out " + MonsterObject.Instance.name + ", I made it with #MyLittleMonster, the app to #3dprint monsters.   " + GetAppLink();
    if (sharingSweepstakes) {
      defaultMessage = ParseManager.GetVariable("SweepstakesMessage", "My Little Monster! www.tabtale.com @NorsaNoGames #NorsaNoGames @NorsaNo");
    }
    if (!ParseManager.GetVariable("UseDefaultSharingText", false)) {
      defaultMessage = string.Empty;
    }
    Keyboard.inst.Open(TouchScreenKeyboardType.Default, false, defaultMessage, true);
    typingFacebook = true;
    
    // Re-enabled so the user can type; Update disables the app again once the text is confirmed.
    UnlockManager.ReenableApp();
  }

  /// <summary>
  /// Same message rules as the Facebook entry but with no sweepstakes option, and it always opens
  /// the keyboard, even in the editor.
  /// </summary>
  void PullUpTwitterEntry() {
    string defaultMessage = "Check out " + MonsterObject.Instance.name + ", I made it with #MyLittleMonster, the app to #3dprint monsters. " + GetAppLink();
    if (!ParseManager.GetVariable("UseDefaultSharingText", false)) {
      defaultMessage = string.Empty;
    }
    Keyboard.inst.Open(TouchScreenKeyboardType.Default, false, defaultMessage, true);
    typingTwitter = true;

    UnlockManager.ReenableApp();
  }

  /// <summary>
  /// In the editor no keyboard opens; the app is only disabled.
  /// </summary>
  public void ShareWithFacebook(bool sweepstakes)
  {
    sharingSweepstakes = sweepstakes;
    if( !Application.isEditor ) {
      PullUpFacebookEntry(sweepstakes);
    }
    else
      UnlockManager.DisableApp();
  }

  public void ShareWithTwitter() {
    PullUpTwitterEntry();
  }

  void UseFacebookComposer(bool sweepstakes) {
  }

  string GetAppLink() {
    // The link comes from the GPAppLink remote variable, with a fixed fallback when it is not set.
    return ParseManager.GetVariable("GPAppLink", "http://app-link.example/monster");
  }

  /// <summary>
  /// Clones the "Screenshot" object and shrinks and moves the clone into PhotoRoll; if no
  /// Screenshot object is found, nothing happens.
  /// </summary>
  IEnumerator SaveToCameraRollAnimation() {
    // Shrink image animation
    yield return null;
    yield return null;
    // Runs two frames after the coroutine starts.
    GameObject screenshot = GameObject.Find("Screenshot");
    if(screenshot != null) {
      GameObject flyingPhoto = Instantiate(screenshot) as GameObject;
      flyingPhoto.name = "CameraRollImage";
      flyingPhoto.transform.parent = screenshot.transform;
      flyingPhoto.transform.localPosition = Vector3.zero;
      flyingPhoto.transform.localRotation = Quaternion.Euler(Vector3.zero);
      flyingPhoto.transform.localScale = Vector3.one;
      
      // A render queue of 3050 puts the clone after the default transparent queue of 3000, so it
      // draws over the original.
      flyingPhoto.renderer.material.renderQueue = 3050;
      
      // Setting parent keeps the world pose, so the clone starts where the screenshot is and the
      // localPosition tween carries it to PhotoRoll's origin.
      flyingPhoto.transform.parent = GameObject.Find("PhotoRoll").transform;

      HOTween.To(flyingPhoto.transform, .75f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInCubic));
      // Both tweens last 0.75 seconds; the clone is destroyed when the position tween completes.
      HOTween.To(flyingPhoto.transform, .75f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseInCubic).
                 OnComplete(delegate(TweenEvent o) {
        Destroy(flyingPhoto);
      }));
    }
  }

  public void PictureSaveFailed() {
    PopupManager.Inst.LaunchPopup("Failed to save image.", 22, PopupType.NOTIFICATION);
  }

  public void PictureSaveSucceeded() {
    StartCoroutine(SaveToCameraRollAnimation());
  }

  void DisableShareButton(string buttonName) {
    // The list comes from the scene: HomeMenu and ARScene each have their own share menu, and any
    // other scene leaves it empty, so nothing is disabled.
    List<MenuListing> listings = new List<MenuListing>();

    if (Application.loadedLevelName == "HomeMenu") {
      listings = HomeGUI.Instance.GetMenuControllerByName("ShareMenu").menuItems; 
    } else if (Application.loadedLevelName == "ARScene") {
      listings = ARGUI.Instance.shareMenu.menuItems;
    }

    if (listings != null) {
      foreach(MenuListing mL in listings) {
        // Only the first listing with a matching name gets the disable timer.
        if(mL.name == buttonName) {
          mL.SetDisabledTimer();
          break;
        }
      }
    }
  }

  /// <summary>
  /// Unlocks the achievement only; unlike the post handlers it shows no popup and does not touch
  /// the app lock.
  /// </summary>
  public void EmailSuccessful() {
    Achievements.UnlockAchievement(AchievementList.SocialBee);
    Debug.Log("Successful Email!!");
  }

  public void TextSuccessful() {
    Achievements.UnlockAchievement(AchievementList.SocialBee);
    Debug.Log("Successful Text!!");
  }

  public void FacebookPostSuccess() {
    Debug.Log("FacebookPostSuccess");
    UnlockManager.ReenableApp();
    TempVariables.Instance.allowInteraction = true;
    // The achievement is unlocked only after the app and interaction are restored.
    Achievements.UnlockAchievement(AchievementList.SocialBee);
    PopupManager.Inst.LaunchPopup("Facebook post successful.", 20, PopupType.NOTIFICATION);
  }

  public void FacebookPostFailed() {
    Debug.Log("FacebookPostFailed");
    UnlockManager.ReenableApp();
    TempVariables.Instance.allowInteraction = true;
    PopupManager.Inst.LaunchPopup("Facebook post failed.", 20, PopupType.NOTIFICATION);
  }

  public void TwitterPostSuccess() {
    Debug.Log("TwitterPostSuccess");
    UnlockManager.ReenableApp();
    TempVariables.Instance.allowInteraction = true;
    Achievements.UnlockAchievement(AchievementList.SocialBee);
    PopupManager.Inst.LaunchPopup("Twitter post successful.", 20, PopupType.NOTIFICATION);
  }

  public void TwitterPostFailed() {
    Debug.Log("TwitterPostFailed");
    UnlockManager.ReenableApp();
    TempVariables.Instance.allowInteraction = true;
    PopupManager.Inst.LaunchPopup("Twitter post failed.", 20, PopupType.NOTIFICATION);
  }

  public void TextingNotSupported() {
    Debug.Log("TextingNotSupported");
    UnlockManager.ReenableApp();
    TempVariables.Instance.allowInteraction = true;
    PopupManager.Inst.LaunchPopup("Texting is not supported on this device.", 22, PopupType.NOTIFICATION);
  }

  /// <summary>
  /// The app is re-enabled at once, and on a device the achievement is unlocked before the file
  /// check, so it is granted even when the screenshot is missing.
  /// </summary>
  public void ShareViaIntent(bool sweepstakes) {
     Debug.Log("Will share with intent");
    sharingSweepstakes = sweepstakes;
    UnlockManager.ReenableApp();
    if( !Application.isEditor ) {
      Achievements.UnlockAchievement(AchievementList.SocialBee);
    	string imagePath = GetFullPhotoPath();
    	if(File.Exists(imagePath)) {
        // Unlike the keyboard paths, this text is never cleared by UseDefaultSharingText.
        string defaultMessage = "Check out " + MonsterObject.Instance.name + ", I made it with #MyLittleMonster, the app to #3dprint monsters.   " + GetAppLink();
        if (sharingSweepstakes) {
          defaultMessage = ParseManager.GetVariable("SweepstakesMessage", "My Little Monster! www.tabtale.com @NorsaNoGames #NorsaNoGames @NorsaNo");
        }
    		Android.android.Call("ShareViaIntent", imagePath, defaultMessage, "Check out my Monster!");
    	} else {
		    Debug.Log("Missing screenshot");
	    }
    }
  }

}

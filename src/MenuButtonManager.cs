/*
 * Turns menu taps and listing previews into changes on the shared monster being edited.
 * HighlightButton runs when a listing is previewed: it shows that piece or skin at once, but
 * records it as the monster's active index only when the listing is unlocked or is the empty slot
 * 0, and fades in the edit lock otherwise. ClickButton runs on a confirmed tap: it opens the next
 * menu, swaps in a hue slider or joystick menu, or steps the tutorial. Deactivate puts back only
 * the recorded pieces, which drops any locked preview. Update polls every frame to grey out
 * listings that clash and to catch taps on the lock, which launch the unlock popup for the set
 * stored by the last HighlightButton call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Every method reads the static monster field, which Start fills in, so nothing here should run
/// before Start.
/// </summary>
public class MenuButtonManager : MonoBehaviour {

    #region PUBLIC_VARS
    /// <summary>
    /// Set only in Start, so anything that reads Instance before this component has started gets
    /// null.
    /// </summary>
    [HideInInspector]
    public static MenuButtonManager Instance; //creates a static instance of MenuButtonManager which can be called later

    /// <summary>
    /// Copied once from MonsterObject.Instance in Start. Most methods use this copy, while some
    /// lines read MonsterObject.Instance directly.
    /// </summary>
    public static MonsterObject monster;
    #endregion

    #region PRIVATE_VARS
    /// <summary>
    /// Found by name "BigEditLock" on first use in TurnLockOn, TurnLockOff or GetLockPos, then
    /// cached. ForceLockOff never searches, so it does nothing until one of those has found it.
    /// </summary>
    private GameObject editLock;
    /// <summary>
    /// The lock's current colour fade. Each new fade kills this one first, so two tweens never
    /// drive the material colour at once.
    /// </summary>
    private Tweener editLockTween;
    /// <summary>
    /// Set true by TurnLockOn and false by TurnLockOff, or by ForceLockOff when the lock object is
    /// known.
    /// </summary>
    private bool isLockOn = false;
    /// <summary>
    /// Overwritten from the listing's monsterSet on every HighlightButton call, and handed to
    /// UnlockManager when the lock is tapped.
    /// </summary>
    private MonsterSet setToUnlock;
    
    /// <summary>
    /// Looked up by name every frame until found, then kept.
    /// </summary>
    private GameObject homeGUI;
    /// <summary>
    /// Each listing reference is refilled every frame from the HomeGUI family by exact child name.
    /// A name that is absent leaves the field as it was.
    /// </summary>
    private GameObject paintballMaskListing;
    private GameObject tikiMaskListing;
    private GameObject beardListing;
    /// <summary>
    /// Fetched again from the listings on every frame in Update rather than cached once.
    /// </summary>
    private BoxCollider pbCollider;
    private BoxCollider tmCollider;
    private BoxCollider bCollider;
    private bool hasMoreApps = false;

    #endregion

    /// <summary>
    /// Carries the share button name from ClickButton into ShareMenuClick, which takes no
    /// parameters. The coroutine reads it only after its waits, so it acts on whatever name was
    /// stored last.
    /// </summary>
    private string toClickButtonName = string.Empty;

    // Use this for initialization
    void Start()
    {
        Instance = this; //initializes Instance to this object
        // Read once here. A later change to MonsterObject.Instance does not reach this field.
        monster = MonsterObject.Instance;
    }

    // Update is called once per frame
    void Update() {
        // GameObject.Find runs on each frame until HomeGUI exists. After that, the else branch
        // walks the whole family tree on every frame.
        if (homeGUI == null)
        {
            homeGUI = GameObject.Find("HomeGUI");
        }
        else
        {
            List<GameObject> homeGUIFamily = UsefulFunctions.GetAllGameObjectsInFamilyTree(homeGUI, false);
            foreach (GameObject child in homeGUIFamily)
            {
                // Only three child names are of interest. All other children are ignored, and a
                // later match with the same name replaces an earlier one.
                switch (child.name)
                {
                    case "paintballMask":
                        paintballMaskListing = child;
                        break;
                    case "tikiMask":
                        tikiMaskListing = child;
                        break;
                    case "xmasBeard":
                        beardListing = child;
                        break;
                }
            }
            homeGUIFamily.Clear();
        }

        // All three listings must have been found. Until then the dimming below is skipped, and
        // the lock tap check still runs.
        if (paintballMaskListing != null && tikiMaskListing != null && beardListing != null)
        {
            pbCollider = paintballMaskListing.GetComponent<BoxCollider>();
            tmCollider = tikiMaskListing.GetComponent<BoxCollider>();
            bCollider = beardListing.GetComponent<BoxCollider>();
            // While mouth index 10 (the Xmas beard) is active, both mask listings fade to 40% alpha and their
            // colliders turn off, so they cannot be tapped. They return to full white and tappable
            // for any other mouth.
            if (monster.activeMouthIndex == 10)
            {
                paintballMaskListing.renderer.material.color = new Color(1f, 1f, 1f, 0.4f);
                tikiMaskListing.renderer.material.color = new Color(1f, 1f, 1f, 0.4f);
                pbCollider.enabled = false;
                tmCollider.enabled = false;
            }
            else
            {
                paintballMaskListing.renderer.material.color = Color.white;
                tikiMaskListing.renderer.material.color = Color.white;
                pbCollider.enabled = true;
                tmCollider.enabled = true;
            }

            // While the face index is 16 or 18, the beard listing is greyed to 40% alpha and made
            // untappable in the same way as the masks above. Any other face index restores it.
            if (monster.activeFaceIndex == 16 || monster.activeFaceIndex == 18)
            {
                beardListing.renderer.material.color = new Color(1f, 1f, 1f, 0.4f);
                bCollider.enabled = false;
            }
            else
            {
                beardListing.renderer.material.color = Color.white;
                bCollider.enabled = true;
            }
        }

        // Checked every frame. setToUnlock is passed to UnlockManager before the popup opens, so
        // the popup acts on the set of the listing highlighted most recently.
        if (TouchManager.Inst.isObjectTapped("BigEditLock"))
        {
            UnlockManager.Inst.setToUnlock = setToUnlock;
            // When a rewarded ad is ready, the popup type that also offers a video is used.
            // Otherwise the plain unlock popup is used.
            if (RewardedAds.init.IsAdReady())
            {
                PopupManager.Inst.LaunchPopup(string.Empty, 0, PopupType.UNLOCK_MONSTER_OR_VIDEO);
            }
            else
            {
                PopupManager.Inst.LaunchPopup(string.Empty, 0, PopupType.UNLOCK_MONSTER);
            }
        }
    }

    /// <summary>
    /// Gives the listing position a carousel should open on, mostly the monster's stored index for
    /// that category. Paint menus fall back to 0 while PaintManager.Inst is null, and any name that
    /// is not listed also returns 0.
    /// </summary>
    public int GetMenuStartPos(string menuName)
    {
        switch (menuName)
        {
            case "MainMenu":
                return monster.currentMainMenuIndex;
            case "BodyTextureMenu":
                return monster.activeSkinIndex;
            case "PaintShapeMenu":
                if (PaintManager.Inst != null)
                {
                    return PaintManager.Inst.brushShapeIndex;
                }
                break;
            case "PaintColorMenu":
                if (PaintManager.Inst != null)
                {
                    return PaintManager.Inst.brushColorIndex;
                }
                break;
            case "HeadPiecesMenu":
                return monster.activeHeadIndex;
            case "FacePiecesMenu":
                return monster.activeFaceIndex;
            case "MouthPiecesMenu":
                return monster.activeMouthIndex;
            case "ArmPiecesMenu":
                return monster.activeArmsIndex;
            case "LegPiecesMenu":
                return monster.activeLegsIndex;
            case "OthersPiecesMenu":
                return monster.activeOthersIndex;
            case "EyesTextureMenu":
                return monster.activeEyesIndex;
            case "ARMenu":
                return 0;
            case "PoseMenu":
                // poseIndex counts from 1 while menu positions count from 0. For example,
                // poseIndex 3 gives start position 2.
                return MonsterObject.Instance.poseIndex - 1;
            case "StarterMenu":
                // Counts the listings before "AverageJoe". If it is the third item the result is
                // 2. If no item has that name, the loop runs out and returns the item count, one
                // past the last position.
                int i = 0;
                foreach (MenuListing listing in HomeGUI.Instance.GetMenuControllerByName("StarterMenu").menuItems)
                {
                    if (listing.name == "AverageJoe")
                    {
                        break;
                    }
                    i++;
                }
                return i;
        }
        return 0;
    }

    /// <summary>
    /// Dispatches first on the menu's name, then on the button's name. In PartsMenu, cases that end
    /// in return leave the method at once and never reach the auto-progression block after the
    /// inner switch.
    /// </summary>
    public void ClickButton(MenuController menu, string buttonName)
    {
        switch (menu.name)
        {
            case "PartsMenu":
                switch (buttonName)
                {
                    //top buttons
                    case "Starter":
                        // Switches to the gallery state and tries to save the current monster
                        // before the camera resets and the starter menu opens.
                        TempVariables.Instance.SetCurrentState(CurrentState.GALLERY);
                        MonsterObject.Instance.TryToSaveMonster(true, false);
                        GameplayCamera.Instance.ResetCamera();
                        HomeGUI.Instance.OpenMenu("StarterMenu");
                        return;

                    //parts buttons
                    case "Body":
                        HomeGUI.Instance.OpenMenu("BodyTextureMenu");
                        return;
                    case "Others":
                        HomeGUI.Instance.OpenMenu("OthersPiecesMenu");
                        return;
                    case "Face":
                        SetMenuListingEnables("all");
                        EyeSliderManager.Inst.SetEyeCount();
                        HomeGUI.Instance.OpenMenu("FacePiecesMenu");
                        return;
                    case "Mouth":
                        TempVariables.Instance.SetCurrentState(CurrentState.MOUTH);
                        HomeGUI.Instance.OpenMenu("MouthPiecesMenu");
                        return;
                    case "Arms":
                        TempVariables.Instance.SetCurrentState(CurrentState.ARMS);
                        HomeGUI.Instance.OpenMenu("ArmPiecesMenu");
                        return;
                    case "Legs":
                        TempVariables.Instance.SetCurrentState(CurrentState.LEGS);
                        HomeGUI.Instance.OpenMenu("LegPiecesMenu");
                        return;
                    case "Head":
                        SetMenuListingEnables("all");
                        TempVariables.Instance.SetCurrentState(CurrentState.HEAD);
                        HomeGUI.Instance.OpenMenu("HeadPiecesMenu");
                        return;
                    case "Paint":
                        // Painting opens only when TempVariables.IsUnityPro is set. Otherwise a
                        // notification popup is shown and no menu changes.
                        if (TempVariables.IsUnityPro)
                        {
                            HomeGUI.Instance.OpenMenu("PaintMenu");
                            TempVariables.Instance.SetCurrentState(CurrentState.PAINTING);
                        }
                        else
                        {
                            PopupManager.Inst.LaunchPopup("This feature is not available in this version.", 22, PopupType.NOTIFICATION);
                        }
                        return;

                    //make button
                    case "NameInfo":
                        NameEntry.Inst.StartNameEdit();
                        return;
                    case "Make":
                        // An active tutorial is quit before the make menu is built, so the
                        // auto-progression sequence below runs outside tutorial mode.
                        if (TempVariables.tutorialActive)
                        {
                            TutorialManager.inst.QuitTutorial();
                        }
                        HomeGUI.Instance.SetMakeMenu();
                        MenuController makeMenu = HomeGUI.Instance.GetMenuControllerByName("MakeMenu");
                        AutoProgression.Inst.ClearSequence();
                        AutoProgression.Inst.AddOpenMenu("MakeMenu", HomeGUI.Instance.GetMenuControllerByName("MakeMenu"));
                        // Finds the position of the "3dPrint" listing. If no listing has that
                        // name, menuIndex ends equal to menuItems.Count, and that value is passed
                        // on as the target.
                        int menuIndex = 0;
                        for (; menuIndex < makeMenu.menuItems.Count; menuIndex++)
                        {
                            if (makeMenu.menuItems[menuIndex].name == "3dPrint")
                            {
                                break;
                            }
                        }
                        // The sequence clears any old steps, opens MakeMenu, moves to the 3dPrint
                        // listing, and only then starts. Changing this order changes what the
                        // player sees.
                        AutoProgression.Inst.AddMoveToMenuListing(makeMenu, menuIndex, false, true);
                        AutoProgression.Inst.StartSequence();
                        return;

                    case "Options":
                        OptionsMenuManager.inst.LaunchMainMenu();
                        return;
                    case "GPButton":
                        // In the editor the play-services popup opens even without a login. On a
                        // device that is not logged in, the tap starts a login instead.
                        if (Achievements.LoggedIn || Application.isEditor)
                        {
                            PopupManager.Inst.LaunchPopup(string.Empty, 1, PopupType.GPLAY);
                        }
                        else
                        {
                            Achievements.Login();
                        }
                        break;
                    case "MoreApps":
                        // If ChartboostManager does not report more-apps content as ready, the tap
                        // does nothing.
                        if (ChartboostManager.IsReadyForMoreApps())
                        {
                            ChartboostManager.ShowMoreApps();
                        }
                        break;
                    default:
                        Debug.Log("No menu by the name of: " + buttonName);
                        break;
                }
                // Builds a sequence that opens the menu named after the button plus "Menu" (for
                // example "Body" gives "BodyMenu") under the current menu. Listing 0 of that menu
                // is selected only when auto progression is on and no tutorial is running.
                if (buttonName != "NameInfo" && buttonName != "Make" && buttonName != "Options" && buttonName != "GPButton" && buttonName != "MoreApps")
                {
                    AutoProgression.Inst.ClearSequence();
                    AutoProgression.Inst.AddOpenMenu(buttonName + "Menu", menu);
                    if (TempVariables.Instance.autoProgression && !TempVariables.tutorialActive)
                    {
                        AutoProgression.Inst.AddSelectListing(HomeGUI.Instance.GetMenuControllerByName(buttonName + "Menu"), 0);
                    }
                    AutoProgression.Inst.StartSequence();
                }
                break;
            case "BodyTextureMenu":
                // The set is taken from the skin at the monster's active skin index. That index is
                // the last committed skin, which may differ from a locked skin being previewed.
                MonsterSet menuSet = MonsterObject.Instance.pieces.skinTextures[monster.activeSkinIndex].monsterSet;
                // Black-and-white and tiki skins get no body hue slider. Only they can advance the
                // tutorial from its CHANGING_SKIN step. Every other skin swaps in the TongueSlider
                // with the "BodyHue" adjustment.
                if (menuSet == MonsterSet.BLACK_AND_WHITE || 
                    menuSet == MonsterSet.TIKI)
                {
                    if (TempVariables.tutorialActive &&
                         TutorialManager.inst.currentState == TutorialState.CHANGING_SKIN)
                    {
                        TutorialManager.inst.NextState();
                    }
                }
                else
                {
                    HomeGUI.Instance.SwapMenuWithNewMenu("TongueSlider", "BodyHue");
                }
                break;
            case "PaintMenu":
                switch (buttonName)
                {
                    case "PaintShape":
                        HomeGUI.Instance.OpenMenu("PaintShapeMenu");
                        break;
                    case "PaintSize":
                        HomeGUI.Instance.OpenMenu("TongueSlider", "PaintSize", false);
                        break;
                    case "PaintColor":
                        HomeGUI.Instance.OpenMenu("PaintColorMenu", "PaintColorTint", false);
                        break;
                    case "PaintClearAll":
                        PopupManager.Inst.LaunchPopup("Are you sure you want to erase all of your paint?", 20, PopupType.CLEAR_ALL_PAINT);
                        break;
                    case "PaintBackground":
                        ComingSoonFX.inst.Open();
                        break;
                    // Tapping PaintDone changes nothing here.
                    case "PaintDone":
                        break;
                }
                break;
            case "PaintShapeMenu":
                HomeGUI.Instance.SwapMenuWithNewMenu("PaintMenu", string.Empty);
                break;
            case "PaintColorMenu":
                // Color0 is the eraser (HighlightButton toggles erase for it), so no colour tint
                // slider is offered for it.
                if (buttonName != "Color0")
                {
                    HomeGUI.Instance.SwapMenuWithNewMenu("TongueSlider", "PaintColorTint");
                }
                break;
            // The face menu chooses what to swap in next. Index 0 (no face piece) only checks the
            // tutorial. An active piece that is also in the eyes list opens the eye texture menu.
            // Slider-type eyes open the eye sliders when at least one eye is counted. Any other
            // face piece opens the face hue slider.
            case "FacePiecesMenu":
                TempVariables.Instance.SetCurrentState(CurrentState.EDIT);
                bool tutorialManagerCheck = false;
                // Index 0 means no face piece. Face list entries are reached as activeFaceIndex -
                // 1, because the lists count from 0 while active indices count from 1.
                if (monster.activeFaceIndex == 0)
                {
                    tutorialManagerCheck = true;
                }
                else
                {
                    foreach (Piece piece in MonsterObject.Instance.pieces.eyes)
                    {
                        // Returns at once when the active face piece is one of the eye pieces, so
                        // that path never reaches the tutorial check at the end of this case.
                        if (monster.pieces.face.Count >= monster.activeFaceIndex - 1 && piece == monster.pieces.face[monster.activeFaceIndex - 1])
                        {
                            HomeGUI.Instance.SwapMenuWithNewMenu("EyesTextureMenu", string.Empty);
                            return;
                        }
                    }
                    // The eye count is refreshed before GetEyeCount is read below.
                    EyeSliderManager.Inst.SetEyeCount();
                    Piece activeEye = monster.pieces.face[monster.activeFaceIndex - 1];
                    // These five pieces use eye sliders instead of a hue slider. With no eyes
                    // counted they fall through to the tutorial step rather than opening an empty
                    // slider menu.
                    if (activeEye == monster.pieces.bwEyes || activeEye == monster.pieces.xEye || activeEye == monster.pieces.hawaiianEyes || activeEye == monster.pieces.xmasEye || activeEye == monster.pieces.scifiGoggles)
                    {
                        if (EyeSliderManager.Inst.GetEyeCount() > 0)
                        {
                            HomeGUI.Instance.SwapMenuWithNewMenu("EyeSliders", string.Empty);
                        }
                        else
                        {
                            tutorialManagerCheck = true;
                        }
                    }
                    else
                    {
                        HomeGUI.Instance.SwapMenuWithNewMenu("TongueSlider", "FaceHue");
                    }
                }
                // The tutorial moves on from CHANGING_EYES only when no face piece is set, or when
                // a slider-type eye piece has no eyes to adjust.
                if (tutorialManagerCheck && TempVariables.tutorialActive && TutorialManager.inst.currentState == TutorialState.CHANGING_EYES)
                {
                    TutorialManager.inst.NextState();
                }
                break;
            case "EyesTextureMenu":
                // Reads face[activeFaceIndex - 1], so this case needs activeFaceIndex of at least
                // 1. The eye slider path also opens for eye texture indices 0 and 6. Every other
                // texture gets the face hue slider.
                if (monster.pieces.face[monster.activeFaceIndex - 1] == monster.pieces.bwEyes ||
                    monster.pieces.face[monster.activeFaceIndex - 1] == monster.pieces.xEye ||
                    monster.activeEyesIndex == 0 || monster.activeEyesIndex == 6)
                {
                    if (EyeSliderManager.Inst.GetEyeCount() > 0)
                    {
                        HomeGUI.Instance.SwapMenuWithNewMenu("EyeSliders", string.Empty);
                    }
                    else
                    {
                        // With no eyes to adjust, the face pieces menu opens again instead, and a
                        // tutorial at CHANGING_EYES advances.
                        HomeGUI.Instance.OpenMenu("FacePiecesMenu");
                        if (TempVariables.tutorialActive && TutorialManager.inst.currentState == TutorialState.CHANGING_EYES)
                        {
                            TutorialManager.inst.NextState();
                        }
                    }
                }
                else
                {
                    HomeGUI.Instance.SwapMenuWithNewMenu("TongueSlider", "FaceHue");
                }
                break;
            case "MouthPiecesMenu":
                TempVariables.Instance.SetCurrentState(CurrentState.EDIT);
                // Mouth index 10 (the Xmas beard) opens no mouth joysticks. Update also dims the two mask listings
                // while this index is active.
                if (monster.activeMouthIndex != 10)
                {
                    HomeGUI.Instance.SwapMenuWithNewMenu("MouthJoysticks", string.Empty);
                }
                break;
            case "ArmPiecesMenu":
                TempVariables.Instance.SetCurrentState(CurrentState.EDIT);
                // Stays null for index 0. The index is checked again in the condition, so nothing
                // is looked up for the empty slot.
                Piece activeArm = null;
                if (monster.activeArmsIndex > 0)
                {
                    activeArm = monster.pieces.arms[monster.activeArmsIndex - 1];
                }
                // A hue slider opens for any arm piece except the empty slot and the four named
                // pieces.
                if (monster.activeArmsIndex != 0 &&
                    activeArm != monster.pieces.armFluff &&
                    activeArm != monster.pieces.bwArms &&
                    activeArm != monster.pieces.rockstarArms &&
                    activeArm != monster.pieces.beastNails)
                {
                    HomeGUI.Instance.SwapMenuWithNewMenu("TongueSlider", "ArmsHue");
                }
                break;
            case "LegsMenu":
                switch (buttonName)
                {
                    case "Pieces":
                        TempVariables.Instance.SetCurrentState(CurrentState.LEGS);
                        HomeGUI.Instance.OpenMenu("LegPiecesMenu");
                        break;
                    case "Hue":
                        // Unlike the other hue menus, this one sets the slider's adjustment name
                        // directly and then opens TongueSlider, instead of passing the name to
                        // SwapMenuWithNewMenu.
                        TongueSliderManager.Instance.adjustmentName = "LegsHue";
                        HomeGUI.Instance.OpenMenu("TongueSlider");
                        break;
                }
                break;
            case "LegPiecesMenu":
                TempVariables.Instance.SetCurrentState(CurrentState.EDIT);
                // The leg hue slider is skipped for the empty slot, the ankle pad and the
                // black-and-white nails.
                if (monster.activeLegsIndex != 0 && monster.pieces.legs[monster.activeLegsIndex - 1] != monster.pieces.anklePad && monster.pieces.legs[monster.activeLegsIndex - 1] != monster.pieces.bwNails)
                {
                    HomeGUI.Instance.SwapMenuWithNewMenu("TongueSlider", "LegsHue");
                }
                break;
            case "HeadPiecesMenu":
                TempVariables.Instance.SetCurrentState(CurrentState.EDIT);
                // No head piece, or the black-and-white hair, gets no hue slider. Only these two
                // cases can advance the tutorial from CHANGING_HEAD.
                if (monster.activeHeadIndex == 0 || monster.pieces.head[monster.activeHeadIndex - 1] == monster.pieces.bwHair)
                {
                    if (TempVariables.tutorialActive &&
                         TutorialManager.inst.currentState == TutorialState.CHANGING_HEAD)
                    {
                        TutorialManager.inst.NextState();
                    }
                }
                else
                {
                    HomeGUI.Instance.SwapMenuWithNewMenu("TongueSlider", "HeadHue");
                }
                break;
            case "OthersPiecesMenu":
                TempVariables.Instance.SetCurrentState(CurrentState.EDIT);
                // Others are compared by GameObject name rather than by piece reference. Renaming
                // one of these objects in the scene would bring its hue slider back.
                string activeName = string.Empty;
                if (monster.activeOthersIndex > 0)
                {
                    activeName = MonsterObject.Instance.pieces.others[monster.activeOthersIndex - 1].gameObject.name;
                }

                // The hue slider opens for every others piece except the empty slot and the four
                // names listed.
                if (monster.activeOthersIndex != 0 &&
                    activeName != "Goatie" &&
                    activeName != "Rocks" &&
                    activeName != "Yeti_Body_Hair" &&
                    activeName != "EM_Body")
                {
                    HomeGUI.Instance.SwapMenuWithNewMenu("TongueSlider", "OthersHue");
                }
                break;
            case "NameInfoMenu":
                switch (buttonName)
                {
                    case "Name":
                        NameEntry.Inst.StartNameEdit();
                        return;
                    case "Description":
                        NameEntry.Inst.StartDescriptionEdit();
                        return;
                }
                break;
            case "EarnCoinsMenu":
                switch (buttonName)
                {
                    // Tapping WatchVideos does nothing here.
                    case "WatchVideos":
                        break;
                    case "InviteFriends":
                        // The home screenshot is captured before the sharing state and mode are
                        // set and the share menu opens. The monster window collider is switched on
                        // and body collisions are switched off for sharing.
                        SoundManager.Instance.PlaySound("Screenshot");
                        Sharing.Instance.CaptureHomeScreenshot();
                        TempVariables.Instance.SetCurrentState(CurrentState.SHARING);
                        HomeGUI.Instance.currentMode = Mode.SHARING;
                        HomeGUI.Instance.MonsterWindowCollider.enabled = true;
                        MonsterObject.Instance.ToggleBodyCollisions(false);
                        HomeGUI.Instance.OpenMenu("ShareMenu");
                        break;
                }
                break;
            case "PoseMenu":
                // The fifth character of the button name is read as a digit, so "Pose2" gives '2'
                // - '0' = 2. The names must have at least five characters, and only a single digit
                // is read.
                MonsterObject.Instance.poseIndex = (buttonName[4] - '0');
                OrderManager.inst.PoseForOrderPicture();
                break;
            case "StarterMenu":
                if (buttonName == "ComingSoon")
                {
                    ComingSoonFX.inst.Open();
                }
                else if (HomeGUI.Instance.IsTryingToLeaveStarterMenu(string.Empty))
                {
                }
                break;
            case "ShareMenu":
                toClickButtonName = buttonName;
                // The name is stored in a field first, because the coroutine only receives it that
                // way.
                StartCoroutine(ShareMenuClick());
                break;
        }
    }

    /// <summary>
    /// Runs over several frames. It first saves a screenshot that has not been saved yet, then
    /// checks the network with a web request to a fixed address, then acts on the share button
    /// stored in toClickButtonName.
    /// </summary>
    IEnumerator ShareMenuClick()
    {
        // The save happens only once per screenshot, and only when a save path has been set.
        if (!ScreenshotTaker.Instance.hasSavedThisScreenshot && ScreenshotTaker.Instance.savePath != string.Empty)
        {
            TempVariables.Instance.allowInteraction = false;
            UnlockManager.DisableApp();
            UnlockManager.SetProcessingText("Saving Photo");
            // Interaction stays blocked and the app stays disabled with the "Saving Photo" text
            // for this quarter second before the save starts, and until it returns.
            yield return new WaitForSeconds(0.25f);
            ScreenshotTaker.Instance.SaveScreenshot();
            UnlockManager.ReenableApp();
        }
        // Input is blocked for the whole request. It is released one frame after the request
        // finishes, whether or not it succeeded.
        TempVariables.Instance.allowInteraction = false;
        bool hasInternetConnection = false;
        WWW w = new WWW("http://www.google.com");
        yield return w;
        yield return null;
        TempVariables.Instance.allowInteraction = true;
        // A request that completes with no error counts as a working connection. Any error, such
        // as no network, leaves hasInternetConnection false.
        if (w.error == null)
        {
            hasInternetConnection = true;
        }

        switch (toClickButtonName)
        {
            case "PhotoRoll":
                // Saving to the device depends only on the storage flag. The connection result is
                // not used for it.
                if (TempVariables.enoughSpaceToSave)
                {
                    Sharing.Instance.SaveImageToDevice();
                }
                else
                {
                    PopupManager.Inst.LaunchPopup("Not enough storage.  Free some space on your device.", 22, PopupType.NOTIFICATION);
                }
                break;
            // Email and intent sharing run whatever the connection result was. Only TextInvite,
            // FacebookShare and TwitterShare need a connection, and otherwise show a notification.
            case "EmailInvite":
                Sharing.Instance.TriggerSendEmail();
                break;
            case "TextInvite":
                if (hasInternetConnection)
                {
                    Sharing.Instance.SendMessage();
                }
                else
                {
                    PopupManager.Inst.LaunchPopup("No internet conenction.", 20, PopupType.NOTIFICATION);
                }
                break;
            case "FacebookShare":
                if (hasInternetConnection)
                {
                    Sharing.Instance.ShareWithFacebook(false);
                }
                else
                {
                    PopupManager.Inst.LaunchPopup("No internet conenction.", 20, PopupType.NOTIFICATION);
                }
                break;
            case "TwitterShare":
                if (hasInternetConnection)
                {
                    Sharing.Instance.ShareWithTwitter();
                }
                else
                {
                    PopupManager.Inst.LaunchPopup("No internet conenction.", 20, PopupType.NOTIFICATION);
                }
                break;
            case "IntentShare":
                Sharing.Instance.ShareViaIntent(false);
                break;
        }
    }

    /// <summary>
    /// Previews a listing, dispatching on the name of its parent menu. Piece menus hide every piece
    /// in their category, show the chosen one, and store it as active only if it is unlocked or is
    /// slot 0. So a locked piece shows on the model while the stored index keeps the last unlocked
    /// choice, and Deactivate can go back to that.
    /// </summary>
    public void HighlightButton(MenuListing listing)
    {

        // The transform name is used as the listing key in the switches below. The starter menu's
        // default case parses it as a number.
        string name = listing.transform.name;
        // The set a "BigEditLock" tap offers to unlock is the one last previewed.
        setToUnlock = listing.monsterSet;
        switch (listing.transform.parent.name)
        {
            // Outside the tutorial, highlighting a part button opens its submenu at once, the same
            // way ClickButton does for these seven names. During the tutorial, highlighting does
            // nothing here.
            case "PartsMenu":
                if (!TempVariables.tutorialActive)
                {
                    switch (name)
                    {
                        //top buttons
                        case "Body":
                            HomeGUI.Instance.OpenMenu("BodyTextureMenu");
                            return;
                        case "Others":
                            HomeGUI.Instance.OpenMenu("OthersPiecesMenu");
                            return;
                        case "Face":
                            SetMenuListingEnables("all");
                            EyeSliderManager.Inst.SetEyeCount();
                            HomeGUI.Instance.OpenMenu("FacePiecesMenu");
                            return;
                        case "Mouth":
                            TempVariables.Instance.SetCurrentState(CurrentState.MOUTH);
                            HomeGUI.Instance.OpenMenu("MouthPiecesMenu");
                            return;
                        case "Arms":
                            TempVariables.Instance.SetCurrentState(CurrentState.ARMS);
                            HomeGUI.Instance.OpenMenu("ArmPiecesMenu");
                            return;
                        case "Legs":
                            TempVariables.Instance.SetCurrentState(CurrentState.LEGS);
                            HomeGUI.Instance.OpenMenu("LegPiecesMenu");
                            return;
                        case "Head":
                            SetMenuListingEnables("all");
                            TempVariables.Instance.SetCurrentState(CurrentState.HEAD);
                            HomeGUI.Instance.OpenMenu("HeadPiecesMenu");
                            return;
                    }
                }
                break;
            case "BodyTextureMenu":
                HomeGUI.changedMonster = true;
                // Each time an unlocked skin is highlighted, the KingDiva achievement goes up by
                // 1, and this includes the plain skin.
                if (listing.IsUnlocked())
                {
                    TurnLockOff();
                    Achievements.IncrementAchievement(AchievementList.KingDiva, 1);
                }
                else
                {
                    TurnLockOn();
                }

                // Maps skin listing names to skin indices 0 to 14. The unlock state is passed
                // along, and a name not in the list leaves the skin unchanged.
                switch (name)
                {
                    case "plainSkin":
                        monster.SetSkinTexture(0, listing.IsUnlocked());
                        break;
                    case "blueSkin":
                        monster.SetSkinTexture(1, listing.IsUnlocked());
                        break;
                    case "hairySkin":
                        monster.SetSkinTexture(2, listing.IsUnlocked());
                        break;
                    case "lavaSkin":
                        monster.SetSkinTexture(3, listing.IsUnlocked());
                        break;
                    case "muscleSkin":
                        monster.SetSkinTexture(4, listing.IsUnlocked());
                        break;
                    case "graffitiSkin":
                        monster.SetSkinTexture(5, listing.IsUnlocked());
                        break;
                    case "orangeSkin":
                        monster.SetSkinTexture(6, listing.IsUnlocked());
                        break;
                    case "hawaiianSkin":
                        monster.SetSkinTexture(7, listing.IsUnlocked());
                        break;
                    case "iceCreamSkin":
                        monster.SetSkinTexture(8, listing.IsUnlocked());
                        break;
                    case "scifiSkin":
                        monster.SetSkinTexture(9, listing.IsUnlocked());
                        break;
                    case "rockstarSkin":
                        monster.SetSkinTexture(10, listing.IsUnlocked());
                        break;
                    case "bwSkin":
                        monster.SetSkinTexture(11, listing.IsUnlocked());
                        break;
                    case "paintballSkin":
                        monster.SetSkinTexture(12, listing.IsUnlocked());
                        break;
                    case "blackSkin":
                        monster.SetSkinTexture(13, listing.IsUnlocked());
                        break;
                    case "xmasSkin":
                        monster.SetSkinTexture(14, listing.IsUnlocked());
                        break;
                }
                // The Xmas skin plays SnowballThrow. Every other skin goes back to TPose_Idle.
                MonsterAnimator.Instance.PlayAnim(name == "xmasSkin" ? "SnowballThrow" : "TPose_Idle");
                SetMenuListingEnables("BodyMenu");
                MonsterObject.Instance.SetHue("body", 0f);
                break;
            case "PaintMenu":
                HomeGUI.changedMonster = true;
                switch (name)
                {
                    // Highlighting any paint listing except PaintBackground closes the
                    // ComingSoonFX that ClickButton opens for PaintBackground.
                    case "PaintBackground":
                        break;
                    default:
                        ComingSoonFX.inst.Close();
                        break;
                }
                break;
            case "PaintShapeMenu":
                switch (name)
                {
                    // Each shape name is paired with a brush name, along with the listing's menu
                    // position. Names not in the list do nothing.
                    case "Circle":
                        PaintManager.Inst.ChangePaintShape("Brush_Circle", listing.menuIndex);
                        break;
                    case "Oval":
                        PaintManager.Inst.ChangePaintShape("Brush_Oval", listing.menuIndex);
                        break;
                    case "Splat":
                        PaintManager.Inst.ChangePaintShape("Brush_Splat", listing.menuIndex);
                        break;
                    case "Bubbles":
                        PaintManager.Inst.ChangePaintShape("Brush_Speckle", listing.menuIndex);
                        break;
                    case "Star":
                        PaintManager.Inst.ChangePaintShape("Brush_Star", listing.menuIndex);
                        break;
                }
                break;
            case "PaintColorMenu":
                // Drops the first five characters and parses the rest, so "Color12" gives 12. Any
                // name that is not five characters followed by an integer throws a FormatException
                // before the switch runs.
                int colorIndex = int.Parse(name.Remove(0, 5));
                switch (name)
                {
                    // Color0 only toggles erase on and sets no colour. Colours 1 to 12 pass their
                    // listing number as the colour index.
                    case "Color0":
                        PaintManager.Inst.ToggleErase(true);
                        break;
                    case "Color1":
                        PaintManager.Inst.ChangePaintColor(new Vector3(235, 18, 18), colorIndex);
                        break;
                    case "Color2":
                        PaintManager.Inst.ChangePaintColor(new Vector3(235, 126, 16), colorIndex);
                        break;
                    case "Color3":
                        PaintManager.Inst.ChangePaintColor(new Vector3(235, 191, 16), colorIndex);
                        break;
                    case "Color4":
                        PaintManager.Inst.ChangePaintColor(new Vector3(235, 235, 16), colorIndex);
                        break;
                    case "Color5":
                        PaintManager.Inst.ChangePaintColor(new Vector3(126, 235, 16), colorIndex);
                        break;
                    case "Color6":
                        PaintManager.Inst.ChangePaintColor(new Vector3(16, 235, 16), colorIndex);
                        break;
                    case "Color7":
                        PaintManager.Inst.ChangePaintColor(new Vector3(16, 235, 235), colorIndex);
                        break;
                    case "Color8":
                        PaintManager.Inst.ChangePaintColor(new Vector3(16, 126, 235), colorIndex);
                        break;
                    case "Color9":
                        PaintManager.Inst.ChangePaintColor(new Vector3(16, 16, 235), colorIndex);
                        break;
                    case "Color10":
                        PaintManager.Inst.ChangePaintColor(new Vector3(126, 16, 235), colorIndex);
                        break;
                    case "Color11":
                        PaintManager.Inst.ChangePaintColor(new Vector3(235, 16, 235), colorIndex);
                        break;
                    case "Color12":
                        PaintManager.Inst.ChangePaintColor(new Vector3(235, 16, 126), colorIndex);
                        break;
                }
                break;
            case "HeadPiecesMenu":
                HomeGUI.changedMonster = true;
                // Hides every head piece first, so that at most the previewed piece stays visible.
                // Slot 0 shows nothing.
                foreach (Piece piece in monster.pieces.head)
                {
                    piece.gameObject.SetActive(false);
                }
                if (listing.menuIndex > 0)
                {
                    listing.piece.gameObject.SetActive(true);
                }

                // The second call runs after the first, so for the Xmas hat SnowballThrow replaces
                // the TPose_Idle started just before it.
                MonsterAnimator.Instance.PlayAnim(listing.piece == MonsterObject.Instance.pieces.iceCreamHat ? "IceCream" : "TPose_Idle");
                if (listing.piece == MonsterObject.Instance.pieces.xmasHat)
                    MonsterAnimator.Instance.PlayAnim("SnowballThrow");

                // Slot 0 is always accepted but earns no achievement. A locked listing leaves
                // activeHeadIndex at its old value and fades in the lock.
                if (listing.IsUnlocked() || listing.menuIndex == 0)
                {
                    if (listing.menuIndex != 0)
                    {
                        Achievements.IncrementAchievement(AchievementList.KingDiva, 1);
                    }
                    monster.activeHeadIndex = listing.menuIndex;
                    TurnLockOff();
                }
                else
                {
                    TurnLockOn();
                }

                SetMenuListingEnables("HeadMenu");
                MonsterObject.Instance.SetHue("head", 0f);
                break;
            case "FacePiecesMenu":
                HomeGUI.changedMonster = true;

                foreach (Piece piece in monster.pieces.face)
                {
                    piece.gameObject.SetActive(false);
                }
                if (listing.menuIndex > 0)
                {
                    listing.piece.gameObject.SetActive(true);
                }

                if (listing.IsUnlocked() || listing.menuIndex == 0)
                {
                    if (listing.menuIndex != 0)
                    {
                        Achievements.IncrementAchievement(AchievementList.KingDiva, 1);
                    }
                    monster.activeFaceIndex = listing.menuIndex;
                    TurnLockOff();
                }
                else
                {
                    TurnLockOn();
                }

                SetMenuListingEnables("FaceMenu");
                MonsterObject.Instance.SetHue("face", 0f);
                // Eye sliders are reset and the eyes opened on every face preview, locked or not.
                EyeSliderManager.Inst.ResetSliders();
                EyeBlinking.Instance.OpenEyes();
                // The two indices differ only when the listing was locked and not stored. Blinking
                // then stops, and Deactivate switches it back on.
                if (monster.activeFaceIndex != listing.menuIndex)
                {
                    EyeBlinking.Instance.activeBlinking = false;
                    if (monster.activeFaceIndex > 0)
                    {
                        // The stored piece is hidden again here, in case it differs from the
                        // locked preview that is showing.
                        monster.pieces.face[monster.activeFaceIndex - 1].gameObject.SetActive(false);
                    }
                }

                // Only the Xmas eye plays SnowballThrow. Every other face listing, including slot
                // 0, goes back to TPose_Idle.
                MonsterAnimator.Instance.PlayAnim(listing.piece == MonsterObject.Instance.pieces.xmasEye ? "SnowballThrow" : "TPose_Idle");
                break;
            case "MouthPiecesMenu":
                HomeGUI.changedMonster = true;
                foreach (Piece piece in monster.pieces.mouth)
                {
                    piece.gameObject.SetActive(false);
                }
                if (listing.menuIndex > 0)
                {
                    listing.piece.gameObject.SetActive(true);
                }

                if (listing.IsUnlocked() || listing.menuIndex == 0)
                {
                    if (listing.menuIndex != 0)
                    {
                        Achievements.IncrementAchievement(AchievementList.KingDiva, 1);
                    }
                    monster.activeMouthIndex = listing.menuIndex;
                    TurnLockOff();
                }
                else
                {
                    TurnLockOn();
                }

                // Unlike the other piece menus, the mouth preview does not call
                // SetMenuListingEnables.
                MonsterAnimator.Instance.PlayAnim(listing.piece == MonsterObject.Instance.pieces.xmasBeard ? "SnowballThrow" : "TPose_Idle");
                MonsterObject.Instance.SetHue("mouth", 0f);
                break;
            case "ArmPiecesMenu":
                HomeGUI.changedMonster = true;

                foreach (Piece piece in monster.pieces.arms)
                {
                    piece.gameObject.SetActive(false);
                }
                if (listing.menuIndex > 0)
                {
                    // The paintball arms play their own animation. Any other arm piece plays the
                    // general add-on animation, and the piece is shown after the animation starts.
                    if (listing.piece == MonsterObject.Instance.pieces.paintballArms)
                    {
                        MonsterAnimator.Instance.PlayAnim("Paintball");
                    }
                    else
                    {
                        MonsterAnimator.Instance.PlayAddOnAnim();
                    }
                    listing.piece.gameObject.SetActive(true);
                }

                if (listing.IsUnlocked() || listing.menuIndex == 0)
                {
                    if (listing.menuIndex != 0)
                    {
                        Achievements.IncrementAchievement(AchievementList.KingDiva, 1);
                    }
                    monster.activeArmsIndex = listing.menuIndex;
                    TurnLockOff();
                }
                else
                {
                    TurnLockOn();
                }

                SetMenuListingEnables("ArmsMenu");
                MonsterObject.Instance.SetHue("arms", 0f);
                break;
            case "LegPiecesMenu":
                HomeGUI.changedMonster = true;

                foreach (Piece piece in monster.pieces.legs)
                {
                    piece.gameObject.SetActive(false);
                }
                if (listing.menuIndex > 0)
                {
                    // The sci-fi boots start the "Scifi" animation. The check after SetHue keeps
                    // TPose_Idle from replacing it.
                    if (listing.piece == MonsterObject.Instance.pieces.scifiBoots)
                    {
                        MonsterAnimator.Instance.PlayAnim("Scifi");
                    }
                    else
                    {
                        MonsterAnimator.Instance.PlayAddOnAnim();
                    }
                    listing.piece.gameObject.SetActive(true);
                }

                if (listing.IsUnlocked() || listing.menuIndex == 0)
                {
                    if (listing.menuIndex != 0)
                    {
                        Achievements.IncrementAchievement(AchievementList.KingDiva, 1);
                    }
                    monster.activeLegsIndex = listing.menuIndex;
                    TurnLockOff();
                }
                else
                {
                    TurnLockOn();
                }

                SetMenuListingEnables("LegsMenu");
                MonsterObject.Instance.SetHue("legs", 0f);
                // For any legs other than the sci-fi boots, the Xmas shoes play SnowballThrow and
                // everything else goes back to TPose_Idle. This also applies to slot 0, even if
                // listing.piece is null there.
                if (listing.piece != MonsterObject.Instance.pieces.scifiBoots)
                    MonsterAnimator.Instance.PlayAnim(listing.piece == MonsterObject.Instance.pieces.xmasShoes ? "SnowballThrow" : "TPose_Idle");
                break;
            case "OthersPiecesMenu":
                HomeGUI.changedMonster = true;
                // Here the piece is shown only after the stored index and the lock are updated,
                // and after the body hue has been applied to its materials.
                foreach (Piece pieceToTurnOff in monster.pieces.others)
                {
                    pieceToTurnOff.gameObject.SetActive(false);
                }
                if (listing.IsUnlocked() || listing.menuIndex == 0)
                {
                    if (listing.menuIndex != 0)
                    {
                        Achievements.IncrementAchievement(AchievementList.KingDiva, 1);
                    }
                    monster.activeOthersIndex = listing.menuIndex;
                    TurnLockOff();
                }
                else
                {
                    TurnLockOn();
                }
                SetMenuListingEnables("BodyMenu");
                if (listing.menuIndex > 0)
                {
                    // The piece is read from others[menuIndex - 1], which assumes the listing's
                    // menuIndex matches its position in the others list.
                    UsefulFunctions.SetHueOnObjectMaterials(monster.pieces.others[listing.menuIndex - 1].gameObject, monster.bodyHue);
                    listing.piece.gameObject.SetActive(true);
                }
                MonsterObject.Instance.SetHue("others", 0f);
                break;
            case "EyesTextureMenu":
                HomeGUI.changedMonster = true;
                // The eye texture is stored at once with no lock check. Every eye piece then gets
                // its texture applied again, so that pieces not showing right now match too.
                monster.activeEyesIndex = listing.menuIndex;
                for (int i = 0; i < MonsterObject.Instance.pieces.eyes.Count; i++)
                {
                    monster.ChangeEyeTexture(MonsterObject.Instance.pieces.eyes[i].gameObject);
                }
                SetMenuListingEnables("FaceMenu");
                MonsterObject.Instance.SetHue("face", 0f);
                break;
            case "StarterMenu":
                // Marks the monster as premade. SaveSeperator and the numbered saved monsters
                // below clear this flag again.
                HomeGUI.usingPremade = true;
                HomeGUI.changedMonster = true;
                // The big lock for the listing's set is checked only while the home GUI is in EDIT
                // mode.
                if (HomeGUI.Instance.currentMode == Mode.EDIT)
                {
                    HomeGUI.Instance.CheckToShowBigLock(listing.monsterSet);
                }
                // Each premade case starts from CreateNewMonster, then sets the name, description
                // and skin, hides the default full eyes and shows its own pieces. SetPieceActive
                // also stores each piece's index in its category.
                switch (name.ToString())
                {
                    case "AverageJoe":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster(); //uses this line to creat a new monster which sets everything back to how it should be by default
                        monster.name = "Average Joe";
                        monster.description = "Average in every way except for his extraordinary Broadway career.";
                        break;
                    case "BeastMonster":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster();
                        monster.name = "Taz Maniac";
                        monster.description = "A wild, crazy monster whose middle name is destruction.";
                        monster.SetSkinTexture(2, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        SetPieceActive(monster.pieces.beastEyes, true);
                        SetPieceActive(monster.pieces.beastEars, true);
                        SetPieceActive(monster.pieces.beastTeeth, true);

                        for (int i = 0; i < MonsterObject.Instance.pieces.eyes.Count; i++)
                        {
                            monster.ChangeEyeTexture(MonsterObject.Instance.pieces.eyes[i].gameObject);
                        }
                        break;
                    case "IceCreamMonster":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster();
                        monster.name = "Eye Scream";
                        monster.description = "Looks tasty doesn't he? He's thinking the same thing about you!";
                        monster.SetSkinTexture(8, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        SetPieceActive(monster.pieces.iceCreamEye, true);
                        SetPieceActive(monster.pieces.iceCreamHat, true);
                        SetPieceActive(monster.pieces.iceCreamTeeth, true);
                        SetPieceActive(monster.pieces.sprinkles, true);
                        break;
                    case "HawaiianMonster":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster();
                        monster.name = "Hula";
                        monster.description = "A sweet looking monster who's soul is as colorful as her eyes.";
                        monster.SetSkinTexture(7, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        SetPieceActive(monster.pieces.hawaiianArms, true);
                        SetPieceActive(monster.pieces.hawaiianHeadband, true);
                        SetPieceActive(monster.pieces.hawaiianTeeth, true);
                        SetPieceActive(monster.pieces.hawaiianEyes, true);
                        SetPieceActive(monster.pieces.hawaiianBelt, true);
                        monster.activeEyesIndex = 0;
                        break;
                    case "LavaMonster":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster();
                        monster.name = "Blazing Brutus";
                        monster.description = "Has straight F's in his Anger Management class.";
                        monster.SetSkinTexture(3, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        SetPieceActive(monster.pieces.rocks, true);
                        SetPieceActive(monster.pieces.lavaEyes, true);
                        SetPieceActive(monster.pieces.LMTeeth, true);
                        SetPieceActive(monster.pieces.rockHorns, true);
                        monster.activeEyesIndex = 0;
                        break;
                    case "PatchMonster":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster();
                        monster.name = "PatchRick";
                        monster.description = "He's always getting caught on his zippers, ripping holes in his soft skin.";
                        monster.SetSkinTexture(6, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        SetPieceActive(monster.pieces.fedora, true);
                        SetPieceActive(monster.pieces.zipperLegs, true);
                        SetPieceActive(monster.pieces.zipperTeeth, true);
                        SetPieceActive(monster.pieces.armFluff, true);
                        SetPieceActive(monster.pieces.eyePatch, true);
                        // This premade sets eye texture 7 and applies it again to every eye piece.
                        // The other premades that set index 0 do the same only where the loop
                        // follows.
                        monster.activeEyesIndex = 7;
                        for (int i = 0; i < MonsterObject.Instance.pieces.eyes.Count; i++)
                        {
                            monster.ChangeEyeTexture(MonsterObject.Instance.pieces.eyes[i].gameObject);
                        }
                        break;
                    case "ScifiMonster":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster();
                        monster.name = "Mega Monster";
                        monster.description = "To infinity and...the nerd convention.";
                        monster.SetSkinTexture(9, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        SetPieceActive(monster.pieces.scifiGoggles, true);
                        SetPieceActive(monster.pieces.scifiArms, true);
                        SetPieceActive(monster.pieces.scifiBackpack, true);
                        SetPieceActive(monster.pieces.scifiBoots, true);
                        SetPieceActive(monster.pieces.scifiBrain, true);
                        monster.activeEyesIndex = 0;
                        for (int i = 0; i < MonsterObject.Instance.pieces.eyes.Count; i++)
                        {
                            monster.ChangeEyeTexture(MonsterObject.Instance.pieces.eyes[i].gameObject);
                        }
                        break;
                    case "RockstarMonster":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster();
                        monster.name = "Star Stud";
                        monster.description = "Enjoys smashing his guitar more than playing it.";
                        monster.SetSkinTexture(10, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        SetPieceActive(monster.pieces.rockstarEyes, true);
                        SetPieceActive(monster.pieces.rockstarArms, true);
                        SetPieceActive(monster.pieces.rockstarGuitar, true);
                        SetPieceActive(monster.pieces.rockstarBoots, true);
                        SetPieceActive(monster.pieces.rockstarHair, true);
                        SetPieceActive(monster.pieces.rockstarTeeth, true);
                        monster.activeEyesIndex = 0;
                        for (int i = 0; i < MonsterObject.Instance.pieces.eyes.Count; i++)
                        {
                            monster.ChangeEyeTexture(MonsterObject.Instance.pieces.eyes[i].gameObject);
                        }
                        break;
                    case "BWMonster":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster();
                        monster.name = "Werewoof";
                        monster.description = "Best friends with the moon.";
                        monster.SetSkinTexture(11, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        SetPieceActive(monster.pieces.bwEyes, true);
                        SetPieceActive(monster.pieces.bwArms, true);
                        SetPieceActive(monster.pieces.bwGoatie, true);
                        SetPieceActive(monster.pieces.bwHair, true);
                        SetPieceActive(monster.pieces.bwTeeth, true);
                        monster.activeEyesIndex = 0;
                        for (int i = 0; i < MonsterObject.Instance.pieces.eyes.Count; i++)
                        {
                            monster.ChangeEyeTexture(MonsterObject.Instance.pieces.eyes[i].gameObject);
                        }
                        break;
                    case "XmasMonster":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster();
                        monster.name = "Ugly Elf";
                        monster.description = "Grumpy ever since Santa's Workshop turned down his employment application.";
                        monster.SetSkinTexture(14, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        SetPieceActive(monster.pieces.xmasEye, true);
                        SetPieceActive(monster.pieces.xmasBeard, true);
                        SetPieceActive(monster.pieces.xmasHat, true);
                        SetPieceActive(monster.pieces.xmasShoes, true);
                        monster.activeEyesIndex = 0;
                        for (int i = 0; i < MonsterObject.Instance.pieces.eyes.Count; i++)
                        {
                            monster.ChangeEyeTexture(MonsterObject.Instance.pieces.eyes[i].gameObject);
                        }
                        break;
                    case "PaintballMonster":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster();
                        monster.name = "Sgnt. Splat";
                        monster.description = "Paintball is his life...and your death.";
                        monster.SetSkinTexture(12, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        SetPieceActive(monster.pieces.paintballHelmet, true);
                        SetPieceActive(monster.pieces.paintballArms, true);
                        SetPieceActive(monster.pieces.paintballMask, true);
                        SetPieceActive(monster.pieces.paintballBoots, true);
                        monster.activeEyesIndex = 0;
                        break;
                    case "EyesMonster":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster();
                        monster.name = "I.C.U.";
                        monster.description = "His claim to fame is his 400/20 vision.";
                        monster.SetSkinTexture(5, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        SetPieceActive(monster.pieces.emArms, true);
                        SetPieceActive(monster.pieces.emEyes, true);
                        SetPieceActive(monster.pieces.emHead, true);
                        SetPieceActive(monster.pieces.emTeeth, true);
                        SetPieceActive(monster.pieces.emLegs, true);
                        SetPieceActive(monster.pieces.emBody, true);
                        monster.activeEyesIndex = 0;
                        break;
                    case "TikiMonster":
                        ComingSoonFX.inst.Close();
                        monster.CreateNewMonster();
                        monster.name = "Tiki Mask";
                        monster.description = "Unlock the special tiki mask item.";
                        monster.SetSkinTexture(13, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        SetPieceActive(monster.pieces.tikiMask, true);
                        monster.activeEyesIndex = 0;
                        break;
                    // This case leaves ComingSoonFX as it is, unlike the named premades, which
                    // close it.
                    case "ComingSoon":
                        monster.CreateNewMonster();
                        monster.name = "?????????";
                        monster.description = string.Empty;
                        monster.SetSkinTexture(13, true);
                        SetPieceActive(monster.pieces.eyesFull, false);
                        monster.activeEyesIndex = 0;
                        break;
                    // The separator entry changes nothing on the monster. It only clears the
                    // premade flag.
                    case "SaveSeperator":
                        HomeGUI.usingPremade = false;
                        break;
                    default:
                        HomeGUI.usingPremade = false;
                        ComingSoonFX.inst.Close();
                        // Any other listing name is treated as a saved monster number. A name that
                        // does not parse as an integer throws a FormatException.
                        monster.TryToLoadMonster(int.Parse(name));
                        break;
                }
                // Runs after every starter case, including the separator. The name text and the
                // description shown on screen are refreshed from the monster, and the description
                // is passed through GetWrappedText with 46.
                EyeBlinking.Instance.OpenEyes();
                MonsterAnimator.Instance.PlayAnim("Idle");
                HomeGUI.Instance.SetMonsterNameText(monster.name);
                HomeGUI.Instance.homeDescription.text = UsefulFunctions.GetWrappedText(monster.description, 46);
                break;
            case "PoseMenu":
                switch (name)
                {
                    // Only Pose1 to Pose3 change poseIndex. The animation played always has the
                    // listing's own name.
                    case "Pose1":
                        MonsterObject.Instance.poseIndex = 1;
                        break;
                    case "Pose2":
                        MonsterObject.Instance.poseIndex = 2;
                        break;
                    case "Pose3":
                        MonsterObject.Instance.poseIndex = 3;
                        break;
                }
                MonsterAnimator.Instance.PlayAnim(name);
                break;
        }

        // The Xmas scene check runs after every highlight except a pose highlight.
        if (listing.transform.parent.name != "PoseMenu")
        {
            HomeGUI.Instance.CheckToDisplayXmasScene();
        }
    }

    /// <summary>
    /// Undoes previews when a menu is left. It shows only the piece at the stored active index, or
    /// none for 0, and fades the lock out. Menu names not in the list do nothing.
    /// </summary>
    public void Deactivate(string menuName)
    {
        switch (menuName)
        {
            case "BodyTextureMenu":
                // The stored skin is applied again as unlocked, which replaces any locked skin
                // being previewed.
                monster.SetSkinTexture(monster.activeSkinIndex, true);
                TurnLockOff();
                break;
            case "HeadPiecesMenu":
                foreach (Piece piece in monster.pieces.head)
                {
                    piece.gameObject.SetActive(false);
                }
                if (monster.activeHeadIndex > 0)
                {
                    monster.pieces.head[monster.activeHeadIndex - 1].gameObject.SetActive(true);
                }
                TurnLockOff();
                break;
            case "FacePiecesMenu":
                foreach (Piece piece in monster.pieces.face)
                {
                    piece.gameObject.SetActive(false);
                }
                if (monster.activeFaceIndex > 0)
                {
                    monster.pieces.face[monster.activeFaceIndex - 1].gameObject.SetActive(true);
                }
                // Turns blinking back on, which HighlightButton switches off while a locked face
                // piece is being previewed.
                EyeBlinking.Instance.activeBlinking = true;
                TurnLockOff();
                break;
            case "MouthPiecesMenu":
                foreach (Piece piece in monster.pieces.mouth)
                {
                    piece.gameObject.SetActive(false);
                }
                if (monster.activeMouthIndex > 0)
                {
                    monster.pieces.mouth[monster.activeMouthIndex - 1].gameObject.SetActive(true);
                }
                TurnLockOff();
                break;
            case "ArmPiecesMenu":
                foreach (Piece piece in monster.pieces.arms)
                {
                    piece.gameObject.SetActive(false);
                }
                if (monster.activeArmsIndex > 0)
                {
                    monster.pieces.arms[monster.activeArmsIndex - 1].gameObject.SetActive(true);
                }
                TurnLockOff();
                break;
            case "LegPiecesMenu":
                foreach (Piece piece in monster.pieces.legs)
                {
                    piece.gameObject.SetActive(false);
                }
                if (monster.activeLegsIndex > 0)
                {
                    monster.pieces.legs[monster.activeLegsIndex - 1].gameObject.SetActive(true);
                }
                TurnLockOff();
                break;
            case "OthersPiecesMenu":
                foreach (Piece piece in monster.pieces.others)
                {
                    piece.gameObject.SetActive(false);
                }
                if (monster.activeOthersIndex > 0)
                {
                    monster.pieces.others[monster.activeOthersIndex - 1].gameObject.SetActive(true);
                }
                TurnLockOff();
                break;
        }
    }

    /// <summary>
    /// Shows or hides a piece and keeps the monster's category index in step. Positions count from
    /// 1, so a piece that is third in the head list sets activeHeadIndex to 3. A piece found in no
    /// list only has its GameObject active state changed.
    /// </summary>
    public void SetPieceActive(Piece myPiece, bool isActive)
    {
        myPiece.gameObject.SetActive(isActive);
        int i = 1;
        foreach (Piece piece in monster.pieces.face)
        {
            if (piece == myPiece)
            {

                // Deactivating a piece stores 0, the empty slot. Only the first list that contains
                // the piece is updated, checked in the order face, head, arms, legs, mouth,
                // others.
                monster.activeFaceIndex = isActive ? i : 0;
                return;
            }
            i++;
        }
        i = 1;
        foreach (Piece piece in monster.pieces.head)
        {
            if (piece == myPiece)
            {
                monster.activeHeadIndex = isActive ? i : 0;
                return;
            }
            i++;
        }
        i = 1;
        foreach (Piece piece in monster.pieces.arms)
        {
            if (piece == myPiece)
            {

                monster.activeArmsIndex = isActive ? i : 0;
                return;
            }
            i++;
        }
        i = 1;
        foreach (Piece piece in monster.pieces.legs)
        {
            if (piece == myPiece)
            {
                monster.activeLegsIndex = isActive ? i : 0;
                return;
            }
            i++;
        }
        i = 1;
        foreach (Piece piece in monster.pieces.mouth)
        {
            if (piece == myPiece)
            {
                monster.activeMouthIndex = isActive ? i : 0;
                return;
            }
            i++;
        }
        i = 1;
        foreach (Piece piece in monster.pieces.others)
        {
            if (piece == myPiece)
            {

                monster.activeOthersIndex = isActive ? i : 0;
                return;
            }
            i++;
        }
    }

    /// <summary>
    /// Looks through HomeGUI.designMenus for the first menu with this name and then through that
    /// menu's listings. The search stops after that first menu even if no listing matches. The main
    /// menu is searched last, and null is returned if nothing is found.
    /// </summary>
    public MenuListing GetMenuListing(string tabMenuName, string listingName)
    {
        foreach (GameObject menuGO in HomeGUI.Instance.designMenus)
        {
           
            if (menuGO.name == tabMenuName)
            {
                MenuController menu = menuGO.transform.GetComponent<MenuController>();
                foreach (MenuListing listing in menu.menuItems)
                {
                    if (listing.name == listingName)
                    {
                        return listing;
                    }
                }
                
                // Ends the search after the first menu with this name, so a later menu with the
                // same name is never looked at.
                break;
            }
        }

        if (tabMenuName == HomeGUI.Instance.mainMenu.name)
        {
            MenuController menu = HomeGUI.Instance.mainMenu.transform.GetComponent<MenuController>();
            foreach (MenuListing listing in menu.menuItems)
            {
                if (listing.name == listingName)
                {
                    return listing;
                }
            }
        }
        
        Debug.Log("Cannot find menu listing");
        return null;
    }

    /// <summary>
    /// Only the argument "all" does anything. Every other value, such as "BodyMenu" or "FaceMenu",
    /// returns without changes.
    /// </summary>
    public void SetMenuListingEnables(string menu)
    {
        if (menu == "all")
        {
            // The sci-fi goggles and four head pieces cannot be worn together. While the goggles
            // are on, those four head listings are disabled, and while one of those head pieces is
            // on, the goggles listing is disabled. SetEnabled is called on each lookup result with
            // no null check, so these listings must exist.
            if (monster.activeFaceIndex > 0 && monster.pieces.face[monster.activeFaceIndex - 1] == monster.pieces.scifiGoggles)
            {
                GetMenuListing("HeadPiecesMenu", "bandana").SetEnabled(false);
                GetMenuListing("HeadPiecesMenu", "fedora").SetEnabled(false);
                GetMenuListing("HeadPiecesMenu", "iceCreamHead").SetEnabled(false);
                GetMenuListing("HeadPiecesMenu", "hawaiianHeadband").SetEnabled(false);
            }
            else
            {
                GetMenuListing("HeadPiecesMenu", "bandana").SetEnabled(true);
                GetMenuListing("HeadPiecesMenu", "fedora").SetEnabled(true);
                GetMenuListing("HeadPiecesMenu", "iceCreamHead").SetEnabled(true);
                GetMenuListing("HeadPiecesMenu", "hawaiianHeadband").SetEnabled(true);
            }

            if (monster.activeHeadIndex > 0)
            {
                Piece p = monster.pieces.head[monster.activeHeadIndex - 1];
                Pieces pp = monster.pieces;
                // The head listing is named "iceCreamHead", while the piece compared here is
                // iceCreamHat.
                GetMenuListing("FacePiecesMenu", "scifiGoggles").SetEnabled(!(p == pp.bandana || p == pp.fedora || p == pp.iceCreamHat || p == pp.hawaiianHeadband));
            }
            else
            {
                GetMenuListing("FacePiecesMenu", "scifiGoggles").SetEnabled(true);
            }
        }
    }

    /// <summary>
    /// Fades the lock to full opaque white over 0.25 s with an ease-in quad curve. If no
    /// "BigEditLock" object exists, nothing happens and isLockOn keeps its old value.
    /// </summary>
    public void TurnLockOn()
    {
        if (editLock == null)
        {
            editLock = GameObject.Find("BigEditLock");
        }
        if (editLock != null)
        {
            if (editLockTween != null)
            {
                editLockTween.Kill();
            }
            editLockTween = HOTween.To(editLock.renderer.material, 0.25f, new TweenParms().Prop("color", Color.white).Ease(EaseType.EaseInQuad));
            isLockOn = true;
        }
    }

    /// <summary>
    /// isLockOn is cleared before the lookup, so it ends false even when the lock object cannot be
    /// found. The fade goes to alpha 0 over the same 0.25 s.
    /// </summary>
    public void TurnLockOff()
    {
        isLockOn = false;
        if (editLock == null)
        {
            editLock = GameObject.Find("BigEditLock");
        }
        if (editLock != null)
        {
            if (editLockTween != null)
            {
                editLockTween.Kill();
            }
            editLockTween = HOTween.To(editLock.renderer.material, 0.25f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseInQuad));
        }
    }

    /// <summary>
    /// Sets alpha 0 in a single step, with no tween. The fade is killed first, so it cannot bring
    /// the colour back afterwards.
    /// </summary>
    public void ForceLockOff()
    {
        if (editLock != null)
        {
            if (editLockTween != null)
            {
                editLockTween.Kill();
            }
            editLock.renderer.material.color = new Color(1, 1, 1, 0);
            isLockOn = false;
        }
    }

    /// <summary>
    /// Returns the lock's world position. If no lock object can be found it returns Vector3.zero,
    /// which a caller cannot tell apart from a lock that really sits at the origin.
    /// </summary>
    public Vector3 GetLockPos()
    {
        if (editLock == null)
        {   
            editLock = GameObject.Find("BigEditLock");
        }
        if (editLock != null)
        {
            return editLock.transform.position;
        }
        else return Vector3.zero;
    }

    /// <summary>
    /// Menu names not in the list need no extra work when closed.
    /// </summary>
    public void CloseMenu(string menuName)
    {
        switch (menuName)
        {
            case "PoseMenu":
                // The pose menu closes through its effect's close sequence, started with true.
                PoseFX.inst.StartCloseSequence(true);
                break;
            case "MakeMenu":
            case "PaintMenu":
                ComingSoonFX.inst.Close();
                break;
        }
    }
}

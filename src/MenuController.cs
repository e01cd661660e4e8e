/*
 * Drives a horizontally scrolling carousel of MenuListing items that the user drags, flings and
 * taps, settling so that one listing sits at the menu's centre. Awake lays the listings out at
 * fixed spacing, so a menu local x of minus the scaled spacing times i centres listing i. Each
 * frame, Update decides whether this menu may take input. ManageTouches then reads the finger,
 * ManageMovement drags, coasts with decaying velocity and snaps, and Update finally copies xPos
 * into the transform. Snaps are HOTween tweens on the xPos field, so dragging, coasting and tweens
 * all write the same value. Taps end in TryToSelectMenuItem and SelectButton, which pass the
 * chosen listing's name to MenuButtonManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class MenuController : MonoBehaviour
{
    #region vars
    private const float stiffness = 1f; //BIGGER NUMBER = STIFFER SPRING (tweak during testing, actually on device)

    [HideInInspector]
    public static MenuController Instance;

    [HideInInspector]
    public GameObject camera;

    [HideInInspector]
    public float x;
    [HideInInspector]
    public float y;
    [HideInInspector]
    public float z;

    /// <summary>
    /// Local x distance from the first listing to the last. Positions above 0 are past the first
    /// listing and positions below -menuLength are past the last.
    /// </summary>
    [HideInInspector]
    public float menuLength;

    /// <summary>
    /// Finger position from the previous frame, projected to the menu's depth and made relative to
    /// the camera. Each drag step moves the menu by the x difference from it.
    /// </summary>
    [HideInInspector]
    public Vector3 prevPos;

    /// <summary>
    /// Set once a touch has started inside this menu's touch band, and cleared after release.
    /// </summary>
    [HideInInspector]
    public bool wasDown;

    [HideInInspector]
    public float drag;
    [HideInInspector]
    public float outOfBoundsDragMultiplier;

    /// <summary>
    /// Smoothed per-frame change of local x. Positive values move toward lower indices. After
    /// release it is braked toward zero every frame.
    /// </summary>
    [HideInInspector]
    public float velocity;

    /// <summary>
    /// Stays true from touch start until the finger travels more than 30 pixels sideways. While it
    /// is true, a release is treated as a tap.
    /// </summary>
    [HideInInspector]
    public bool justATouch;

    /// <summary>
    /// Index of the listing last found under the finger during this touch, or -1 if none.
    /// </summary>
    [HideInInspector]
    public int touchedIndex;

    [HideInInspector]
    public float addedVelocity; // used to store the velocity added through touching the panels

    [HideInInspector]
    public float pullWeightMultiplier;

    [HideInInspector]
    public bool loadingNewScene;

    [HideInInspector]
    public int currentIndex;

    /// <summary>
    /// Height in screen pixels of the band around the menu's screen y where a touch may begin a
    /// drag.
    /// </summary>
    private float touchZoneHeight;

    /// <summary>
    /// The menu's local x as far as movement is concerned. Update writes it to the transform every
    /// frame, and the snap tweens animate this field by name.
    /// </summary>
    public float xPos;
    /// <summary>
    /// Spacing multiplied by the menu's local x scale, so -calculatedDistanceBetweenButtons * i is
    /// the local x that centres listing i.
    /// </summary>
    private float calculatedDistanceBetweenButtons;

    public List<MenuListing> menuItems;
    public float distanceBetweenButtons;

    /// <summary>
    /// Set while the menu coasts after a release. It decides whether a slow stop snaps to the
    /// nearest listing or snaps in the direction of travel.
    /// </summary>
    private bool didFloat;

    private bool touching;
    private bool goodTouch = true; //for dragging from another menu
    private Vector3 touchPos = Vector3.zero;

    /// <summary>
    /// Feeds only the render queue, 3000 + homeTab * 10 + 5. For example, homeTab 1 gives queue
    /// 3015.
    /// </summary>
    public int homeTab = 1;

    private Tweener transition;

    /// <summary>
    /// The running snap tween. It is killed before any new one starts, so two tweens never write
    /// xPos at once.
    /// </summary>
    public Tweener menuTween = null;
    /// <summary>
    /// Rounded listing position from the last frame; a tick sound plays when it changes.
    /// </summary>
    private int prevTickIndex;
    private float movedDistance;

    /// <summary>
    /// Screen x where the current touch began. The menu only follows the finger once the finger is
    /// more than 30 pixels from here.
    /// </summary>
    private float stoppedX;
    public float smallestSize;
    public float largestSize;

    public bool active = true;

    public MenuType menuType;
    #endregion

    #region Awake
    // Use this for initialization
    public void Awake()
    {
        // Awake is also rerun by ReorganizeMenu, so everything below resets scroll state and lays
        // out the listings again in the new order.
        Instance = this;
        // AR menus use the object named UICamera as the reference for the drag maths; all other
        // menus use Main Camera.
        camera = GameObject.Find(menuType == MenuType.AR ? "UICamera" : "Main Camera");
        x = transform.localPosition.x;
        y = transform.localPosition.y;
        z = transform.localPosition.z;

        HOTween.Init();
        
        // Coasting tuning: drag slows velocity, outOfBoundsDragMultiplier adds braking
        // proportional to overshoot past an end, and pullWeightMultiplier makes dragging past an
        // end heavier.
        drag = 0.35f;

        outOfBoundsDragMultiplier = 70.0f;
        velocity = 0;
        justATouch = false;
        touchedIndex = -1;

        pullWeightMultiplier = 175.0f;

        loadingNewScene = false;

        // The three listed types share one placement, scale and size range. Any other type keeps
        // its position and leaves touchZoneHeight at zero, which the fallback below turns into 15
        // percent of the screen height.
        switch (menuType)
        {
            case MenuType.GALLERY:
                transform.localPosition = new Vector3(0f, 0.123f, -.3359359f);
                xPos = transform.localPosition.x;
                transform.localScale = new Vector3(1f, 1f, 1f);
                smallestSize = 0.00345f;
                largestSize = 0.0052f;
                // For example, a 1000 pixel tall screen gives a 175 pixel band.
                touchZoneHeight = (int)(Screen.height * 0.175f);
                break;
            case MenuType.EDIT_MENU:
                transform.localPosition = new Vector3(0f, 0.123f, -.3359359f);
                xPos = transform.localPosition.x;
                transform.localScale = new Vector3(1f, 1f, 1f);
                smallestSize = 0.00345f;
                largestSize = 0.0052f;
                touchZoneHeight = (int)(Screen.height * 0.175f);
                break;
            case MenuType.EDIT_MENU_COLOR:
                transform.localPosition = new Vector3(0f, 0.123f, -.3359359f);
                xPos = transform.localPosition.x;
                transform.localScale = new Vector3(1f, 1f, 1f);
                smallestSize = 0.00345f;
                largestSize = 0.0052f;
                touchZoneHeight = (int)(Screen.height * 0.175f);
                break;
            default:
                break;
        }

        for (int i = 0; i < menuItems.Count; ++i) // Fix all the buttons to where they need to be
        {
            menuItems[i].gameObject.SetActive(true);
            // Listing i sits at spacing * i in the menu's local x, so listing 0 sits at the menu
            // origin.
            menuItems[i].transform.localPosition = new Vector3(distanceBetweenButtons * i, 0, 0);
            menuItems[i].menuDistanceBetweenButtons = distanceBetweenButtons;

            menuItems[i].smallestSize = smallestSize;
            menuItems[i].largestSize = largestSize;

            menuItems[i].SetRenderQueue(3000 + homeTab * 10 + 5);

            menuItems[i].hasInitiated = true;

            // Colour menus keep full saturation and record each listing's list position as its
            // menuIndex.
            if (menuType == MenuType.EDIT_MENU_COLOR)
            {
                menuItems[i].desaturateOnNoFocus = false;
                menuItems[i].renderer.material.SetFloat("_Sat", 1f);
                menuItems[i].menuIndex = i;
            }
        }

        // This must be computed before SetToStartSpot, which places the menu using it.
        calculatedDistanceBetweenButtons = distanceBetweenButtons * transform.localScale.x;
        // For example, 5 listings with spacing 2 at scale 1 give a length of 8.
        menuLength = (menuItems.Count - 1) * calculatedDistanceBetweenButtons;

        prevPos = Vector3.zero;
        wasDown = false;

        if (touchZoneHeight == 0)
        {
            touchZoneHeight = (int)(Screen.height * 0.15f);
        }

        Vector3 desiredMenuCenter = Camera.main.WorldToScreenPoint(transform.position);

        stoppedX = desiredMenuCenter.x;

        SetToStartSpot();
    }
    #endregion

    #region Update
    // Update is called once per frame
    void Update()
    {
        // Input is blocked while ordering, while sliding pages are shown, or during a popup.
        bool checkCanTouch = true;

        if (HomeGUI.Instance.currentMode == Mode.ORDERING || SlidingPages.inst.IsActive() || TempVariables.Instance.currentState == CurrentState.POPUP)
        {
            checkCanTouch = false;
        }

        // During the tutorial only the menu named for the current step may take input, and this
        // overrides the block above.
        if (TempVariables.tutorialActive)
        {
            if (TutorialManager.inst.currentState == TutorialState.CHANGING_SKIN && this.name == "BodyTextureMenu")
            {
                checkCanTouch = true;
            }
            else if (TutorialManager.inst.currentState == TutorialState.CHANGING_HEAD && this.name == "HeadPiecesMenu")
            {
                checkCanTouch = true;
            }
            else if (TutorialManager.inst.currentState == TutorialState.CHANGING_EYES && this.name == "FacePiecesMenu")
            {
                checkCanTouch = true;
            }
            else if (TutorialManager.inst.currentState == TutorialState.CHANGING_EYES && this.name == "EyesTextureMenu")
            {
                checkCanTouch = true;
            }
            else if (this.name == "StarterMenu")
            {
                if (TutorialManager.inst.currentState == TutorialState.CYCLE_THROUGH_STARTERS ||
                    (TutorialManager.inst.currentState == TutorialState.THEYRE_IMPRISONED || TutorialManager.inst.currentState == TutorialState.MUST_RESCUE_THEM))
                {
                    checkCanTouch = true;
                }
                else
                {
                    checkCanTouch = false;
                }
            }
            else
            {
                checkCanTouch = false;
            }
        }

        // Popups and the options menu block input here even when the tutorial re-enabled it.
        if (checkCanTouch && TempVariables.Instance.currentState != CurrentState.POPUP && TempVariables.Instance.currentState != CurrentState.OPTIONS_MENU)
        {
            ManageTouches();
            if (active)
            {
                // When active is false, touches are still read but the menu does not move.
                ManageMovement();
            }

            int tickIndex;

            // Position in listings, rounded and clamped to the range from -(Count-1) to 0. For
            // example, x -2.6 at scale 1 and spacing 1 gives -3.
            tickIndex = Mathf.Clamp(Mathf.RoundToInt((gameObject.transform.localPosition.x / transform.localScale.x) / distanceBetweenButtons), -menuItems.Count + 1, 0);

            if (tickIndex != prevTickIndex)
            {
                SoundManager.Instance.PlaySound("tick");
            }

            prevTickIndex = tickIndex;
        }

        // This runs even when input is blocked, so tweens on xPos still move the menu.
        transform.localPosition = new Vector3(xPos, transform.localPosition.y, transform.localPosition.z);
    }
    #endregion

    private void ManageTouches()
    {
        // A tap on the ActionButton returns early, leaving touching and touchPos at the previous
        // frame's values.
        if (TouchManager.Inst.isTap() && TouchManager.Inst.isObjectTouched("ActionButton"))
        {
            return;
        }

        touching = TouchManager.Inst.isTouching();

        if (touching)
        {
            touchPos = TouchManager.Inst.touchPos[0];
        }
    }

    private void ManageMovement()
    {

        if (touching && goodTouch) // for collecting info
        {
            // The menu's screen position, used for the touch band test.
            Vector3 objScreenPos = Camera.main.WorldToScreenPoint(this.transform.position);

            if (!wasDown) // if first touch, check collisions
            {
                string objName = TouchManager.Inst.getObjectTouched(Camera.main);
                // The touch must start within half the band height of the menu's screen y (for
                // example ±87.5 pixels for a 175 pixel band) and not on a starter button.
                // Otherwise goodTouch stays false until release, so this menu ignores the whole
                // drag.
                if (touchPos.y >= ((objScreenPos.y - touchZoneHeight / 2.0f)) && touchPos.y <= (objScreenPos.y + touchZoneHeight / 2.0f) && objName != "StarterButton" && objName != "StarterButtonBackground")
                {
                    wasDown = true;
                    justATouch = true;
                    velocity = 0; // reset velocity
                    addedVelocity = 0;
                    touchedIndex = -1;
                    // A running snap is stopped so the finger takes over.
                    KillTween();
                    goodTouch = true;

                    stoppedX = touchPos.x;
                }
                else // if we don't touch the button the first time then we probably want to move something else, lol
                {
                    goodTouch = false;
                }
            }
            else // while touching, manage the touch movement
            {
                if (TouchManager.Inst.isTouching()) // try to see if a particular button is touched (only useful if go a quick tap)
                {
                    string objName = TouchManager.Inst.getObjectTouched(Camera.main);
                    // Listings are matched by GameObject name; the last match wins.
                    for (int i = 0; i < menuItems.Count; ++i)
                    {
                        if (objName == menuItems[i].transform.name)
                        {
                            touchedIndex = i;
                        }
                    }
                }

                // Projects the finger to the menu's depth relative to the camera, in the same way
                // as prevPos, so their x difference is this frame's finger travel.
                Vector3 desiredMenuCenter = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, UsefulFunctions.GetLocalPositionRelativeTo(this.gameObject, camera).z));
                desiredMenuCenter = UsefulFunctions.GetLocalPositionRelativeTo(desiredMenuCenter - this.transform.position, camera);

                // testing elastic menu ends
                float extraWeightMult = 1f;
                // Past either end, the drag step is divided by 1 + overshoot * 175. For example,
                // an overshoot of 0.01 divides the step by 2.75, which gives rubber-band
                // resistance.
                if (transform.localPosition.x > 0)
                {
                    extraWeightMult = 1f + transform.localPosition.x * pullWeightMultiplier;

                }
                else if (transform.localPosition.x <= -menuLength)
                {
                    extraWeightMult = 1f + Mathf.Abs((transform.localPosition.x + menuLength) * pullWeightMultiplier);
                }

                float prevXPos = transform.localPosition.x;


                // Finger travel of 30 pixels or less from the touch start neither scrolls the menu
                // nor cancels the tap.
                if (Mathf.Abs(touchPos.x - stoppedX) > 30)
                {
                    // Distance driven per touch is shorter if you're further away from the edge
                    UsefulFunctions.SetLocalPositionRelativeTo(this.gameObject, UsefulFunctions.GetLocalPositionRelativeTo(this.gameObject, camera) + new Vector3((desiredMenuCenter.x - prevPos.x)/extraWeightMult, 0, 0), camera.gameObject);
                    xPos = this.transform.localPosition.x;
                    justATouch = false;
                }

                // Averages the old velocity with this frame's move. For example, 0.02 and 0.04
                // give 0.03, which damps jitter.
                velocity = (velocity + (transform.localPosition.x - prevXPos)) / 2f; // instantaneous velocity, hopefully without too much jerkiness
                addedVelocity += Mathf.Abs(velocity);


                if (desiredMenuCenter.x != prevPos.x)
                {
                    // The nearest listing is recomputed only when the finger actually moved.
                    currentIndex = GetClosestButton("center");
                }

                didFloat = false;
            }
        }
        else if (!touching)
        {
            goodTouch = true;
        }
          

        if (touching && goodTouch)
        {
            // Stored on every touching frame, including the first, so the first drag step has a
            // reference point.
            prevPos = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, UsefulFunctions.GetLocalPositionRelativeTo(this.gameObject, camera).z));
            prevPos = UsefulFunctions.GetLocalPositionRelativeTo(prevPos - this.transform.position, camera);
        }
        else if (velocity != 0) // manage velocity cases
        {
            wasDown = false; // just in case
            // Base braking, scaled to the spacing in world units.
            float dragToApply = drag * 1f * (distanceBetweenButtons * transform.lossyScale.x);

            // Below 0.006 the menu stops. A tap tries a selection, a stop without coasting snaps
            // to the nearest listing, and a stop after coasting snaps in the direction of travel.
            if (Mathf.Abs(velocity) <= 0.006f) //STOP!!! Hammertime
            {
                if (justATouch)
                {
                    TryToSelectMenuItem();
                    justATouch = false;
                }
                else if (didFloat == false)
                {
                    MoveToClosestMenuItem("center");
                }
                else
                {
                    MoveToClosestMenuItem((velocity > 0) ? "forward" : "back");
                }

                velocity = 0; // just in case
            }
            else if (velocity > 0) // moving forward
            {
                didFloat = true;

                //Out of bounds bounce back
                if (transform.localPosition.x > 0)
                {
                    // Overshoot past the first listing adds 70 units of braking per unit of
                    // overshoot, so the menu stops quickly out of bounds.
                    dragToApply += transform.localPosition.x * outOfBoundsDragMultiplier;
                }

                currentIndex = GetClosestButton("forward");

                velocity -= dragToApply * Time.deltaTime;

                if (velocity <= 0) // when motion stops (slows), check if we are at the ends
                {
                    velocity = 0;
                    // If it stopped past the first listing, the menu snaps over 0.5 s to the first
                    // listing that is not a separator.
                    if (transform.localPosition.x > 0)
                    {
                        KillTween();
                        SoundManager.Instance.PlaySound("tock");

                        //get next panel that isn't a Seperator
                        currentIndex = 0;

                        // Skips separators, stopping at the last index.
                        while (menuItems[currentIndex].name.Contains("Seperator") && currentIndex < menuItems.Count - 1)
                        {
                            currentIndex++;
                        }

                        menuTween = HOTween.To(this, .5f, new TweenParms().Prop("xPos", -calculatedDistanceBetweenButtons * currentIndex).Ease(EaseType.EaseOutExpo));
                        menuItems[currentIndex].Highlight();
                    }
                    else
                    {
                        MoveToClosestMenuItem("forward");
                    }
                }
                else
                {
                    // Position advances by velocity * 30 per second of frame time.
                    transform.localPosition = new Vector3(transform.localPosition.x + velocity * 30.0f * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
                    xPos = this.transform.localPosition.x;
                }
            } 
            else // moving backwards, opposite to above
            {
                didFloat = true;

                // out of bounds bounce back
                if (transform.localPosition.x < -menuLength)
                {
                    // Mirrors the forward case for overshoot past the last listing.
                    dragToApply += (-transform.localPosition.x - menuLength) * outOfBoundsDragMultiplier;
                }

                currentIndex = GetClosestButton("back");

                velocity += dragToApply * Time.deltaTime;
                
                if (velocity >= 0) // when motion stops, check ends of menu
                {
                    velocity = 0;
                    // If it stopped past the last listing, the menu snaps back to the last listing
                    // that is not a separator.
                    if (transform.localPosition.x < -menuLength)
                    {
                        KillTween();
                        SoundManager.Instance.PlaySound("tock");

                        //get LAST button
                        currentIndex = menuItems.Count - 1;

                        // Skips separators while walking back from the last item, stopping at index 0.
                        while (menuItems[currentIndex].name.Contains("Seperator") && currentIndex > 0)
                        {
                            currentIndex--;
                        }

                        menuTween = HOTween.To(this, .5f, new TweenParms().Prop("xPos", -calculatedDistanceBetweenButtons * currentIndex).Ease(EaseType.EaseOutExpo));
                        menuItems[currentIndex].Highlight();
                    }
                    else
                    {
                        MoveToClosestMenuItem("back");
                    }
                }
                else
                {
                    transform.localPosition = new Vector3(transform.localPosition.x + velocity * 30.0f * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
                    xPos = this.transform.localPosition.x;
                }
            }
        }
        else if (wasDown) //regular
        {
            // A release with zero velocity lands here, so a tap that never scrolled is handled as
            // a selection attempt.
            if(justATouch)
            {
                TryToSelectMenuItem();
                justATouch = false;
            }
            wasDown = false;
        }
    }

    /// <summary>
    /// Never picks a separator (a name containing "Seperator"). "forward" walks up from 0 and
    /// returns the nearest listing below the current fractional index; for example, x = -2.5
    /// spacings gives 2. "back" walks down from the end and returns the nearest listing above it;
    /// with 5 listings the same x gives 3. "center" returns the nearest listing overall. Any other
    /// string returns -1.
    /// </summary>
    private int GetClosestButton(string direction)
    {
        int rtnVal = -1;
        // Starting value larger than any expected distance.
        float leastDistance = 1000;

        if (direction == "forward")
        {         
            for (int i = 0; i < menuItems.Count; ++i)
            {
                if (!menuItems[i].name.Contains("Seperator"))
                {
                    if (-calculatedDistanceBetweenButtons * i > transform.localPosition.x)
                    {
                        float distance = Mathf.Abs(calculatedDistanceBetweenButtons * i + transform.localPosition.x);

                        if (distance < leastDistance)
                        {
                            leastDistance = distance;
                            rtnVal = i;
                        }
                    }
                    else
                    {
                        // If the first listing that is not a separator is not ahead of the
                        // position, it is returned. So at or beyond the first listing, "forward"
                        // yields that listing.
                        if (rtnVal == -1)
                        {
                            rtnVal = i;
                        }
                        break;
                    }
                }
            }
        }
        else if (direction == "back")
        {
            // Default when the position lies at or beyond the last listing.
            rtnVal = menuItems.Count - 1;
            for (int i = menuItems.Count - 1; i >= 0; --i)
            {
                if (!menuItems[i].name.Contains("Seperator"))
                {
                    if (-calculatedDistanceBetweenButtons * i < transform.localPosition.x)
                    {
                        float distance = Mathf.Abs(calculatedDistanceBetweenButtons * i + transform.localPosition.x);

                        if (distance < leastDistance)
                        {
                            leastDistance = distance;
                            rtnVal = i;
                        }
                    }
                    else
                    {
                        if (rtnVal == -1)
                        {
                            rtnVal = i;
                        }
                        break;
                    }
                }
            }
        }
        else if (direction == "center")
        {
            rtnVal = menuItems.Count - 1;
            for (int i = 0; i < menuItems.Count; ++i)
            {
                if (!menuItems[i].name.Contains("Seperator"))
                {
                    float distance = Mathf.Abs(calculatedDistanceBetweenButtons * i + transform.localPosition.x);

                    if (distance < leastDistance)
                    {
                        leastDistance = distance;
                        rtnVal = i;
                    }
                }
            }
        }

        return rtnVal;
    }

    private void MoveToClosestMenuItem(string direction)
    {

        int closestIndex = GetClosestButton(direction); // look for item index closest to center

        if (direction == "forward")
        {
            // Plays a tock when coming to rest beyond either end.
            if (closestIndex == 0)
            {
                if (transform.localPosition.x > 0)
                {
                    SoundManager.Instance.PlaySound("tock");
                }
            }       
        }
        else if (direction == "back")
        {
            if (closestIndex == menuItems.Count - 1)
            {
                if (transform.localPosition.x < -calculatedDistanceBetweenButtons * (menuItems.Count - 1))
                {
                    SoundManager.Instance.PlaySound("tock");
                }
            }
        }

        KillTween();
        // Centres the chosen listing over 0.35 s with an ease-out.
        menuTween = HOTween.To(this, .35f, new TweenParms().Prop("xPos", -calculatedDistanceBetweenButtons * closestIndex).Ease(EaseType.EaseOutExpo));

        currentIndex = closestIndex;

        if (menuItems != null)
        {
            if (menuItems.Count > currentIndex)
            {
                if (menuItems[currentIndex] != null)
                {
                    menuItems[currentIndex].Highlight();
                }
            }
        }
    }

    private void TryToSelectMenuItem()
    {
        if (touchedIndex != -1) // check if user moved the panel just a tiny bit on a tap, select button if so
        {
            // Offset of the touched listing from the menu centre in unscaled menu units. For
            // example, menu x -2.1 at scale 1 with the listing at 2 gives -0.1.
            float buttonCenterOffset = transform.localPosition.x / transform.localScale.x + menuItems[touchedIndex].transform.localPosition.x;

            // The threshold is 15 percent of the scaled spacing, which is 0.15 for spacing 1 at
            // scale 1, so the example above selects directly.
            if (Mathf.Abs(buttonCenterOffset) < calculatedDistanceBetweenButtons * 0.15f) // yup
            {
                SelectButton(touchedIndex);
            }
            else // if movement is longer, dont select it, take it to the middle instead
            {
                KillTween();
                // Otherwise the tapped listing is centred over 0.3 s and, when that finishes,
                // highlighted and selected unless HomeGUI is in WELCOME mode.
                menuTween = HOTween.To(this, .3f, new TweenParms().Prop("xPos", -calculatedDistanceBetweenButtons * touchedIndex).Ease(EaseType.EaseOutExpo).OnComplete((TweenEvent o) => {
                    currentIndex = touchedIndex;
                    menuItems[currentIndex].Highlight();
                    if (HomeGUI.Instance == null || HomeGUI.Instance.currentMode != Mode.WELCOME)
                    {
                        SelectButton(currentIndex);
                    }
                }));
                
            }
        }
        else if (justATouch) // if general tap, put stuff back neatly
        {
            // A tap that landed on no listing re-centres the current one.
            KillTween();
            menuItems[currentIndex].Highlight();
            menuTween = HOTween.To(this, .3f, new TweenParms().Prop("xPos", -calculatedDistanceBetweenButtons * currentIndex).Ease(EaseType.EaseOutExpo));
        }
    }

    public void SelectButton(int selectionIndex)
    {
        // Starter listings cannot be selected during the tutorial.
        if (TempVariables.tutorialActive && this.name == "StarterMenu")
        {
            return;
        }
        SoundManager.Instance.PlaySound("ButtonPress");
        // For an unlocked listing: centre it instantly, turn a NEW cover into none, and report its
        // name to MenuButtonManager only while it is enabled.
        if (menuItems[selectionIndex].cover != CoverType.LOCKED)
        {
            transform.localPosition = new Vector3(-calculatedDistanceBetweenButtons * selectionIndex, transform.localPosition.y, transform.localPosition.z);
            xPos = this.transform.localPosition.x;

            if (menuItems[selectionIndex].cover == CoverType.NEW)
            {
                menuItems[selectionIndex].SetCover(CoverType.NONE);
            }
            if (menuItems[selectionIndex].GetEnabled())
            {
                MenuButtonManager.Instance.ClickButton(this, menuItems[selectionIndex].name);
            }
        }
        else if (!menuItems[currentIndex].name.Contains("ComingSoon"))
        {
            // Outside the tutorial, records the set to unlock and opens the unlock popup, using
            // the variant that offers a video when a rewarded ad is ready.
            if (!TempVariables.tutorialActive)
            {
                UnlockManager.Inst.setToUnlock = menuItems[selectionIndex].monsterSet;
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
        else if (menuItems[currentIndex].name.Contains("ComingSoon"))
        {
            // ComingSoon listings pass the click through even while locked.
            MenuButtonManager.Instance.ClickButton(this, menuItems[selectionIndex].name);
        }
    }

    public Tweener MoveToItem(int index, bool toHighlight = true)
    {
        // Out-of-range requests go to the first or last listing. The tween is returned so callers
        // can attach to it.
        index = Mathf.Clamp(index, 0, menuItems.Count - 1);

        KillTween();
        menuTween = HOTween.To(this, .3f, new TweenParms().Prop("xPos", -calculatedDistanceBetweenButtons * index).Ease(EaseType.EaseOutExpo));

        currentIndex = index;

        if (toHighlight)
        {
            menuItems[currentIndex].Highlight();            
        }

        return menuTween;
    }

    public void SnapToItem(int index, bool toHighlight = true)
    {
        // Only the upper end is bounded, and the move is instant, with no tween.
        currentIndex = Mathf.Min(index, menuItems.Count-1);

        transform.localPosition = new Vector3(-calculatedDistanceBetweenButtons * currentIndex, transform.localPosition.y, transform.localPosition.z);
        xPos = this.transform.localPosition.x;

        // The flag is saved before Highlight and restored after it, so this snap leaves it as it
        // was.
        bool wasChange = HomeGUI.changedMonster;
        if (toHighlight)
        {
            menuItems[currentIndex].Highlight();
        }
        HomeGUI.changedMonster = wasChange;
        velocity = 0;
    }

    public void SetToStartSpot()
    {
        // The object's active state is switched off while positioning and restored to its earlier
        // value afterwards.
        bool startState = this.gameObject.activeSelf;
        this.gameObject.SetActive(false);

        currentIndex = 0;
        int indexPosition;
        // The start position comes from MenuButtonManager, keyed by this object's name, and is
        // compared against menuIndex values.
        indexPosition = MenuButtonManager.Instance.GetMenuStartPos(this.transform.name);

        //find index position
        bool isZero = true;
        // Finds the listing whose menuIndex equals the start position. isZero stays true only if
        // every listing checked up to the match has menuIndex 0; the start position is then used
        // directly as a list index. For example, all zeros with start 3 gives index 3.
        for (int i = 0; i < menuItems.Count; ++i)
        {
            if (menuItems[i].menuIndex != 0)
            {
                isZero = false;
            }

            if (menuItems[i].menuIndex == indexPosition)
            {
                currentIndex = i;
                break;
            }
        }

        if (isZero)
        {
            currentIndex = indexPosition;
        }

        if (currentIndex > menuItems.Count - 1)
        {
            currentIndex = menuItems.Count - 1;
        }

        if (this.name == "StarterMenu")
        {
            MenuButtonManager.Instance.HighlightButton(menuItems[currentIndex]);
        }

        transform.localPosition = new Vector3(-calculatedDistanceBetweenButtons * currentIndex, transform.localPosition.y, transform.localPosition.z);
        xPos = this.transform.localPosition.x;
        velocity = 0;

        this.gameObject.SetActive(startState);

        // Seeds tick tracking so the first Update after positioning plays no tick.
        prevTickIndex = Mathf.Clamp(Mathf.RoundToInt((gameObject.transform.localPosition.x / transform.localScale.x) / distanceBetweenButtons), -menuItems.Count + 1, 0);
    }

    private void KillTween()
    {
        if (menuTween != null)
        {
            menuTween.Kill();
        }
    }

    public string GetCurrentIndexTexture()
    {
        // The current listing must carry a TextureManager component.
        return menuItems[currentIndex].GetComponent<TextureManager>().texturePath;
    }

    public void SetListingCovers(List<Piece> pieces, bool isNone)
    {
        // With isNone, index 0 is skipped. Each other listing takes its set from its piece and is
        // covered as LOCKED if that set is locked; a listing that was LOCKED and is now unlocked
        // becomes NEW.
        int pieceIndex = isNone ? 1 : 0;
        for (int i = pieceIndex; i < menuItems.Count; ++i)
        {
            menuItems[i].monsterSet = menuItems[i].piece.monsterSet;
            if (!UnlockManager.Inst.IsUnlocked(menuItems[i].monsterSet))
            {
                menuItems[i].SetCover(CoverType.LOCKED);
            }
            else if (menuItems[i].cover == CoverType.LOCKED)
            {
                menuItems[i].SetCover(CoverType.NEW);
            }
        }

        ReorganizeMenu();
    }

    public void AssignListingPieces(List<Piece> pieceList, bool isNone)
    {
        // Pieces fill listings in order, starting at 1 when isNone, and menuIndex records that
        // position. Pieces beyond the listing count are only logged.
        int pieceIndex = isNone ? 1 : 0;
        foreach (Piece piece in pieceList)
        {
            if (pieceIndex < menuItems.Count)
            {
                menuItems[pieceIndex].menuIndex = pieceIndex;
                menuItems[pieceIndex].piece = piece;
                pieceIndex++;
            }
            else if (piece.gameObject != null)
            {
                Debug.Log("Not enough listings for piece \"" + piece.monsterSet + "\"");
            }
            else
            {
                Debug.Log("Not enough listings");
            }
        }
    }

    public void ReorganizeMenu()
    {
        // MakeMenu and StarterMenu keep their order. Other menus are rebuilt as NONE, then NEW,
        // then LOCKED, with order kept within each group. Listings with any other cover, such as
        // SAVED, are not in the new list.
        if (this.name != "MakeMenu" && this.name != "StarterMenu")
        {
            List<MenuListing> newMenu = new List<MenuListing>();
            foreach (MenuListing listing in menuItems)
            {
                if (listing.cover == CoverType.NONE)
                {
                    newMenu.Add(listing);
                }
            }
            foreach (MenuListing listing in menuItems)
            {
                if (listing.cover == CoverType.NEW)
                {
                    newMenu.Add(listing);
                }
            }
            foreach (MenuListing listing in menuItems)
            {
                if (listing.cover == CoverType.LOCKED)
                {
                    newMenu.Add(listing);
                }
            }

            menuItems = newMenu;
            // Lays out the listings at their new indices and restores the start spot.
            Awake();
        }
    }
}

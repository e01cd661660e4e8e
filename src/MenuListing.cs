/*
 * Sizes, tints and overlays one entry of a MenuController carousel. MenuController sets the size
 * range, spacing and hasInitiated during its Awake. From then on, Update grows the listing and
 * raises its saturation the closer it sits to the menu centre, and it counts down a temporary
 * disabled state. SetCover adds a child overlay, cloned from the listing, for locked, new or saved
 * states. Highlight and the enabled flag decide whether MenuButtonManager hears about this
 * listing.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class MenuListing : MonoBehaviour
{
    [HideInInspector]
    public bool liveScale = true;

	public GameObject camera;

	[HideInInspector]
	public float x;
	[HideInInspector]
	public float y;
	[HideInInspector]
	public float z;

	[HideInInspector]
	public float scale;

	[HideInInspector]
	public float mult;

	public string title = string.Empty;
	public string description = string.Empty;

	[HideInInspector]
	public bool selectable;

	[HideInInspector]
	public float timerToChange;

	[HideInInspector]
	public bool animated;

    [HideInInspector]
    public float smallestSize;
    [HideInInspector]
    public float largestSize;
    
    [HideInInspector]
    public float menuDistanceBetweenButtons;

    /// <summary>
    /// Position in the piece list, matched against the start position by
    /// MenuController.SetToStartSpot.
    /// </summary>
    public int menuIndex;

    /// <summary>
    /// Ratio of x scale to z scale, captured in Start and reapplied each frame so the listing keeps
    /// its proportions while it scales.
    /// </summary>
    private float startX;

    public bool hasInitiated;

    public CoverType cover;

    public MonsterSet monsterSet;

    public Piece piece;

    private GameObject coverObject;

    /// <summary>
    /// Gates Highlight and, through GetEnabled, clicks. It is separate from the component's own
    /// enabled property, so clearing it does not stop Update.
    /// </summary>
    private bool enabled = true;

    private float disabledtimer;

    public bool desaturateOnNoFocus = true;

    void Awake()
    {
        HOTween.Init();
    }
    // Use this for initialization
    public void Start()
    {
        if (camera == null)
        {
            camera = GameObject.Find("Main Camera");
        }

        x = transform.localPosition.x;
		y = transform.localPosition.y;
		z = transform.localPosition.z;
        // Starting scale until Update computes a live one.
        scale = 0.004490271f;

        startX = transform.localScale.x / transform.localScale.z;

        if (!desaturateOnNoFocus)
        {
            renderer.material.SetFloat("_Sat", 1f);
        }
	}

    public void SetRenderQueue(int newQueue)
    {
        renderer.material.renderQueue = newQueue;

        if (coverObject != null)
        {
            coverObject.renderer.material.renderQueue = newQueue + 1;
        }
    }

	// Update is called once per frame
	void Update()
    {
        if (hasInitiated)
        {
            if (scale <= 0)
            {
                scale = smallestSize;
            }

            // Applies the scale computed on the previous frame before computing a new one.
            transform.localScale = new Vector3(scale * startX, scale, scale);

            // The listing's offset from the menu centre in menu-local units: the parent's x
            // divided by its scale, plus this listing's own x.
            float localDistance = transform.parent.localPosition.x / transform.parent.localScale.x + transform.localPosition.x;

            if (liveScale)
            {
                float saturation = 0;
                if (menuDistanceBetweenButtons != 0)
                {
                    // 1 at the centre, falling linearly to 0 one spacing away. For example,
                    // spacing 1 and offset 0.25 give 0.75, and with sizes 0.00345 to 0.0052 the
                    // scale becomes 0.0047625.
                    saturation = Mathf.Clamp(1f - Mathf.Abs(localDistance) / menuDistanceBetweenButtons, 0, 1f);
                }

                if (desaturateOnNoFocus)
                {
                    // Locked listings stay fully grey regardless of position.
                    this.renderer.material.SetFloat("_Sat", cover == CoverType.LOCKED ? 0 : saturation);
                }

                scale = smallestSize + (largestSize - smallestSize) * saturation;
            }
            else
            {
                scale = smallestSize;
            }

            // The countdown only runs while hasInitiated is set.
            if (disabledtimer > 0)
            {
                disabledtimer -= Time.deltaTime;
                if (disabledtimer <= 0)
                {
                    SetEnabled(true);
                }
            }
        }
	}

	public void Highlight()
	{
        if (enabled)
        {
            MenuButtonManager.Instance.HighlightButton(this);
        }
	}

    public void ForceSetCover()
    {
        // The piece's set takes priority over the stored monsterSet.
        if (piece != null)
        {
            monsterSet = piece.monsterSet;
        }

        if (!UnlockManager.Inst.IsUnlocked(monsterSet))
        {
            SetCover(CoverType.LOCKED);
        }
        else if (cover == CoverType.LOCKED)
        {
            SetCover(CoverType.NEW);
        }      
    }

    public void SetCover(CoverType newCover)
    {
        // Setting the same cover again does nothing.
        if (cover != newCover)
        {
            if (newCover == CoverType.NONE)
            {
                Debug.Log("none: " + gameObject.name);
                if (coverObject != null)
                {
                    coverObject.SetActive(false);
                }
            }
            else
            {
                if (coverObject == null)
                {
                    // Clones this listing as a child overlay slightly in front of it. It then
                    // clears the texture, collider and MenuListing script, so the overlay takes no
                    // touches and runs no Update; Destroy removes the component at the end of the
                    // frame.
                    coverObject = Instantiate(this.gameObject) as GameObject;
                    coverObject.name = name + "_Cover";
                    coverObject.transform.parent = this.transform;
                    coverObject.transform.localPosition = new Vector3(0f, 0.001f, 0f);
                    coverObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    coverObject.transform.localScale = Vector3.one;

                    //should be quads with some new colorful texture for each
                    coverObject.renderer.material.shader = Shader.Find("Unlit/CustomTransparent");
                    // One queue above the listing, so the overlay draws over it.
                    coverObject.renderer.material.renderQueue = renderer.material.renderQueue + 1;      

                    coverObject.renderer.material.mainTexture = null;

                    if (coverObject.collider != null)
                    {
                        coverObject.collider.enabled = false;
                    }
                    Destroy(coverObject.GetComponent("MenuListing")); // remove MenuListing script
                    coverObject.SetActive(true);
                }
                else
                {
                    coverObject.SetActive(true);
                    coverObject.transform.localScale = Vector3.one;
                }

                if (coverObject.GetComponent<TextureManager>() != null)
                {
                    coverObject.GetComponent<TextureManager>().ToggleEnabled(true);
                }

                switch (newCover)
                {
                    case CoverType.LOCKED:
                        UsefulFunctions.SetNewTexture(coverObject, "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/locked");
                        break;
                    case CoverType.NEW:
                        UsefulFunctions.SetNewTexture(coverObject, "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/new");
                        break;
                    case CoverType.SAVED:
                        UsefulFunctions.SetNewTexture(coverObject, "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/saved");
                        // The saved overlay is drawn 10 percent larger than the listing.
                        coverObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                        break;
                    default:
                        break;
                }
            }

            cover = newCover;
        }
    }

    public bool IsUnlocked()
    {
        return UnlockManager.Inst.IsUnlocked(monsterSet);
    }

    public void SetDisabledTimer()
    {
        // Disables the listing for 30 seconds; Update re-enables it when the time runs out.
        disabledtimer = 30f;
        SetEnabled(false);
    }

    public void SetEnabled(bool isEnabled)
    {
        enabled = isEnabled;

        // Alpha drops to 0.14 while disabled.
        this.gameObject.renderer.material.color = new Color(1f, 1f, 1f, isEnabled ? 1f : 0.14f);
    }

    public bool GetEnabled()
    {
        return enabled;
    }
}

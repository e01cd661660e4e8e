/*
 * Plays back a scripted list of menu actions one at a time, waiting for each action's tween to
 * finish before starting the next. Callers build the list with the Add methods, after
 * ClearSequence if reusing it, and then call StartSequence. Update then steps through the pieces
 * each frame until the end is reached or the screen is touched. Each ProgressionPiece stores a
 * type string plus the fields that type needs, and its Play method turns it into a HomeGUI or
 * MenuController call that returns the Tweener being waited on.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class AutoProgression : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, so it is null until this component's Start has run.
	/// </summary>
	public static AutoProgression Inst;

	private int currentIndex; //point in sequence executing
	private bool toStopSequence; //touch to stop the sequence

	public bool activeSequence; //a touch sequence is active on the device
	private List<ProgressionPiece> sequence = new List<ProgressionPiece>(); //the sequence of events
	private Tweener currentTween;

	// Use this for initialization
	void Start () {
		Inst = this;
	}
	
	// Update is called once per frame
	void Update () {
	    if (activeSequence) {
            //if tweening then wait otherwise go to next script
            //if touched then stop

            if (TouchManager.Inst.isTouching()) {
                toStopSequence = true;
            }

            // A piece whose Play returns null counts as finished at once, so the sequence moves
            // past it on the same check.
            if (currentTween == null || currentTween.isComplete) {
                currentIndex += 1;
                // A touch only takes effect here, between pieces: the running tween is left to
                // finish before the sequence stops.
                if (currentIndex >= sequence.Count || toStopSequence) {
                    activeSequence = false;
                }
                else {
                    currentTween = sequence[currentIndex].Play();
                }
            }
        }
	}

    public void ClearSequence() {
        sequence = new List<ProgressionPiece>();
    }

    public void AddOpenMenu(string menuName, MenuController menu) {
        ProgressionPiece piece = new ProgressionPiece();
        piece.progressionType = "OpenMenu";
        piece.menuName = menuName; //the designmenu that is opened
        piece.menu = menu;//the menu controller that is being interacted with

        sequence.Add(piece);
    }

    public void AddCloseMenu() {
        ProgressionPiece piece = new ProgressionPiece();
        piece.progressionType = "CloseMenu";
        sequence.Add(piece);
    }

    public void AddMoveToMenuListing(MenuController menu, int listingIndex, bool toHighlight, bool toSelect) {
        ProgressionPiece piece = new ProgressionPiece();
        piece.progressionType = "MoveToListing";
        piece.menu = menu;
        piece.listingIndex = listingIndex;
        piece.toHighlight = toHighlight;

        sequence.Add(piece);
        // The selection piece is appended right after the move piece, so it only runs once the
        // move tween completes.
        if (toSelect) { AddSelectListing(menu, listingIndex); }
    }

    public void AddSelectListing(MenuController menu, int listingIndex) {
        ProgressionPiece piece = new ProgressionPiece();
        piece.progressionType = "SelectListing";
        piece.menu = menu;
        piece.listingIndex = listingIndex;

        sequence.Add(piece);
    }

    public void AddOpenSecondTab(string menuName) {
        ProgressionPiece piece = new ProgressionPiece();
        piece.progressionType = "OpenSecondTab";
        piece.menuName = menuName;
        
        sequence.Add(piece);
    }

    public void StartSequence() {
        if (sequence.Count > 0) {
            activeSequence = true;
            currentIndex = 0;
            toStopSequence = false;
            // The first piece starts here, and Update advances from index 0 once its tween is
            // done.
            currentTween = sequence[currentIndex].Play();
        }
        else {
            Debug.Log("The sequence is empty");
        }
    }

    public bool isInSequence() {
        return activeSequence;
    }
}

class ProgressionPiece {

    public string progressionType = "";
    public string menuName = "";
    public int listingIndex = 0;
    public float timer = 0.0f;
    public bool toHighlight = false;
    public MenuController menu;

    public Tweener Play() {
        switch (progressionType) {
            case "OpenMenu":
                return HomeGUI.Instance.ActuallyOpenMenu(menuName, string.Empty);
            case "CloseMenu":
                return HomeGUI.Instance.CloseDesignMenu();
            case "MoveToListing":
                return menu.MoveToItem(listingIndex, toHighlight);
            case "SelectListing":
                menu.SelectButton(listingIndex);
                // SelectButton gives no tween to wait on, so tweening this piece's own timer field
                // for 0.08 s gives Update something to wait for before the next piece.
                return HOTween.To(this, 0.08f, new TweenParms().Prop("timer", 1f));
            default:
                break;
        }
        return null;
    }

}

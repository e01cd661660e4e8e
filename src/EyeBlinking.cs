/*
 * Drives the monster's periodic eye blink by swapping the active face's eye meshes for closed-eye
 * overlays and back. Update counts blinkTime down while a face is shown (activeFaceIndex above
 * zero), alternating Blink and OpenEyes. Blink hides the face's eyes and shows the left, centre or
 * right blink overlays that match its eye count. OpenEyes restores them and picks the next
 * interval. Sleep keeps the eyes shut until OpenEyes is called, and the face data is read from
 * MonsterObject.Instance in Start, so that singleton must exist first.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class EyeBlinking : MonoBehaviour {
	public static EyeBlinking Instance;
	
	public bool activeBlinking = true;
	
	/// <summary>
	/// Eye-count groups used by Blink to choose which of lBlink, cBlink and rBlink to show; a face
	/// in none of them gets no overlay.
	/// </summary>
	private List<Piece> singleEyePieces;
	private List<Piece> doubleEyePieces;
	private List<Piece> tripleEyePieces;
	
	private List<Piece> eyePieces;
	
	private Piece lBlink;
	private Piece cBlink;
	private Piece rBlink;
	
	/// <summary>
	/// Seconds until the next state change; it starts at zero, so the first blink happens on the
	/// first frame a face is active.
	/// </summary>
	private float blinkTime;
	
	private bool blinking = false;
	
	private bool sleeping = false;
	
	// Use this for initialization
	void Start() {
		Instance = this;
		
		eyePieces = MonsterObject.Instance.pieces.face;
		lBlink = MonsterObject.Instance.pieces.lBlink;
		cBlink = MonsterObject.Instance.pieces.cBlink;
		rBlink = MonsterObject.Instance.pieces.rBlink;
		
		Pieces p = MonsterObject.Instance.pieces;
		
		singleEyePieces = new List<Piece>() {p.cyclopsEye, p.xEye, p.iceCreamEye, p.emEyes, p.xmasEye};
		
		doubleEyePieces = new List<Piece>() {p.eyesFull, p.rockstarEyes, p.bwEyes, p.hawaiianEyes, p.lavaEyes, p.beastEyes};
		
		tripleEyePieces = new List<Piece>() {p.threeEyesFull};
	}
	
	// Update is called once per frame
	void Update() {
		// While sleeping, the first branch is skipped and the else-if calls Blink every frame,
		// holding the eyes closed until OpenEyes clears the flag.
		if(MonsterObject.Instance.activeFaceIndex > 0 && activeBlinking == true && sleeping == false) {
			blinkTime -= Time.deltaTime;
			
			if(blinkTime <= 0) {
				if(blinking == true) {
					OpenEyes();
				}
				
				else {
					Blink();
				}
			}
		}
		
		else if(sleeping == true) {
			Blink();
		}
	}
	
	/// <summary>
	/// activeFaceIndex is one-based into the face list, with zero meaning no face, so index 3 reads
	/// eyePieces[2]. The blink lasts 0.15 seconds before Update calls OpenEyes. Each group loop
	/// returns on the first match.
	/// </summary>
	private void Blink() {
		if(MonsterObject.Instance.activeFaceIndex > 0) {
			blinking = true;
			blinkTime = 0.15f;
			
			foreach(Piece i in singleEyePieces) {
				if(eyePieces[MonsterObject.Instance.activeFaceIndex - 1] == i) {
					SetEyePiecesActive(eyePieces[MonsterObject.Instance.activeFaceIndex - 1].gameObject, false);
					cBlink.gameObject.SetActive(true);
					return;
				}
			}
			
			foreach(Piece i in doubleEyePieces) {
				if(eyePieces[MonsterObject.Instance.activeFaceIndex - 1] == i) {
					SetEyePiecesActive(eyePieces[MonsterObject.Instance.activeFaceIndex - 1].gameObject, false);
					lBlink.gameObject.SetActive(true);
					rBlink.gameObject.SetActive(true);
					return;
				}
			}
			
			foreach(Piece i in tripleEyePieces) {
				if(eyePieces[MonsterObject.Instance.activeFaceIndex - 1] == i) {
					SetEyePiecesActive(eyePieces[MonsterObject.Instance.activeFaceIndex - 1].gameObject, false);
					lBlink.gameObject.SetActive(true);
					cBlink.gameObject.SetActive(true);
					rBlink.gameObject.SetActive(true);
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Acts only when eyePiece belongs to the face list. A skinned mesh is toggled whole; otherwise
	/// each rendered child is toggled except those using the EyeX material, checked under both its
	/// plain name and the " (Instance)" name Unity gives a material once it is accessed through
	/// renderer.material.
	/// </summary>
	private void SetEyePiecesActive(GameObject eyePiece, bool newActive) {
		foreach(Piece p in MonsterObject.Instance.pieces.face) {
			if(p.gameObject == eyePiece) {
				if(eyePiece.GetComponent<SkinnedMeshRenderer>() != null) {
					eyePiece.SetActive(newActive);
				}
				
				else {
					foreach(Transform i in eyePiece.transform) {
						if(i.renderer != null && i.renderer.material.name != "EyeX_Mat" && i.renderer.material.name != "EyeX_Mat (Instance)") {
							i.gameObject.SetActive(newActive);
						}
					}
				}
			}
		}
	}
	
	public void OpenEyes() {
		sleeping = false;
		
		if(MonsterObject.Instance.activeFaceIndex > 0) {
			SetEyePiecesActive(eyePieces[MonsterObject.Instance.activeFaceIndex - 1].gameObject, true);
			
			lBlink.gameObject.SetActive(false);
			cBlink.gameObject.SetActive(false);
			rBlink.gameObject.SetActive(false);
			
			blinking = false;
			
			// Integer overload of Random.Range, whose upper bound is exclusive, so the eyes stay
			// open 3, 4 or 5 whole seconds.
			blinkTime = Random.Range(3, 6);
		}
	}
	
	public void Sleep() {
		sleeping = true;
		
		Blink();
	}
}

/*
 * Shows a popup ad made of five parts that start hidden and pop open one after another. Awake lays
 * the parts out, placing Part1 against the right screen edge, and hides them at zero scale. Open
 * picks the next of three banner images, scales the parts up with staggered delays and sets the
 * POPUP state. After the opening lockout, Update sends taps to Home or Make, and Dismiss pops the
 * parts closed.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

public class InternalAd : MonoBehaviour {	
	
	[HideInInspector]
	public static InternalAd inst;
	
	private const float maxTimeToSwitchImage = 0.1f;
	private float timeToSwitchImage = 0.12f;
	
	private float closeTimer = 0;
	
	private int adIndex = 1;
	
	private bool toggleImage;
	
	#region Exposed Variables
	
	[SerializeField]
	private GameObject Part1;
	[SerializeField]
	private GameObject Part2;
	[SerializeField]
	private GameObject Part3;
	[SerializeField]
	private GameObject Part4;
	[SerializeField]
	private GameObject Silhouette;
	[SerializeField]
	private GameObject xButton;
	#endregion
	
	public bool active = false;
	
	private List<Holoville.HOTween.Tweener> openingTweens = new List<Holoville.HOTween.Tweener>();
	
	void Awake () {
		inst = this;
		transform.localPosition = new Vector3(0,-.0184f,.4f);
		
		// Random.Range with ints excludes the upper bound, so this gives 1, 2 or 3. Open advances
		// the index before using it, so a start value of 3 shows banner 1 first.
		adIndex = Random.Range(1,4);
		
		// Part1 gets its full scale here only so that lossyScale can be read below; it is set back
		// to zero once it is placed.
		Part1.transform.localPosition = new Vector3(0.0127f,0,-0.10668f);
		Part1.transform.localScale = new Vector3(0.00869f,0.00869f,0.00312f);
		// Projects Part1 to the screen, takes the point on the right edge at the same height and
		// depth, and converts it back to world space. It then moves left by half of ten times the
		// world x scale plus 0.03, so the part sits just inside that edge.
		Vector3 pos = Camera.main.WorldToScreenPoint(Part1.transform.position);
		Vector3 pos2 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,pos.y,pos.z));
		pos2 -= new Vector3(Part1.transform.lossyScale.x*10/2+0.03f,0,0);
		Part1.transform.position = pos2;
		// Local x is held between -0.0085 and 1; y is zeroed and z is set to a fixed depth.
		Part1.transform.localPosition = new Vector3(Mathf.Clamp(Part1.transform.localPosition.x,-0.0085f,1),0,-0.11547440f);
		Part1.transform.localScale = Vector3.zero;
		
		Part2.transform.localPosition = new Vector3(0.003752226f,0,-0.007472503f);
		Part2.transform.localScale = Vector3.zero;
		
		Part3.transform.localPosition = new Vector3(-0.0104f,0,-0.091956f);
		Part3.transform.localScale = Vector3.zero;
				
		Part4.transform.localPosition = new Vector3(0,0,3.702159f);
		Part4.transform.localScale = Vector3.zero;
		Silhouette.transform.localPosition = new Vector3(-0.4667777f,0,0.4103911f);
		Silhouette.transform.localScale = Vector3.zero;
		
		Part1.SetActive(false);
		Part2.SetActive(false);
		Part3.SetActive(false);
		Part4.SetActive(false);
		Silhouette.SetActive(false);
		
	}
	
	void Update () {
		if(active){
			// No tap is handled while closeTimer is positive, which keeps input off until the
			// opening animation ends.
			if(closeTimer > 0)
				closeTimer -= Time.deltaTime;
			if(closeTimer <= 0){
				if(TouchManager.Inst.getObjectTapped() == xButton.name || TouchManager.Inst.hitBackButton){
					SoundManager.Instance.PlaySound("ButtonPress");
					// The back flag is cleared so the same press is not handled again on a later
					// frame.
					TouchManager.Inst.hitBackButton = false;	
					TempVariables.Instance.SetCurrentState(CurrentState.HOME);
					Dismiss();
					TopMenu.inst.SwitchRoom(Room.Home);
				}else if(TouchManager.Inst.getObjectTapped() == "MakeButton" || TouchManager.Inst.getObjectTapped() == Part2.name){
					SoundManager.Instance.PlaySound("ButtonPress");
					Dismiss();
					TopMenu.inst.SwitchRoom(Room.Make);
				}else if(!TouchManager.Inst.isObjectTouched(gameObject.name) && TouchManager.Inst.isTouched() && !TouchManager.Inst.isTouching()){ //This is for anywhere pressed
					SoundManager.Instance.PlaySound("ButtonPress");
					TempVariables.Instance.SetCurrentState(CurrentState.HOME);
					Dismiss();
					TopMenu.inst.SwitchRoom(Room.Home);
				}
			}
		}
	}
	
	public void Open(){
		// Does nothing while already open or when ads are disabled, so repeat calls do not restart
		// the animation.
		if(!active && TempVariables.allowAds){
			TopMenu.inst.HideInternal();
			SoundManager.Instance.PlaySound("popup");
			active = true;
			
			// Cycles the index 1, 2, 3, 1: for example 2 becomes 3 and 3 becomes 1.
			adIndex = (adIndex==3)?1:(adIndex+1);
			
			
			UsefulFunctions.SetNewTexture(Part2,"_Project/Textures/gui/Ads/Banner_IMG_0"+adIndex);
			toggleImage = false;
			
			Part1.SetActive(true);
			Part2.SetActive(true);
			Part3.SetActive(true);
			Part4.SetActive(true);
			Silhouette.SetActive(true);
			
			// Delays are 0, 0.15, 0.3, 0.45 and 0.6 seconds, so the banner appears first and Part4
			// last. The value returned for Part4 becomes the input lockout in closeTimer.
			UsefulFunctions.PopOpen(Part2,new Vector3(0.01300995f,0.01998551f,0.01998551f),1.05f,0.32f);
			UsefulFunctions.PopOpen(Part1,new Vector3(0.00869f,0.00869f,0.00312f),1.1f,0.32f,0.15f);
			UsefulFunctions.PopOpen(Part3,new Vector3(0.0071974f,0.0071974f,0.0014946f),1.1f,0.32f,0.3f);
			UsefulFunctions.PopOpen(Silhouette,new Vector3(0.7660936f,0.4997091f,0.4997091f),1.1f,0.32f,0.45f);
			closeTimer = UsefulFunctions.PopOpen(Part4,new Vector3(0.6170393f,0.4016738f,0.1286577f),1.1f,0.32f,0.6f);
			
			TempVariables.Instance.SetCurrentState(CurrentState.POPUP);
			
		}
	}
	
	public void Dismiss(){
		if(active == true){
			
			active = false;
			TopMenu.inst.ShowInternal();
			foreach(Holoville.HOTween.Tweener tween in openingTweens){
				tween.Kill();
			}
			openingTweens.Clear();
			
			UsefulFunctions.PopClose(Part1);
			UsefulFunctions.PopClose(Part2);
			UsefulFunctions.PopClose(Part3);
			UsefulFunctions.PopClose(Part4);
			UsefulFunctions.PopClose(Silhouette);
			
		}
	}
}

/*
 * Saves the monster when the player presses and releases this button. Each frame, isHolding is
 * cleared and set again while the button is touched, and wasHolding keeps the previous frame. On
 * press, the button grows with a sound. On release it shrinks, and the save runs as the shrink
 * tween starts.
 */
using UnityEngine;
using Holoville.HOTween;

public class SaveMonsterButton : MonoBehaviour {
	
	private Vector3 minScale = new Vector3(.006822845f,.006822826f,.006822795f);
	private Vector3 maxScale = new Vector3(.008187414f,.008187391f,.008187354f);
	
	private Tweener growTween;
	
	private bool isHolding = false;
	private bool wasHolding = false;
	
	void Start () {
		transform.localScale = minScale;
	}
	
	void Update () {
		wasHolding = isHolding;
		// Only a touch this frame keeps the button held, so its first untouched frame marks the
		// release.
		isHolding = false;
		if(TouchManager.Inst.isObjectTouched(gameObject.name)){
			HoldingButton();
		}
		if(!isHolding && wasHolding){
			// Any running tween is killed so that the grow and shrink tweens never fight over the
			// scale.
			if(growTween != null)
				growTween.Kill();
			growTween = HOTween.To(transform,.08f,new TweenParms().Prop("localScale",new Vector3(minScale.x,minScale.y,minScale.z)).Ease(EaseType.EaseInQuad).OnStart(delegate(TweenEvent o) {
				MonsterObject.Instance.TryToSaveMonster(false,true);
			}));
		}
	}
	
	public void HoldingButton () {
		isHolding = true;
		if(!wasHolding){
			SoundManager.Instance.PlaySound("ButtonPress");
			if(growTween != null)
				growTween.Kill();
			growTween = HOTween.To(transform,.08f,new TweenParms().Prop("localScale",new Vector3(maxScale.x,maxScale.y,maxScale.z)).Ease(EaseType.EaseOutQuad));
		}
	}
	
	
}

/*
 * Base for effect components: subclasses override Start, PopOpen and PopClose and may keep tweens
 * in the opening and closing lists, while Update spins the halo whenever it is active.
 */
using UnityEngine;
using System.Collections.Generic;

using Holoville.HOTween;

public class BaseFX : MonoBehaviour {
	
	
	public bool active;
	
	[SerializeField] protected GameObject info;
	[SerializeField] protected GameObject info2;
	
	public GameObject halo;
	[SerializeField] protected GameObject price;
	
	protected Vector3 nameStartPos;
	protected Vector3 nameLineStartPos;

	
	protected List<Holoville.HOTween.Tweener> openingTweens = new List<Holoville.HOTween.Tweener>();
	protected List<Holoville.HOTween.Tweener> closingTweens = new List<Holoville.HOTween.Tweener>();
	
	protected virtual void Start () {
	
	}
	
	/// <summary>
	/// Turns the halo 15 degrees per second about its local Y axis, scaled by frame time.
	/// </summary>
	protected void Update () {
		if (halo.activeSelf == true)
			halo.transform.Rotate(new Vector3(0, 15 * Time.deltaTime, 0), Space.Self);
	}
	
	protected virtual void PopOpen(GameObject gameObject, Vector3 endingScale) {
		
	}
	
	protected virtual void PopClose(GameObject gameObject) {
		
	}
	
	
	 protected enum State  {
	 	OPENING,
		CLOSING,
		STANDBY
	}
}

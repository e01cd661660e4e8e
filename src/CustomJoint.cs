/*
 * Looks up a scene object by name and stores its starting local position and Euler rotation; if
 * none is found, only logs the name.
 */
using UnityEngine;

public class CustomJoint {
	
	public GameObject joint;
	
	public Vector3 	scale, 
					position,
					startPosition,
					startRotation;
	
	public CustomJoint(string newJoint) {
		if(GameObject.Find(newJoint) != null){
			joint = GameObject.Find(newJoint);
			scale		= Vector3.one;
			position 	= Vector3.zero;
			startPosition = joint.transform.localPosition;
			startRotation = joint.transform.localRotation.eulerAngles;
		}else{
			Debug.Log("Joint \"" + newJoint + "\" not found");	
		}
	}
	

}

/*
 * Resets the attached camera's viewport to the full screen every frame.
 */
using UnityEngine;

public class OrientationBugFix : MonoBehaviour {
	void Update () {
		Camera mainCamera = this.GetComponent<Camera>();
		mainCamera.rect = new Rect(0,0,1,1);
	}
}

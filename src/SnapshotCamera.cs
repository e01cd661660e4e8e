/*
 * Saves a screenshot after this camera next renders. TakeScreenshot raises a flag that
 * OnPostRender clears, writing a PNG named with Time.time to persistent data. A camera object
 * named SnapshotCamera starts disabled.
 */
using UnityEngine;
using System.IO;

[RequireComponent(typeof(Camera))]
public class SnapshotCamera : MonoBehaviour
{
	private bool toTakeScreenshot;

	private void Start()
	{
		if (gameObject.name == "SnapshotCamera")
		{
			gameObject.camera.enabled = false;
		}
	}
	
	public void TakeScreenshot()
	{
		toTakeScreenshot = true;
	}
	
	public void OnPostRender()
	{
		if (toTakeScreenshot)
		{
			Application.CaptureScreenshot(Path.Combine(Application.persistentDataPath, "Screenshot" + Time.time + ".png"));

			toTakeScreenshot = false;
		}
	}
}

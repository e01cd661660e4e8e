/*
 * Sets up a record button: it picks a random 3 to 5 second wait time, hides a glow drawn one
 * render queue above the button, and applies the button's starting texture. Update does nothing.
 */
using UnityEngine;

public class RecordButton : MonoBehaviour
{
	private const float timeBetweenFrames = 0.075f;
	
	private int step = 1;
	private float waitTime = 3;
	private bool open = true;
	
	private float glowAlpha;

	private bool wasRecording;

	[SerializeField]
	private GameObject glow;

	private void Start()
	{
		waitTime = UnityEngine.Random.Range(3f, 5f);

		glow.renderer.material.renderQueue = renderer.material.renderQueue + 1;
		glow.SetActive(false);

		UsefulFunctions.SetNewTexture(gameObject, "_Project/Textures/gui/ARScene/UI/iPhone_Cam_Video_01");
	}

	private void Update()
	{
	}
}

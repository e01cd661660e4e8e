/*
 * Drives one vertical eye slider. A touch on the bar moves an eyeball knob along a 0.06-unit track
 * and turns its height into sliderValue in 0..1. That value picks one of three eyeball textures
 * and scales the linked eye joint from 0.5 to 1.5. SetSliderPosition places the knob from a stored
 * value but does not rescale the joint, so ResetSlider and SetStartingPosition call ScaleEyeMesh
 * after it.
 */
using UnityEngine;

public class EyeSlider : MonoBehaviour
{
	private const float scaleMultiplier = 0.5f;
	private const float sliderHeight = 0.03f;
	private const float centerEyeballPercentage = 0.4f;
	public GameObject eyeball;
	public GameObject sliderBar;
	public Texture2D eyeballTex1;
	public Texture2D eyeballTex2;
	public Texture2D eyeballTex3;
	public CustomJoint eyeJoint;
	/// <summary>
	/// Remembers which texture band is applied, so SetTexture runs only when the band changes. It
	/// starts at 2, the middle band.
	/// </summary>
	private int currentEyeball = 2;
	public float sliderValue = 0.5f;

	private void Update()
	{
		if (this.gameObject.activeSelf)
		ManageTouches();
	}

	public void ResetSlider()
	{
		SetSliderPosition(0.5f);
		ScaleEyeMesh();
	}

	public void SetStartingPosition()
	{
		sliderValue = 0.5f;		
		eyeball.transform.localPosition = new Vector3(eyeball.transform.localPosition.x, sliderValue*sliderHeight*2-sliderHeight, eyeball.transform.localPosition.z);
		AdjustEyeballTexture();
		ScaleEyeMesh();
	}

	private void ManageTouches()
	{
		if (TouchManager.Inst.isObjectTouched(sliderBar.name))
		{
			// The touch point is put into the bar's local space. Its x is negated and multiplied
			// by the bar's x scale to give the knob height, which is then clamped to plus or minus
			// sliderHeight below.
			Vector3 pos = sliderBar.transform.InverseTransformPoint(TouchManager.Inst.touchedHitInfo.point);

			eyeball.transform.localPosition = new Vector3(eyeball.transform.localPosition.x,
			                                              -pos.x*sliderBar.transform.localScale.x,
			                                              eyeball.transform.localPosition.z);

			if (eyeball.transform.localPosition.y < -sliderHeight)
			{
				eyeball.transform.localPosition = new Vector3(eyeball.transform.localPosition.x,
				                                         - sliderHeight,
				                                         eyeball.transform.localPosition.z);
			}
			else if (eyeball.transform.localPosition.y >sliderHeight)
			{
				eyeball.transform.localPosition = new Vector3(eyeball.transform.localPosition.x,
				                                              sliderHeight,
				                                              eyeball.transform.localPosition.z);
			}

			// Maps the height back to 0..1: -0.03 gives 0, 0 gives 0.5 and 0.03 gives 1.
			sliderValue = (eyeball.transform.localPosition.y+sliderHeight)/(2*sliderHeight);

			AdjustEyeballTexture();
			ScaleEyeMesh();
		}
	}

	public void SetSliderPosition(float newValue)
	{
		sliderValue = newValue;
		eyeball.transform.localPosition = new Vector3(eyeball.transform.localPosition.x,
		                                              sliderHeight*((sliderValue-0.5f)*2),
		                                              eyeball.transform.localPosition.z);

		AdjustEyeballTexture();
	}

	private void AdjustEyeballTexture()
	{
		// With centerEyeballPercentage at 0.4, values below 0.3 use texture 1, values from 0.3 up
		// to 0.7 use texture 2, and 0.7 and above use texture 3.
		if(sliderValue < 0.5f-centerEyeballPercentage/2)
		{
			if(currentEyeball != 1)
			{
				eyeball.renderer.material.SetTexture("_MainTex", eyeballTex1);

				currentEyeball = 1;
			}
		}
		else if(sliderValue < 0.5f+centerEyeballPercentage/2)
		{
			if(currentEyeball != 2)
			{
				eyeball.renderer.material.SetTexture("_MainTex", eyeballTex2);

				currentEyeball = 2;
			}
		}
		else
		{
			if(currentEyeball != 3)
			{
				eyeball.renderer.material.SetTexture("_MainTex", eyeballTex3);

				currentEyeball = 3;
			}
		}
	}

	private void ScaleEyeMesh()
	{
		// Maps 0..1 evenly onto 0.5..1.5. For example, 0.75 gives (1.5 - 1) * 0.5 + 1 = 1.25, and
		// 0.5 gives exactly 1.
		float scaleRatio = (sliderValue*2-1)*scaleMultiplier+1;
		eyeJoint.scale = new Vector3(scaleRatio, scaleRatio, scaleRatio);
	}

	public void SetRenderQueues(int tabIndex)
	{
		// The eyeball uses one queue above its bar so it draws on top. Tab 2 gives 3025 for the
		// bar and 3026 for the eyeball.
		eyeball.renderer.material.renderQueue = 3006 + 10 * tabIndex;
		sliderBar.renderer.material.renderQueue = 3005 + 10 * tabIndex;
	}
}

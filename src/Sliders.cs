using UnityEngine;

/// <summary>
/// The body and eye sliders of a design. Body sliders add to the joints' rest scale, so they start at
/// 0; eye sliders start in the middle, at 0.5.
/// </summary>
public class Sliders {

	public Slider armLength, legLength, bodyHeight, legThickness, rightEye, centerEye, leftEye;

	public void InitSliders() {
		armLength = new Slider(0f, 0f);
		legLength = new Slider(0f, 0f);
		bodyHeight = new Slider(0f, 0f);
		legThickness = new Slider(0f, 0f);
		rightEye = new Slider(0.5f, 0.5f);
		centerEye = new Slider(0.5f, 0.5f);
		leftEye = new Slider(0.5f, 0.5f);
	}
}

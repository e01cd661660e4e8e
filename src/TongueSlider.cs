using UnityEngine;

/// <summary>
/// The tongue-shaped slider menu: dragging along the slider bar moves the knob and sets the value
/// TongueSliderManager names, from 0 at the bar's left end to 1 at its right end.
/// </summary>
public class TongueSlider : MonoBehaviour {

	public GameObject knob;
	public GameObject sliderBar;
	public float sliderValue;

	void Update() {
		if (gameObject.activeSelf && TouchManager.Inst.isObjectTouched(sliderBar.name)) {
			Vector3 pos = sliderBar.transform.InverseTransformPoint(TouchManager.Inst.touchedHitInfo.point);
			SetKnob(Mathf.Clamp01(pos.x + 0.5f));
			TongueSliderManager.Instance.SetValue(sliderValue);
		}
	}

	public void SetStartingPosition() {
		SetKnob(Mathf.Clamp01(TongueSliderManager.Instance.GetValue()));
	}

	void SetKnob(float value) {
		sliderValue = value;
		knob.transform.localPosition = new Vector3((value - 0.5f) * sliderBar.transform.localScale.x, knob.transform.localPosition.y, knob.transform.localPosition.z);
	}
}

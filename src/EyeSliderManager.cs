/*
 * Coordinates up to three EyeSlider instances for the monster's current face piece. SetEyeCount
 * looks up the active face piece's name in three fixed name lists to decide how many eyes it has.
 * SetupEyeSliders must follow it: it lays out and enables the sliders, binds them to eye joints
 * and loads their stored values from MonsterObject. Tapping the OK button copies the slider values
 * back through SaveSliderValues and returns to the face pieces menu. The name lists are built in
 * Start, so SetEyeCount relies on Start having run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class EyeSliderManager : MonoBehaviour
{
	/// <summary>
	/// Start sets this to the most recently started instance, and other code reaches the manager
	/// through it.
	/// </summary>
	public static EyeSliderManager Inst;

	private List<string> oneEyeList;
	private List<string> twoEyeList;
	private List<string> threeEyeList;

	public EyeSlider slider1;
	public EyeSlider slider2;
	public EyeSlider slider3;
	public GameObject EyeShapeButton;

	/// <summary>
	/// A value of 0 means the face piece matched no list. SetupEyeSliders and SaveSliderValues have
	/// no case for 0, so both then leave everything unchanged.
	/// </summary>
	private int eyeCount = 1;

	private string eyePieceName = string.Empty;

	private void Start()
	{
		Inst = this;

		oneEyeList = new List<string> 
		{"Mid_X_Eye",
			"Cyclops_Eye",
			"Eye_IceCream",
			"Eyepatch_GRP",
		"EM_Eye"};

		twoEyeList = new List<string> 
		{"Eyes_Full",
			"RS_Eyes",
			"BW_eyes",
			"Yeti_Eyes",
		"Hawiian_Eyes"};

		threeEyeList = new List<string> 
		{"Three_Eyes_Full"};


	}
	
	private void Update()
	{
		if (this.gameObject.activeSelf)
		{
			if (TouchManager.Inst.isObjectTapped("EyeSliderOk"))
			{
				SoundManager.Instance.PlaySound("ButtonPress");

				SaveSliderValues();
				HomeGUI.Instance.OpenMenu("FacePiecesMenu");

				// Advances the tutorial only when it is waiting on the eye-changing step.
				if (TempVariables.tutorialActive && TutorialManager.inst.currentState == TutorialState.CHANGING_EYES)
					TutorialManager.inst.NextState();
			}
		}
	}

	public void ResetSliders()
	{
		// Stored values return to the midpoint 0.5 and joints to unit scale, which is the scale
		// ScaleEyeMesh gives for 0.5.
		MonsterObject.Instance.sliders.rightEye.sliderValue = 0.5f;
		MonsterObject.Instance.sliders.centerEye.sliderValue = 0.5f;
		MonsterObject.Instance.sliders.leftEye.sliderValue = 0.5f;

		MonsterObject.Instance.joints.rightEyeJNT.scale = Vector3.one;
		MonsterObject.Instance.joints.centerEyeJNT.scale = Vector3.one;
		MonsterObject.Instance.joints.leftEyeJNT.scale = Vector3.one;

		SetEyeCount();
		SetupEyeSliders();
	}

	public void SetEyeCount()
	{
		eyeCount = 0;
		// activeFaceIndex is one-based here: 0 means no face piece, and index n reads face[n - 1].
		// Each later list is searched only while no earlier list has matched.
		if (MonsterObject.Instance.activeFaceIndex > 0)
		{
			eyePieceName = MonsterObject.Instance.pieces.face[MonsterObject.Instance.activeFaceIndex - 1].gameObject.name;

			foreach (string name in oneEyeList)
			{
				if (eyePieceName == name)
					eyeCount = 1;
			}

			if (eyeCount == 0)
			{
				foreach (string name in twoEyeList)
				{
					if (eyePieceName == name)
						eyeCount = 2;
				}
			}

			if (eyeCount == 0)
			{
				foreach (string name in threeEyeList)
				{
					if (eyePieceName == name)
						eyeCount = 3;
				}
			}
		}
	}

	public int GetEyeCount()
	{
		return eyeCount;
	}

	public void SetupEyeSliders()
	{
		switch (eyeCount)
		{
			case 1:
				slider1.transform.localPosition = new Vector3(0,slider1.transform.localPosition.y,slider1.transform.localPosition.z);
				slider1.gameObject.SetActive(true);
				slider2.gameObject.SetActive(false);
				slider3.gameObject.SetActive(false);

				// On an eyepatch, the single slider drives the right eye joint, yet its value is
				// still read from and saved to centerEye.
				slider1.eyeJoint = (eyePieceName == "Eyepatch_GRP") ? MonsterObject.Instance.joints.rightEyeJNT : MonsterObject.Instance.joints.centerEyeJNT;

				slider1.SetSliderPosition(MonsterObject.Instance.sliders.centerEye.sliderValue);
				break;
			
			case 2:
				// With two eyes, the sliders sit 0.0415 either side of center. With three, the
				// outer sliders use twice that spacing and the middle one sits at 0.
				slider1.transform.localPosition = new Vector3(-.0415f,slider1.transform.localPosition.y,slider1.transform.localPosition.z);
				slider2.transform.localPosition = new Vector3(.0415f,slider2.transform.localPosition.y,slider2.transform.localPosition.z);

				slider1.gameObject.SetActive(true);
				slider2.gameObject.SetActive(true);
				slider3.gameObject.SetActive(false);

				slider1.eyeJoint = MonsterObject.Instance.joints.rightEyeJNT;
				slider2.eyeJoint = MonsterObject.Instance.joints.leftEyeJNT;

				slider1.SetSliderPosition(MonsterObject.Instance.sliders.rightEye.sliderValue);
				slider2.SetSliderPosition(MonsterObject.Instance.sliders.leftEye.sliderValue);
				break;
			
			case 3:
				slider1.transform.localPosition = new Vector3(-.0830f,slider1.transform.localPosition.y,slider1.transform.localPosition.z);
				slider2.transform.localPosition = new Vector3(0,slider2.transform.localPosition.y,slider2.transform.localPosition.z);
				slider3.transform.localPosition = new Vector3(.0830f,slider3.transform.localPosition.y,slider3.transform.localPosition.z);
				slider1.gameObject.SetActive(true);
				slider2.gameObject.SetActive(true);
				slider3.gameObject.SetActive(true);

				slider1.eyeJoint = MonsterObject.Instance.joints.rightEyeJNT;
				slider2.eyeJoint = MonsterObject.Instance.joints.centerEyeJNT;
				slider3.eyeJoint = MonsterObject.Instance.joints.leftEyeJNT;
				
				slider1.SetSliderPosition(MonsterObject.Instance.sliders.rightEye.sliderValue);
				slider2.SetSliderPosition(MonsterObject.Instance.sliders.centerEye.sliderValue);
				slider3.SetSliderPosition(MonsterObject.Instance.sliders.leftEye.sliderValue);
				break;
		}
	}

	public void SaveSliderValues()
	{
		// Every case of SetupEyeSliders enables slider1, so an inactive slider1 means no eye
		// layout is showing and nothing is saved. Slider order maps to right, center and left,
		// matching the joint bindings in SetupEyeSliders.
		if (slider1.gameObject.activeSelf)
		{
			HomeGUI.changedMonster = true;
			Sliders sliders = MonsterObject.Instance.sliders;
			
			switch (eyeCount)
			{
				case 1:
					sliders.centerEye.sliderValue = slider1.sliderValue;
					break;
				
				case 2:
					sliders.rightEye.sliderValue = slider1.sliderValue;
					sliders.leftEye.sliderValue = slider2.sliderValue;
					break;
				
				case 3:
					sliders.rightEye.sliderValue = slider1.sliderValue;
					sliders.centerEye.sliderValue = slider2.sliderValue;
					sliders.leftEye.sliderValue = slider3.sliderValue;
					break;
			}
		}
	}
    
	public void SetRenderQueues(int tabIndex)
	{
		slider1.SetRenderQueues(tabIndex);
		slider2.SetRenderQueues(tabIndex);
		slider3.SetRenderQueues(tabIndex);
	}

	public void ToggleActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
	}
}

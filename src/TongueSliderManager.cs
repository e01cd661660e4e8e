using UnityEngine;

/// <summary>
/// Says what the tongue slider adjusts: a part's hue (BodyHue ... OthersHue, through
/// MonsterObject.SetHue), the paint brush size (PaintSize) or the paint colour's tint
/// (PaintColorTint). Its OK button returns to the part's menu and, during the tutorial, ends the
/// CHANGING_* step for that part, as EyeSliderManager does for the eyes.
/// </summary>
public class TongueSliderManager : MonoBehaviour {

	public static TongueSliderManager Instance;

	public string adjustmentName = string.Empty;

	void Awake() {
		Instance = this;
	}

	public float GetValue() {
		MonsterObject monster = MonsterObject.Instance;
		switch (adjustmentName) {
			case "BodyHue": return monster.bodyHue;
			case "FaceHue": return monster.faceHue;
			case "ArmsHue": return monster.armsHue;
			case "LegsHue": return monster.legsHue;
			case "HeadHue": return monster.headHue;
			case "OthersHue": return monster.othersHue;
			case "PaintSize": return PaintManager.Inst.brushSize;
			case "PaintColorTint": return PaintManager.Inst.colorTint;
		}
		return 0f;
	}

	public void SetValue(float value) {
		switch (adjustmentName) {
			case "PaintSize":
				PaintManager.Inst.brushSize = value;
				break;
			case "PaintColorTint":
				PaintManager.Inst.colorTint = value;
				break;
			default:
				if (adjustmentName.EndsWith("Hue")) {
					MonsterObject.Instance.SetHue(adjustmentName.Substring(0, adjustmentName.Length - 3).ToLower(), value);
				}
				break;
		}
	}

	void Update() {
		if (HomeGUI.Instance == null || HomeGUI.Instance.activeMenu == null || HomeGUI.Instance.activeMenu.name != "TongueSlider") {
			return;
		}
		if (TouchManager.Inst.isObjectTapped("TongueSliderOk")) {
			SoundManager.Instance.PlaySound("ButtonPress");
			HomeGUI.Instance.SwapMenuWithNewMenu(GetMenuName(), string.Empty);

			if (TempVariables.tutorialActive) {
				TutorialState step = TutorialManager.inst.currentState;
				if ((step == TutorialState.CHANGING_SKIN && adjustmentName == "BodyHue")
					|| (step == TutorialState.CHANGING_HEAD && adjustmentName == "HeadHue")
					|| (step == TutorialState.CHANGING_EYES && adjustmentName == "FaceHue")) {
					TutorialManager.inst.NextState();
				}
			}
		}
	}

	string GetMenuName() {
		switch (adjustmentName) {
			case "BodyHue": return "BodyTextureMenu";
			case "FaceHue": return "FacePiecesMenu";
			case "ArmsHue": return "ArmPiecesMenu";
			case "LegsHue": return "LegPiecesMenu";
			case "HeadHue": return "HeadPiecesMenu";
			case "OthersHue": return "OthersPiecesMenu";
		}
		return "PaintMenu";
	}
}

/*
 * Gives a model part an outline and a saved hue: Start reads the hue kept for this part's type,
 * and Update sets the outline width and the hue shift every frame.
 */
using UnityEngine;

public class OutLine : MonoBehaviour {
	public enum PartType {
		ARM,
		FACE,
		FOOT,
		HEAD,
		OTHER,
		SKIN,
		TEETH
	}
	public const float outLineValue = .002f;
	public PartType type;
	public float hue = 0;

	// Use this for initialization
	void Start () {
		
		
		switch(type) {
			case PartType.ARM:
				hue = PlayerPrefs.GetFloat("hueArm", 0);
				break;
			case PartType.FACE:
				hue = PlayerPrefs.GetFloat("hueFace", 0);
				break;
			case PartType.FOOT:
				hue = PlayerPrefs.GetFloat("hueFoot", 0);
				break;
			case PartType.HEAD:
				hue = PlayerPrefs.GetFloat("hueHead", 0);
				break;
			case PartType.OTHER:
				hue = PlayerPrefs.GetFloat("hueOther", 0);
				break;
			case PartType.SKIN:
				hue = PlayerPrefs.GetFloat("hueSkin", 0);
				break;
			case PartType.TEETH:
				hue = PlayerPrefs.GetFloat("hueTeeth", 0);
				break;	
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
		renderer.material.SetFloat("_Outline", outLineValue);
		
		// Skin parts skip the hue shift in the Skin scene, other parts in the Enhance scene.
		if (type == PartType.SKIN && Application.loadedLevelName != "Skin") {
			// Stored hue is scaled by 360, so 0.25 becomes a 90 degree shift.
			renderer.material.SetFloat("_HueShift", hue * 360);
		}
		if (type != PartType.SKIN && Application.loadedLevelName != "Enhance") {
			// Non-skin parts write to the shared materials, which changes every renderer using
			// them, not only this one.
			for (int i = 0; i < renderer.sharedMaterials.Length; i++) {
				renderer.sharedMaterials[i].SetFloat("_HueShift", hue * 360);
			}
		}
	}
	
	public void AvatarOutLine() {
		renderer.material.SetFloat("_Outline", outLineValue);
	}
}

/*
 * Animates a home-bar button in a repeating four-stage cycle: Fun02 for 3 to 5 s, the Fun03 blink
 * for 0.05 s, Fun01 for 1.5 s, then the blink again. willBlink flips on every expiry so every
 * other stage is the blink, and specialTex alternates between the two longer frames.
 */
using UnityEngine;

public class FunButton : MonoBehaviour {

    private bool specialTex = false;
    private bool willBlink = false;
    private float waitTime = 3.0f;

	// Use this for initialization
	void Start () {
        waitTime = Random.Range(3.0f, 5.0f);
	}
	
	// Update is called once per frame
	void Update () {
        waitTime -= Time.deltaTime;
        if (waitTime <= 0.0f) {
            if (willBlink) {
                UsefulFunctions.SetNewTexture(gameObject, "_Project/Textures/gui/HomeMenu/BottomBars/HomeBar/iPhone_Home_Fun03");
                waitTime = 0.05f;
            }
            else {
                string addon = specialTex ? "01" : "02";
                UsefulFunctions.SetNewTexture(gameObject, "_Project/Textures/gui/HomeMenu/BottomBars/HomeBar/iPhone_Home_Fun" + addon);
                waitTime = specialTex ? 1.5f : Random.Range(3.0f, 5.0f);
                specialTex = !specialTex;
            }
            willBlink = !willBlink;
        }
	}
}

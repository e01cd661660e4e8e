/*
 * Animates a home-bar button. After an idle wait of 3 to 5 s, it flips through four frames 0.25 s
 * apart (Food_03, Food_01, Food_03, Food_01) and then picks a new random idle wait. The step field
 * records which frame comes next, and each texture stays on screen until its wait runs out.
 */
using UnityEngine;

public class FoodButton : MonoBehaviour {

    private const float timeBetweenFrames = 0.25f;

    /// <summary>
    /// Next frame to show, from 1 to 4; after 4 it wraps back to 1.
    /// </summary>
    private int step = 1;
    private float waitTime = 3.0f;

	// Use this for initialization
	void Start () {
        // Randomises the first idle wait the same way each later cycle does.
        waitTime = Random.Range(3.0f, 5.0f);
	}
	
	// Update is called once per frame
	void Update () {
        waitTime -= Time.deltaTime;
        if (waitTime <= 0.0f) {
            switch (step) {
                case 1:
                    UsefulFunctions.SetNewTexture(gameObject, "_Project/Textures/gui/HomeMenu/BottomBars/HomeBar/iPhone_Home_Food_03");
                    step = 2;
                    waitTime = timeBetweenFrames;
                    break;
                case 2:
                    UsefulFunctions.SetNewTexture(gameObject, "_Project/Textures/gui/HomeMenu/BottomBars/HomeBar/iPhone_Home_Food_01");
                    step = 3;
                    waitTime = timeBetweenFrames;
                    break;
                case 3:
                    UsefulFunctions.SetNewTexture(gameObject, "_Project/Textures/gui/HomeMenu/BottomBars/HomeBar/iPhone_Home_Food_03");
                    step += 1;
                    waitTime = timeBetweenFrames;
                    break;
                case 4:
                    UsefulFunctions.SetNewTexture(gameObject, "_Project/Textures/gui/HomeMenu/BottomBars/HomeBar/iPhone_Home_Food_01");
                    step = 1;
                    waitTime = Random.Range(3.0f, 5.0f);
                    break;
            }
        }
	}
}

/*
 * Applies the selected skin texture to the monster body on start and, when the legacy eye objects
 * are assigned, blinks the eyes at random intervals. Update counts randomTime down; at zero it
 * shows the blink object, draws a new 5 to 10 second wait and starts a coroutine that restores the
 * full eyes 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

public class MonsterManager : MonoBehaviour
{
	[HideInInspector]
	public static MonsterManager Instance;

	private GameObject monsterSkin;
	public Texture2D[] skins;
	//legacy options:
	public GameObject eyeBlink;
	public GameObject eyesFull;

	public GameObject eyeHalfHappy;
	public GameObject EyesHalfMean;

	public GameObject monster;

	public float randomMaxTime;
	public float randomTime;

	void Awake()
	{
		Instance = this;

		randomTime = 0;
	}

	void Start ()
	{

        if (eyesFull != null)
        {
            eyeBlink.SetActive(false);
            eyesFull.SetActive(true);
        }

		int skin = MonsterObject.Instance.activeSkinIndex;
        monsterSkin = MonsterObject.Instance.body;
		// The skin index is used directly, so it must lie within skins.
		monsterSkin.renderer.sharedMaterial.mainTexture = skins[skin];
	}

    void Update() 
    {
        if (eyesFull != null)
        {
            if (randomTime <= 0f)
            {
                eyeBlink.SetActive(true);
                eyesFull.SetActive(false);
                randomMaxTime = Random.Range(5f, 10f);
                randomTime = randomMaxTime;

                StartCoroutine(WaitAndBlink(0.1f));
            }
            randomTime -= Time.deltaTime;
        }
    }

	IEnumerator WaitAndBlink(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		eyeBlink.SetActive(false);
		eyesFull.SetActive(true);
	}
}

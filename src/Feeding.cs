using UnityEngine;
public class Feeding : MonoBehaviour
{
	public static Feeding inst;
	
	const float minutesToDeplete = 20;			//Standard amount of time in minutes for the monster to become starving (@ no food)
	
	[HideInInspector]
	public const float hungerMax = 100f;		//Maximum hunger value
	[HideInInspector]
	public float hungerLevel = 50f;				//Monster's current hunger level (50f = Normal 0f = Starving 100f = Completely Fat)
	[HideInInspector]
	public float hungerPercent;					//Monster's current hunger percentage (hungerLevel/hungerMax)
	
	public float skinnyThreshold;
	public float fatThreshold = 0.7f;
	
	// Use this for initialization
	void Start ()
	{
		inst = this;
		// The saved value is read back on start, with 50 as the default when none is stored.
		hungerLevel = PlayerPrefs.GetFloat("hungerLevel", 50f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(TouchManager.Inst.isObjectTapped("EatFoodButton"))				//If 'Food Button' is pressed
		{
			HomeGUI.Instance.currentMode = Mode.FEEDING;
			HomeGUI.Instance.OpenMenu("FoodMenu");
		}

        // At 20 minutes this is 1200 seconds, so hunger falls by 100/1200, about 0.083 per second,
        // taking 0 to 100 in 20 minutes.
        float totalHNGSec = minutesToDeplete * 60; //Number of seconds for the monster to become starving
        float hscale = hungerMax / totalHNGSec;             //Amount of hunger to subtract per second

        // Above half full, hunger drops four times faster, so draining from 100 to 50 takes 2.5
        // minutes rather than 10.
        if (hungerPercent > 0.5f) hscale = hscale * 4;
		// Clamped so a long frame can never push hunger below zero.
		hungerLevel = Mathf.Clamp(hungerLevel - Time.deltaTime * hscale, 0f, hungerMax);	//gradual hunger depletion over time
		
		// The fast-drain check reads the percentage from the previous frame, because it is
		// refreshed only after the drain.
		hungerPercent = hungerLevel/hungerMax;					//recalculate hunger percentage
	}
	
	public void AddFat( int amount)					//Called to add fat (amount = Fat food amount)	
	{
		// Adding to a full bar leaves it at hungerMax, and a negative amount can never go below
		// zero.
		hungerLevel = Mathf.Clamp(hungerLevel + amount, 0f, hungerMax);				//Clamp hunger level betweem 0-Max and add food value to hungerLevel variable
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Food : MonoBehaviour
{
	const float maxHueAdjustmentTime = 5f;
	
	public static Food inst;
	public int foodFillAmount = 10;
	
	Transform parent;
	
	Vector3 centerPos 		= new Vector3(0f,-0.02f,-0.11f);
	Vector3 normalScale 	= new Vector3(0.0285f,0.0285f,0.0285f);
	
	bool active 	= false;
	bool holding 	= false;
	
	Vector3 grabDiff = Vector3.zero;
	
	float timeTillCatch		= 0.26f;
	Vector3 catchPoint		= new Vector3(-0.00020542370f,0.1826126f,-0.02293408f);
	Vector3 throwPoint		= Vector3.zero;
	float shrinkSize 		= 1f;
	float transTime;
	
	//Basic Floating Functions:
	float floatTime = 0f;
	Tweener popInTween;
	
    //Retracting the food
    Tweener goBackTween;
    bool goingBack = false;
	
	ParticleSystem foodParticle;
	public bool isMushroom = false;
	
	float velocity 					= 0f;
	
	float hueAdjustmentTime			= 0f;
	float originalHue;
	
	void Awake ()
	{
		inst = this;
		parent = transform.parent;
	}
	
	void Start ()
	{
		gameObject.SetActive(false);
		collider.enabled = false;
		foodFillAmount = (int)ParseManager.GetVariable("FillPerFood", 10f);
		foodFillAmount = 10;
	}
	
	void Update ()
	{
		//Tinting the monster temporarily after eating a mushroom
		if(hueAdjustmentTime > 0f)
		{
			hueAdjustmentTime -= Time.deltaTime;
			if(hueAdjustmentTime <= 0f)
				MonsterObject.Instance.SetHue("body", originalHue);
			else
			{
				// The tint fades quadratically. With 2.5 of 5 seconds left, div is 0.25, so the
				// offset is 12.5 * 0.25 = 3.125.
				float div = (hueAdjustmentTime / maxHueAdjustmentTime)*(hueAdjustmentTime / maxHueAdjustmentTime);
				MonsterObject.Instance.SetHue("body", originalHue + 12.5f * div);
			}
		}
		
		//ACTIVE MENU:
		if(active)
		{	
			if(TouchManager.Inst.isTouching () && TouchManager.Inst.getObjectTouched(Camera.main) == name && !holding)	//if new food item hit
			{
                //If the food is retracting and you click on it (before those tweening has finished), stop the tween and allow the user to continue manipulating it
                if (goBackTween != null) goBackTween.Kill();
                // Grabbing the food while it retracts stops the tween, so the drag does not fight
                // it for the position.
                goingBack = false;

				holding = true;
				
				Vector3 touchPos = TouchManager.Inst.touchPos[0];
				Vector3 dragPos = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, UsefulFunctions.GetLocalPositionRelativeTo(gameObject,Camera.main.gameObject).z));
				
				// The grab offset stops the food snapping its center onto the finger. The offset
				// is taken away again on every drag frame.
				grabDiff = dragPos - transform.position;
			}
			else if(!TouchManager.Inst.isTouching() && holding)			//if food item released
			{
                // Velocity only tracks upward drag, because it is clamped at 0. So only a release
                // while moving up throws the food, and anything else sends it back to the center.
                if (velocity > 0.0065f)				//and it was not released at rest
                {
					active = false;
					holding = false;
					StartCoroutine(ThrowToMonster());	//throw it at the monster
				}
				else
				{

                    //Cancel the feed, return the food
                    holding = false;
                    velocity = 0f;      
                    goingBack = true;
                    goBackTween = HOTween.To(gameObject.transform, 0.45f, 
                                            new TweenParms().Prop("position",centerPos).Ease(EaseType.EaseOutQuad).OnComplete(delegate(TweenEvent o)
                                                                {goingBack = false; }));
                    floatTime = 0f;
				}
			}
			else if(holding)											//if food item continues to be hold, check if it collides with the mouths hitbox
			{
				RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(TouchManager.Inst.touchPos[0]));
			
				foreach(RaycastHit hit in hits)
				{
					if(hit.collider.gameObject.name == "_Back3_JNT")
					{
						//When the food is hold over the monster hitbox, start throwing at monster:
						active = false;
						// Setting active to false here keeps the follow code below from moving the
						// food while the throw coroutine runs.
						StartCoroutine(ThrowToMonster());
					}
				}
			}
			
			if(active)				//when it continues to be hold or is on menu and active, keep following touch or floating funcionality
			{
				if(holding)			//if your currently holding it, keep it to your finger
				{
					Vector3 touchPos = TouchManager.Inst.touchPos[0];
					Vector3 dragPos = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, UsefulFunctions.GetLocalPositionRelativeTo(gameObject,Camera.main.gameObject).z));
					
					dragPos -= grabDiff;				
					
					// recording the velocity
                    velocity = Mathf.Clamp((velocity + dragPos.y - transform.position.y)/2f, 0f, 25f);
					
					transform.position = dragPos;
				}
				else				//if the food is released, keep it floating
				{
					transform.Rotate(new Vector3(0,0,15f*Time.deltaTime),Space.Self);
					
                    //If you're not retracting...
                    if (!goingBack)
                    {
                        floatTime += Time.deltaTime;
                        transform.position = new Vector3(centerPos.x, centerPos.y + Mathf.Sin(floatTime*2f) * 0.003f, centerPos.z);
                    }
				}
            }
		}
		
		//Keep the crumbs particle at the monster's mouth while it plays
		if(foodParticle != null)
		{
			if(foodParticle.isPlaying)
			{
				// The crumbs sit slightly toward the camera on z from the mouth joint, and follow
				// it each frame.
				foodParticle.transform.position = MonsterObject.Instance.joints.mouthAllJNT.joint.transform.position - new Vector3(0f,0f,0.030f);
			}
		}
    }
	
	IEnumerator ThrowToMonster()
	{
		collider.enabled = false;
		transTime = 0f;
		throwPoint = transform.position;
		holding = false;
		
		// A feed that would reach or pass 100 counts as overfeeding. The clamp makes any total of
		// 100 or more divide to exactly 1.
		if(Mathf.Clamp(Feeding.inst.hungerLevel + foodFillAmount, 0f, 100f) / 100f == 1f )
		{
			//Cause monster to upchuck
			if(TempVariables.IsUnityPro)
			{
				Achievements.UnlockAchievement(AchievementList.Lunchtime);
				MonsterAnimator.Instance.PlayAnim("Puke",true);
			}
			else
			{
				// Hunger goes back to half, 50 on the 0-100 scale.
				Feeding.inst.hungerLevel = 50f;
			}
			
			
			catchPoint = new Vector3(-0.00020542370f,0.1302721f,-0.02293408f);
			timeTillCatch = 0.13f;
			shrinkSize = 1;
		}
		else if(Mathf.Clamp(Feeding.inst.hungerLevel + foodFillAmount*2, 0f, 100f) / 100f == 1f )
		{
			MonsterAnimator.Instance.PlayAnim("Eating2",true);
			catchPoint = new Vector3(-0.00020542370f,0.1416206f,-0.02293408f);
			timeTillCatch = 26f/100f;
			shrinkSize = 0.7f;
		}
		else
		{
			MonsterAnimator.Instance.PlayAnim("Eating",true);
			catchPoint = new Vector3(-0.00020542370f,0.1826126f,-0.02293408f);
			timeTillCatch = 26f/100f;
			shrinkSize = 0.5f;
		}
		
		while(true)
		{
			transTime += Time.deltaTime;
			float percent = Mathf.Clamp(transTime / timeTillCatch,0f,1f);
		
			// The path runs in a straight line from the release point to the catch point, plus a
			// sine arc that peaks 0.075 above it at the halfway point.
			transform.position = throwPoint + (catchPoint - throwPoint) * percent;

			float newY = Mathf.Sin(percent * Mathf.PI) * 0.075f;	// up down
			
			transform.position = transform.position + new Vector3(0,newY,0);
			// With a shrinkSize of 0.5, the food ends at half its normal scale, and with 1 it
			// shrinks to nothing.
			transform.localScale = normalScale * (1f - percent * shrinkSize);
			transform.Rotate(new Vector3(13f,15f,6f));
			
			yield return null;
			
			// This is checked after the yield, so the last frame, at percent 1, is drawn before
			// the loop ends.
			if(percent == 1f)
				break;
		}

        if (isMushroom)
		{
			SoundManager.Instance.PlaySound("MushroomEat");

            // The base hue is captured only when no tint is running. Otherwise a second mushroom
            // would store the tinted hue as the one to restore.
            if (hueAdjustmentTime <= 0f)
            {
                originalHue = MonsterObject.Instance.bodyHue;
            }
            hueAdjustmentTime = maxHueAdjustmentTime;   //reset the hue adjustment to wear off in X seconds
		}
		
		// Hunger is added only after the catch animation ends, not when the food is thrown.
		Feeding.inst.AddFat(foodFillAmount);
		
		
		active = false;
		HomeGUI.Instance.foodOnScreen = false;
		
		if(foodParticle != null)
		{
			Destroy(foodParticle);
			foodParticle = null;
		}
		
		foodParticle = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.FoodCrumbs,0.05f);
		
		if(popInTween != null)
			popInTween.Kill();
		
		List<GameObject> foodItems = UsefulFunctions.GetAllGameObjectsInFamilyTree(gameObject, false);
		
		foreach(GameObject food in foodItems)
		{
			food.SetActive(false);
		}
		
		transform.localScale = Vector3.zero;
		transform.parent = parent;

		// A new piece is spawned only while still in the feed room. Each piece has a 1 in 5 chance
		// of being a mushroom, since Range(0,5) gives 0 to 4.
		if(TopMenu.inst.GetRoom() == Room.Feed)
			inst.CreateNewFood(Random.Range(0,5) == 0);
		
		Achievements.UnlockAchievement(AchievementList.Munchies);
    }
	
	public void CreateNewFood(bool type)
	{
		isMushroom = type;
		gameObject.transform.localScale = new Vector3(0.0285f,0.0285f,0.0285f);
		
		List<GameObject> foodItems = UsefulFunctions.GetAllGameObjectsInFamilyTree(gameObject, false);
		
		foreach(GameObject food in foodItems)
		{
			// Only the child matching the food type stays active. Any other children in the tree
			// are hidden.
			food.SetActive(food.name == "Larva" && !isMushroom || food.name == "Mushroom" && isMushroom);
		}
		
		if(isMushroom)
			SoundManager.Instance.PlaySound("MushroomAppears");
		
		StopCoroutine(ThrowToMonster());
		active = true;
		
		holding = false;
        goingBack = false;
		velocity = 0f;
		
		gameObject.SetActive(true);
		collider.enabled = true;
		
		// Scale starts at zero so the pop-in tween can grow it to 1.3 times normal size, then
		// settle it back to normal.
		transform.localScale = Vector3.zero;
		transform.position = centerPos;
		transform.localEulerAngles = new Vector3(270f,0f,0f);
		
		floatTime = 0f;

		float startScale = 1.3f;
		float tweenTime = 0.2f;
		float shrinkTime = 0.085f;
		
		Vector3 tempScale = new Vector3(normalScale.x * startScale , normalScale.y * startScale, normalScale.z * startScale);
		
		popInTween = HOTween.To(transform, tweenTime, new TweenParms()
		                        .Prop("localScale", tempScale).Ease(EaseType.EaseOutQuad).OnComplete(
		delegate(TweenEvent o)
		{
			popInTween = HOTween.To(transform, shrinkTime, new TweenParms()
			                        .Prop("localScale", normalScale).Ease(EaseType.EaseOutQuad));
		}));
		
		ParticleSystem newFood = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.InteractNoPoofLocal,0.025f);
		newFood.transform.parent = Camera.main.transform;
		newFood.gameObject.transform.position = centerPos;
		
		// Parenting to the camera keeps the food fixed on screen. ThrowToMonster and CloseFood put
		// it back under its original parent.
		transform.parent = Camera.main.transform;
	}
	
	public void CloseFood()
	{
        //When the menu auto-closes, destroy food
		active = false;
		HomeGUI.Instance.foodOnScreen = false;
		
		if(popInTween != null)
			popInTween.Kill();
		
		collider.enabled = false;
		transform.parent = parent;
		UsefulFunctions.PopClose(gameObject);
	}
	
	/// <summary>
	/// The body hue is restored only when a tint is active, so calling this with no tint running
	/// does nothing.
	/// </summary>
	public void StopHueWheel()	//Ends the mushroom hue adjustment early, e.g. when leaving the room while it is still running
	{
		if(hueAdjustmentTime > 0f)
		{
			hueAdjustmentTime = 0f;
			MonsterObject.Instance.SetHue("body", originalHue);
		}
	}
}

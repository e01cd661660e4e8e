/*
 * Puts the monster to sleep and wakes it: FallAsleep dims the backgrounds, stops ambient
 * particles, blocks input briefly and switches to the sleep room, then Update follows the looping
 * sleep animation each frame to count loops, pulse the sleep background and release floating Z
 * objects, while the directional light fades down or back up. A touch or back press outside a
 * popup wakes the monster, restoring the room, particles, bottom bar and backgrounds, and plays an
 * animation chosen by the loop count. Z holds one floating object and its timing.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

class Z {
	public GameObject gameObject = null;
	public float lifeTime = 0;
	public Vector3 startPos = Vector3.zero;
	public Z(GameObject newZ, float delay)
	{
		// Negative lifeTime is the delay: the Z stays hidden at zero scale until ManageZs has
		// added that much time.
		lifeTime = -delay;
		gameObject = newZ;
		gameObject.SetActive(true);
		gameObject.transform.localScale = Vector3.zero;
	}
}

public class Sleeping : MonoBehaviour {
	const float normalSleepBackgroundScale = 0.9f;
	
	public static Sleeping inst;
	
	private bool isSleeping = false;
	
	const float maxZTime = 1.2f;
	const float maxZScale = 0.0035f;
	const float maxXPos = 0.05f;
	const float maxYPos = 0.035f;
	float lightIntensity = 1f;
	float sleepPulse = 0f;
	
	private List<Z> Zs = new List<Z>();
	
	private bool readyToReleaseZs = true;
	
	private Light light;
	private GameObject sleepBackground;
	private Tweener growingTween;
	private ParticleSystem sleepDust;
	
	private float timeUntilAllowInteraction = 0f;
	
	
	
	public GameObject exampleZ;
	
	
	
	/// <summary>
	/// Lets givenPoints rise once per animation loop: it turns off when the loop passes its
	/// midpoint and back on in the first half of the next.
	/// </summary>
	private bool readyToGivePoint = true;
	private int givenPoints = 0;
	
	
	// Use this for initialization
	void Start () {
		inst = this;
	}
	
	// Update is called once per frame
	void Update () {
		
		ManageZs();
		
		if (isSleeping) {
			
			
			
			
			
			if (TouchManager.Inst.isTouching()  || TouchManager.Inst.hitBackButton ) {
				if (TempVariables.Instance.currentState != CurrentState.POPUP) {
					if (TouchManager.Inst.hitBackButton) {
						TouchManager.Inst.hitBackButton = false;
					}
					isSleeping = false;
					Achievements.UnlockAchievement(AchievementList.SleeypHead);
					
					
					
					
					TopMenu.inst.SwitchRoom(TopMenu.prevRoom);
					sleepDust.Stop();
					
					if (HomeGUI.Instance.isChristmas) {
						HomeGUI.Instance.snow1.Play();
						HomeGUI.Instance.snow2.Play();
						HomeGUI.Instance.snow3.Play();
					}
					
					else {
						HomeGUI.Instance.worldDust.Play();
						HomeGUI.Instance.worldDust2.Play();
					}
					if (TempVariables.Instance.currentState == CurrentState.SLEEPING) {
						TempVariables.Instance.currentState = CurrentState.HOME;
					}
					
					// A count of 3 or fewer picks RockThrow, 4 or more picks Rockstar.
					if (givenPoints <= 3) {
						MonsterAnimator.Instance.PlayAnim("RockThrow");
					}
					else {
						MonsterAnimator.Instance.PlayAnim("Rockstar");
					}
					
					EyeBlinking.Instance.OpenEyes();
					
					GameObject homeBackground = GameObject.Find("homeBackground");
					if (homeBackground != null) {
						HOTween.To(homeBackground.renderer.material, 1, new TweenParms().Prop("color", Color.white));
					}
					sleepBackground = GameObject.Find("sleepBackground");
					if (sleepBackground != null) {
						// Killing any earlier tween keeps it from driving the background alongside
						// the new ones.
						if (growingTween != null)
							growingTween.Kill();
						
						HOTween.To(sleepBackground.renderer.material, 1, new TweenParms().Prop("color", new Color(1, 1, 1, 0)));
						growingTween = HOTween.To(sleepBackground.transform, 3.5f, new TweenParms().Prop("localScale", new Vector3(4, 4, 4)).Ease(EaseType.EaseInQuad));
					}
					
					HomeGUI.Instance.RaiseBottomBar();
				}
			}
			
			// Checked again because the wake branch above may have cleared it this frame.
			if (isSleeping) {
				if (!TempVariables.Instance.allowInteraction) {
					timeUntilAllowInteraction -= Time.deltaTime;
					if (timeUntilAllowInteraction <= 0) {
						TempVariables.Instance.allowInteraction = true;
					}
				}
				
				
				if (MonsterAnimator.Instance.currentAnim == "Sleeping") {
					// normalizedTime keeps growing while the clip loops, so % 1 is the position in
					// the current loop; e.g. 2.6 gives 0.6, past the midpoint.
					if (readyToGivePoint && MonsterAnimator.Instance.anim["Sleeping"].normalizedTime % 1 >= 0.5f) {
						readyToGivePoint = false;
						givenPoints++;
					}
					else if (!readyToGivePoint && MonsterAnimator.Instance.anim["Sleeping"].normalizedTime % 1 < 0.5f) {
						readyToGivePoint = true;
					}
					
					sleepPulse = MonsterAnimator.Instance.anim["Sleeping"].normalizedTime * Mathf.PI * 2;
					// The sine repeats once per loop and the -1.5 phase puts its low near the loop
					// start, so scale runs about 0.865 to 0.935 and alpha about 1.17 down to
					// 0.825.
					float extraY = maxYPos * Mathf.Sin(sleepPulse - 1.5f);
					float extraScale = normalSleepBackgroundScale + extraY;
					sleepBackground.renderer.material.color = new Color(1, 1, 1, 1 - extraY * 5);
					sleepBackground.transform.localScale = new Vector3(extraScale, extraScale, extraScale);
				}
			}
		}
		
		// Looked up by name each frame until found.
		if (light == null) {
			GameObject lightGO = GameObject.Find("DirectionalLight");
			if (lightGO != null) {
				light = lightGO.GetComponent<Light>();
			}
		}
		
		if (light != null) {
			if (isSleeping && lightIntensity > 0) {
				lightIntensity = Mathf.Clamp(lightIntensity - Time.deltaTime, 0f, 1f);	
			}
			else if (!isSleeping && lightIntensity < 1) {
				lightIntensity = Mathf.Clamp(lightIntensity + Time.deltaTime, 0f, 1f);
			}
			
			// Intensity moves 1 per second, so the light goes between grey 0.5 and white in one
			// second; intensity 0.5 gives 0.75.
			float colorValue = 0.5f + 0.5f * lightIntensity;
			light.color = new Color(colorValue, colorValue, colorValue, 1);
		}
		
		
	}
	
	
	public void FallAsleep() {
		TempVariables.Instance.SaveAnySaveImages(false);
		
		InternalAd.inst.Dismiss();
		
		isSleeping = true;
		
		readyToGivePoint = true;
		givenPoints = 0;
		
		TempVariables.Instance.allowInteraction = false;
		// Update counts this down and turns interaction back on at zero.
		timeUntilAllowInteraction = 2.5f;
		
		
		readyToReleaseZs = true;
		sleepPulse = 0;
		
		EyeBlinking.Instance.Sleep();
		
		TempVariables.Instance.SetCurrentState(CurrentState.SLEEPING);
		
		GameObject homeBackground = GameObject.Find("homeBackground");
		if (homeBackground != null) {
			HOTween.To(homeBackground.renderer.material, 1.0f, new TweenParms().Prop("color", Color.gray));
		}
		sleepBackground = GameObject.Find("sleepBackground");
		if (sleepBackground != null) {
			if (growingTween != null)
				growingTween.Kill();
			
			// Same scale the pulse gives at normalizedTime 0, so the first pulse frame doesn't
			// jump.
			float extraScale = normalSleepBackgroundScale + maxYPos * Mathf.Sin(-1.5f);
			sleepBackground.transform.localScale = new Vector3 (extraScale, extraScale, extraScale);
			growingTween = HOTween.To(sleepBackground.renderer.material, 3, new TweenParms().Prop("color", Color.gray));
		}
		
		// Created once, then reused on later naps.
		if (sleepDust == null) {
			sleepDust = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.SleepDust, maxXPos);
		}
		
		sleepDust.transform.position = Vector3.zero;
		sleepDust.Play();
		
		if (HomeGUI.Instance.isChristmas) {
			HomeGUI.Instance.snow1.Stop();
			HomeGUI.Instance.snow2.Stop();
			HomeGUI.Instance.snow3.Stop();
		}
		else {
			HomeGUI.Instance.worldDust.Stop();
			HomeGUI.Instance.worldDust2.Stop();
		}
		
		HomeGUI.Instance.LowerBottomBar();
		
		TopMenu.inst.SwitchRoom(Room.Sleep);
	}
	
	
	
	void ManageZs() {
		if (isSleeping && MonsterAnimator.Instance.currentAnim == "Sleeping") {
			// Past each loop's midpoint three Zs start, staggered by 0, 0.35 and 0.7 seconds.
			if (readyToReleaseZs && MonsterAnimator.Instance.anim["Sleeping"].normalizedTime % 1 > 0.5f) {
				readyToReleaseZs = false;
				Zs.Add(new Z(Instantiate(exampleZ) as GameObject, 0) );
				Zs.Add(new Z(Instantiate(exampleZ) as GameObject, 0.35f) );
				Zs.Add(new Z(Instantiate(exampleZ) as GameObject, 0.7f) );
			}
			else if (!readyToReleaseZs && MonsterAnimator.Instance.anim["Sleeping"].normalizedTime % 1 < 0.5f) {
				readyToReleaseZs = true;
			}
		}
		
		// Runs backwards so removing the current Z leaves the unvisited indices intact.
		for (int i = Zs.Count - 1; i >= 0; i--) {
			Z tempPtr = Zs[i];
			tempPtr.lifeTime += Time.deltaTime;
			
			if (tempPtr.lifeTime > 0) {
				// Zero marks an unset start: the mouth joint position is captured on the first
				// frame lifeTime is positive and then kept, so the Z doesn't follow the mouth.
				if (tempPtr.startPos == Vector3.zero) {
					tempPtr.startPos = MonsterObject.Instance.joints.mouthUpperLeftJNT.joint.transform.position;
				}
				// Example: lifeTime 0.6 gives 0.5, scale 0.00175, x 0.025 and y 0.00875; y grows
				// with the square, so the path curves upward.
				float lifePercent = tempPtr.lifeTime / maxZTime;
				
				float zScale = maxZScale * lifePercent;
				tempPtr.gameObject.transform.localScale = new Vector3(zScale, zScale, zScale);
				
				float newX = maxXPos * lifePercent;
				float newY = maxYPos * (lifePercent * lifePercent);
				
				tempPtr.gameObject.transform.position = tempPtr.startPos + new Vector3(newX, newY, 0);
				if (lifePercent > 0.7f) {
					// Fades over the last 30% of the 1.2 second life; at 0.85 alpha is 0.5.
					float fadePercent = (lifePercent - 0.7f) / 0.3f;
					tempPtr.gameObject.renderer.material.color = new Color(1, 1, 1, 1 - fadePercent);
				}
				
				if (lifePercent >= 1) {
					Destroy(tempPtr.gameObject);
					Zs.Remove(tempPtr);
				}
			}
		}
	}
}

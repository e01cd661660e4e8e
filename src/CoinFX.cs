/*
 * Plays a coin-pack offer animation and hides it again. OpenFX(n) first closes whatever is
 * showing, then starts the OpenFX2 coroutine. OpenFX2 waits, loads the textures for pack n, and
 * reveals the digits, coin stack, price, info and info2 one after another. When the last slide
 * ends, Update starts pulsing and spinning a twinkle. CloseFX stops the coroutine, kills every
 * opening tween and shrinks each part away. Opening and closing tweens go into separate lists, so
 * each phase can kill the other's tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class CoinFX : BaseFX 
{
	/// <summary>
	/// Set in Start, so this holds the last instance whose Start ran, and it is null before any
	/// Start.
	/// </summary>
	public static CoinFX inst;
	[SerializeField] GameObject coins;
	
	[SerializeField] GameObject num1;
	[SerializeField] GameObject num2;

	[SerializeField] GameObject num3;
	[SerializeField] GameObject num4;

	[SerializeField] GameObject comma;
	[SerializeField] GameObject twinkle;

	/// <summary>
	/// Selected pack, 1 to 3. OpenFX does not restart when already active with the same index.
	/// </summary>
	int index = 1;
	/// <summary>
	/// Seconds until the next twinkle pulse. Zero makes Update fire a pulse on the next frame.
	/// </summary>
	float timer = 0f;

	bool activeTwinkle = false;
	IEnumerator openRoutine;
	private void Start()
	{
		inst = this;
		num1.SetActive(false);
		num2.SetActive(false);
		num3.SetActive(false);	
		num4.SetActive(false);	
		comma.SetActive(false);
		coins.SetActive(false);
		info.SetActive(false);
		info2.SetActive(false);
		price.SetActive(false);
		twinkle.SetActive(false);
		// Zero scale lets the first pulse grow from nothing.
		twinkle.transform.localScale = Vector3.zero;
	}

	void Update()
	{
		if(activeTwinkle)
		{
			// Count down to the next pulse. At zero or below, reset to 3 and pulse. The pulse
			// grows for .35s to .01 and shrinks for .35s back to zero, so the twinkle is visible
			// for .7s out of every 3s.
			if(timer > 0)
			{
				timer -= Time.deltaTime;
			}

			if(timer <= 0)
			{
				timer = 3;
				twinkle.SetActive(true);
				openingTweens.Add(HOTween.To(twinkle.transform, .35f, new TweenParms().Prop("localScale", new Vector3(.01f,.01f,.01f)).Ease(EaseType.EaseOutQuad).
									OnComplete(o =>
									{
										openingTweens.Add(HOTween.To(twinkle.transform, .35f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInQuad)));
									})));
			}
			// Spins 5 degrees around y on each frame, not each second.
			twinkle.transform.Rotate(new Vector3(0,5,0));
		}
	}

		/// <summary>
		/// Overshoot pop from the object's current scale. It grows for .2s to 1.3× endingScale,
		/// then settles to endingScale in .085s. For the price's x of .0223, that is about .029,
		/// then .0223.
		/// </summary>
		private void PopOpen(GameObject gameObject, Vector3 endingScale)
	{
		float mult = 1.3f;
		float openTime = .2f;
		float shrinkTime = .085f;
		
		gameObject.SetActive(true);
		Vector3 endSize = new Vector3(endingScale.x * mult, endingScale.y * mult, endingScale.z * mult);

		openingTweens.Add(HOTween.To(gameObject.transform, openTime,
			new TweenParms().Prop("localScale", endSize).Ease(EaseType.EaseOutQuad).OnComplete(o =>
			{
				openingTweens.Add(
				HOTween.To(gameObject.transform, shrinkTime, 
					new TweenParms().Prop("localScale", endingScale).Ease(EaseType.EaseOutQuad)));
			})));
	}

	/// <summary>
	/// Swells for .05s to 1.1× the scale read at call time, then shrinks to zero in .11s and
	/// deactivates. An object already at zero scale stays at zero. If these tweens are killed
	/// before the shrink completes, the object stays active at its current scale.
	/// </summary>
	private void PopClose(GameObject gameObject)
	{
		float mult = 1.1f;
		float openTime = .05f;
		float shrinkTime = .11f;

		Vector3 endSize = new Vector3(gameObject.transform.localScale.x * mult, gameObject.transform.localScale.y * mult, gameObject.transform.localScale.z * mult);
		closingTweens.Add(HOTween.To(gameObject.transform, openTime,
			new TweenParms().Prop("localScale", endSize).Ease(EaseType.EaseOutQuad).OnComplete(o =>
			{
				closingTweens.Add(
				HOTween.To(gameObject.transform, shrinkTime, 
					new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseOutQuad).OnComplete(d =>
					{
						gameObject.SetActive(false);
					})));
			})));
	}

	public void OpenFX(int newIndex)
	{
		// CloseFX runs first, so its shrink tweens play during OpenFX2's opening .35s wait.
		// openRoutine is kept so CloseFX can stop this coroutine.
		if(!active || newIndex != index)
		{
			CloseFX();

			active = true;
			index = newIndex;
			StartCoroutine(openRoutine = OpenFX2());
		}
	}

	IEnumerator OpenFX2()
	{
		// .35s outlasts PopClose's .05 + .11 = .16s, so the closing tweens have finished before
		// they are killed.
		yield return new WaitForSeconds(.35f);

		foreach(Tweener tween in closingTweens)	tween.Kill();
		closingTweens.Clear();

		activeTwinkle = false;

		// An index other than 1 to 3 leaves the previous textures and twinkle position in place.
		switch(index)
		{
			case 1:
				UsefulFunctions.SetNewTexture(num1, "_Project/Textures/FX/CoinFX/UI_Coins_1");
				UsefulFunctions.SetNewTexture(num2, "_Project/Textures/FX/CoinFX/UI_Coins_2");
				UsefulFunctions.SetNewTexture(num3, "_Project/Textures/FX/CoinFX/UI_Coins_0");
				UsefulFunctions.SetNewTexture(num4, "_Project/Textures/FX/CoinFX/UI_Coins_0");

				UsefulFunctions.SetNewTexture(info, "_Project/Textures/FX/CoinFX/UI_Coins_Purchase_1200");
				UsefulFunctions.SetNewTexture(price, "_Project/Textures/FX/CoinFX/UI_Coins_Price_099");

				twinkle.transform.localPosition = new Vector3(-.0276f, .145f, 0);

				break;

			case 2:
				UsefulFunctions.SetNewTexture(num1, "_Project/Textures/FX/CoinFX/UI_Coins_2");
				UsefulFunctions.SetNewTexture(num2, "_Project/Textures/FX/CoinFX/UI_Coins_5");
				UsefulFunctions.SetNewTexture(num3, "_Project/Textures/FX/CoinFX/UI_Coins_0");
				UsefulFunctions.SetNewTexture(num4, "_Project/Textures/FX/CoinFX/UI_Coins_0");

				UsefulFunctions.SetNewTexture(info, "_Project/Textures/FX/CoinFX/UI_Coins_Purchase_2500");
				UsefulFunctions.SetNewTexture(price, "_Project/Textures/FX/CoinFX/UI_Coins_Price_199");

				twinkle.transform.localPosition = new Vector3(0.0096f, .121f, 0);

				break;

			case 3:
				UsefulFunctions.SetNewTexture(num1, "_Project/Textures/FX/CoinFX/UI_Coins_4");
				UsefulFunctions.SetNewTexture(num2, "_Project/Textures/FX/CoinFX/UI_Coins_0");
				UsefulFunctions.SetNewTexture(num3, "_Project/Textures/FX/CoinFX/UI_Coins_0");
				UsefulFunctions.SetNewTexture(num4, "_Project/Textures/FX/CoinFX/UI_Coins_0");

				UsefulFunctions.SetNewTexture(info, "_Project/Textures/FX/CoinFX/UI_Coins_Purchase_4000");
				UsefulFunctions.SetNewTexture(price, "_Project/Textures/FX/CoinFX/UI_Coins_Price_299");

				twinkle.transform.localPosition = new Vector3(0.03627f, .0698f, 0);

				break;
		}

		// Each stage is guarded by active, so no more parts are added once active is false.
		if(active)
		{
			num1.SetActive(true);
			num2.SetActive(true);
			num3.SetActive(true);
			num4.SetActive(true);
			comma.SetActive(true);

			// Digits start at y .4 and slide to .3 over .2s, staggered by .1s from left to right.
			// The last one ends at .4 + .2 = .6s, which matches the wait below.
			num1.transform.localPosition = new Vector3(-.0888f, .4f, 0);
			num1.transform.localScale = new Vector3(.00541f, .00541f, .00541f);

			comma.transform.localPosition = new Vector3(-.0728f, .4f, 0);
			comma.transform.localScale = new Vector3(.00541f, .00541f, .00541f);

			num2.transform.localPosition = new Vector3(-.0519f, .4f, 0);
			num2.transform.localScale = new Vector3(.00541f, .00541f, .00541f);

			num3.transform.localPosition = new Vector3(-.024f, .4f, 0);
			num3.transform.localScale = new Vector3(.00541f, .00541f, .00541f);

			num4.transform.localPosition = new Vector3(.00742f, .4f, 0);
			num4.transform.localScale = new Vector3(.00541f, .00541f, .00541f);

			openingTweens.Add(HOTween.To(num1.transform, .2f, new TweenParms().Prop("localPosition", new Vector3(-.0888f, .3f, 0)).Ease(EaseType.EaseOutQuad).Delay(0)));
			openingTweens.Add(HOTween.To(comma.transform, .2f, new TweenParms().Prop("localPosition", new Vector3(-.0728f, .3f, 0)).Ease(EaseType.EaseOutQuad).Delay(.1f)));
			openingTweens.Add(HOTween.To(num2.transform, .2f, new TweenParms().Prop("localPosition", new Vector3(-.0519f, .3f, 0)).Ease(EaseType.EaseOutQuad).Delay(.2f)));
			openingTweens.Add(HOTween.To(num3.transform, .2f, new TweenParms().Prop("localPosition", new Vector3(-.024f, .3f, 0)).Ease(EaseType.EaseOutQuad).Delay(.3f)));
			openingTweens.Add(HOTween.To(num4.transform, .2f, new TweenParms().Prop("localPosition", new Vector3(.00742f, .3f, 0)).Ease(EaseType.EaseOutQuad).Delay(.4f)));
			
			yield return new WaitForSeconds(.6f);
		}

		if(active)
		{
			coins.SetActive(true);
			// The coin stack slides in from x .4 to -.0257 over .35s.
			coins.transform.localPosition = new Vector3(.4f, .24902f, 0);
			coins.transform.localScale = new Vector3(.01615f, .01615f, .00502f);
			openingTweens.Add(HOTween.To(coins.transform, .35f, new TweenParms().Prop("localPosition", new Vector3(-.0257f, .24902f, 0)).Ease(EaseType.EaseOutQuad)));
			
			yield return new WaitForSeconds(.35f);
		}

		//price
		if(active)
		{
			price.SetActive(true);
			price.transform.localPosition = new Vector3(.1244f, .184f, 0);

			// The .35s wait covers the .2 + .085 = .285s pop.
			PopOpen(price, new Vector3(.02231041f, .0188953f, .01899864f));

			yield return new WaitForSeconds(.35f);
		}
		//info
		if(active)
		{
			info.SetActive(true);
			info.transform.localPosition = new Vector3(.4f, -.0834f, 0);
			info.transform.localScale = new Vector3(.02353f, .02353f, .0075f);
			openingTweens.Add(HOTween.To(info.transform, .35f, new TweenParms().Prop("localPosition", new Vector3(.14204f, -.0834f, 0)).Ease(EaseType.EaseOutQuad)));

			// The wait is only .12s, so info2 starts while info is still sliding.
			yield return new WaitForSeconds(.12f);
		}
		//info2
		if(active)
		{
			info2.SetActive(true);
			info2.transform.localPosition = new Vector3(.4f, -.1181f, 0);
			info2.transform.localScale = new Vector3(.01785f, .01785f, .00123f);
			openingTweens.Add(HOTween.To(info2.transform, .35f, new TweenParms().Prop("localPosition", new Vector3(.0852f, -.11381f, 0)).Ease(EaseType.EaseOutQuad).OnComplete(o=>
			{
				activeTwinkle = true;
				// With timer at 0, Update fires the first twinkle pulse on the next frame.
				timer = 0;
			})));
		}
	}

	public void CloseFX()
	{
		active = false;
		activeTwinkle = false;
		// Stopping the coroutine keeps later stages from showing parts after the close.
		if(openRoutine != null) StopCoroutine(openRoutine);

		// Opening tweens are killed so they cannot fight the shrink tweens on the same transforms.
		foreach(Tweener tween in openingTweens)	tween.Kill();
		openingTweens.Clear();

		PopClose(price);

		PopClose(num1);
		PopClose(num2);
		PopClose(num3);
		PopClose(num4);
		PopClose(comma);

		PopClose(coins);

		PopClose(info);
		PopClose(info2);

		PopClose(twinkle);
	}
}

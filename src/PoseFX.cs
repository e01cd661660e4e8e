/*
 * Animates the order screen in timed stages and handles its buy, sweepstakes and back buttons.
 * StartOpenSequence puts every element back at its start position and scale and sets the OPENING
 * state. Update then walks PoseFXSteps in enum order, and each step starts HOTween tweens and adds
 * a delay to timeToTrigger before the next step. Tweens started while opening are kept in
 * openingTweens, so StartCloseSequence can kill any unfinished ones while it pops every element
 * closed and lowers the buy panel. Update also spins the halo and re-pops the order and now labels
 * on repeating timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;


/// <summary>
/// Reads and writes active, openingTweens, price, info, info2, nameStartPos and nameLineStartPos,
/// which are inherited from BaseFX rather than declared here.
/// </summary>
public class PoseFX : BaseFX
{
	// singleton
	public static PoseFX inst; 
	
	// pose FX steps in order
	enum PoseFXSteps{SLIDE_UP_BUY_PANEL, MOVE_NAME, DROP_MAKE, GROW_HALO, PRICE_POP, ORDER_POP, NOW_POP, SLIDE_INFO, SLIDE_SHAPEWAYS, NONE};
	
	/// <summary>
	/// Seconds until the next opening step runs. A step that adds no delay (SLIDE_UP_BUY_PANEL,
	/// GROW_HALO, SLIDE_SHAPEWAYS) lets the following step run in the same frame.
	/// </summary>
	float timeToTrigger;
	/// <summary>
	/// Halo angle in degrees, kept within 0 to 360.
	/// </summary>
	float haloRotate;
	/// <summary>
	/// Counts down every frame in any state. At zero the order label pops again and the timer
	/// resets to 3 seconds.
	/// </summary>
	float timeToRepopOrder;
	/// <summary>
	/// The first interval is 3.25 seconds and later ones are 3, so this pop stays offset from the
	/// order label's pop.
	/// </summary>
	float timeToRepopNow;
	
	[SerializeField] GameObject monsterName;
	[SerializeField] GameObject nameLine;
	[SerializeField] GameObject monsterDescription;
	[SerializeField] GameObject Three;
	[SerializeField] GameObject D;
	[SerializeField] GameObject P;
	[SerializeField] GameObject R;
	[SerializeField] GameObject I;
	[SerializeField] GameObject N;
	[SerializeField] GameObject T;
	[SerializeField] GameObject halo3;
	[SerializeField] GameObject order;
	[SerializeField] GameObject now;
	[SerializeField] GameObject shapeways;
	[SerializeField] TextMesh priceDollars;
	[SerializeField] TextMesh priceCents;
	[SerializeField] GameObject buyPanel;
	[SerializeField] GameObject buyButton;
	[SerializeField] GameObject orButton;
	[SerializeField] GameObject freeButton;
	[SerializeField] GameObject backButton;
	
	
	BaseFX.State state = State.STANDBY;
	/// <summary>
	/// NONE means no opening sequence is in progress.
	/// </summary>
	PoseFXSteps step = PoseFXSteps.NONE;
	/// <summary>
	/// Restored on each open, because the pops and closes only change scale and leave these
	/// positions alone.
	/// </summary>
	Vector3 orderStartPos = new Vector3(1.456298f, 0, .3139181f);
	Vector3 nowStartPos = new Vector3(-.4308333f, 0, 1.247504f);
	Tweener buyPanelTween;
	
	void Start()
	{
		// Registers this component as the shared instance when Start runs.
		inst = this;
		// The seven letters stay hidden until the DROP_MAKE step turns them on.
		Three.SetActive(false);
		D.SetActive(false);
		P.SetActive(false);
		R.SetActive(false);
		I.SetActive(false);
		N.SetActive(false);
		T.SetActive(false);
		halo3.SetActive(false);
		price.SetActive(false);
		order.SetActive(false);
		now.SetActive(false);
		info.SetActive(false);
		info2.SetActive(false);
		shapeways.SetActive(false);
		
		// set starting positions
		nameStartPos = monsterName.transform.localPosition;
		// Saved so the close sequence can move the name line back to this position.
		nameLineStartPos = nameLine.transform.localPosition;
		
		// setup buttons
		if (ParseManager.GetVariable("AllowSweepstakes", false))
		{
			// With sweepstakes on, the buy button moves left and shrinks (x scale 0.0132 instead
			// of 0.02152) to make room for the or and free buttons.
			buyButton.transform.localPosition = new Vector3(-.0967f, -.0144f, -.0853f);
			buyButton.transform.localEulerAngles = new Vector3(90, -180, 0);
			buyButton.transform.localScale = new Vector3(.01320105f, .004147419f, .004226543f);
			orButton.SetActive(true);
			freeButton.SetActive(true);
			freeButton.collider.enabled = true;
		}
		else
		{
			buyButton.transform.localPosition = new Vector3(0, -.0144f, -.0853f);
			buyButton.transform.localEulerAngles = new Vector3(90, -180, 0);
			buyButton.transform.localScale = new Vector3(.0215200f, .006761014f, .006890000f);
			orButton.SetActive(false);
			freeButton.SetActive(false);
			freeButton.collider.enabled = false;
		}
		
		backButton.transform.localScale = new Vector3(.0044f, .0044f, .0044f);
		// Projects the back button into screen space, then keeps its screen height and depth while
		// moving it to x = TempVariables.dpi × 0.05 pixels.
		Vector3 pos = Camera.main.WorldToScreenPoint(backButton.transform.position);
		Vector3 newLocalPos = Camera.main.ScreenToWorldPoint(new Vector3(TempVariables.dpi * .05f, pos.y, pos.z));
		// fix offset
		newLocalPos += new Vector3(backButton.transform.lossyScale.x * 10/2, 0, 0);
		backButton.transform.position = newLocalPos;
		// Stays at zero scale until StartOpenSequence pops it open to 0.0044.
		backButton.transform.localScale = Vector3.zero;
	}
	
	void Update()
	{
		// update opening
		if (state == BaseFX.State.OPENING)
		{
			// The loop below can run several overdue steps in one frame. Checking the state ends
			// it once the default case sets STANDBY.
			timeToTrigger -= Time.deltaTime;
			while (timeToTrigger < 0 && state == BaseFX.State.OPENING)
			{
				switch(step)
				{
				case PoseFXSteps.SLIDE_UP_BUY_PANEL:
					SlideUpBuyPanel();
					step++;
					break;
				case PoseFXSteps.MOVE_NAME:
					// Raises the top bar to y 0.5 while the name line slides up to y 0.2522.
					openingTweens.Add(HOTween.To(HomeGUI.Instance.topBarContainer.transform, 0.35f, new TweenParms().Prop("localPosition", new Vector3(0, .5f, .2f)).Ease(EaseType.EaseOutQuad)));
					openingTweens.Add(HOTween.To(nameLine.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(nameLineStartPos.x, .2522f, nameLineStartPos.z)).Ease(EaseType.EaseOutQuad)));
					timeToTrigger += .5f;
					step++;
					break;
				case PoseFXSteps.DROP_MAKE:
					Three.SetActive(true);
					D.SetActive(true);
					P.SetActive(true);
					R.SetActive(true);
					I.SetActive(true);
					N.SetActive(true);
					T.SetActive(true);
					
					// Each letter falls from y 0.4 to about 0.284 over 0.2 seconds, each one
					// starting 0.1 seconds after the one before. The last one lands at 0.8
					// seconds, just before the 0.85-second wait ends.
					openingTweens.Add(HOTween.To(Three.transform, .2f, new TweenParms().Prop("localPosition", new Vector3(-.102f, .292f, 0)).Ease(EaseType.EaseOutQuad)));
					openingTweens.Add(HOTween.To(D.transform, .2f, new TweenParms().Prop("localPosition", new Vector3(-.05581593f, .2917317f, 0)).Ease(EaseType.EaseOutQuad).Delay(.1f)));
					openingTweens.Add(HOTween.To(P.transform, .2f, new TweenParms().Prop("localPosition", new Vector3(-.002445169f, .284f, 0)).Ease(EaseType.EaseOutQuad).Delay(.2f)));
					openingTweens.Add(HOTween.To(R.transform, .2f, new TweenParms().Prop("localPosition", new Vector3(.02671015f, .284f, 0)).Ease(EaseType.EaseOutQuad).Delay(.3f)));
					openingTweens.Add(HOTween.To(I.transform, .2f, new TweenParms().Prop("localPosition", new Vector3(.04974623f, .284f, 0)).Ease(EaseType.EaseOutQuad).Delay(.4f)));
					openingTweens.Add(HOTween.To(N.transform, .2f, new TweenParms().Prop("localPosition", new Vector3(.07318205f, .284f, 0)).Ease(EaseType.EaseOutQuad).Delay(.5f)));
					openingTweens.Add(HOTween.To(T.transform, .2f, new TweenParms().Prop("localPosition", new Vector3(.1029166f, .284f, 0)).Ease(EaseType.EaseOutQuad).Delay(.6f)));
					timeToTrigger += .85f;
					step++;
					break;
				case PoseFXSteps.GROW_HALO:
					halo3.SetActive(true);
					// Grows the halo from the zero scale set in StartOpenSequence.
					openingTweens.Add(HOTween.To(halo3.transform, .5f, new TweenParms().Prop("localScale", new Vector3(.0476f, .0476f, .0476f)).Ease(EaseType.EaseOutQuad)));
					step++;
					break;
				case PoseFXSteps.PRICE_POP:
					// Invariant culture makes the decimal separator always '.'. For example, 12.5
					// splits to "12" and "5", giving ".50". A price of 12 has no second part and
					// keeps ".00". A price of 12.345 is cut to ".34".
					string[] priceStrings = OrderManager.inst.GetPriceWithOutShipping().ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
					string dollars = priceStrings[0];
					string cents = ".00";
					if (priceStrings.Length > 1)
					{
						if (priceStrings[1].Length == 1)
						{
							cents = "." + priceStrings[1] + "0";
						}
						else
						{
							cents = "." + priceStrings[1].Substring(0, 2);
						}
					}
					// USD shows as "$12". Any other currency puts its code in front of the number
					// instead.
					if (OrderManager.inst.selectedCountry.currency == "USD")
					{
						dollars = "$" + dollars;
					}
					else
					{
						dollars = OrderManager.inst.selectedCountry.currency + dollars;
					}
					priceDollars.text = dollars;
					priceCents.text = cents;
					
					// find ideal text size
					price.SetActive(true);
					// Measures the price at its final scale so the bounds match what is shown. It
					// lowers characterSize by 0.005 from 0.5 until the dollars text is at most
					// 0.03812 wide, then restores the zero scale so PopOpen grows it from nothing.
					Vector3 newScale = price.transform.localScale;
					price.transform.localScale = new Vector3(.02409524f, .02040693f, .02207471f);
					priceDollars.characterSize = .5f;
					while (UsefulFunctions.GetTextMeshBounds(priceDollars).size.x > .03812f)
					{
						priceDollars.characterSize -= .005f;
						priceDollars.transform.localScale = new Vector3(.4f, .4f, .4f);
					}
					price.transform.localScale = newScale;
					
					PopOpen(price, new Vector3(.02409524f, .02040693f, .02207471f));
					timeToTrigger += .2f;
					step++;
					break;
				case PoseFXSteps.ORDER_POP:
					order.SetActive(true);
					PopOpen(order, new Vector3(.2230812f, .2230812f, .2230812f));
					// Starts the order label's re-pop timer once the label has first appeared.
					timeToRepopOrder = 3;
					timeToTrigger += .1f;
					step++;
					break;
				case PoseFXSteps.NOW_POP:
					now.SetActive(true);
					PopOpen(now, new Vector3(.1810785f, .1810785f, .1810785f));
					timeToRepopNow = 3.25f;
					timeToTrigger += .2f;
					step++;
					break;
				case PoseFXSteps.SLIDE_INFO:
					info.SetActive(true);
					info2.SetActive(true);
					openingTweens.Add(HOTween.To(info.transform, .35f, new TweenParms().Prop("localPosition", new Vector3(.1613f, -.0554f, 0)).Ease(EaseType.EaseOutQuad)));
					openingTweens.Add(HOTween.To(info2.transform, .35f, new TweenParms().Prop("localPosition", new Vector3(.1123f, -.08136163f, 0)).Ease(EaseType.EaseOutQuad).Delay(.1f)));
					timeToTrigger += .15f;
					step++;
					break;
				// Only moves to the next step. No delay is added, so the default case runs in the
				// same frame.
				case PoseFXSteps.SLIDE_SHAPEWAYS:
					step++;
					break;
				default:
					// Reached at NONE. Setting STANDBY ends the opening loop.
					state = State.STANDBY;
					break;
				}
			}
		}
		
		// rotate the halo
		if (halo3.activeSelf)
		{
			// Turns the halo 15 degrees per second about its local x axis.
			haloRotate -= 15f * Time.deltaTime;
			if (haloRotate < 0)
			{
				haloRotate += 360;
			}
			halo3.transform.localEulerAngles = new Vector3(haloRotate, 270, 90);
		}
		
		timeToRepopOrder -= Time.deltaTime;
		timeToRepopNow -= Time.deltaTime;
		if (timeToRepopOrder <= 0)
		{
			PopOpen(order, new Vector3(.2230812f, .2230812f, .2230812f));
			timeToRepopOrder = 3f;
		}
		if (timeToRepopNow <= 0)
		{
			PopOpen(now, new Vector3(.1810785f, .1810785f, .1810785f));
			timeToRepopNow = 3f;
		}
		
		// Buy and sweepstakes taps are ignored while a popup is showing or the tutorial is active.
		if (!PopupManager.Inst.isActive)
		{
			// start order
			if (TouchManager.Inst.isObjectTapped(buyButton.name) && !TempVariables.tutorialActive)
			{
				SoundManager.Instance.PlaySound("ButtonPress");
				OrderManager.inst.PoseForOrderPicture();
				Metrics.Inst.SendMetric("BuyNow");
			}
			
			// sweepstakes
			if (TouchManager.Inst.isObjectTapped(freeButton.name) && !TempVariables.tutorialActive)
			{
				SoundManager.Instance.PlaySound("ButtonPress");
				PopupManager.Inst.LaunchPopup(string.Empty, 1, PopupType.SWEEPSTAKES);
				Metrics.Inst.SendMetric("TappedSweetstakesButton");
			}
		}
		
		// back button
		if (state != State.CLOSING && TouchManager.Inst.isObjectTapped(backButton.name))
		{
			// The back button works in any state except CLOSING.
			SoundManager.Instance.PlaySound("ButtonPress");
			TopMenu.inst.SwitchRoom(Room.Home);
		}
	}
	
	// start pop open
	// this one overshoots the scale a little bit
	void PopOpen(GameObject gameObject, Vector3 endingScale)
	{
		// Overshoots and then settles. For an end scale of 0.2230812, it grows to about 0.29 over
		// 0.2 seconds, then shrinks to 0.2230812 over 0.085 seconds. These tweens are not added to
		// openingTweens, so StartCloseSequence does not kill them.
		float scaleMulter = 1.3f;
		float blowupTime = .2f;
		float shrinkTime = .085f;
		
		Vector3 largeScale = new Vector3(endingScale.x * scaleMulter, endingScale.y * scaleMulter, endingScale.z * scaleMulter);
		
		HOTween.To(gameObject.transform, blowupTime, new TweenParms().Prop("localScale", largeScale).Ease(EaseType.EaseOutQuad).OnComplete(
			delegate(TweenEvent o)
			{
				// Once closing has started, the shrink-back tween is skipped, so the close tweens
				// are the only ones still setting the scale afterward.
				if (state != BaseFX.State.CLOSING)
				{
					HOTween.To(gameObject.transform, shrinkTime, new TweenParms().Prop("localScale", endingScale).Ease(EaseType.EaseOutQuad));
				}
			}));
	}
	
	// start pop close
	void PopClose(GameObject gameObject)
	{
		// Grows the current scale by 10% over 0.05 seconds, then shrinks it to zero over 0.11
		// seconds.
		float scaleMulter = 1.1f;
		float blowupTime = .05f;
		float shrinkTime = .11f;
		
		Vector3 largeScale = new Vector3(gameObject.transform.localScale.x * scaleMulter, gameObject.transform.localScale.y * scaleMulter, gameObject.transform.localScale.z * scaleMulter);
		
		HOTween.To(gameObject.transform, blowupTime, new TweenParms().Prop("localScale", largeScale).Ease(EaseType.EaseOutQuad).OnComplete(
			delegate(TweenEvent o)
		{
			HOTween.To(gameObject.transform, shrinkTime, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseOutQuad).OnComplete(delegate(TweenEvent d)
			{
				// Deactivates the object at the end, which also stops the halo rotation because
				// that depends on activeSelf.
				gameObject.SetActive(false);
			}));
		}));
	}

	// start opening
	public void StartOpenSequence()
	{
		// Does nothing if a sequence is already active. active is cleared only by
		// StartCloseSequence.
		if (!active)
		{
			// Zero makes the first step run on the next Update.
			timeToTrigger = 0;
			active = true;
			state = State.OPENING;
			step = PoseFXSteps.SLIDE_UP_BUY_PANEL;
			
			// reset letter scale and position
			Three.transform.localPosition = new Vector3(-.102f, .4f, 0);
			Three.transform.localScale = new Vector3(.00725f, .00725f, .00725f);
			D.transform.localPosition = new Vector3(-.05581593f, .4f, 0);
			D.transform.localScale = new Vector3(.007f, .007f, .007f);
			P.transform.localPosition = new Vector3(-.002445169f, .4f, 0);
			P.transform.localScale = new Vector3(.00508f, .00508f, .00508f);
			R.transform.localPosition = new Vector3(.02671015f, .4f, 0);
			R.transform.localScale = new Vector3(.00493f, .00493f, .00493f);
			I.transform.localPosition = new Vector3(.04974623f, .4f, 0);
			I.transform.localScale = new Vector3(.00493f, .00493f, .00493f);
			N.transform.localPosition = new Vector3(.07318205f, .4f, 0);
			N.transform.localScale = new Vector3(.00493f, .00493f, .00493f);
			T.transform.localPosition = new Vector3(.1029166f, .4f, 0);
			T.transform.localScale = new Vector3(.00493f, .00493f, .00493f);
			
			// Zero scale lets PopOpen grow these from nothing.
			order.transform.localScale = Vector3.zero;
			now.transform.localScale = Vector3.zero;
			order.transform.localPosition = orderStartPos;
			now.transform.localPosition = nowStartPos;
			
			price.transform.localPosition = new Vector3(.14f, .1909479f, 0);
			price.transform.localScale = Vector3.zero;
			
			halo3.transform.localPosition = new Vector3(0, .0626f, 0);
			halo3.transform.localScale = Vector3.zero;
			
			// The info panels start off to the side at x 0.4. SLIDE_INFO slides them in to x
			// 0.1613 and 0.1123.
			info.transform.localPosition = new Vector3(.4f, -.0554f, 0);
			info.transform.localScale = new Vector3(.02256f, .02256f, .00337f);
			info2.transform.localPosition = new Vector3(.4f, -.08136163f, 0);
			info2.transform.localScale = new Vector3(.009769538f, .009769538f, .0007720263f);
			
			UsefulFunctions.PopOpen(backButton, new Vector3(0.0044f, .0044f, .0044f));
		}
	}
	
	// start closing
	public void StartCloseSequence(bool closeHalo)
	{
		// Clearing active lets StartOpenSequence run again. CLOSING blocks back taps and the
		// shrink step in PopOpen.
		active = false;
		state = BaseFX.State.CLOSING;
		
		// pop close everything
		PopClose(Three);
		PopClose(D);
		PopClose(P);
		PopClose(R);
		PopClose(I);
		PopClose(N);
		PopClose(T);
		PopClose(price);
		PopClose(order);
		PopClose(now);
		PopClose(info);
		PopClose(info2);
		// When closeHalo is false, the halo stays visible and keeps spinning.
		if (closeHalo)
		{
			PopClose(halo3);
		}
		
		// kill any running open tweens
		foreach (Tweener t in openingTweens)
		{
			// Kills only tweens that are still running, and the list is then cleared for the next
			// open.
			if (!t.isComplete)
			{
				t.Kill();
			}
		}
		openingTweens.Clear();
		// kill down panel tween if its running
		if (buyPanelTween != null)
		{
			// Stops any buy panel tween still moving, so it cannot work against the lowering tween
			// started below.
			buyPanelTween.Kill();
		}
		
		// allow people to scroll the parts list again
		HomeGUI.Instance.SetCollisionActive(HomeGUI.Instance.GetMenuControllerByName("PartsMenu").gameObject, true);
		
		// stop buy button chance of being tapped
		buyButton.collider.enabled = false;
		
		// bring down buy panel
		buyPanelTween = HOTween.To(buyPanel.transform, .25f, new TweenParms().Prop("localPosition", new Vector3(0, -.2f, buyPanel.transform.localPosition.z)).Ease(EaseType.EaseOutQuad));
		
		// bring monster name down
		HOTween.To(nameLine.transform, .25f, new TweenParms().Prop("localPosition", new Vector3(nameLineStartPos.x, nameLine.transform.localPosition.y, nameLineStartPos.z)).Ease(EaseType.EaseOutQuad).OnComplete(delegate(TweenEvent o)
		{
			// bring top bar back down
			HOTween.To(HomeGUI.Instance.topBarContainer.transform, .35f, new TweenParms().Prop("localPosition", new Vector3(0, .312923f, .2f)).Ease(EaseType.EaseOutQuad));
			
			// bring monster name back to originalposition
			HOTween.To(nameLine.transform, .25f, new TweenParms().Prop("localPosition", nameLineStartPos).Ease(EaseType.EaseOutQuad));
		}));
		
		// pop close back button
		UsefulFunctions.PopClose(backButton);
	}
	
	// bring up buy panel
	void SlideUpBuyPanel()
	{
		// kill down panel tween if its running
		if (buyPanelTween != null)
		{
			// Stops a buy panel tween left over from a close, so the two panel tweens do not both
			// set its position.
			buyPanelTween.Kill();
		}
		
		// stop people from scrolling the parts list
		HomeGUI.Instance.SetCollisionActive(HomeGUI.Instance.GetMenuControllerByName("PartsMenu").gameObject, false);
		
		// allow the buy button to be tapped
		buyButton.collider.enabled = true;
		
		// bring up buy panel
		buyPanelTween = HOTween.To(buyPanel.transform, .25f, new TweenParms().Prop("localPosition", new Vector3(0, 0, buyPanel.transform.localPosition.z)).Ease(EaseType.EaseOutQuad));
	}
	
	/// <summary>
	/// Logs the width of the dollars text once per second for as long as it is wider than 0.0168,
	/// and ends as soon as it is not.
	/// </summary>
	public IEnumerator LogPriceWidthWhileTooWide()
	{
		while (UsefulFunctions.GetTextMeshBounds(priceDollars).size.x > .0168f)
		{
			Debug.Log(UsefulFunctions.GetTextMeshBounds(priceDollars).size.x);
			yield return new WaitForSeconds(1);
		}
	}
}

/*
 * Runs a full-screen paged viewer for credits, disclaimer, warning, monster rules and terms, built
 * from two panels that take turns showing the odd and even pages. LaunchPages sets the page count,
 * texture path and follow-up action, then slides the panels up. While the viewer is active, Update
 * polls for taps and either turns pages through ChangePages or stores a follow-up and calls
 * ClosePages. Once the close tween completes, ClosePages acts on that stored follow-up, which may
 * relaunch the viewer with another page type.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class SlidingPages : MonoBehaviour {
	
	/// <summary>
	/// Singleton handle assigned in Start; callers reach the viewer through it.
	/// </summary>
	public static SlidingPages inst = null;
	
	private int currentPage = 1;
	private int maxPages = 1;
	private SlidingPageType pageType = 0;
	/// <summary>
	/// Page textures load from this prefix with the page number appended; for example, credits page
	/// 2 is the Credits path with "_Pg" followed by 2.
	/// </summary>
	private string pageTexPath = string.Empty;
	/// <summary>
	/// Action taken after the close tween completes; an empty value means nothing follows the
	/// close.
	/// </summary>
	private string whenFinished = string.Empty;
	private bool active = false;
	/// <summary>
	/// Set while a page turn is animating, so taps that arrive before the tween completes are
	/// ignored.
	/// </summary>
	private bool transitioning = false;
	
	[SerializeField]private GameObject panel1 = null;
	[SerializeField]private GameObject panel2 = null;
	
	[SerializeField]private GameObject panel1Back = null;
	[SerializeField]private GameObject panel1Next = null;
	
	[SerializeField]private GameObject panel2Back = null;
	[SerializeField]private GameObject panel2Next = null;
	
	[SerializeField]private GameObject continueButton = null;
	[SerializeField]private GameObject warningButton = null;
	[SerializeField]private GameObject disclaimerButton = null;
	
	void Start () {
		inst = this;
		
		// Parks both panels low, below their shown height of 0.00104, until LaunchPages slides
		// them up.
		panel1.transform.localPosition = new Vector3(0.0f, -0.2255f, 0.2827f);
		panel2.transform.localPosition = new Vector3(0.15f, -0.2255f, 0.2827f);
		
	}

	public bool IsActive () {
		return active;
	}


	void Update () {
		
		
		// Input is read only after LaunchPages has set active; ClosePages clears it as soon as a
		// close begins.
		if (active) {
			
			if (TouchManager.Inst.isObjectTapped("NextArrow")) {
				
				SoundManager.Instance.PlaySound("ButtonPress");
				ChangePages(true);
				
			}else if (TouchManager.Inst.isObjectTapped("BackArrow")) {
				
				SoundManager.Instance.PlaySound("ButtonPress");
				ChangePages(false);
				
			}else if (TouchManager.Inst.isObjectTapped("PagesCancelButton") || TouchManager.Inst.hitBackButton) {
				// Clears the consumed hardware back press so it isn't handled again next frame.
				TouchManager.Inst.hitBackButton = false;
				
				SoundManager.Instance.PlaySound("BackButton");
				
				// Leaving one of these three screens for good replays the pose effect; when the
				// close only returns to the options menu or to monster rules, the effect is
				// skipped.
				if((pageType == SlidingPageType.MONSTER_RULES || pageType == SlidingPageType.WARNING || pageType == SlidingPageType.DISCLAIMER) && whenFinished != "BackToOptionsMenu" && whenFinished != "BackToMonsterRules")PoseFX.inst.StartOpenSequence();
				
				ClosePages();
				
			}else if (TouchManager.Inst.isObjectTapped("PagesContinueButton")) {
				
				SoundManager.Instance.PlaySound("ButtonPress");
				
				// Overrides any follow-up set by LaunchPages, so ClosePages starts the order flow.
				whenFinished = "GoToOrderForm";
				ClosePages();
			}else if (TouchManager.Inst.isObjectTapped("PagesWarningButton")) {
				
				SoundManager.Instance.PlaySound("ButtonPress");
				
				whenFinished = "GoToWarning";
				ClosePages();
			}else if (TouchManager.Inst.isObjectTapped("PagesDisclaimerButton")) {
				
				SoundManager.Instance.PlaySound("ButtonPress");
				
				whenFinished = "GoToDisclaimer";
				ClosePages();
			}
			
		}
		
	}


	public void LaunchPages(SlidingPageType _pageType) 
	{
		pageType = _pageType;
		// Every launch restarts at page 1, which is always shown on panel1 because odd pages live
		// there.
		currentPage = 1;
		
		// Hides the extra buttons first; only monster rules turns them back on below.
		continueButton.SetActive(false);
		warningButton.SetActive(false);
		disclaimerButton.SetActive(false);
		
		whenFinished = string.Empty;
		
		switch (pageType) {
			case SlidingPageType.CREDITS:
					maxPages = 3;
					pageTexPath = "_Project/Textures/gui/OptionsMenu/Credits/iPhone_Options_Credits_Pg";
					whenFinished = "BackToOptionsMenu";
					break;
			case SlidingPageType.DISCLAIMER:
					maxPages = 1;
					pageTexPath = "_Project/Textures/gui/OptionsMenu/Disclaimer/iPhone_Options_Disclaimer";
					// Disclaimer and warning return to the options menu if it is open, and
					// otherwise go back to monster rules.
					whenFinished = OptionsMenuManager.inst.isActive ? "BackToOptionsMenu" : "BackToMonsterRules";
					break;
			case SlidingPageType.WARNING:
					maxPages = 1;
					pageTexPath = "_Project/Textures/gui/OptionsMenu/Disclaimer/iPhone_Options_Warning";
					whenFinished = OptionsMenuManager.inst.isActive ? "BackToOptionsMenu" : "BackToMonsterRules";
					break;
			case SlidingPageType.MONSTER_RULES:
					maxPages = 1;
					Metrics.Inst.SendMetric("Disclamer");
					pageTexPath = "_Project/Textures/gui/OrderPopups/MonsterRules/iPhone_MonsterRules";
					continueButton.SetActive(true);
					warningButton.SetActive(true);
					disclaimerButton.SetActive(true);
					whenFinished = string.Empty;
					break;
			case SlidingPageType.TERMS:
					maxPages = 2;
					pageTexPath = "_Project/Textures/gui/OrderPopups/Terms/iPhone_Options_Terms";
					whenFinished = "GoToOrderForm";
			break;
		}
		
		// Starts the panels at y -0.18 so they can slide up into view, with panel2 placed 0.12 to
		// the right, off the shown spot.
		panel1.transform.localPosition = new Vector3(0.0f, -0.18f, 0.2827f);
		panel2.transform.localPosition = new Vector3(0.12f, -0.18f, 0.2827f);
		panel1.SetActive(true);
		panel2.SetActive(true);
		
		panel1Back.SetActive(false);
		UsefulFunctions.SetNewTexture(panel1, pageTexPath + 1);

		
		
		// Interaction is only re-enabled when panel1 finishes its 0.5 s slide.
		HOTween.To(panel1.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.00104f, 0.2827f)).Ease(EaseType.EaseOutSine).OnComplete(delegate (TweenEvent o){
			TempVariables.Instance.allowInteraction = true;
		}));
		
		// With more than one page, page 2 is preloaded on panel2 and waits to the right; with a
		// single page the next arrow stays hidden.
		if (maxPages > 1) {
			panel1Next.SetActive(true);
			UsefulFunctions.SetNewTexture(panel2, pageTexPath + 2);
			HOTween.To(panel2.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0.12f, 0.00104f, 0.2827f)).Ease(EaseType.EaseOutSine));
		}else{
			panel1Next.SetActive(false);
		}
		
		active = true;
		
	}
	
		
	public void ClosePages() {
		// Blocks interaction during the slide-out; the completion handler below re-enables it
		// before dispatching.
		TempVariables.Instance.allowInteraction = false;
		
		active = false;
		
		// Keeps each panel's current x and only drops y, so whichever page is showing slides
		// straight down.
		HOTween.To(panel1.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(panel1.transform.localPosition.x, -0.18f, 0.2827f)).Ease(EaseType.EaseOutSine));
		// The follow-up runs off panel2's tween alone; both tweens last 0.5 s, so they end
		// together.
		HOTween.To(panel2.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(panel2.transform.localPosition.x, -0.18f, 0.2827f)).Ease(EaseType.EaseOutSine).OnComplete(delegate (TweenEvent o){
			TempVariables.Instance.allowInteraction = true;
			switch(whenFinished) {
				case "BackToOptionsMenu":
					OptionsMenuManager.inst.LaunchMainMenu();
					break;
				case "BackToMonsterRules":
					TempVariables.Instance.allowInteraction = false;
					LaunchPages(SlidingPageType.MONSTER_RULES);
					break;
				case "GoToOrderForm":
					TempVariables.Instance.allowInteraction = false;
					OrderManager.inst.SetOrderTypeAndPrice(OrderType.FIGURINE);
					OrderManager.inst.StartOrdering();
					break;
				case "GoToWarning":
					TempVariables.Instance.allowInteraction = false;
					LaunchPages(SlidingPageType.WARNING);
					// Returns early so the empty assignment below doesn't erase the follow-up that
					// LaunchPages just set for the new screen.
					return;
				case "GoToDisclaimer":
					TempVariables.Instance.allowInteraction = false;
					LaunchPages(SlidingPageType.DISCLAIMER);
					return;
			
			}
			// Cleared after the switch so a later close with no new choice launches nothing; the
			// pages launched above keep the choice LaunchPages gave them.
			whenFinished = string.Empty;
			
		}));
		
	}


	
	/// <summary>
	/// Moves one page forward or back by sliding the panel that holds the new page in and the other
	/// one out. There is no range check here: the ends are bounded by hiding the arrows.
	/// </summary>
	private void ChangePages(bool toNext) {
		
		
		if(!transitioning) {
			transitioning = true;
			
			if (toNext) {
				currentPage++;
				
				// For example, going from page 2 to 3 lands on an odd page: panel1 jumps to x 0.12
				// with page 3 and slides to 0, while panel2 slides out to -0.12.
				if (currentPage % 2 != 0) {
					panel1.transform.localPosition = new Vector3(0.12f, 0.00104f, 0.2827f);
					
					panel1Back.SetActive(true);
					// With credits (3 pages), reaching page 3 hides the next arrow.
					panel1Next.SetActive(currentPage < maxPages);
					
					UsefulFunctions.SetNewTexture(panel1, pageTexPath + currentPage);
					
					HOTween.To(panel1.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.00104f, 0.2827f)).Ease(EaseType.EaseOutSine));
					HOTween.To(panel2.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-0.12f, 0.00104f, 0.2827f)).Ease(EaseType.EaseOutSine).OnComplete(delegate (TweenEvent o){
						transitioning = false;
					}));
					
				}else {
					// For an even page, panel1 slides out left and panel2 jumps to the right
					// before sliding in.
					HOTween.To(panel1.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-0.12f, 0.00104f, 0.2827f)).Ease(EaseType.EaseOutSine));
					panel2.transform.localPosition = new Vector3(0.12f, 0.00104f, 0.2827f);

					panel2Back.SetActive(true);
					panel2Next.SetActive(currentPage < maxPages);
					
					UsefulFunctions.SetNewTexture(panel2, pageTexPath + currentPage);
					
					HOTween.To(panel2.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-0.0f, 0.00104f, 0.2827f)).Ease(EaseType.EaseOutSine).OnComplete(delegate (TweenEvent o){
						transitioning = false;
					}));
				}
				
			}else {
				currentPage--;
				
				// Going back to an odd page brings panel1 in from the left at -0.12 while panel2
				// leaves to the right; the back arrow hides at page 1.
				if (currentPage % 2 != 0) {
					panel1.transform.localPosition = new Vector3(-0.12f, 0.00104f, 0.2827f);
					
					panel1Next.SetActive(true);
					panel1Back.SetActive(currentPage > 1);
					
					UsefulFunctions.SetNewTexture(panel1, pageTexPath + currentPage);
					
					HOTween.To(panel1.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.00104f, 0.2827f)).Ease(EaseType.EaseOutSine));
					HOTween.To(panel2.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0.12f, 0.00104f, 0.2827f)).Ease(EaseType.EaseOutSine).OnComplete(delegate (TweenEvent o){
						transitioning = false;
					}));
					
				}else {
					// Going back to an even page, panel1 leaves to the right and panel2 enters
					// from the left.
					HOTween.To(panel1.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0.125f, 0.00104f, 0.2827f)).Ease(EaseType.EaseOutSine));
					panel2.transform.localPosition = new Vector3(-0.12f, 0.001043f, 0.2827f);

					panel2Next.SetActive(true);
					panel2Back.SetActive(currentPage > 1);
					
					UsefulFunctions.SetNewTexture(panel2, pageTexPath + currentPage);
					
					HOTween.To(panel2.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-0.0f, 0.00104f, 0.2827f)).Ease(EaseType.EaseOutSine).OnComplete(delegate (TweenEvent o){
						transitioning = false;
					}));
				}
				
			}
		
		}
		
	}
	
	

}

/*
 * Tracks which monster sets are unlocked and handles in-app purchases through Unibill. Init builds
 * the unlock flags from PlayerPrefs, ParseManager variables and the lockedMonsters defaults, then
 * subscribes to Unibiller events and starts billing. When billing is ready, a restore runs once;
 * its completion stores a flag and clears the wait overlay. Buying the unlock-all content, or
 * calling UnlockMonsterSet after setting setToUnlock, marks flags, saves them to PlayerPrefs and
 * refreshes the home menu with sound, animation and particles. The static DisableApp and
 * ReenableApp show and hide a shared "ProcessingBackground" overlay and its processing text.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class UnlockManager : MonoBehaviour
{
	List<int> MonsterPrices = new List<int>();
	
	static GameObject processingBackground;
	
	bool canMakePayments = false;
	
	public List<bool> monsterSetUnlocked = new List<bool>();
	
	/// <summary>
	/// Sets listed here start locked when neither PlayerPrefs nor ParseManager holds a value for
	/// them; every other set starts unlocked.
	/// </summary>
	public List<MonsterSet> lockedMonsters = new List<MonsterSet>{MonsterSet.SCI_FI,
		MonsterSet.PAINTBALL,
		MonsterSet.TIKI,
		MonsterSet.COMING_SOON,
	};
	
	static System.Action<string, int> OnDownloadProgressedEvent;
	static System.Action<string, string> OnDownloadCompletedEvent;
	static System.Action<string, string> OnDownloadFailedEvent;
	/// <summary>
	/// Set by Init when the stored unlock-all preference is "True", and by onPurchased.
	/// </summary>
	public static bool hasUnlockedAll = false;
	
	public static UnlockManager Inst = null;
	
	void OnEnable()
	{
	}
	
	void Awake()
	{
		Inst = this;
	}
	
	/// <summary>
	/// Callers assign this before UnlockMonsterSet, which unlocks only this set.
	/// </summary>
	public MonsterSet setToUnlock;
	
	public void Init()
	{
		Inst = this;
		
		// Rebuilt on each call so that index (int)MonsterSet maps straight to a flag; only indices
		// 0 to 12 are filled, so index 13 stays false here.
		monsterSetUnlocked = new List<bool>();
		
		for(int i = 0; i < 14; i++)
		{
			monsterSetUnlocked.Add(false);	
		}
		for(int i = 0; i < 13 /* -1 since we want to skip CUSTOM */; i++)
		{
			bool isUnlocked = false;
			
			// The unlock-all preference overrides every per-set key and is checked again for each
			// set.
			if( PlayerPrefs.GetString("UnlockedAll", "False") == "True" )
			{
				isUnlocked = true;
				hasUnlockedAll = true;
			}
			else if( PlayerPrefs.HasKey(((MonsterSet)i).ToString()+"_UNLOCKED") )
			{
				if( PlayerPrefs.GetString(((MonsterSet)i).ToString()+"_UNLOCKED", "False") == "True" )
				{
					isUnlocked = true;	
				}
			}
			else
			{
				// For example, SCI_FI is in lockedMonsters, so its default is false; a set not in
				// the list defaults to true.
				bool doesNotNeedUnlocked = true;
				
				foreach(MonsterSet monSet in lockedMonsters)
				{
					if( i == (int)monSet )
					{
						doesNotNeedUnlocked = false;	
					}
				}
				
				// A remote value falls back to the lockedMonsters default; a true result is
				// written to PlayerPrefs so that later Init calls take the local branch.
				if( ParseManager.HasVariable(((MonsterSet)i).ToString()+"_UNLOCKED") )
				{
					isUnlocked = ParseManager.GetVariable(((MonsterSet)i).ToString()+"_UNLOCKED", doesNotNeedUnlocked);
	                if (isUnlocked)
	                {
	                    PlayerPrefs.SetString(((MonsterSet)i).ToString() + "_UNLOCKED", "True");
	                }
				}
				else
				{
					isUnlocked = doesNotNeedUnlocked;	
				}
			}
			
			monsterSetUnlocked[i] = isUnlocked;
		}
		
		// Billing is set up only after the flags exist, because purchase handlers index
		// monsterSetUnlocked.
		InitUnibill();
	}
	
	void InitUnibill()
	{
		// Without the inventory resource the component deactivates itself before subscribing any
		// handler, so purchases and restores are never handled.
		if (Resources.Load("unibillInventory.json") == null) {
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			
			return;
		}
		
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		
		// The download handlers only log; they change no unlock state.
		Unibiller.onDownloadProgressedEvent += (item, progress) =>
		{
			Debug.Log(item+" "+progress);
		};
		
		Unibiller.onDownloadFailedEvent += (arg1, arg2) =>
		{
			Debug.LogError(arg2);
		};
		
		Unibiller.onDownloadCompletedEventString += (obj, dir) =>
		{
			Debug.Log("Completed download: "+obj);
			
			var di = new System.IO.DirectoryInfo(dir);
			foreach (var file in di.GetFiles()) {
				Debug.Log(file.Name);
				// Only text files smaller than 10000 bytes are read into the log.
				if (file.Name.EndsWith("txt") && file.Length < 10000) {
					Debug.Log(Unibill.Impl.Util.ReadAllText(file.FullName));
				}
			}
		};
		
		// Initiates purchasing.
		Unibiller.Initialise(null);
	}
	
	void onBillerReady(UnibillState state)
	{
		Debug.Log("onBillerReady:" + state);
		
		// The automatic restore does not show the overlay, and it repeats on each launch until
		// onTransactionsRestored stores the flag.
		if( PlayerPrefs.GetString("hasTriedToRestore", "False") == "False" )
		{
			RestorePurchases(false);
		}
	}
	
	void onTransactionsRestored(bool success) {
		Debug.Log("Transactions restored.");
		
		// The flag is stored whatever the success value is.
		PlayerPrefs.SetString("hasTriedToRestore", "True");
			
		// Fades the overlay that a manual RestorePurchases(true) turned on.
		ReenableApp();
	}
	
	void onPurchased (PurchaseEvent e) {
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);
		Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
		
		// Other products are only logged; only the unlock-all content changes state.
		if( e.PurchasedItem.downloadableContentId == "com.LittleMonster.UnlockAll" )
		{
			PlayerPrefs.SetString("UnlockedAll", "True");
			hasUnlockedAll = true;
			
			// Only sets that are still locked are written, and CUSTOM is skipped as in Init.
			for(int i = 0; i < 13 /* -1 since we want to skip CUSTOM */; i++)
			{
				if( monsterSetUnlocked[i] == false )
				{
					monsterSetUnlocked[i] = true;
					PlayerPrefs.SetString(((MonsterSet)i).ToString()+"_UNLOCKED", "True");
				}
			}
			
			PlayerPrefs.Save();
			
			// Stores the active menu and the name of its current item before the covers refresh,
			// so the view can snap back to the same item afterwards.
			MenuController menuController = null;
			
			string menuItemName = string.Empty;
			
			if(HomeGUI.Instance.activeMenu != null)
			{
				menuController = HomeGUI.Instance.GetMenuControllerByName(HomeGUI.Instance.activeMenu.name);
			
				menuItemName = menuController.menuItems[menuController.currentIndex].name;
			}
			
			SoundManager.Instance.PlaySound("Purchase");
			
			HomeGUI.Instance.SetMenuListingCovers();
			
			foreach(MenuListing menuListing in HomeGUI.Instance.GetMenuControllerByName("StarterMenu").menuItems )
			{
				menuListing.ForceSetCover();
			}
			
			// menuController is non-null only when an active menu existed, so the snap-back
			// happens only in that case.
			if( menuItemName != null && menuController != null )
			{
				
				// The controller is looked up again after the refresh, and the first item whose
				// name matches is chosen.
				menuController = HomeGUI.Instance.GetMenuControllerByName(HomeGUI.Instance.activeMenu.name);
				
				for( int i = 0; i < menuController.menuItems.Count; ++i )
				{
					if( menuController.menuItems[i].name == menuItemName )
					{
						menuController.SnapToItem(i, true);
						break;
					}
				}
			}
			
			MonsterAnimator.Instance.PlayAnim("NiNoKuni");
			
			// Three particle systems with different float arguments all start at the lock
			// position.
			ParticleSystem kunikuni = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.InteractNoPoofLocal, 0.025f);
			ParticleSystem kunikuni1 = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.InteractNoPoofLocal, 0.05f);
			ParticleSystem kunikuni2 = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.InteractNoPoofLocal, 0.04f);
			kunikuni.transform.position = MenuButtonManager.Instance.GetLockPos();
			kunikuni1.transform.position = kunikuni.transform.position;
			kunikuni2.transform.position = kunikuni.transform.position;
			
			MenuButtonManager.Instance.TurnLockOff();
		}
	}
	
	/// <summary>
	/// Returns the numeric priceInLocalCurrency as text rather than localizedPriceString, or
	/// "error" when no item has the unlock-all content id.
	/// </summary>
	public string GetUnlockAllPrice()
	{
		foreach( var item in Unibiller.AllPurchasableItems )
		{
			Debug.Log(item.downloadableContentId);
			
			if( item.downloadableContentId == "com.LittleMonster.UnlockAll" )
			{
				Debug.Log("blah: "+item.localizedPriceString);
				
				Debug.Log(item.priceInLocalCurrency);
				
				return item.priceInLocalCurrency.ToString();
			}
		}
		
		return "error";
	}
	
	public void UnlockMonsterSet()
	{
		// If setToUnlock lies outside 0 to 13, no flag changes, but the save and the menu effects
		// still run.
		for(int i = 0; i < 14; i++)
		{
			if( i == (int)setToUnlock )
			{
				monsterSetUnlocked[i] = true;
				PlayerPrefs.SetString(((MonsterSet)i).ToString()+"_UNLOCKED", "True");
				break;
			}
		}
		
		PlayerPrefs.Save();
		
		// The UI refresh runs only in the HomeMenu scene with HomeGUI present; elsewhere only the
		// flag and the preference change.
		if( Application.loadedLevelName == "HomeMenu" && HomeGUI.Instance != null )
		{
			
			MenuController menuController = null;
			
			string menuItemName = string.Empty;
			
			if(HomeGUI.Instance.activeMenu != null)
			{
				menuController = HomeGUI.Instance.GetMenuControllerByName(HomeGUI.Instance.activeMenu.name);
			
				menuItemName = menuController.menuItems[menuController.currentIndex].name;
			}
			
			SoundManager.Instance.PlaySound("Purchase");
			MenuButtonManager.Instance.TurnLockOff();
			
			HomeGUI.Instance.isLockedRandomMonster = false;
			
			HomeGUI.Instance.SetMenuListingCovers();
			
			// Room 0 turns the monster's body collisions back on.
			if( (int)TopMenu.inst.GetRoom() == 0 )
			{
				MonsterObject.Instance.ToggleBodyCollisions(true);
			}
			
			foreach(MenuListing menuListing in HomeGUI.Instance.GetMenuControllerByName("StarterMenu").menuItems )
			{
				menuListing.ForceSetCover();
			}
			
			if( menuItemName != null && menuController != null )
			{
				
				menuController = HomeGUI.Instance.GetMenuControllerByName(HomeGUI.Instance.activeMenu.name);
				
				for( int i = 0; i < menuController.menuItems.Count; ++i )
				{
					if( menuController.menuItems[i].name == menuItemName )
					{
						menuController.SnapToItem(i, true);
						break;
					}
				}
			}
			
			MonsterAnimator.Instance.PlayAnim("NiNoKuni");
			
			ParticleSystem kunikuni = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.InteractNoPoofLocal, 0.025f);
			ParticleSystem kunikuni1 = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.InteractNoPoofLocal, 0.05f);
			ParticleSystem kunikuni2 = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.InteractNoPoofLocal, 0.04f);
			kunikuni.transform.position = MenuButtonManager.Instance.GetLockPos();
			kunikuni1.transform.position = kunikuni.transform.position;
			kunikuni2.transform.position = kunikuni.transform.position;
			
			MenuButtonManager.Instance.TurnLockOff();
		}
	}
	
	void onCancelled (PurchasableItem item) {
		Debug.Log("Purchase cancelled: " + item.Id);
	}
	
	void onFailed (PurchasableItem item) {
		Debug.Log("Purchase failed: " + item.Id);
	}
	
	/// <summary>
	/// Matches on downloadableContentId but starts the purchase with the item's Unibill Id; the
	/// first match wins, and the result arrives through onPurchased, onCancelled or onFailed.
	/// </summary>
	public static void Purchase(string DLCID)
	{
		Debug.Log("Try to purchase: "+DLCID);
		foreach( var item in Unibiller.AllPurchasableItems )
		{
			Debug.Log(item.downloadableContentId);
			
			if( item.downloadableContentId == DLCID )
			{
				Unibiller.initiatePurchase(item.Id, string.Empty);
				
				return;
			}
		}
		Debug.Log("No IAP with DLCID of: "+DLCID);
	}
	
	/// <summary>
	/// Does nothing until Unibiller is initialised, so no overlay appears in that case.
	/// </summary>
	public static void RestorePurchases(bool disableApp)
	{
		if( Unibiller.Initialised )
		{
			if( disableApp )
			{
				DisableApp();
			}
			
			Unibiller.restoreTransactions();
		}
	}
	
	/// <summary>
	/// Indexes by enum value, so Init must have built the list first; index 13 stays false unless
	/// UnlockMonsterSet sets it.
	/// </summary>
	public bool IsUnlocked(MonsterSet setType)
	{
		return monsterSetUnlocked[(int)setType];
	}
	
	#region Disable/Enable app with Processing Text
	
	/// <summary>
	/// Only HomeMenu and ARScene are handled; in other scenes no text is shown. The scene's own
	/// SetProcessingText runs first, and then the text is overwritten with "..." appended and made
	/// opaque white.
	/// </summary>
	public static void SetProcessingText(string newText)
	{
		if( Application.loadedLevelName == "HomeMenu" )
		{
			OrderManager.inst.SetProcessingText(newText);
			
			OrderManager.inst.processingText.gameObject.SetActive(true);
			OrderManager.inst.processingText.text = newText+"...";
			OrderManager.inst.processingText.color = Color.white;
		}
		else if( Application.loadedLevelName == "ARScene" )
		{
			ARGUI.Instance.SetProcessingText(newText);
			
			ARGUI.Instance.processingText.gameObject.SetActive(true);
			ARGUI.Instance.processingText.text = newText+"...";
			ARGUI.Instance.processingText.color = Color.white;
		}
	}
	
	/// <summary>
	/// The overlay is found once and cached in the static field; if it is missing, the search
	/// repeats on each call. Enabling its collider blocks touches while alpha fades to 0.75 over
	/// 0.25 seconds.
	/// </summary>
	public static void DisableApp()
	{
		if( processingBackground == null )
		{
			processingBackground = GameObject.Find("ProcessingBackground");
		}
	
		if( processingBackground != null )
		{
			processingBackground.collider.enabled = true;
			HOTween.To(processingBackground.renderer.material, 0.25f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.75f)).Ease(EaseType.EaseOutQuad));
		}
		
		SetProcessingText("Please Wait");
	}
	
	/// <summary>
	/// Disables the blocking collider and fades alpha to 0 over 0.5 seconds; the processing text is
	/// made transparent rather than deactivated.
	/// </summary>
	public static void ReenableApp()
	{
		if( processingBackground == null )
		{
			processingBackground = GameObject.Find("ProcessingBackground");
		}
	
		if( processingBackground != null )
		{
			processingBackground.collider.enabled = false;
			HOTween.To(processingBackground.renderer.material, 0.5f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Ease(EaseType.EaseOutQuad));
		}
		
		if( Application.loadedLevelName == "HomeMenu" )
		{
			OrderManager.inst.processingText.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}
		else if( Application.loadedLevelName == "ARScene" )
		{
			ARGUI.Instance.processingText.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}
	}
	
	#endregion
}

// Stand-in for the Unibill in-app billing library: initialises, lists the one product the game sells and
// answers every purchase as failed (unpaid); a restore restores nothing. Only a test's own call to
// ReportPurchase may report a purchase.
using System;
using System.Collections.Generic;
using System.IO;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id;
	public string name;
	public string downloadableContentId;
	public string localizedPriceString = "$1.99";
	public decimal priceInLocalCurrency = 1.99m;
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }
	public string Receipt { get; private set; }
	public PurchaseEvent(PurchasableItem item, string receipt) { PurchasedItem = item; Receipt = receipt; }
}

public static class Unibiller
{
	static readonly Dictionary<string, int> counts = new Dictionary<string, int>();
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem, int> onDownloadProgressedEvent;
	public static event Action<PurchasableItem, string> onDownloadFailedEvent;
	public static event Action<PurchasableItem, string> onDownloadCompletedEventString;

	public static bool Initialised { get; private set; }
	public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

	/// <summary>
	/// The config is ignored and the product list is fixed here, where Unibill builds
	/// AllPurchasableItems from its inventory configuration.
	/// </summary>
	public static void Initialise(object config)
	{
		AllPurchasableItems = new[] { new PurchasableItem { Id = "com.LittleMonster.UnlockAll", name = "Unlock All", downloadableContentId = "com.LittleMonster.UnlockAll" } };
		Initialised = true;
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	public static void initiatePurchase(string id, string developerPayload)
	{
		Console.WriteLine("Billing: purchase of " + id + " not paid");
		PurchasableItem item = Array.Find(AllPurchasableItems, i => i.Id == id);
		if (onPurchaseFailed != null) onPurchaseFailed(item);
	}

	public static void restoreTransactions()
	{
		Console.WriteLine("Billing: nothing to restore");
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int n;
		return counts.TryGetValue(item.Id, out n) ? n : 0;
	}

	// For tests only: reports a completed purchase of the product, as the store would after payment.
	public static void ReportPurchase(string id)
	{
		PurchasableItem item = Array.Find(AllPurchasableItems, i => i.Id == id);
		counts[id] = GetPurchaseCount(item) + 1;
		if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item, "test-receipt"));
	}
}

namespace Unibill.Impl
{
	public static class Util
	{
		public static string ReadAllText(string path) { return File.ReadAllText(path); }
	}
}

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

public class UnlockTests
{
	// With the game in this test's own process so that the test itself can report a purchase to the billing
	// stand-in: a locked skin offers unlocking; the price is not paid, so nothing unlocks; the big lock offers the set
	// last previewed, and a later popup shows its cancel button again; the purchase the test reports unlocks every set.
	[Fact]
	public void OnlyAReportedPurchaseUnlocks()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		Program.Start();
		foreach (string c in new[] { "wait 2", "tap SkipButton", "wait 1", "tap Body", "wait 1", "drag plainSkin -400 0", "wait 1.5", "tap scifiSkin", "wait 1.5" }) Program.Command(c);
		Assert.Equal(CurrentState.POPUP, TempVariables.Instance.currentState);
		foreach (string c in new[] { "tap unlockAllPriceText", "wait 1" }) Program.Command(c);
		Assert.False(UnlockManager.Inst.IsUnlocked(MonsterSet.SCI_FI));
		Assert.False(UnlockManager.hasUnlockedAll);

		foreach (string c in new[] { "drag scifiSkin -300 0", "wait 2", "tap BigEditLock", "wait 1" }) Program.Command(c);
		Assert.Contains(UnlockManager.Inst.setToUnlock, new[] { MonsterSet.SCI_FI, MonsterSet.PAINTBALL, MonsterSet.TIKI });
		foreach (string c in new[] { "back", "wait 1", "tap MenuExitButton", "wait 2", "back", "wait 1", "tap cancelButton", "wait 1" }) Program.Command(c);
		Assert.Equal(CurrentState.HOME, TempVariables.Instance.currentState);

		Unibiller.ReportPurchase("com.LittleMonster.UnlockAll");
		Program.Command("wait 1");
		Assert.True(UnlockManager.hasUnlockedAll);
		Assert.All(Enumerable.Range(0, 13), i => Assert.True(UnlockManager.Inst.IsUnlocked((MonsterSet)i)));
		Assert.Contains("s\tUnlockedAll\tTrue", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
		Directory.Delete(data, true);
	}
}

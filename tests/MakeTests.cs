using System;
using System.IO;
using Xunit;

public class MakeTests
{
	static string Prices(string country, string rates = null)
	{
		using (var run = new GameRun())
		{
			string prefs = "s\tCountry\t" + Uri.EscapeDataString(country) + "\n" + (rates == null ? "" : "s\tCurrencyRates\t" + Uri.EscapeDataString(rates) + "\n");
			File.WriteAllText(Path.Combine(run.Data, "PlayerPrefs.txt"), prefs);
			string[] looks = GameRun.Looks(run.Play("wait 2", "tap SkipButton", "wait 1", "tap MakeButton", "wait 3", "look", "drag Pose1 -60 0", "wait 1", "look", "back", "wait 2", "look"));
			Assert.Contains("state POSING, room Make", looks[0]);
			Assert.Contains("anim Pose2", looks[1]);
			Assert.Contains("state HOME, room Home", looks[2]);
			return looks[0];
		}
	}

	// The make button shows the figurine's price in the saved country's currency, cents in two digits; a swipe picks a
	// pose; back goes home.
	[Fact]
	public void MakeShowsThePriceInTheSavedCountrysCurrency()
	{
		Assert.Contains("\"$19\" \".99\"", Prices("United States"));
		Assert.Contains("\"EUR15\" \".39\"", Prices("France"));
		Assert.Contains("\"SDG113\" \".54\"", Prices("Sudan"));
		Assert.Contains("\"EUR199\" \".90\"", Prices("France", "{\"EUR\":\"10\"}"));
	}

	// A currency the stored rates lack keeps the dollar amount; the figurine is never free.
	[Fact]
	public void MissingRateKeepsTheDollarAmount()
	{
		Assert.Contains("\"EUR19\" \".99\"", Prices("France", "{\"USD\":\"1\"}"));
	}
}

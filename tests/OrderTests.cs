using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class OrderTests
{
	static readonly string[] ToOrderForm = { "wait 2", "tap SkipButton", "wait 1", "tap MakeButton", "wait 3", "tap buyButton", "wait 2", "tap PagesContinueButton", "wait 2" };

	static readonly string[] Address =
	{
		"tap addressBox", "wait 1", "tap FirstNameBox", "type Ann", "tap LastNameBox", "type Lee", "tap Address1", "type 1 Main St",
		"tap City", "type Springfield", "tap EmailBox", "type ann@example.com", "tap PhoneBox", "type 555-123-4567",
	};

	// The form flags an empty field; with the address complete, a refused code, then a free-everything code,
	// the order goes through free: the shop stores the design with the address and the code is used up.
	[Fact]
	public void FreeOrderIsUploadedToTheShop()
	{
		using (var run = new GameRun())
		using (run.Shop("TESTG002", "TESTE001"))
		{
			string output;
			using (GameRun.Session game = run.Start())
			{
				foreach (string c in ToOrderForm.Concat(Address).Concat(new[] { "tap shippingOkButton", "wait 1" })) game.Do(c);
				Assert.DoesNotContain("FirstName", run.File("PlayerPrefs.txt"));
				foreach (string c in new[]
				{
					"tap ZipcodeBox", "type 12345", "tap CountryBox", "wait 1", "tap box0", "wait 1",
					"tap StateBox", "wait 1", "tap box2", "wait 1", "tap shippingOkButton", "wait 1", "tap Checkbox",
					"tap RedemptionCodeBox", "type TESTZ999", "tap redeemButton", "wait 1", "look", "tap okButton", "wait 1",
					"tap RedemptionCodeBox", "type TESTG002", "tap redeemButton", "wait 1", "tap okButton", "wait 1", "tap paypalButton", "wait 3", "look",
				}) game.Do(c);
				output = game.Quit();
			}
			Assert.Contains("LogEvent(BuyNow)", output);
			Assert.Contains("Invalid redemption code.", output);
			Assert.Contains("Your monster has been shipped to the Monster Factory!", output);
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_ALL_MIGHTY", output);
			string design = File.ReadAllText(Directory.GetFiles(Path.Combine(run.Data, "shop", "Monsters"), "monsterDesign.txt", SearchOption.AllDirectories).Single());
			Assert.Contains("PaymentType,coupon", design);
			Assert.Contains("FirstName,Ann", design);
			Assert.Contains("Area,Arizona", design);
			Assert.Equal(new[] { "TESTE001" }, File.ReadAllLines(Path.Combine(run.Data, "codes.txt")));
		}
	}

	static string Date(string look) { return Regex.Match(look, "\"(\\w{3}\\. \\d+, \\d{4})\"").Groups[1].Value; }

	// Free shipping zeroes only the standard method; another method is priced from its text and kept when its list is
	// closed without a choice and when the form reopens.
	[Fact]
	public void ShippingIsPricedFromItsTextAndKept()
	{
		using (var run = new GameRun())
		using (run.Shop("TESTE001"))
		{
			run.Play(ToOrderForm.Concat(Address).Concat(new[] { "tap ZipcodeBox", "type 12345", "tap CountryBox", "wait 1", "tap box0", "wait 1",
				"tap StateBox", "wait 1", "tap box2", "wait 1", "tap shippingOkButton", "wait 1" }).ToArray());
			string[] looks = GameRun.Looks(run.Play(ToOrderForm, new[]
			{
				"look", "tap RedemptionCodeBox", "type TESTE001", "tap redeemButton", "wait 1", "tap okButton", "wait 1", "look",
				"tap ShippingMethodBox", "wait 1", "tap box1", "wait 1", "tap ShippingMethodBox", "wait 1", "tap ShippingMethodBox", "wait 1", "look", "tap OrderCancelButton", "wait 2", "tap buyButton", "wait 2",
				"tap PagesContinueButton", "wait 2", "look",
			}));
			Assert.Contains("\"25.49 USD\"", looks[0]);
			Assert.Contains("(0.00, USD)", looks[1]);
			Assert.Contains("\"19.99 USD\"", looks[1]);
			Assert.Contains("\"UPS Standard (6.50, USD)\"", looks[2]);
			Assert.Contains("\"26.49 USD\"", looks[2]);
			Assert.NotEqual(Date(looks[0]), Date(looks[2]));
			Assert.Contains("\"UPS Standard (6.50, USD)\"", looks[3]);
			Assert.Equal(Date(looks[2]), Date(looks[3]));
		}
	}

	// The warning opened from the monster rules closes back into them; a country without postcodes hides the zip box,
	// and the address is complete without one; its shipping list holds only its own method; at home the buy panel is
	// down, out of view.
	[Fact]
	public void ZiplessCountryNeedsNoZip()
	{
		using (var run = new GameRun())
		{
			string output = run.Play(new[] { "tap buyButton" }, ToOrderForm.Take(7).ToArray(), new[] { "tap PagesWarningButton", "wait 2", "tap PagesCancelButton", "wait 2" },
				ToOrderForm.Skip(7).ToArray(), new[] { "tap ShippingMethodBox", "wait 1", "tap ShippingMethodBox", "wait 1" }, Address,
				new[] { "tap CountryBox", "wait 1", "tap box5", "wait 1", "tap ZipcodeBox", "tap shippingOkButton", "wait 1", "tap ShippingMethodBox", "wait 1", "look" });
			Assert.Contains("no object named buyButton is showing", output);
			Assert.Contains("no object named ZipcodeBox is showing", output);
			Assert.DoesNotContain("UPS", GameRun.Looks(output)[0]);
			string prefs = run.File("PlayerPrefs.txt");
			Assert.Contains("s\tCountry\tAngola", prefs);
			Assert.Contains("s\tZipcode\t\n", prefs);
		}
	}
}

using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class FeedTests
{
	static float Hunger(string look) { return float.Parse(Regex.Match(look, @"hunger (\d+)").Groups[1].Value, CultureInfo.InvariantCulture); }

	static readonly string[] ToFeed = { "wait 2", "tap SkipButton", "wait 1", "tap leftArrow", "wait 1", "look" };

	// In Feed, food dragged onto the monster is eaten, hunger rises by one food, new food appears, and it is saved.
	[Fact]
	public void DraggedFoodIsEaten()
	{
		using (var run = new GameRun())
		{
			string output = run.Play(ToFeed.Concat(new[] { "drag Food 0 200", "look", "wait 1.5", "drag Food 0 200", "look" }).ToArray());
			string[] looks = GameRun.Looks(output);
			Assert.Contains("state EATING, room Feed, mode FEEDING", looks[0]);
			Assert.Contains("anim Eating", looks[1]);
			Assert.InRange(Hunger(looks[1]) - Hunger(looks[0]), 9, 10);
			Assert.InRange(Hunger(looks[2]) - Hunger(looks[1]), 9, 10);
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_MUNCHIES", output);
			Assert.Matches(@"f\thungerLevel\t(6|7)\d", run.File("PlayerPrefs.txt"));
		}
	}

	// Overfeeding makes it puke over the screen; one wipe is not enough, a few clear it and Home returns.
	[Fact]
	public void OverfedMonsterPukesAndWipingCleansTheScreen()
	{
		using (var run = new GameRun())
		{
			var feeds = Enumerable.Repeat(new[] { "drag Food 0 200", "wait 1.5" }, 6).SelectMany(c => c);
			var wipes = new[] { 700, 500, 300, 220 }.Select(y => "swipe 0 " + y + " 768 " + y);
			string output = run.Play(ToFeed.Concat(feeds).Concat(new[] { "wait 3", "look", "swipe 0 900 768 900", "wait 0.5", "look" })
				.Concat(wipes).Concat(new[] { "wait 1", "look" }).ToArray());
			string[] looks = GameRun.Looks(output);
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_LUNCHTIME", output);
			Assert.Contains("state CLEANING_PUKE, room Home, mode HOME", looks[1]);
			Assert.InRange(Hunger(looks[1]), 48, 50);
			Assert.Contains("state CLEANING_PUKE", looks[2]);
			Assert.Contains("state HOME, room Home", looks[3]);
		}
	}
}

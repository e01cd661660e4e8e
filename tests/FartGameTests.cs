using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class FartGameTests
{
	// The four coloured quarters of the game's picture, where the player touches the screen: green, red, blue, yellow.
	// Their lights (the objects Green, Red, Blue and Yellow) are clear until they flash, so they are touched by place.
	static readonly string[] Buttons = { "", "swipe 263 633 263 633", "swipe 505 633 505 633", "swipe 263 391 263 391", "swipe 505 391 505 391" };

	// The monster plays three farts, the player repeats them and scores, the next round is longer; a wrong tap
	// offers a retry, Green quits and the score goes to the leaderboard.
	[Fact]
	public void PlayerRepeatsTheSequenceThenMissesAndQuits()
	{
		using (var run = new GameRun())
		using (GameRun.Session game = run.Start())
		{
			foreach (string c in new[] { "wait 2", "tap SkipButton", "wait 1", "tap rightArrow", "wait 1", "tap playButton", "wait 2.75" }) game.Do(c);
			var heard = Enumerable.Range(0, 3).Select(i =>
			{
				if (i > 0) game.Do("wait 0.7");
				return int.Parse(Regex.Match(game.Do("look"), @"anim Fart(\d)").Groups[1].Value);
			}).ToList();
			game.Do("wait 0.5");
			foreach (int fart in heard) game.Do(Buttons[fart]);
			Assert.Contains("\"Score: 3\"", game.Do("look"));

			game.Do("wait 4.7");
			game.Do(Buttons[heard[0] % 4 + 1]);
			game.Do("wait 1");
			game.Do(Buttons[1]);
			game.Do("wait 1.5");
			string end = game.Do("look");
			string output = game.Quit();
			Assert.Contains("state HOME, room Play, mode HOME", end);
			Assert.Contains("Score submitted: 3", output);
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_PLAYER", output);
			Assert.DoesNotContain("BRAIN", output);
		}
	}
}

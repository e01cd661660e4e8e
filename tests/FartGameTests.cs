using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class FartGameTests
{
	static readonly string[] Buttons = { "", "Green", "Red", "Blue", "Yellow" };

	// Job 7: the monster plays three farts, the player repeats them and scores, the next round is longer; a wrong tap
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
			foreach (int fart in heard) game.Do("tap " + Buttons[fart]);
			Assert.Contains("\"Score: 3\"", game.Do("look"));

			game.Do("wait 4.7");
			game.Do("tap " + Buttons[heard[0] % 4 + 1]);
			game.Do("wait 1");
			game.Do("tap Green");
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

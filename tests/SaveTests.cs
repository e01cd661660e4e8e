using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SaveTests
{
	static string Name(GameRun run, string file) { return Regex.Match(run.File(file), @"^string;name;(.*)$", RegexOptions.Multiline).Groups[1].Value.Trim(); }

	// Rolls the red button until the result is (or is not) locked, and returns that look.
	static string RollUntil(GameRun.Session game, bool locked)
	{
		for (int i = 0; i < 60; i++)
		{
			game.Do("tap randomButton");
			game.Do("wait 1");
			string look = game.Do("look");
			if (look.Contains(", locked,") == locked) return look;
		}
		throw new Xunit.Sdk.XunitException("the red button never gave that");
	}

	// An unlocked random monster is kept in the temp file; a locked one shows the lock and is not kept.
	[Fact]
	public void RandomMonsterIsKeptOnlyWhenUnlocked()
	{
		using (var run = new GameRun())
		using (GameRun.Session game = run.Start())
		{
			foreach (string c in new[] { "wait 2", "tap SkipButton", "wait 1" }) game.Do(c);
			string look = RollUntil(game, false);
			string kept = run.File("tempMonster.txt");
			Assert.Contains("\"" + Name(run, "tempMonster.txt") + "\"", look);
			Assert.Contains("s\tIsRandomlyCreatedMonster\ttrue", run.File("PlayerPrefs.txt"));
			for (int i = 0; i < 60; i++)
			{
				kept = run.File("tempMonster.txt");
				game.Do("tap randomButton");
				game.Do("wait 1");
				if (game.Do("look").Contains(", locked,")) break;
			}
			Assert.Equal(kept, run.File("tempMonster.txt"));
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_DONT_TOUCH_THE_RED_BUTTON", game.Quit());
		}
	}

	// Two saves take slots 1 and 2; after a restart the starter menu lists them and picking slot 1 loads it.
	[Fact]
	public void SavedMonstersAreListedAndLoaded()
	{
		using (var run = new GameRun())
		{
			using (GameRun.Session game = run.Start())
			{
				foreach (string c in new[] { "wait 2", "tap SkipButton", "wait 1" }) game.Do(c);
				for (int i = 0; i < 2; i++)
				{
					RollUntil(game, false);
					game.Do("tap SaveMonsterButton");
					game.Do("wait 1");
				}
			}
			Assert.Contains("i\tcurrentSaveFileIndex\t2", run.File("PlayerPrefs.txt"));
			string first = Name(run, "monsterDesign1.txt"), second = Name(run, "monsterDesign2.txt");
			Assert.Equal(second, Name(run, "tempMonster.txt"));
			string[] looks = GameRun.Looks(run.Play("wait 2", "tap StarterButton", "wait 1.5", "look", "tap 1", "wait 1.5", "look"));
			Assert.Contains("\"" + first + "\"", looks[0]);
			Assert.Contains("\"" + second + "\"", looks[0]);
			Assert.Contains("\"DRESS\" \"" + first + "\"", looks[1]);
		}
	}

	// Five slots, then the oldest is overwritten.
	[Fact]
	public void TheSixthSaveOverwritesTheFirstSlot()
	{
		using (var run = new GameRun())
		{
			run.Play(new[] { "wait 2", "tap SkipButton", "wait 1" }.Concat(Enumerable.Repeat(new[] { "tap SaveMonsterButton", "wait 0.5" }, 6).SelectMany(c => c)).ToArray());
			Assert.Equal(5, Directory.GetFiles(run.Data, "monsterDesign*.txt").Length);
			Assert.Contains("i\tnextOverwriteIndex\t2", run.File("PlayerPrefs.txt"));
		}
	}
}

/*
 * Plays sound files to the monster after calming it, then checks its looks for whether it
 * listened, talked back and earned the achievement.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class TalkTests
{
	static readonly string[] Calm = { "wait 2", "tap SkipButton", "wait 1.5", "tap _L_Elbow", "wait 1.2" };

	/// <summary>
	/// Points at the data folder beside the test binaries, so the path holds whatever the working
	/// directory is.
	/// </summary>
	static string Say(string wav)
	{
		return "say " + Path.Combine(AppContext.BaseDirectory, "data", wav);
	}

	// A spoken word starts a recording; the monster plays back what it heard, mouth moving, until it ends.
	[Fact]
	public void TheMonsterRepeatsWhatItHeard()
	{
		using (var run = new GameRun())
		{
			// Eight looks a tenth of a second apart sample the playback, so that one of them can
			// catch the mouth moving.
			var commands = Calm.Concat(new[] { Say("hello.wav"), "wait 1.5", "look" }).Concat(Enumerable.Repeat(new[] { "wait 0.1", "look" }, 8).SelectMany(c => c));
			string output = run.Play(commands.Concat(new[] { "wait 2", "look" }).ToArray());
			string[] looks = GameRun.Looks(output);
			Assert.Contains("anim ListenLoop", looks[0]);
			Assert.Contains(looks, l => l.Contains("talking, mouth 0.04"));
			Assert.DoesNotContain("talking", looks.Last());
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_IS_THIS_THING_ON", output);
		}
	}

	// A quiet room records nothing.
	[Fact]
	public void QuietRecordsNothing()
	{
		using (var run = new GameRun())
		{
			string output = run.Play(Calm.Concat(new[] { Say("quiet.wav"), "wait 1", "look", "wait 2", "look" }).ToArray());
			Assert.All(GameRun.Looks(output), l => Assert.DoesNotContain("ListenLoop", l));
			Assert.DoesNotContain("talking", output);
			Assert.DoesNotContain("IS_THIS_THING_ON", output);
		}
	}
}

using System.Linq;
using Xunit;

public class TutorialTests
{
	static string[] Times(int n, params string[] commands) { return Enumerable.Repeat(commands, n).SelectMany(c => c).ToArray(); }

	// Taps move the tutorial on, and the skip button ends it for good.
	[Fact]
	public void TutorialAdvancesAndCanBeSkipped()
	{
		using (var run = new GameRun())
		{
			string[] looks = GameRun.Looks(run.Play("wait 2", "tap MonsterWindow", "wait 1.5", "tap MonsterWindow", "wait 1.5", "look", "tap SkipButton", "wait 1", "look"));
			Assert.Contains("tutorial DO_YOU_SEE_ME", looks[0]);
			Assert.DoesNotContain("tutorial", looks[1]);
			Assert.DoesNotContain("tutorial", GameRun.Looks(run.Play("wait 2", "look"))[0]);
		}
	}

	// Every step, from the first words through dressing up, the make button and the premade monsters, to the end.
	[Fact]
	public void TutorialRunsToTheEnd()
	{
		using (var run = new GameRun())
		{
			string output = run.Play(
				new[] { "wait 2" }.Concat(Times(6, "tap MonsterWindow", "wait 1.5")).ToArray(),
				new[] { "tap _Back2_JNT", "wait 1.5" }.Concat(Times(8, "tap _Back2_JNT", "wait 0.4")).Concat(new[] { "wait 2" }).ToArray(),
				Times(4, "tap MonsterWindow", "wait 1.5"),
				new[] { "tap Body", "wait 3", "tap blueSkin", "wait 1.5", "tap TongueSliderOk", "wait 1.5", "tap MonsterWindow", "wait 1.5" },
				new[] { "tap Head", "wait 3", "tap winterHat", "wait 1.5", "tap TongueSliderOk", "wait 1.5", "tap MonsterWindow", "wait 1.5" },
				new[] { "tap Face", "wait 3", "tap eyesFull", "wait 1.5", "tap Eyes0", "wait 1.5", "tap EyeSliderOk", "wait 1.5" },
				Times(2, "tap MonsterWindow", "wait 3").Concat(new[] { "tap MakeButton", "wait 2", "tap MenuExitButton", "wait 2" }).Concat(Times(3, "tap MonsterWindow", "wait 3")).ToArray(),
				new[] { "tap StarterButton", "wait 3", "wait 5" }.Concat(Times(5, "tap MonsterWindow", "wait 3")).ToArray());
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_PROFESSOR", output);
			Assert.DoesNotMatch("(?m)^Exception:", output);
		}
	}

	// The photo scene's own tutorial: a touch, another, the gyro button, a move, a turn and a pinch complete it.
	[Fact]
	public void PhotoTutorialRunsThroughItsSteps()
	{
		using (var run = new GameRun())
		{
			string output = run.Play("wait 2", "tap SkipButton", "wait 1", "tap cameraButton", "wait 4", "tap _Back2_JNT", "wait 2", "tap _Back2_JNT", "wait 2",
				"tap GyroButton", "wait 2", "look", "drag _Back3_JNT 0 50", "wait 2", "drag _Back2_JNT 100 0", "wait 2", "pinch 100", "wait 2", "look");
			string[] looks = GameRun.Looks(output);
			Assert.Contains("tutorial GYRO_MOVE", looks[0]);
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_PHOTOGRAPHER", output);
			Assert.DoesNotContain("tutorial", looks[1]);
		}
	}
}

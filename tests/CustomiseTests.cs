using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class CustomiseTests
{
	static readonly string[] ToHome = { "wait 2", "tap SkipButton", "wait 1" };

	static float[] Saved(GameRun run, string name)
	{
		string line = Regex.Match(run.File("tempMonster.txt"), @"^\w+;" + Regex.Escape(name) + ";(.*)$", RegexOptions.Multiline).Groups[1].Value;
		return line.Trim().Split(';').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
	}

	// Where a tap on the right elbow put the finger, each time, in order.
	static string[] Elbow(string output) { return Regex.Matches(output, @"tap _R_Elbow at (\(.*\))").Select(m => m.Groups[1].Value).ToArray(); }

	// A skin and its hue, the right eye's size and the mouth's shape, changed through the menus, are saved on leaving,
	// after the camera has been turned and zoomed.
	[Fact]
	public void ChangedPartsAreSavedOnLeaving()
	{
		using (var run = new GameRun())
		{
			string output = run.Play(ToHome.Concat(new[]
			{
				"tap Body", "wait 1", "tap blueSkin", "wait 1", "drag TongueSliderBar 150 0", "wait 0.5", "tap TongueSliderOk", "wait 1",
				"tap Face", "wait 1", "tap eyesFull", "wait 1", "tap Eyes0", "wait 1", "drag EyeSlider1Bar 0 60", "wait 0.5", "tap EyeSliderOk", "wait 1",
				"tap Mouth", "wait 1", "tap squareTeeth", "wait 1", "drag LeftJoystick 0 30", "wait 0.5", "tap MouthJoysticksOk", "wait 1",
				"tap _R_Elbow", "drag MonsterWindow 200 0", "wait 1", "tap _R_Elbow", "pinch 150", "wait 1", "tap _R_Elbow", "tap MenuExitButton", "wait 2",
			}).ToArray());
			Assert.Equal(3, Elbow(output).Distinct().Count());
			Assert.Equal(1, Saved(run, "activeSkinIndex")[0]);
			Assert.InRange(Saved(run, "bodyHue")[0], 0.7f, 0.8f);
			Assert.InRange(Saved(run, "sliders.rightEye.sliderValue")[0], 0.8f, 0.87f);
			Assert.InRange(Saved(run, "joints.rightEyeJNT.scale")[0], 1.3f, 1.37f);
			Assert.Equal(1, Saved(run, "activeMouthIndex")[0]);
			Assert.InRange(Saved(run, "joints.mouthLowerMidJNT.position")[0], -0.013f, -0.009f);
			Assert.InRange(Saved(run, "mouthJoystick1Y")[0], 0.3f, 0.4f);
		}
	}

	// A swiped strip commits the skin it stops on while unlocked; a locked one is only previewed.
	[Fact]
	public void SwipingCommitsOnlyUnlockedSkins()
	{
		using (var run = new GameRun())
		{
			run.Play(ToHome.Concat(new[] { "tap Body", "wait 1", "drag plainSkin -180 0", "wait 2", "tap MenuExitButton", "wait 2" }).ToArray());
			Assert.Equal(3, Saved(run, "activeSkinIndex")[0]);
			string output = run.Play("wait 2", "tap Body", "wait 1", "drag lavaSkin -700 0", "wait 2", "tap MenuExitButton", "wait 2");
			Assert.Equal(3, Saved(run, "activeSkinIndex")[0]);
			Assert.DoesNotContain("KING_DIVA", output);
		}
	}
}

using System.Linq;
using Xunit;

public class NameTests
{
	// Job 13: the name listing opens the keyboard on the current name; a long name is cut to 14 letters and saved.
	[Fact]
	public void TypedNameIsCutToFourteenAndSaved()
	{
		using (var run = new GameRun())
		{
			string output = run.Play("wait 2", "tap SkipButton", "wait 1", "drag Body -500 0", "wait 1", "tap NameInfo", "wait 1", "type Bartholomew the Great", "wait 0.5", "enter", "wait 1",
				"look", "tap SaveMonsterButton", "wait 1", "tap NameInfo", "wait 1", "type ", "enter", "wait 1", "look");
			string[] looks = GameRun.Looks(output);
			Assert.Contains("\"Bartholomew th\"", looks[0]);
			Assert.Contains("string;name;Bartholomew th", run.File("monsterDesign1.txt"));
			Assert.Contains("Keyboard opens with \"Bartholomew th\"", output);
			Assert.DoesNotContain("Bartholomew", looks[1]);
		}
	}
}

using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class NameTests
{
	// A tap on the description under the name opens the keyboard on it, and 100 typed letters keep 80 while the
	// name stays; the name listing opens the keyboard on the name, and a long name is cut to 14 letters; both are saved,
	// and an empty name or description is taken as typed; a name edit closed by a tap leaves the description's
	// keyboard to open.
	[Fact]
	public void TypedNameAndDescriptionAreCutAndSaved()
	{
		using (var run = new GameRun())
		{
			string typed = string.Concat(Enumerable.Repeat("abcdefghij", 10));
			string output = run.Play(
				new[] { "wait 2", "tap SkipButton", "wait 1", "tap DescriptionCollider", "wait 2", "look", "type " + typed, "wait 0.5", "enter", "wait 1",
					"tap SaveMonsterButton", "wait 1" },
				new[] { "drag Body -500 0", "wait 1", "tap NameInfo", "wait 1", "type Bartholomew the Great", "wait 0.5", "enter", "wait 1", "look",
					"tap SaveMonsterButton", "wait 1" },
				new[] { "tap NameInfo", "wait 1", "type ", "enter", "wait 1", "tap DescriptionCollider", "wait 2", "type ", "enter", "wait 1", "look",
					"tap SaveMonsterButton", "wait 1" },
				new[] { "tap NameInfo", "wait 1", "tap MonsterWindow", "wait 1", "tap DescriptionCollider", "wait 2", "look" });
			string[] looks = GameRun.Looks(output);
			Assert.Matches("keyboard \"(.+)\", texts .*\"\\1\"", looks[0]);
			string name = Regex.Match(looks[0], "texts \"HOME\" \"([^\"]+)\"").Groups[1].Value;
			Assert.Contains("string;name;" + name + "\n", run.File("monsterDesign1.txt"));
			Assert.Contains("string;description;" + typed.Substring(0, 80) + "\n", run.File("monsterDesign1.txt"));
			Assert.Contains("\"Bartholomew th\"", looks[1]);
			Assert.Contains("string;name;Bartholomew th\n", run.File("monsterDesign2.txt"));
			Assert.Contains("Keyboard opens with \"Bartholomew th\"", output);
			Assert.DoesNotContain("Bartholomew", looks[2]);
			Assert.Contains("string;description;\n", run.File("monsterDesign3.txt"));
			Assert.Contains("keyboard", looks[3]);
		}
	}
}

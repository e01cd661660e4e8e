using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class BootTests
{
	// A first start begins the tutorial and saves the monster; a second start loads it and counts the use.
	[Fact]
	public void FirstStartSavesTheMonsterAndASecondStartLoadsIt()
	{
		using (var run = new GameRun())
		{
			string first = run.Play("wait 2", "look");
			Assert.True(File.Exists(Path.Combine(run.Data, "tempMonster.txt")), first);
			Assert.Contains("scene HomeMenu", first);
			Assert.Contains("tutorial HEY_YOU", first);
			Assert.DoesNotMatch("(?m)^Exception:", first);
			string name = Regex.Match(run.File("tempMonster.txt"), @"^string;name;(.*)$", RegexOptions.Multiline).Groups[1].Value.Trim();

			string second = run.Play("wait 2", "look");
			Assert.DoesNotContain("Missing", second);
			Assert.DoesNotMatch("(?m)^Exception:", second);
			Assert.Contains(name, second);
			Assert.Contains("i\tAppUsageCounter\t2", run.File("PlayerPrefs.txt"));
		}
	}
}

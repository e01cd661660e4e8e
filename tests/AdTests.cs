using Xunit;

public class AdTests
{
	// After five minutes the in-house ad opens (over a sleeping monster, once it wakes); its make button goes to Make.
	[Fact]
	public void InHouseAdOpensAndLeadsToMake()
	{
		using (var run = new GameRun())
		{
			string[] looks = GameRun.Looks(run.Play("wait 2", "tap SkipButton", "wait 300", "tap MonsterWindow", "wait 2", "look", "tap MakeButton", "wait 2", "look"));
			Assert.Contains("state POPUP, room Home", looks[0]);
			Assert.Contains("state POSING, room Make", looks[1]);
		}
	}
}

using Xunit;

public class SleepTests
{
	// Left alone in Home the monster falls asleep; a touch on the screen beside it wakes it back into Home.
	[Fact]
	public void IdleMonsterFallsAsleepAndATouchWakesIt()
	{
		using (var run = new GameRun())
		{
			string output = run.Play("wait 2", "tap SkipButton", "wait 45", "look", "swipe 100 500 100 500", "look");
			string[] looks = GameRun.Looks(output);
			Assert.Contains("state SLEEPING, room Sleep, mode HOME, anim Sleeping", looks[0]);
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_SLEEPY_HEAD", output);
			Assert.Matches("state HOME, room Home, mode HOME, anim (RockThrow|Rockstar)", looks[1]);
		}
	}
}

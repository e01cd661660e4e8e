using Xunit;

public class PettingTests
{
	// Taps, a slap across the back, a sweep across the feet, a back rub (up, down and up across it), and five
	// interruptions in a row.
	[Fact]
	public void TouchesOnTheMonsterPlayTheirReactions()
	{
		using (var run = new GameRun())
		{
			string output = run.Play("wait 2", "tap SkipButton", "wait 3",
				"tap _L_Elbow", "look", "wait 3", "swipe 600 559 150 559", "look", "wait 3", "swipe 480 410 290 410", "look", "wait 3",
				"swipe 384 500 384 620", "swipe 384 620 384 500", "swipe 384 500 384 620", "wait 3",
				"tap _L_Elbow", "tap _L_Elbow", "tap _L_Elbow", "tap _L_Elbow", "tap _L_Elbow", "tap _L_Elbow", "look");
			string[] looks = GameRun.Looks(output);
			Assert.Contains("anim LeftArm", looks[0]);
			Assert.Contains("anim SlapLeft", looks[1]);
			Assert.Contains("anim Sweep", looks[2]);
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_OOPS", output);
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_TICKLER", output);
			Assert.Contains("anim MadStart", looks[3]);
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_UPSET", output);
		}
	}
}

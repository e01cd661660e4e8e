using Xunit;

public class HintTests
{
	// On the third start, three minutes awake at home bring the rate-me prompt (its Yes goes to the plugin);
	// five minutes bring a hint.
	[Fact]
	public void RateMeAndHintShowWhileAtHome()
	{
		using (var run = new GameRun())
		{
			run.Play("wait 2", "tap SkipButton", "wait 1");
			run.Play("wait 2");
			using (GameRun.Session game = run.Start())
			{
				game.Do("wait 2");
				bool rated = false, hinted = false;
				for (int i = 0; i < 30 && !hinted; i++)
				{
					game.Do("tap _L_Elbow");
					game.Do("wait 19");
					string look = game.Do("look");
					if (look.Contains("state RATE_ME") && !rated)
					{
						rated = game.Do("tap TutorialBeginButton").Contains("Android.RateTapped()");
						Assert.True(rated);
					}
					hinted = look.Contains("hint showing");
				}
				Assert.True(rated);
				Assert.True(hinted);
			}
		}
	}
}

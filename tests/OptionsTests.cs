using Xunit;

public class OptionsTests
{
	// The options popup: sound toggles saved, credits paged, and the disclaimer closes back into the options.
	[Fact]
	public void OptionsToggleSoundAndShowPages()
	{
		using (var run = new GameRun())
		{
			string[] looks = GameRun.Looks(run.Play("wait 2", "tap SkipButton", "wait 1", "drag Body -500 0", "wait 1", "tap Options", "wait 1", "look",
				"tap OptionsButton", "wait 1", "tap MusicToggle", "wait 0.5", "tap MusicToggle", "wait 0.5", "tap FXToggle", "wait 0.5",
				"tap OptionsCancelButton2", "wait 1", "tap CreditsButton", "wait 1.5", "tap NextArrow", "wait 1", "tap BackArrow", "wait 1",
				"tap PagesCancelButton", "wait 1.5", "tap DisclaimerButton", "wait 1.5", "tap PagesCancelButton", "wait 1.5",
				"tap OptionsCancelButton", "wait 1", "look"));
			Assert.Contains("state OPTIONS_MENU", looks[0]);
			Assert.Contains("state HOME", looks[1]);
			string prefs = run.File("PlayerPrefs.txt");
			Assert.Contains("s\tMusicOn\tTrue", prefs);
			Assert.Contains("s\tSoundFXOn\tFalse", prefs);
		}
	}

	// The Play Games button, at the far end of the parts bar, asks the sign-in stand-in, which never signs in.
	[Fact]
	public void PlayGamesButtonAsksToSignIn()
	{
		using (var run = new GameRun())
		{
			string output = run.Play("wait 2", "tap SkipButton", "wait 1", "drag Body -500 0", "wait 1", "tap GPButton", "wait 1");
			Assert.Contains("Play Games: sign-in is not available", output.Substring(output.IndexOf("drag Body")));
		}
	}
}

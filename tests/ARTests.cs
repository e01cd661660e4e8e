using Xunit;

public class ARTests
{
	internal static readonly string[] ToPhoto = { "wait 2", "tap SkipButton", "wait 1", "tap cameraButton", "wait 4", "look", "tap SkipButton", "wait 1" };

	// The camera button leads to the photo scene; the monster is turned, moved and scaled; a photo opens the
	// share menu; the menu closes; back returns home.
	[Fact]
	public void PhotoSceneShootsAndReturnsHome()
	{
		using (var run = new GameRun())
		{
			string output = run.Play(ToPhoto, new[]
			{
				"drag _Back2_JNT 100 0", "wait 0.5", "drag _Back3_JNT 0 50", "wait 0.5", "pinch 100", "wait 0.5",
				"tap ActionButton", "wait 1", "look", "tap MenuExitButton", "wait 1", "look", "tap BackButton", "wait 4", "look",
			});
			string[] looks = GameRun.Looks(output);
			Assert.Contains("scene ARScene, state AR", looks[0]);
			Assert.Contains("tutorial WELCOME_TO_AR", looks[0]);
			Assert.Contains("state SHARING", looks[1]);
			Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_CAMERA_MAN", output);
			Assert.Contains("state AR", looks[2]);
			Assert.Contains("scene HomeMenu, state HOME, room Home", looks[3]);
			Assert.DoesNotMatch("(?m)^Exception:", output);
		}
	}
}

/*
 * Drives one game through the room arrows and checks that each look reports the expected room,
 * mode and title text.
 */
using Xunit;

public class RoomTests
{
	// The arrows move Home -> Play -> Home -> Feed; the title follows.
	[Fact]
	public void ArrowsSwitchRooms()
	{
		using (var run = new GameRun())
		{
			string output = run.Play("wait 2", "tap SkipButton", "wait 1",
				"tap rightArrow", "wait 1", "look", "tap rightArrow", "wait 1", "look", "tap leftArrow", "wait 1", "look");
			string[] looks = GameRun.Looks(output);
			Assert.Contains("room Play, mode PLAY_GAME", looks[0]);
			Assert.Contains("\"PLAY\"", looks[0]);
			Assert.Contains("room Home, mode HOME", looks[1]);
			// Going left from Home lands in Feed, where the state also turns to EATING.
			Assert.Contains("state EATING, room Feed, mode FEEDING", looks[2]);
			Assert.Contains("\"FEED\"", looks[2]);
			Assert.DoesNotMatch("(?m)^Exception:", output);
		}
	}
}

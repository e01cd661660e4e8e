using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ShareTests
{
	// The photo taken in the photo scene is written and saved to the camera roll by the plugin; a tweet is cut to
	// 114 characters and, with no account on the phone, fails and gives the share menu back; a tweet left unsent gives the
	// app back; without a connection a text message is refused.
	[Fact]
	public void PhotoIsSharedThroughThePlugin()
	{
		using (var run = new GameRun())
		{
			string offline = run.Play(ARTests.ToPhoto.Concat(new[] { "tap ActionButton", "wait 1", "tap TextInvite", "wait 2", "look" }).ToArray());
			Assert.Contains("\"No internet conenction.\"", GameRun.Looks(offline).Last());
			using (run.Shop())
			{
				string output = run.Play(ARTests.ToPhoto.Concat(new[]
				{
					"tap ActionButton", "wait 1", "tap PhotoRoll", "wait 2", "tap TwitterShare", "wait 2", "type " + new string('x', 130), "wait 0.5", "enter", "wait 1",
					"look", "tap okButton", "wait 1", "tap TwitterShare", "wait 2", "type hi", "wait 0.5", "tap MenuExitButton", "wait 1",
					"tap BackButton", "wait 4", "look",
				}).ToArray());
				string photo = Path.Combine(run.Data, "MyLittleMonsterScreenshot.jpg");
				Assert.Contains("Android.SaveImageToCameraRoll(" + photo + ")", output);
				Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(photo).Take(2));
				Assert.Matches("Android.ShareWithTwitter\\(" + Regex.Escape(photo) + ", x{114}\\)", output);
				Assert.Equal(File.ReadAllBytes(photo), File.ReadAllBytes(Path.Combine(run.Data, "CameraRoll", "MyLittleMonsterScreenshot.jpg")));
				string[] looks = GameRun.Looks(output);
				Assert.Contains("\"Twitter post failed.\"", looks[1]);
				Assert.Contains("scene HomeMenu, state HOME", looks[2]);
			}
		}
	}
}

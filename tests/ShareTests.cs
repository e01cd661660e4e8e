using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ShareTests
{
	// Job 21: the photo taken in the photo scene is written and handed to the plugin's camera roll; a tweet is cut to
	// 114 characters; without a connection a text message is refused.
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
				}).ToArray());
				string photo = Path.Combine(run.Data, "MyLittleMonsterScreenshot.jpg");
				Assert.Contains("Android.SaveImageToCameraRoll(" + photo + ")", output);
				Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(photo).Take(2));
				Assert.Matches("Android.ShareWithTwitter\\(" + Regex.Escape(photo) + ", x{114}\\)", output);
			}
		}
	}
}

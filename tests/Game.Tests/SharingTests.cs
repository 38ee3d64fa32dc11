using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J7: screenshot, post and tweet through the platform's implementation, Android share.</summary>
	public class SharingTests : TestBase
	{
		SocialsWrapperScript Socials(RuntimePlatform platform)
		{
			Host.SetPlatform(platform);
			SocialsWrapperScript socials = null;
			Open("Home", s => socials = Add<SocialsWrapperScript>("Socials"), "Home");
			return socials;
		}

		// On a device the engine saves the screenshot under persistentDataPath, where the wrapper
		// looks; the editor saves it in the project folder, so there the wait times out.
		[Theory]
		[InlineData(RuntimePlatform.Android, "saved", 0.1f)]
		[InlineData(RuntimePlatform.OSXEditor, "timeout", 5.1f)]
		public void ScreenshotIsReportedAndPostsReachTheImplementation(RuntimePlatform platform, string result, float seconds)
		{
			var socials = Socials(platform);
			string reported = null;
			socials.OnScreenshotSucceed += () => reported = "saved";
			socials.OnScreenshotTimeout += () => reported = "timeout";
			socials.MakeScreenshot();
			Host.Run(seconds - 0.2f);
			Assert.Null(reported);
			Host.Run(0.2f);
			Assert.Equal(result, reported);
			File.Delete("flute.png");
			socials.PostMessage();
			socials.TweetMessage();
			Assert.Equal(new[] { "Log: FACEBOOK INIT", "Log: TWITTER INIT", "Log: FACEBOOK POST MESSAGE", "Log: TWITTER POST MESSAGE" },
				Host.LogLines.Where(l => l.Contains("FACEBOOK") || l.Contains("TWITTER")));
		}

		[Theory]
		[InlineData(RuntimePlatform.Android, 1)]
		[InlineData(RuntimePlatform.OSXEditor, 0)]
		public void ShareSavesThePictureAndBuildsTheAndroidIntent(RuntimePlatform platform, int intents)
		{
			Socials(platform).ShareScreenshot();
			Host.Step();
			Assert.Single(Directory.GetFiles(Folder, "*.png"));
			Assert.Equal(intents, Host.LogLines.Count(l => l.Contains("currentActivity.Call(startActivity, <android.content.Intent>)")));
			Assert.Equal(intents, Host.LogLines.Count(l => l.Contains("Uri.CallStatic(parse, \"file://" + Folder)));
		}
	}
}

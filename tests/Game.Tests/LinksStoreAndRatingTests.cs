/*
 * Checks that the link buttons, the buy popup and the rate prompt reach the player through
 * Application.OpenURL or an Android alert dialog, by reading the host's log lines. Url and Dialog
 * are log markers that the helpers strip or count. Launch resets the host, sets the platform,
 * wakes RateMeScript on Splash and then loads Home, and Resume marks one more session. The rate
 * tests chain launches, so the answer kept by one launch decides whether the next launch prompts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>J6: links open through the engine, the buy popup, the rate prompt.</summary>
	public class LinksStoreAndRatingTests : TestBase
	{
		/// <summary>
		/// Url prefixes each logged OpenURL call, and Dialog marks the creation of an alert dialog
		/// builder, which the rate tests count as one prompt shown.
		/// </summary>
		const string Url = "Log: Application.OpenURL: ", Dialog = "new AndroidJavaObject(android/app/AlertDialog$Builder";

		static int Count(string part) { return Host.LogLines.Count(l => l.Contains(part)); }

		/// <summary>
		/// Lists every opened URL in log order with the prefix cut off, so the array assertions
		/// check both the order and the number of links opened.
		/// </summary>
		static string[] Urls() { return Host.LogLines.Where(l => l.StartsWith(Url)).Select(l => l.Substring(Url.Length)).ToArray(); }

		[Fact]
		public void LinksOpenThroughTheEngine()
		{
			buttonURLs links = null;
			Open("Home", s =>
			{
				new GameObject("SFX") { tag = "SFX" }.AddComponent<SFXController>();
				links = Add<buttonURLs>("Canvas");
				var panel = Child(links.transform, "PausedPanel");
				foreach (var name in new[] { "Reset", "ResetPanel", "Confirmed" })
					Child(panel, name);
			}, "Home");
			links.OpenTwitter();
			links.OpenWWW();
			links.OpenFB();
			// Each call opens one link, so three calls give exactly these three URLs in call
			// order.
			Assert.Equal(new[] { "https://twitter.com/ExampleStudio", "http://studio.example", "fb://profile/000000000000000" }, Urls());
		}

		[Theory]
		[InlineData(false, "market://details?id=com.example.app")]
		[InlineData(true, "amzn://apps/android?p=com.example.app")]
		public void BuyPopupShowsHidesOnBackAndOpensItsStore(bool amazon, string url)
		{
			BuyPopupScript popup = null;
			Image button = null;
			// This sprite becomes the popup's Amazon image, and the button should show it only
			// when _isAmazon is true.
			Sprite amazonImage = Host.MakeSprite("amazon", 10f, 10f);
			Open("Home", s =>
			{
				button = new GameObject("Buy").AddComponent<Image>();
				popup = Add<BuyPopupScript>("BuyPopup", ("_isAmazon", amazon), ("_amazonButtonImage", amazonImage), ("_buyButtonImage", button));
				popup.gameObject.AddComponent<CanvasScaler>();
			}, "Home");
			// One step lets the popup start, so it is then hidden and has picked its button
			// sprite.
			Host.Step();
			Assert.False(popup.gameObject.activeSelf);
			Assert.Equal(amazon, button.sprite == amazonImage);
			popup.ShowPopup();
			Host.PressKey(KeyCode.Escape);
			Host.Step();
			Assert.False(popup.gameObject.activeSelf);
			popup.ShowPopup();
			// BuyUrl both hides the popup and opens the store given by InlineData: a market link
			// normally, an amzn link for Amazon.
			popup.BuyUrl();
			Assert.False(popup.gameObject.activeSelf);
			// Back from the store, the level camera must not stay blocked.
			Assert.False(PublicStatics.matteSceneisPlaying);
			Assert.Equal(new[] { url }, Urls());
		}

		RateMeScript rate;

		// One launch: the rate script wakes on the first screen, then the home screen loads.
		void Launch(RuntimePlatform platform, bool amazon = false)
		{
			Host.Reset();
			Host.SetPlatform(platform);
			// The builder adds RateMeScript only on Splash, so the following Home load does not
			// create a second one.
			Open("Splash", s => { if (s == "Splash") rate = Add<RateMeScript>("RateMe", ("_isAmazon", amazon)); }, "Splash", "Home");
			Application.LoadLevel(1);
			Host.Step();
		}

		static void Resume()
		{
			// A pause followed by a resume counts as one return to the app.
			Host.ApplicationPause(true);
			Host.ApplicationPause(false);
		}

		[Theory]
		[InlineData(RuntimePlatform.OSXEditor, "This is ont an iOS platform")]
		[InlineData(RuntimePlatform.Android, Dialog)]
		public void RatePromptComesEveryThirdSession(RuntimePlatform platform, string prompt)
		{
			Launch(platform);
			Resume();
			// The first resume shows nothing and the second shows the prompt once; after a fresh
			// launch two more resumes add none, so the count stays at one.
			Assert.Equal(0, Count(prompt));
			Resume();
			Assert.Equal(1, Count(prompt));
			Launch(platform);
			Resume();
			Resume();
			Assert.Equal(1, Count(prompt));
			Assert.DoesNotContain(Host.LogLines, l => l.StartsWith("Exception"));
		}

		/// <summary>
		/// Answer 0 opens the platform's store, 2 opens nothing and prompts no more, and 1 opens
		/// nothing but prompts again on the next launch. On iPhone the OS string picks the URL, so
		/// 6.1.3 gets the reviews page and 9.3 the app page.
		/// </summary>
		[Theory]
		[InlineData(RuntimePlatform.Android, null, false, 0, "market://details?id=app_id", 0)]
		[InlineData(RuntimePlatform.Android, null, true, 0, "amzn://apps/android?p=app_id", 0)]
		[InlineData(RuntimePlatform.Android, null, false, 2, null, 0)]
		[InlineData(RuntimePlatform.Android, null, false, 1, null, 1)]
		[InlineData(RuntimePlatform.IPhonePlayer, "iPhone OS 6.1.3", false, 0, "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=app_id", 0)]
		[InlineData(RuntimePlatform.IPhonePlayer, "iPhone OS 9.3", false, 0, "itms-apps://itunes.apple.com/app/idapp_id", 0)]
		public void RateAnswerOpensItsStoreAndIsKept(RuntimePlatform platform, string os, bool amazon, int answer, string url, int promptsNextLaunch)
		{
			Launch(platform, amazon);
			Host.SetSystemInfo(null, os);
			// Android's dialog buttons leave a code for the main thread; iOS's plugin sends a message.
			if (platform == RuntimePlatform.Android)
				Host.SetField(typeof(RateMeScript), "_AndroidCallback", answer);
			else
				rate.SendMessage("RateMeCallback", answer.ToString());
			Host.Step();
			// SingleOrDefault gives null when nothing opened, which matches the null rows, and
			// throws if more than one URL opened.
			Assert.Equal(url, Urls().SingleOrDefault());
			Resume();
			Resume();
			// Within the same launch, two resumes after answering show no dialog and log no
			// exception.
			Assert.Equal(0, Count(Dialog) + Count("Exception"));
			Launch(platform, amazon);
			Resume();
			Resume();
			Assert.Equal(promptsNextLaunch, Count(Dialog) + Count("Exception"));
		}
	}
}

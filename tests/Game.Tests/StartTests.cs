/*
 * Builds the splash scene through the builder given to Open, then advances engine time to check
 * that the timer loads Home on time, or that with a date checker it stays and shows the expiry
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>J1: the splash waits and opens the home screen, behind the date check.</summary>
	public class StartTests : TestBase
	{
		private Text text;

		/// <summary>
		/// Adds objects only for the Splash scene, so Home opens empty.
		/// </summary>
		private void Splash(string scene, bool en, bool checker)
		{
			if (scene != "Splash")
				return;
			var black = new GameObject("Black") { tag = "BLACKSCREEN" };
			black.AddComponent<Animator>();
			text = new GameObject("Text").AddComponent<Text>();
			var timer = Add<SplashScreenTimer>("Splash", ("EN", en), ("_text", text));
			if (checker)
				Host.SetField(timer, "_timeChecker", Add<TimeProtectorScript>("Checker", ("url", "http://127.0.0.1:9/timer.php")));
		}

		[Theory]
		[InlineData(false, 5f)]
		[InlineData(true, 8.2f)]
		public void SplashLoadsHomeAfterItsTime(bool en, float seconds)
		{
			Open("Splash", s => Splash(s, en, false), "Splash", "Home");
			// Checks 0.1 s before the expected time and 0.1 s after it, for example 4.9 and 5.1 s
			// when en is false.
			Host.Run(seconds - 0.1f);
			Assert.Equal("Splash", Application.loadedLevelName);
			Host.Run(0.2f);
			Assert.Equal("Home", Application.loadedLevelName);
		}

		[Fact]
		public void UnreachableDateServerKeepsTheSplashAndShowsTheExpiryText()
		{
			Open("Splash", s => Splash(s, false, true), "Splash", "Home");
			for (int i = 0; i < 200 && string.IsNullOrEmpty(text.text); i++)
			{
				Host.Run(0.1f);
				System.Threading.Thread.Sleep(20);
			}
			Assert.StartsWith("Remember, remember", text.text);
			Host.Run(10f);
			Assert.Equal("Splash", Application.loadedLevelName);
		}
	}
}

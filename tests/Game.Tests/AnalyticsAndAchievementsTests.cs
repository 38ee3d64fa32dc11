using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J8: the service wrappers are persistent singletons; achievements reach the game service.</summary>
	public class AnalyticsAndAchievementsTests : TestBase
	{
		[Fact]
		public void WrappersOutliveSceneLoadsAndAchievementsReachTheService()
		{
			// Both screens carry the wrappers: the copies on the second one give way to the first ones.
			Open("Splash", s =>
			{
				Add<AnalyticsWrapperScript>("Analytics " + s);
				Add<GameCenterManagerScript>("GameCenter " + s);
				Add<SocialsWrapperScript>("Socials " + s);
			}, "Splash", "Home");
			var analytics = AnalyticsWrapperScript.Instance;
			var gameCenter = GameCenterManagerScript.Instance;
			var socials = SocialsWrapperScript.Instance;
			Application.LoadLevel("Home");
			Host.Step();
			Host.Step();
			Assert.Same(analytics, AnalyticsWrapperScript.Instance);
			Assert.Same(gameCenter, GameCenterManagerScript.Instance);
			Assert.Same(socials, SocialsWrapperScript.Instance);
			Assert.True(analytics && gameCenter && socials);
			foreach (var copy in new[] { "Analytics Home", "GameCenter Home", "Socials Home" })
				Assert.Null(GameObject.Find(copy));
			GameCenterManagerScript.Instance.Achieved(20);
			Assert.Contains("Log: GameServices: Achieved 20 (isPL False)", Host.LogLines);
		}
	}
}

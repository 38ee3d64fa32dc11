/*
 * Each test seeds saved level scores in PlayerPrefs, opens the map scene, and checks the points'
 * materials and lock flags, the marker, the fade panel and the camera clip's time for progress,
 * scrolling and level loading.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J5: the world map shows saved progress, scrolls on a drag and opens a tapped open level.</summary>
	public class WorldMapTests : MenuScene
	{
		[Fact]
		public void ATapOnAnOpenPointOpensItsLevelWithTheMarkerOnTheLastPlayed()
		{
			// Scores of 3, then -10, then none must show as three points, new, and locked.
			PlayerPrefs.SetInt("01_3x3", 3);
			PlayerPrefs.SetInt("02_3x3", -10);
			PlayerPrefs.SetInt("LastPlayLevel", 1);
			PublicStatics.lastPlayedLvl = 0;
			Open("Map");
			Host.Step();
			Assert.Equal(new[] { "MapPointsLvlPoint3", "MapPointsLvlNew", "MapPointsLvlLocked" }, Points.Select(p => p.GetComponent<Renderer>().sharedMaterial.name));
			Assert.Equal(new[] { false, false, true }, Points.Select(p => p.IsLevelLocked));
			Assert.Equal(Points[0].transform.parent.position + Vector3.up, Marker.transform.position);
			// Only the point shown as new has its cube's Animate trigger set.
			Assert.Equal(new[] { false, true, false }, Points.Select(p => Host.TakeTrigger(p.transform.parent.Find("Cube").GetComponent<Animator>(), "Animate")));

			Tap(640, 360, 360);
			Host.Run(0.5f);
			Assert.True(Canvas.transform.Find("FadePanel").GetComponent<CanvasGroup>().alpha > 0f);
			Assert.Equal("Map", Application.loadedLevelName);
			// The level loads between 0.5 and 1.1 s after the tap, and the fade is already visible
			// at 0.5 s.
			Host.Run(0.6f);
			Assert.Equal("02_3x3", Application.loadedLevelName);
		}

		[Theory]
		[InlineData(-1, 100)]
		[InlineData(0, 0)]
		public void ADragScrollsTheMapAndLikeATapOnALockedPointOpensNoLevel(int saved, int drag)
		{
			PlayerPrefs.SetInt("02_3x3", saved);
			Open("Map");
			Host.Step();
			// A drag of 100 must advance the camera clip past 0.5 s, and a drag of 0 must not.
			Tap(640, 360 + drag, 360);
			Host.Run(1.5f);
			Assert.Equal("Map", Application.loadedLevelName);
			Assert.Equal(drag > 0, CameraClip.time > 0.5f);
		}

		[Fact]
		public void AScrollReleasedOverAButtonSlowsToAStop()
		{
			Open("Map");
			Host.PressMouse(640, 360);
			Host.Step();
			for (int i = 1; i <= 10; i++)
			{
				Host.MoveMouse(640, 360 - 2 * i);
				Host.Step();
			}
			Host.SetPointerOverUI(true);
			Host.ReleaseMouse(640, 340);
			Host.Run(5f);
			Assert.InRange(CameraClip.time, 0.5f, 5f);
		}

		[Theory]
		[InlineData(3, false)]
		[InlineData(2, true)]
		public void ACheckpointReachedWithTooFewPointsShowsItsHint(int firstScore, bool hint)
		{
			PlayerPrefs.SetInt("01_3x3", firstScore);
			PlayerPrefs.SetInt("02_3x3", 1);
			GameObject panel = null;
			// A first score of 2 falls below the minimum of 3, so the panel shows, while a score
			// of 3 keeps it hidden.
			Extra = () => Add<CheckPointInfo>("CheckPointInfo", ("infoPanel", new[] { panel = new GameObject("InfoPanel") }),
				("_InfoTowers", new[] { panel }), ("_minimumPointForCheckPoint", new[] { 3 }), ("afterCheckPointLevels", new[] { 3 }));
			Open("Map");
			Host.Run(0.1f);
			Assert.Equal(hint, panel.activeSelf);
		}
	}
}

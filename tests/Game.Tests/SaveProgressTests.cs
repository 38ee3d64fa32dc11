/*
 * Unlocks every level from the home screen and restarts at the map to check that all three points
 * stay open, then wipes the save, by the reset panel's buttons or by ClearAllPrefabs, and checks
 * that the game is back at Home and that the next restart relocks all but the first point.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J3: progress is unlocked and wiped through the game's buttons and survives a restart.</summary>
	public class SaveProgressTests : MenuScene
	{
		/// <summary>Starts the game again at the map: engine and statics afresh, the save file kept.</summary>
		bool[] LockedAfterRestart()
		{
			Host.Reset();
			PublicStatics.lastPlayedLvl = 0;
			Open("Map");
			Host.Step();
			// Holds one flag per map point; after a wipe only the first stays unlocked.
			return Points.Select(p => p.IsLevelLocked).ToArray();
		}

		bool[] Shown(params string[] names)
		{
			return names.Select(n => Canvas.transform.Find("PausedPanel/" + n).gameObject.activeSelf).ToArray();
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void UnlockedProgressSurvivesARestartUntilWiped(bool resetPanel)
		{
			Open("Home");
			Canvas.GetComponent<GameManager>().UnlockAllScenes();
			Host.Step();
			Assert.Equal(new[] { false, false, false }, LockedAfterRestart());

			Open("Home");
			Host.Step();
			var buttons = Canvas.GetComponent<buttonURLs>();
			// Holds a nonzero level so that the reset panel path can show it goes back to 0.
			PublicStatics.lastPlayedLvl = 2;
			if (resetPanel)
			{
				buttons.ShowResetPanel();
				Assert.Equal(new[] { false, true, false }, Shown("Reset", "ResetPanel", "Confirmed"));
				buttons.ResetSaveProgress();
				Assert.Equal(new[] { false, false, true }, Shown("Reset", "ResetPanel", "Confirmed"));
				Assert.Equal(0, PublicStatics.lastPlayedLvl);
			}
			else
				Canvas.GetComponent<GameManager>().ClearAllPrefabs();
			// Runs a frame so that the return to Home has happened before the scene name is
			// checked.
			Host.Step();
			Assert.Equal("Home", Application.loadedLevelName);
			Assert.Equal(new[] { false, true, true }, LockedAfterRestart());
		}
	}
}

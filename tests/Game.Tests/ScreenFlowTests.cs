/*
 * Checks GameManager's screen flow on the MenuScene build. Buttons set GameState and load a scene,
 * scene names map to states, a cut-scene level shows its intro once, the Home scaler picks a phone
 * or tablet layout, and key A fades the board. Manager finds the live GameManager on each call
 * because every load builds a new canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>J2: screens follow GameState, scene names map to states, the cut-scene intro, scalers, the board fade.</summary>
	public class ScreenFlowTests : MenuScene
	{
		static GameManager Manager { get { return Object.FindObjectOfType<GameManager>(); } }

		/// <summary>
		/// Calls the button, steps once so the requested load completes, then checks the loaded
		/// scene's name.
		/// </summary>
		static void Press(System.Action button, string loads)
		{
			button();
			Host.Step();
			Assert.Equal(loads, Application.loadedLevelName);
		}

		[Fact]
		public void HomeAndMapButtonsSetTheStateAndLoadThatScreen()
		{
			Open("Home");
			Press(Manager.MapScene, "Map");
			Assert.Equal(GameManager.GameManagerStateMachine.Map, GameManager.GameState);
			Press(Manager.MainMenuScene, "Home");
			Assert.Equal(GameManager.GameManagerStateMachine.Home, GameManager.GameState);
		}

		[Theory]
		[InlineData("world_map", "Map")]
		[InlineData("Map_PL", "Map")]
		[InlineData("Home_EN", "Home")]
		public void ASceneNameMapsToItsState(string scene, string state)
		{
			// The build list holds only Splash and the named scene, so the state can come only
			// from that name.
			Open(scene, Build, "Splash", scene);
			Assert.Equal(state, GameManager.GameState.ToString());
		}

		[Fact]
		public void ACutSceneLevelShowsTheIntroTheFirstTimeAndSkipResumesIt()
		{
			Open("Snake_lvl1");
			// The first unlock goes to the intro, skipping returns to the level, and a second
			// unlock loads the level directly because the intro has been seen.
			Press(Manager.UnlockAllScenes, "StartCutScene");
			Press(Manager.SkipCutScene, "Snake_lvl1");
			Press(Manager.UnlockAllScenes, "Snake_lvl1");
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TheHomeScalerLaysOutTheMenuForPhoneOrTablet(bool iPhone)
		{
			PublicStatics.isiPhone = iPhone;
			Open("Home");
			Host.Step();
			// isiPhone is read while the scene starts, then set back so later tests start from
			// false.
			PublicStatics.isiPhone = false;
			var menu = Canvas.transform.Find("MENU");
			Assert.Equal(iPhone ? new Vector2(768f, 750f) : new Vector2(800f, 600f), menu.GetComponent<CanvasScaler>().referenceResolution);
			Assert.Equal(iPhone ? 4f : 0f, ((RectTransform)menu.Find("Play")).anchoredPosition.y);
			Assert.False(Canvas.transform.Find("PausedPanel/ResetPanel").gameObject.activeSelf);
			Assert.False(Canvas.transform.Find("PausedPanel/Confirmed").gameObject.activeSelf);
		}

		[Fact]
		public void KeyAFadesTheBoardOut()
		{
			Renderer block = null;
			Open("01_3x3", s =>
			{
				block = Child(new GameObject("Board") { tag = "GameBoard" }, "Block").AddComponent<MeshRenderer>();
				Add<FadeOutScene>("Fader");
			}, "01_3x3");
			Host.PressKey(KeyCode.A);
			Host.Run(1f);
			Assert.True(block.sharedMaterial.color.a < 0.01f);
		}
	}
}

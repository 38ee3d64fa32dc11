/*
 * Builds a snake level with four fields along x, the player on the second field, two straight
 * snake paths and an optional intro, then checks countdowns and strikes. Level is the builder
 * Start passes to Open. intro, columns and containerAt must be set before Start, and Level fills
 * snake, body, matte, player, failed and fields for the asserts. The snake gets a marker and a
 * RandomAudioScript through private fields, three safe fields and a 2-second attack time. fields
 * keeps column order, so a false entry in the asserts is a broken field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Apex.Steering;
using Xunit;

namespace Game.Tests
{
	/// <summary>J21: the snake runs its paths and, after each countdown, strikes the field nearest the player.</summary>
	public class SnakeLevelTests : TestBase
	{
		/// <summary>
		/// Becomes the matte's playOnStart, so setting it before Start makes the intro play.
		/// </summary>
		bool intro;
		SnakeControl snake;
		MegaWorldPathDeform body;
		MatteControler matte;
		GameObject player, failed;
		readonly List<GameObject> fields = new List<GameObject>();
		/// <summary>
		/// Field x positions; the player at -3 stands on the second, and x -1, the first entry, is
		/// where the safe-field test moves the player.
		/// </summary>
		int[] columns = { -1, -3, -5, -7 };
		/// <summary>
		/// Position of the path container, zero unless a test moves it away from the board.
		/// </summary>
		Vector3 containerAt;

		static void Path(GameObject container, string name)
		{
			var shape = Child(container, name).AddComponent<MegaShape>();
			shape.smooth = false;
			// Each path is a straight, unsmoothed segment from x -10 to x 10.
			shape.points.AddRange(new[] { new Vector3(-10, 0, 0), new Vector3(10, 0, 0) });
		}

		/// <summary>A board of four fields (the first is the first safe field, the player stands on the
		/// second), two snake paths, and with intro the cut-scene path and its matte.</summary>
		void Level(string scene)
		{
			var cam = new GameObject("Camera") { tag = "MainCamera" };
			cam.AddComponent<Camera>();
			cam.AddComponent<ShakeCamera>();
			new GameObject("SFX") { tag = "SFX" }.AddComponent<SFXController>();
			var canvas = new GameObject("Canvas1") { tag = "Canvas1" };
			canvas.AddComponent<GameControler>();
			failed = Child(canvas, "FailedPanel");
			failed.SetActive(false);
			var m = Child(canvas, "MatteControler");
			m.AddComponent<CanvasGroup>();
			m.AddComponent<AudioSource>();
			Child(m, "Text").AddComponent<Text>();
			matte = m.AddComponent<MatteControler>();
			matte.playOnStart = intro;
			matte.upMatte = Child(m, "Up").AddComponent<RectTransform>();
			matte.downMatte = Child(m, "Down").AddComponent<RectTransform>();
			matte.matteTexts = new MatteControler.Texts[0];
			matte.cameraFOVpoints = new[] { new MatteControler.FOVPoints { point = cam.transform, time = 30, FOVValue = 60 } };

			var container = new GameObject("Container") { tag = "Container" };
			container.transform.position = containerAt;
			Path(container, "SnakePath1");
			Path(container, "SnakePath2");
			Path(container, "Ellipse Shape");
			Child(container, "PlayerLocalPoint");
			Child(container, "DestroyerParticles").AddComponent<ParticleSystem>();
			var board = new GameObject("GameBoard") { tag = "GameBoard" };
			foreach (var x in columns)
			{
				var f = Child(board, "Field" + x);
				// Fields sit at z 1, the same z as the player.
				f.transform.localPosition = new Vector3(x, 0, 1);
				f.tag = "Platform";
				f.AddComponent<BoxCollider>().isTrigger = true;
				f.AddComponent<swipeBox>();
				f.AddComponent<SnakeAttackOnCube>();
				Child(Child(f, "Mesh"), "Tile").AddComponent<MeshRenderer>();
				fields.Add(f);
			}

			player = new GameObject("Tamino") { tag = "Player" };
			player.transform.position = new Vector3(-3, 0.5f, 1);
			player.AddComponent<AudioSource>();
			player.AddComponent<Apex.Units.UnitComponent>();
			player.AddComponent<PathFollow>();
			var anim = player.AddComponent<PlayerAnimationScript>();
			Host.SetField(anim, "_animator", player.GetComponent<Animator>());
			var pc = player.AddComponent<PlayerControllerScript>();
			// The Rigidbody is made kinematic so physics does not move the player, because the
			// tests place it directly.
			player.GetComponent<Rigidbody>().isKinematic = true;
			Host.SetField(pc, "_animation", anim);
			Host.SetField(pc, "_steerable", player.AddComponent<SteerableUnitComponent>());
			Child(player, "Czujka").AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);

			var s = new GameObject("Snake");
			s.AddComponent<AudioSource>();
			var b = Child(s, "snake1_1");
			b.AddComponent<MeshRenderer>();
			b.AddComponent<MegaModifyObject>();
			body = b.AddComponent<MegaWorldPathDeform>();
			var marker = Child(s, "Marker").AddComponent<MarkerScript>();
			Host.SetField(marker, "_renderer", marker.GetComponent<Renderer>());
			Host.SetField(marker, "_animation", marker.GetComponent<Animator>());
			var audio = Child(s, "Audio").AddComponent<RandomAudioScript>();
			Host.SetField(audio, "_audio", audio.GetComponent<AudioSource>());
			Host.SetField(audio, "_runClips", new List<AudioClip> { Host.MakeClip("run", 1) });
			Host.SetField(audio, "_failClips", new List<AudioClip> { Host.MakeClip("fail", 1) });
			snake = s.AddComponent<SnakeControl>();
			// Three safe fields are passed to the snake, while the board has four fields.
			snake.NumberOfSafeFields = 3;
			Host.SetField(snake, "_marker", marker);
			Host.SetField(snake, "_snakeAudio", audio);
			// With a 2-second attack time the snake is not yet released at 1.9 s and has struck by
			// 4.9 s in these tests.
			Host.SetField(s.AddComponent<SnakeAttackTimer>(), "_attackTime", 2f);
		}

		void Start()
		{
			Open("Snake_lvl1", Level, "Snake_lvl1");
		}

		[Fact]
		public void AfterTheCountdownTheSnakeBreaksThePlayersFieldAndTheCaughtPlayerFailsTheLevel()
		{
			Start();
			// No release by 1.9 s. By 4.9 s the field under the player is gone, the player is
			// caught, carried past x 0 along the path, and the failed panel is showing.
			Host.Run(1.9f);
			Assert.False(snake.ReleaseSnake);
			Host.Run(3f);
			Assert.Equal(new[] { true, false, true, true }, fields.ConvertAll(f => f.activeSelf));
			Assert.True(snake.HasTaminoEndHisLife);
			Assert.True(player.transform.position.x > 0, "carried along the path in the snake's mouth");
			Assert.True(failed.activeSelf);
		}

		/// <summary>The path container stands away from the board: the field nearest the player is
		/// struck, not the farther one that is also within reach.</summary>
		[Fact]
		public void TheSnakeStrikesTheNearestFieldWhereverItsPathsStand()
		{
			// The container is moved 10 along z, away from the board.
			containerAt = new Vector3(0, 0, 10);
			Start();
			// At x -3.4 the player is nearest field -3 and farther from field -5.
			player.transform.position = new Vector3(-3.4f, 0.5f, 1);
			Host.Run(4.9f);
			Assert.Equal(new[] { true, false, true, true }, fields.ConvertAll(f => f.activeSelf));
		}

		/// <summary>The strike that leaves one field ends the level, breaking no field, and is not run again.</summary>
		[Fact]
		public void StrikeLeavingOneFieldEndsTheLevelOnce()
		{
			// With two fields a strike would leave one, so it ends the level and both fields stay.
			columns = new[] { -1, -3 };
			Start();
			Host.Run(4.9f);
			Assert.Equal(new[] { true, true }, fields.ConvertAll(f => f.activeSelf));
			Assert.True(snake.HasTaminoEndHisLife);
		}

		[Fact]
		public void PlayerOnTheSafeFieldIsSparedAndTheSnakeTakesItsNextPath()
		{
			Start();
			Host.Run(1f);
			// Moves the player onto the first field at x -1 during the countdown.
			player.transform.position = new Vector3(-1, 0.5f, 1);
			Host.Run(0.1f);
			Assert.True(snake.ReleaseSnake);
			Host.Run(2f);
			Assert.Equal(new[] { true, false, true, true }, fields.ConvertAll(f => f.activeSelf));
			// After the strike the safe field has moved from the first field to the third.
			Assert.False(fields[0].GetComponent<SnakeAttackOnCube>().SafeField);
			Assert.True(fields[2].GetComponent<SnakeAttackOnCube>().SafeField);
			Host.Run(3.5f);
			// The next run takes SnakePath2 without catching the player, and the following release
			// comes within 1.8 more seconds.
			Assert.Equal("SnakePath2", body.path.name);
			Assert.False(snake.ReleaseSnake);
			Assert.False(snake.HasTaminoEndHisLife || failed.activeSelf);
			Host.Run(1.8f);
			Assert.True(snake.ReleaseSnake);
		}

		/// <summary>The intro runs the snake on its ellipse from 52 to 80 percent at 3 a second; the first
		/// countdown starts when it leaves the ellipse, or at once when the matte is skipped.</summary>
		[Theory]
		[InlineData(false, 11.33f)]
		[InlineData(true, 3f)]
		public void IntroHoldsTheFirstCountdownUntilTheSnakeLeavesItsPathOrTheSkip(bool skip, float release)
		{
			intro = true;
			Start();
			Host.Run(1f);
			Assert.Equal("Ellipse Shape", body.path.name);
			if (skip)
				matte.DisableMatte();
			// The release is checked in a window: not yet 0.2 s before the expected time, and done
			// 0.2 s after it.
			Host.Run(release - 1.2f);
			Assert.False(snake.ReleaseSnake);
			Assert.Equal("SnakePath1", body.path.name);
			Host.Run(0.4f);
			Assert.True(snake.ReleaseSnake);
		}
	}
}

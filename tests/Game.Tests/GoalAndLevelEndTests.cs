/*
 * Tests of how a level ends. Level builds each scene of the given build list, except Splash, as a
 * 5 by 5 board of 2-unit fields under a downward camera, with the HUD's success and failure panels
 * hidden, then runs _extra, through which each test adds its characters and items. Tests tap a
 * field or move a character, run Host for set times, then read GameControler.Instance, the panels,
 * the loaded scene and the PlayerPrefs results: points per level, best times and LastPlayLevel.
 */
using System;
using Apex.Input;
using Apex.Units;
using Apex.WorldGeometry;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>J17: the goal ends the level with success, a fall or an unsolvable board fails it.</summary>
	public class GoalAndLevelEndTests : TestBase
	{
		/// <summary>
		/// Build order: index 0 is Splash, which Level leaves empty.
		/// </summary>
		static readonly string[] Build = { "Splash", "Home", "Map", "01_3x3", "02_3x3" };

		GameObject _success, _failed;
		Text _bigScore;
		Action _extra;

		public override void Dispose()
		{
			// Unloads the level, so its solvers leave SolveSystem.OnSolve as the engine makes them.
			Host.SetSceneBuilder(null);
			// With the builder cleared, loading scene 0 builds nothing into it.
			Application.LoadLevel(0);
			Host.Step();
			base.Dispose();
		}

		/// <summary>A level: a 5x5 board of 2-unit fields around the origin, the camera above it
		/// (a tap at the screen's centre is the field at the origin), the HUD and the orbit pivot.</summary>
		void Level(string scene)
		{
			if (scene == "Splash")
				return;
			// The board's collider is 10 by 10 with its top at y 0, reaching x and z -5 to 5: five
			// fields of 2 each way.
			var floor = new GameObject("Board").AddComponent<BoxCollider>();
			floor.size = new Vector3(10f, 1f, 10f);
			floor.transform.position = new Vector3(0f, -0.5f, 0f);
			Add<GridComponent>("Grid", ("sizeX", 5), ("sizeZ", 5), ("cellSize", 2f));
			Add<InputReceiverBasic>("Input");
			var cam = new GameObject("Camera") { tag = "MainCamera" };
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3(0f, 10f, 0f);
			cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			// The orbit pivots on the board and starts turned 135 degrees.
			var orbit = Add<OrbitToNextLevel>("Orbit");
			orbit.orbitToNextLevelPivot = floor.transform;
			orbit.transform.rotation = Quaternion.Euler(0f, 135f, 0f);

			var hud = Add<GameControler>("HUD");
			hud.tag = "Canvas1";
			Child(hud.transform, "Halftone");
			_failed = Child(hud.transform, "FailedPanel");
			_success = Child(hud.transform, "SuccessPanel");
			var score = Child(_success.transform, "timeScore");
			foreach (var n in new[] { "yourBest", "highscore", "dash", "smallScore", "bigScore" })
				Child(score.transform, n).AddComponent<Text>();
			_bigScore = score.transform.Find("bigScore").GetComponent<Text>();
			var stage = Child(score.transform, "Stage Completed");
			stage.AddComponent<RectTransform>();
			Child(stage.transform, "Completed").AddComponent<RectTransform>();
			score.AddComponent<DisplayTimeScore>();
			score.AddComponent<ConvertLatinToRoman>();
			// Both panels start hidden, so a test that finds one active knows the level showed it.
			_failed.SetActive(false);
			_success.SetActive(false);
			// Runs last, so the test's objects come after the board, camera and HUD.
			if (_extra != null)
				_extra();
		}

		/// <summary>A character standing on the field at x, z, selected, with its body collider.</summary>
		static PlayerControllerScript Character(string name, float x, float z)
		{
			// Attributes 0 and feet on the board at y 0; the capsule body child is centred 1 above
			// them.
			var pc = Unit<PlayerControllerScript, PlayerAnimationScript>(name, 0, new Vector3(x, 0f, z));
			pc.tag = "Player";
			pc.GetComponent<UnitComponent>().isSelected = true;
			var body = Child(pc.transform, "ColliderCharacter").AddComponent<CapsuleCollider>();
			body.center = new Vector3(0f, 1f, 0f);
			return pc;
		}

		/// <summary>A pickup or the goal: a lit trigger on the field at x, z.</summary>
		static GameObject Item(string name, string tag, float x, float z)
		{
			var go = new GameObject(name) { tag = tag };
			go.transform.position = new Vector3(x, 0f, z);
			go.AddComponent<AudioSource>();
			var trigger = go.AddComponent<SphereCollider>();
			trigger.isTrigger = true;
			trigger.center = new Vector3(0f, 0.5f, 0f);
			Child(go.transform, "Light").AddComponent<Light>();
			go.AddComponent<CollectItem>();
			return go;
		}

		/// <summary>
		/// The middle of a 1280 by 720 screen, which the camera above the origin turns into the
		/// field at the origin.
		/// </summary>
		static void TapBoardCentre() { Click(640f, 360f); }

		[Fact]
		public void GoalAfterThePicturesWinsSavesOpensTheNextLevelAndOrbitsToIt()
		{
			// The picture lies on the way from Tamino at x -4 to the goal at 0.
			_extra = () => { Character("TAMINO", -4f, 0f); Item("Picture", "PICTURE", -2f, 0f); Item("Goal", "GOAL", 0f, 0f); };
			Open("01_3x3", Level, Build);
			TapBoardCentre();
			Host.Run(3f);

			Assert.True(GameControler.Instance.HasLevelSuccess);
			Assert.True(_success.activeSelf);
			Assert.Equal("0:01", _bigScore.text);
			// Substring(6) drops Level_ from the enum name, leaving the key 01_3x3 that the points
			// test reads directly: 3 points are saved here and -10 under the next level's key.
			Assert.Equal(3, PlayerPrefs.GetInt(GameManager.GlobalLevelsNames.Level_01_3x3.ToString().Substring(6)));
			Assert.Equal(-10, PlayerPrefs.GetInt(GameManager.GlobalLevelsNames.Level_02_3x3.ToString().Substring(6)));
			Assert.Equal(1, PlayerPrefs.GetInt("LastPlayLevel"));
			// After two more seconds the next scene in Build has been loaded.
			Host.Run(2f);
			Assert.Equal("02_3x3", Application.loadedLevelName);
			Assert.DoesNotContain(Host.LogLines, l => l.StartsWith("Exception"));
		}

		[Theory]
		[InlineData(0f, 0, 0f, 3, null)]
		[InlineData(70f, 0, 0f, 2, null)]
		[InlineData(130f, 0, 0f, 1, null)]
		[InlineData(130f, 3, 1f, 3, "0:01")]
		public void PointsGoByTimeAndTheBestIsKept(float wait, int savedPoints, float savedBest, int points, string bestShown)
		{
			if (savedPoints > 0)
			{
				PlayerPrefs.SetInt("01_3x3", savedPoints);
				PlayerPrefs.SetFloat("BestTime_01_3x3", savedBest);
			}
			_extra = () => { Character("TAMINO", -4f, 0f); Item("Goal", "GOAL", 0f, 0f); };
			Open("01_3x3", Level, Build);
			// Waiting before the tap lengthens the run: 0 s gives 3 points, 70 s gives 2 and 130 s
			// gives 1; with 3 points and a best of 1 s saved, the saved points stay and the saved
			// best shows in smallScore while highscore is hidden.
			Host.Run(wait);
			TapBoardCentre();
			Host.Run(2.5f);

			Assert.Equal(points, PlayerPrefs.GetInt("01_3x3"));
			var score = _success.transform.Find("timeScore");
			Assert.Equal(bestShown == null, score.Find("highscore").gameObject.activeSelf);
			if (bestShown != null)
				Assert.Equal(bestShown, score.Find("smallScore").GetComponent<Text>().text);
		}

		[Fact]
		public void LastLevelStaysOnItsSuccessPanel()
		{
			// A build list naming every GlobalLevelsNames value from 0 to 35 without its Level_
			// prefix.
			var build = new string[36];
			for (int i = 0; i < build.Length; i++)
				build[i] = ((GameManager.GlobalLevelsNames)i).ToString().Replace("Level_", "");
			_extra = () => { Character("TAMINO", -4f, 0f); Item("Goal", "GOAL", 0f, 0f); };
			Open("32_5x5", Level, build);
			TapBoardCentre();
			// Far longer than the two seconds after which the first test found the next level
			// loaded.
			Host.Run(8f);

			Assert.True(_success.activeSelf);
			Assert.Equal("32_5x5", Application.loadedLevelName);
			Assert.Equal(32, PlayerPrefs.GetInt("LastPlayLevel"));
		}

		[Fact]
		public void GoalDoesNothingWhileAPictureIsLeft()
		{
			// The picture at (4, 4) is off the path, so it stays uncollected.
			_extra = () => { Character("TAMINO", -4f, 0f); Item("Picture", "PICTURE", 4f, 4f); Item("Goal", "GOAL", 0f, 0f); };
			Open("01_3x3", Level, Build);
			TapBoardCentre();
			Host.Run(3f);

			Assert.Equal(1, GameControler.Instance.itemsLeftToForCollection);
			Assert.False(GameControler.Instance.HasLevelEnded);
			Assert.False(_success.activeSelf);
			Assert.False(PlayerPrefs.HasKey("LastPlayLevel"));
		}

		[Fact]
		public void GoalWinsOnlyOnceEveryPlayerHasReachedIt()
		{
			PlayerControllerScript papageno = null;
			_extra = () =>
			{
				Character("TAMINO", -4f, 0f);
				papageno = Character("PAPAGENO", 4f, 4f);
				// Papageno is deselected so the tap moves only Tamino; moving him onto the goal by
				// hand ends the level.
				papageno.GetComponent<UnitComponent>().isSelected = false;
				Item("Goal", "GOAL", 0f, 0f);
			};
			Open("01_3x3", Level, Build);
			TapBoardCentre();
			Host.Run(3f);
			Assert.False(GameControler.Instance.HasLevelEnded);

			papageno.transform.position = Vector3.zero;
			Host.Run(1f);
			Assert.True(GameControler.Instance.HasLevelSuccess);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void KeyOpensTheCage(bool papagenoComesBack)
		{
			GameObject cage = null;
			PlayerControllerScript papageno = null, pamina = null;
			_extra = () =>
			{
				papageno = Character("PAPAGENO", -4f, 0f);
				pamina = Character("PAMINA", 4f, 4f);
				pamina.GetComponent<UnitComponent>().isSelected = false;
				// A collectable named KEY on the way to the cage, which stands at the origin with
				// its bars, padlock, obstacle and click collider children.
				Item("KEY", "Untagged", -2f, 0f);
				cage = new GameObject("Cage");
				cage.AddComponent<BoxCollider>().isTrigger = true;
				foreach (var n in new[] { "kraty", "padlock", "obstacle", "CageClickCollider" })
					Child(cage.transform, n);
				var sfx = new GameObject("SFX") { tag = "SFX" }.AddComponent<SFXController>();
				cage.AddComponent<openDoor>();
				// SetField hands openDoor its sounds and an empty list of guards on stage.
				Host.SetField(cage.GetComponent<openDoor>(), "sfx", sfx);
				Host.SetField(cage.GetComponent<openDoor>(), "monostatosOnStage", new MonostatosControllerScript[0]);
				Add<GameCenterManagerScript>("GameCenter");
			};
			Open("01_3x3", Level, Build);
			// Set after Open, so the key is the one item left to collect.
			GameControler.Instance.itemsLeftToForCollection = 1;
			TapBoardCentre();
			Host.Run(2f);

			Assert.True(papageno.hasKey);
			Assert.False(cage.transform.Find("padlock").gameObject.activeSelf);
			Assert.True(pamina.visibleForPatrollers);
			Assert.Equal(0, GameControler.Instance.itemsLeftToForCollection);
			// Six more seconds for the bars to go.
			Host.Run(6f);
			Assert.False(cage.transform.Find("kraty").gameObject.activeSelf);
			if (!papagenoComesBack)
				return;
			// Papageno walks back to the field at x -4, then into the open cage again.
			Click(390.6f, 360f);
			Host.Run(3f);
			Assert.Equal(new Vector3(-4f, 0f, 0f), papageno.transform.position);
			TapBoardCentre();
			Host.Run(3f);
			// Entering the open cage a second time still leaves just one Achieved 20 line.
			Assert.Single(Host.LogLines, l => l.Contains("Achieved 20"));
		}

		[Fact]
		public void FallFailsTheLevelAndLoadsItAgain()
		{
			PlayerControllerScript tamino = null;
			_extra = () =>
			{
				tamino = Character("TAMINO", -4f, 0f);
				FallDown();
			};
			Open("01_3x3", Level, Build);
			Host.Step();
			var level = GameControler.Instance;
			// He steps off the board's edge.
			tamino.transform.position = new Vector3(-6f, 0f, 0f);
			Host.Run(1.5f);

			Assert.True(level.HasLevelEnded);
			Assert.False(level.HasLevelSuccess);
			Assert.True(_failed.activeSelf);
			Host.Run(2f);
			// A destroyed Unity object compares false: the failed level's GameControler is gone
			// after the reload.
			Assert.False(level);
			Assert.False(GameControler.Instance.HasLevelEnded);
			Assert.Equal("01_3x3", Application.loadedLevelName);
			// The reloaded level has Tamino on his start field again.
			Assert.Equal(new Vector3(-4f, 0f, 0f), tamino.transform.position);
		}

		[Theory]
		[InlineData(2f, true, false)]
		[InlineData(0f, false, false)]
		[InlineData(2f, true, true)]
		public void SolverFailsTheLevelOnAnUnsolvableBoard(float papagenoHeight, bool fails, bool taminoSecond)
		{
			_extra = () =>
			{
				var solver = Add<Solver17>("Solver");
				solver.Lift = new GameObject("Lift").transform;
				solver.players = new[]
				{
					new Solver17.PlayerData { Player = Character("TAMINO", -4f, 0f).transform, Button = new GameObject("Button1").transform },
					new Solver17.PlayerData { Player = Character("PAPAGENO", 4f, 0f).transform, Button = new GameObject("Button2").transform },
				};
				// Papageno's height and the order of the players vary: height 2 fails the board in
				// either order, height 0 doesn't.
				solver.players[1].Player.position = new Vector3(4f, papagenoHeight, 0f);
				if (taminoSecond)
					Array.Reverse(solver.players);
			};
			Open("01_3x3", Level, Build);
			Host.Step();
			// What the lift does when it has arrived on level 17.
			SolveSystem.StartSolver();
			Host.Run(1.1f);

			Assert.Equal(fails, GameControler.Instance.HasLevelEnded);
			Assert.Equal(fails, _failed.activeSelf);
		}
	}
}

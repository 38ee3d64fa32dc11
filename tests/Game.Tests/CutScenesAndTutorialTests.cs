using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>J24: story panels, story points and movies, and the tutorial hints of the first two levels.</summary>
	public class CutScenesAndTutorialTests : TestBase
	{
		bool movie, zone, cage, key;
		Camera cam;
		MatteControler matte;
		AudioSource sound;
		RectTransform bar;
		Text text;
		GameObject player, block, tapHint, dragHint, unmovableHint, tile, startTile;
		Animator hand;
		TutorialSprites sprites2;

		/// <summary>Level 01_3x3: a story panel of two texts (2 s each from its start) with a sound and one
		/// camera point, the tutorial with its two hints, the player and the tutorial block; with movie the
		/// panel plays a movie instead; with zone it plays when the player walks into a story point.</summary>
		void Level(string scene)
		{
			if (scene == "02_3x3")
				SecondLevel();
			if (scene != "01_3x3")
				return;
			cam = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			cam.transform.position = new Vector3(0, 10, -10);
			cam.transform.LookAt(Vector3.zero);
			var canvas = new GameObject("Canvas1") { tag = "Canvas1" };
			canvas.AddComponent<GameControler>();
			var music = canvas.AddComponent<MusicManagerScript>();
			Host.SetField(music, "_source", canvas.GetComponent<AudioSource>());
			Host.SetField(music, "_filter", canvas.GetComponent<AudioLowPassFilter>());

			var m = Child(canvas, "MatteControler");
			m.AddComponent<CanvasGroup>();
			sound = m.AddComponent<AudioSource>();
			text = Child(m, "Text").AddComponent<Text>();
			matte = m.AddComponent<MatteControler>();
			matte.playOnStart = !zone;
			matte.playOnlyOnce = true;
			matte.upMatte = Child(m, "Up").AddComponent<RectTransform>();
			matte.downMatte = bar = Child(m, "Down").AddComponent<RectTransform>();
			matte.skipButton = Child(m, "Skip").AddComponent<Image>().transform;
			matte.audioOnStart = Host.MakeClip("story", 20);
			matte.matteTexts = new[] { new MatteControler.Texts { time = 2, text = "One" }, new MatteControler.Texts { time = 2, text = "Two" } };
			var point = new GameObject("Point");
			point.transform.position = new Vector3(10, 0, 0);
			matte.cameraFOVpoints = new[] { new MatteControler.FOVPoints { point = point.transform, time = 3, FOVValue = 40 } };

			var sprites = Sprites(canvas);
			tapHint = Hint(sprites, "tap_to_move");
			dragHint = Hint(sprites, "try_to_move");
			var tutorial = new GameObject("Hand") { tag = "Tutorial" }.AddComponent<TutorialController>();
			hand = tutorial.GetComponent<Animator>();
			Host.SetField(tutorial, "_sprites", sprites);
			Host.SetField(matte, "_tutorialControler", tutorial);

			player = new GameObject("Tamino") { tag = "Player" };
			player.AddComponent<Apex.Units.UnitComponent>();
			player.AddComponent<Apex.Steering.SteerableUnitComponent>();
			block = new GameObject("klocekXZ -chapter1-tut1");
			block.AddComponent<swipeBox>().unMovable = true;

			if (zone)
			{
				player.AddComponent<BoxCollider>();
				player.AddComponent<Rigidbody>();
				var pc = player.AddComponent<PlayerControllerScript>();
				pc.hasKey = key;
				pc.enabled = false;
				var p = new GameObject("StoryPoint");
				p.transform.position = new Vector3(5, 0, 0);
				p.AddComponent<BoxCollider>().isTrigger = true;
				var mp = p.AddComponent<MattePoint>();
				mp.activeOnObjectNames = new[] { "Tamino" };
				mp.mattePanel = m.transform;
				Host.SetField(mp, "matteStartDelay", 1f);
				Host.SetField(mp, "isCageLvl", cage);
			}
			if (movie)
			{
				new GameObject("Black") { tag = "BLACKSCREEN" }.AddComponent<Animator>();
				var clip = new GameObject("IntroMovie");
				clip.AddComponent<MattePoint>();
				var video = clip.AddComponent<VideoController>();
				video.movie = "intro.mp4";
				video.mattePanel = m.transform;
				matte.videoClip = clip.transform;
			}
		}

		/// <summary>The hint sprites on the canvas, with their button and darkening plate.</summary>
		static TutorialSprites Sprites(GameObject canvas)
		{
			var sprites = Child(canvas, "TutorialSprites").AddComponent<TutorialSprites>();
			var button = Child(canvas, "Button");
			button.AddComponent<Image>();
			button.AddComponent<Animator>();
			Host.SetField(sprites, "_button", button);
			Host.SetField(sprites, "_darkenPlate", Child(canvas, "Plate").AddComponent<Image>().gameObject);
			return sprites;
		}

		static GameObject Hint(TutorialSprites sprites, string field)
		{
			var hint = Child(sprites.gameObject, field);
			hint.AddComponent<SpriteRenderer>();
			hint.SetActive(false);
			Host.SetField(sprites, field, hint);
			return hint;
		}

		/// <summary>Level 02_3x3: the "unmovable" hint and a board of two tiles, one the start tile.</summary>
		void SecondLevel()
		{
			var canvas = new GameObject("Canvas1") { tag = "Canvas1" };
			sprites2 = Sprites(canvas);
			unmovableHint = Hint(sprites2, "unmovable");
			var board = new GameObject("GameBoard") { tag = "GameBoard" };
			tile = Child(board, "klocekXZ");
			startTile = Child(board, "klocekXZ -chapter1 -start");
			foreach (var t in new[] { tile, startTile })
			{
				t.tag = "Platform";
				t.AddComponent<swipeBox>();
			}
		}

		/// <summary>Opens the level from the map, so that it gets OnLevelWasLoaded as in the game.</summary>
		void Load()
		{
			if (Application.loadedLevelName != "01_3x3")
				Open("Map", Level, "Map", "01_3x3");
			Application.LoadLevel("01_3x3");
			Host.Step();
		}

		/// <summary>With firstScene the level is the first scene, which gets no OnLevelWasLoaded.</summary>
		[Theory]
		[InlineData(false, false)]
		[InlineData(true, false)]
		[InlineData(false, true)]
		public void StoryPanelShowsItsTextsInTurnWithSoundAndCameraMoveThenEndsOrIsSkipped(bool skip, bool firstScene)
		{
			if (firstScene)
				Open("01_3x3", Level, "01_3x3");
			else
				Load();
			Quaternion start = cam.transform.rotation;
			Host.Run(1.5f);
			Assert.Equal("One", text.text);
			Assert.Equal("story", sound.clip.name);
			Assert.True(sound.isPlaying && PublicStatics.matteSceneisPlaying && bar.sizeDelta.y > 50);
			Assert.True(cam.fieldOfView < 55 && Quaternion.Angle(start, cam.transform.rotation) > 5);
			Assert.False(player.GetComponent<Apex.Steering.SteerableUnitComponent>().enabled);
			if (skip)
				matte.DisableMatte();
			else
			{
				Host.Run(1f);
				Assert.Equal("Two", text.text);
			}
			Host.Run(8f);
			Assert.False(PublicStatics.matteSceneisPlaying);
			Assert.Equal(0f, bar.sizeDelta.y);
			Assert.Equal(0f, text.color.a, 2);
			Assert.Equal(!skip, sound.isPlaying);
			Assert.True(Quaternion.Angle(start, cam.transform.rotation) < 1);
			// The camera returns to the field of view it had before the move toward 40.
			Assert.Equal(60f, cam.fieldOfView);
			Assert.True(player.GetComponent<Apex.Steering.SteerableUnitComponent>().enabled);
			Assert.True(tapHint.activeSelf, "the panel hands over to the tutorial");
		}

		/// <summary>A skipped panel closes and frees the camera controls also without camera points, and at
		/// a low frame rate.</summary>
		[Theory]
		[InlineData(true, 1 / 60f)]
		[InlineData(false, 0.1f)]
		public void SkippedPanelClosesWithoutCameraPointsOrAtLowFrameRate(bool noPoints, float frame)
		{
			Load();
			if (noPoints)
				matte.cameraFOVpoints = new MatteControler.FOVPoints[0];
			for (float t = 0; t < 1.5f; t += frame)
				Host.Step(frame);
			matte.DisableMatte();
			for (float t = 0; t < 8f; t += frame)
				Host.Step(frame);
			Assert.False(PublicStatics.matteSceneisPlaying);
			Assert.Equal(0f, bar.sizeDelta.y);
		}

		[Fact]
		public void AllMatteTimeSumsTheCaptionsWithOrWithoutTheFirst()
		{
			Load();
			matte.matteTexts = new[] { 2, 3, 4, 5 }.Select(t => new MatteControler.Texts { time = t }).ToArray();
			Assert.Equal(14, matte.AllMatteTime(true));
			Assert.Equal(12, matte.AllMatteTime(false));
		}

		[Fact]
		public void TutorialShowsItsHintsOneAtATimeThenIsRemembered()
		{
			Load();
			Host.Run(5f);
			Assert.True(tapHint.activeSelf);
			Assert.Equal(2, hand.GetInteger("Animation"));
			player.transform.position = new Vector3(2, 0, 0);
			Host.Run(1f);
			Assert.True(tapHint.activeSelf && !dragHint.activeSelf, "the drag hint waits for the tap hint to fade");
			Assert.True(block.GetComponent<swipeBox>().unMovable);
			Host.Run(3f);
			Assert.True(dragHint.activeSelf && !tapHint.activeSelf);
			Assert.False(block.GetComponent<swipeBox>().unMovable);
			Assert.Equal(1, hand.GetInteger("Animation"));
			Assert.False(PlayerPrefs.HasKey("Tutorial4Done"));
			block.transform.position += new Vector3(2, 0, 0);
			Host.Run(4f);
			Assert.False(dragHint.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("Tutorial4Done"));

			Load();
			Host.Run(5f);
			Assert.Equal(0f, bar.sizeDelta.y);
			Assert.False(tapHint.activeSelf, "neither the played panel nor the done tutorial come again");
		}

		[Fact]
		public void MoviePlaysOnceAndIsRemembered()
		{
			movie = true;
			Load();
			Host.Run(3f);
			Load();
			Host.Run(3f);
			Assert.Single(Host.LogLines, l => l.Contains("PlayFullScreenMovie(intro.mp4"));
			Assert.Equal(1, PlayerPrefs.GetInt(VideoController.GetPrefsName("intro.mp4")));
			Assert.True(tapHint.activeSelf, "after the movie the tutorial starts");
		}

		/// <summary>A movie panel that may play again runs its movie and the actions after it once per load.</summary>
		[Fact]
		public void ReplayableMoviePanelRunsOncePerLoad()
		{
			movie = true;
			Load();
			matte.playOnlyOnce = false;
			var point = matte.videoClip.GetComponent<MattePoint>();
			point._hasFoundSearchdObject = true;
			point.matteActions = new[] { new MattePoint.Actions { action = MattePoint.matteActionsNames.PlayMusic } };
			Host.Run(3f);
			Assert.Single(Host.LogLines, l => l.Contains("play music"));
		}
	

		/// <summary>A story point plays its panel a moment after the player walks in; on the cage level only a
		/// player who carries the key.</summary>
		[Theory]
		[InlineData(false, false, true)]
		[InlineData(true, false, false)]
		[InlineData(true, true, true)]
		public void StoryPointPlaysItsPanelWhenThePlayerWalksIn(bool cageLevel, bool hasKey, bool plays)
		{
			zone = true;
			cage = cageLevel;
			key = hasKey;
			Load();
			Host.Run(1f);
			Assert.False(matte.EnableMatte);
			player.transform.position = new Vector3(5, 0, 0);
			Host.Run(0.5f);
			Assert.False(matte.EnableMatte);
			Host.Run(1f);
			Assert.Equal(plays, matte.EnableMatte && bar.sizeDelta.y > 0);
		}

		/// <summary>On the second level the "unmovable" hint locks the board until the player closes it; then
		/// every tile but the start tile moves, and the hint does not come again.</summary>
		[Fact]
		public void SecondLevelHintLocksTheBoardUntilClosed()
		{
			Open("02_3x3", Level, "02_3x3");
			Host.Run(3f);
			Assert.True(unmovableHint.activeSelf && tile.GetComponent<swipeBox>().unMovable);
			sprites2.HideCurrentInfo();
			Host.Run(2f);
			Assert.False(unmovableHint.activeSelf || tile.GetComponent<swipeBox>().unMovable);
			Assert.True(startTile.GetComponent<swipeBox>().unMovable);
			Application.LoadLevel("02_3x3");
			Host.Run(1f);
			Assert.False(unmovableHint.activeSelf || tile.GetComponent<swipeBox>().unMovable);
		}
	}
}

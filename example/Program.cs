// The start: a console host that does the engine's part for the game's menu screens (not Unity).
// It sets the build list, builds each screen the game loads (splash, home, map: the objects and
// components that their scripts look up), runs frames in real time, feeds the input lines read from
// standard input (wait S, press X Y, move X Y, release X Y, key NAME, click NAME, slide NAME V) and
// prints each screen loaded; log lines reach the console through the stand-in's Debug.
//
//   dotnet run --project example             the splash, behind its date check
//   dotnet run --project example -- Home     begins at that screen (Home, Map, or any build-list name)
//
// On the map the 32 level points lie in 4 rows of 8: level n is at screen x = 80 + 160 * ((n - 1) % 8),
// y = 630 - 180 * ((n - 1) / 8) (1280x720, origin bottom-left), so level 1 is at 80 630.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
	const float FrameTime = 1f / 60f;

	/// <summary>
	/// Seconds of frames run after the input ends (or when there is none), then the program quits.
	/// </summary>
	const float RunOnSeconds = 10f;

	static readonly Stopwatch _clock = new Stopwatch();
	static long _frames;
	static bool _launched;
	static Text _splashText;
	static string _splashShown = "";

	static int Main(string[] args)
	{
		string[] buildList = BuildList();
		Host.SetBuildList(buildList);
		Host.SetSceneBuilder(BuildScene);
		PrefabRegistry.Register();
		_clock.Start();

		if (args.Length == 0)
		{
			Host.LoadFirstScene();
		}
		else if (Array.IndexOf(buildList, args[0]) >= 0)
		{
			Host.Start(args[0]);
		}
		else
		{
			Console.Error.WriteLine("No screen named " + args[0] + " in the build: " + string.Join(", ", buildList));
			return 1;
		}

		// Input only comes from a file or a pipe; a terminal counts as no input.
		if (Console.IsInputRedirected)
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				Feed(line.Trim());
		}

		Run(RunOnSeconds);
		Host.ApplicationQuit();
		return 0;
	}

	/// <summary>
	/// Index 0 the splash, 1 the home screen (SplashScreenTimer loads 1), 2 the map (GameManager's
	/// GlobalLevelsNames: Start = 1, Menu = 2, then the levels at their values), 3 to 34 the levels
	/// (MapsPoints.levelNo + 2; named like their save keys, "01_3x3"), then the scenes that are only
	/// loaded by name: StartCutScene and the cut-scene levels of GameManager.LevelCutScenes.
	/// </summary>
	static string[] BuildList()
	{
		List<string> scenes = new List<string> { "SplashScreen", "Home", "Map" };
		foreach (GameManager.GlobalLevelsNames level in Enum.GetValues(typeof(GameManager.GlobalLevelsNames)))
		{
			if (level >= GameManager.GlobalLevelsNames.Level_01_3x3)
				scenes.Add(level.ToString().Substring(6));
		}
		scenes.Add("StartCutScene");
		scenes.AddRange(GameManager.LevelCutScenes);
		return scenes.ToArray();
	}

	static void BuildScene(string name)
	{
		Console.WriteLine("== Screen " + Application.loadedLevel + ": " + name);
		if (!_launched)
		{
			_launched = true;
			Launch();
		}

		switch (name)
		{
		case "SplashScreen":
			SplashScreen();
			break;
		case "Home":
			Home();
			break;
		case "Map":
			Map();
			break;
		default:
			Console.WriteLine("   " + name + " is a level or a cut-scene: its scene data is not written, so the screen is empty.");
			break;
		}
	}

	// ---------------------------------------------------------------- input and frames

	static void Feed(string line)
	{
		if (line.Length == 0 || line.StartsWith("#"))
			return;

		Console.WriteLine("> " + line);
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (w[0])
			{
			case "wait":
				Run(Number(w[1]));
				return;
			case "press":
				Host.PressMouse(Number(w[1]), Number(w[2]));
				break;
			case "move":
				Host.MoveMouse(Number(w[1]), Number(w[2]));
				break;
			case "release":
				Host.ReleaseMouse(Number(w[1]), Number(w[2]));
				break;
			case "key":
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				break;
			case "click":
				Button button = Find<Button>(Name(w, w.Length), "button");
				if (button != null)
					button.onClick.Invoke();
				break;
			case "slide":
				float value = Number(w[w.Length - 1]);
				Slider slider = Find<Slider>(Name(w, w.Length - 1), "slider");
				if (slider != null)
					slider.value = value;
				break;
			default:
				throw new FormatException();
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
		{
			Console.WriteLine("   not understood (wait S, press X Y, move X Y, release X Y, key NAME, click NAME, slide NAME V)");
			return;
		}

		// Each pointer or key event gets its own frame.
		Run(FrameTime);
	}

	static float Number(string s) { return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }

	/// <summary>
	/// The words after the first, up to the given end, as one name (a name may hold spaces).
	/// </summary>
	static string Name(string[] w, int end)
	{
		if (end < 2)
			throw new FormatException();
		return string.Join(" ", w, 1, end - 1);
	}

	/// <summary>
	/// The active button or slider of that name on the screen; else it says there is none.
	/// </summary>
	static T Find<T>(string name, string kind) where T : Component
	{
		foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
		{
			if (c.name == name)
				return c;
		}
		Console.WriteLine("   no " + kind + " " + name);
		return null;
	}

	/// <summary>
	/// Runs frames of 1/60 s for the given seconds, keeping pace with the clock as the engine does
	/// (so the date check's request has its real time to fail).
	/// </summary>
	static void Run(float seconds)
	{
		int n = (int)Math.Ceiling(seconds * 60.0 - 1e-4);
		for (int i = 0; i < n; i++)
		{
			Host.Step(FrameTime);
			_frames++;
			ShowSplashText();

			long ahead = _frames * 1000 / 60 - _clock.ElapsedMilliseconds;
			if (ahead > 0)
				Thread.Sleep((int)ahead);
		}
	}

	static void ShowSplashText()
	{
		if (_splashText == null || _splashText.text == _splashShown)
			return;

		_splashShown = _splashText.text;
		Console.WriteLine("   Splash text: " + _splashShown.Replace("\n", "\n                "));
	}

	// ---------------------------------------------------------------- the screens

	/// <summary>
	/// What the first screen leaves for the whole run (DontDestroyOnLoad, no guard against a second
	/// copy): RateMeScript, which counts one session per launch. Made with the first screen built.
	/// </summary>
	static void Launch()
	{
		new GameObject("RateMe").AddComponent<RateMeScript>();
	}

	/// <summary>
	/// The splash: SplashScreenTimer waits for its date checker, whose url points at this machine
	/// where nothing answers, so the check refuses and the timer shows its text in the Text.
	/// </summary>
	static void SplashScreen()
	{
		GameObject canvas = Ui("Canvas", null);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<SplashScaler>();
		GameObject black = Ui("BlackScreen", canvas);
		black.tag = "BLACKSCREEN";
		black.AddComponent<Animator>();
		_splashText = Ui("Text", canvas).AddComponent<Text>();

		TimeProtectorScript checker = new GameObject("TimeProtector").AddComponent<TimeProtectorScript>();
		Host.SetField(checker, "url", "http://127.0.0.1:9/timer.php");

		GameObject splash = new GameObject("SplashScreen");
		splash.AddComponent<SixtyFps>();
		SplashScreenTimer timer = splash.AddComponent<SplashScreenTimer>();
		Host.SetField(timer, "_timeChecker", checker);
		Host.SetField(timer, "_text", _splashText);
	}

	/// <summary>
	/// The home screen: GameManager, HOME_UI_scaler, buttonURLs and AudioController on the Canvas
	/// (TITLE, MENU with its buttons, and PausedPanel, the settings panel with its buttons, reset
	/// panels and volume sliders), the music, the buy popup, the SFX object, the EventSystem and the
	/// persistent wrappers. Each button and slider calls the game's method, as the scene wires it.
	/// </summary>
	static void Home()
	{
		Sfx();
		new GameObject("EventSystem").AddComponent<EventSystem>();

		GameObject canvas = Ui("Canvas", null);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasScaler>();
		Ui("TITLE", canvas).AddComponent<CanvasScaler>();
		GameObject menu = Ui("MENU", canvas);
		menu.AddComponent<CanvasScaler>();
		GameObject settings = Ui("PausedPanel", canvas);
		settings.AddComponent<CanvasScaler>();
		GameSettings settingsPanel = settings.AddComponent<GameSettings>();
		GameObject reset = Ui("Reset", settings);
		GameObject resetPanel = Ui("ResetPanel", settings);
		resetPanel.SetActive(false);
		Ui("Confirmed", settings).SetActive(false);

		GameManager manager = canvas.AddComponent<GameManager>();
		canvas.AddComponent<HOME_UI_scaler>();
		buttonURLs links = canvas.AddComponent<buttonURLs>();
		AudioController audio = canvas.AddComponent<AudioController>();
		Host.SetField(audio, "masterMixer", Host.MakeMixer("MasterMixer"));
		Host.SetField(audio, "musicSlider", VolumeSlider("Music Slider", settings, audio.SetMusicVolume));
		Host.SetField(audio, "sfxSlider", VolumeSlider("SFX Slider", settings, audio.SetSFXVolume));
		Music(canvas, "home_music");

		GameObject popup = Ui("BuyPopup", null);
		popup.AddComponent<Canvas>();
		popup.AddComponent<CanvasScaler>();
		GameObject buyButton = Ui("BuyButton", popup);
		BuyPopupScript buy = popup.AddComponent<BuyPopupScript>();
		Host.SetField(buy, "_buyButtonImage", buyButton.AddComponent<Image>());

		Clickable(Ui("Play", menu), manager.MapScene);
		Clickable(Ui("Settings", menu), settingsPanel.ShowSettingsPanel);
		Clickable(Ui("Buy", menu), buy.ShowPopup);
		Clickable(Ui("Unlock", menu), manager.UnlockAllScenes);
		Clickable(Ui("Clear", menu), manager.ClearAllPrefabs);
		Clickable(Ui("CloseSettings", settings), settingsPanel.HideSettingsPanel);
		Clickable(Ui("MusicToggle", settings), audio.ToggleMusic);
		Clickable(Ui("SFXToggle", settings), audio.ToggleSFX);
		Clickable(Ui("Twitter", settings), links.OpenTwitter);
		Clickable(Ui("WWW", settings), links.OpenWWW);
		Clickable(Ui("Facebook", settings), links.OpenFB);
		Clickable(reset, links.ShowResetPanel);
		Clickable(Ui("ResetYes", resetPanel), links.ResetSaveProgress);
		Clickable(Ui("ResetNo", resetPanel), links.HideResetPanel);
		Clickable(buyButton, buy.BuyUrl);
		Clickable(Ui("ClosePopup", popup), buy.HidePopup);

		new GameObject("AnalyticsWrapper").AddComponent<AnalyticsWrapperScript>();
		new GameObject("SocialsWrapper").AddComponent<SocialsWrapperScript>();
		new GameObject("GameCenterManager").AddComponent<GameCenterManagerScript>();
	}

	/// <summary>
	/// The world map: the level blocks under LEVELE (each a "Points" with MapsPoints and a collider,
	/// its "LvlNum" and its "Cube" with SetMapCubeBlick), CheckPoints per group of 8 levels and
	/// CheckPointInfo between the groups, the marker, Canvas1 with GameManager, MapMenuController,
	/// the music, its "exit" button and the "FadePanel" that a level's tap fades in, the Main Camera
	/// with MapCameraScript, the EventSystem and the SFX.
	/// </summary>
	static void Map()
	{
		Sfx();
		new GameObject("EventSystem").AddComponent<EventSystem>();

		GameObject levels = new GameObject("LEVELE");
		for (int n = 1; n <= 32; n++)
			LevelBlock(levels, n);

		GameObject canvas = Ui("Canvas1", null);
		canvas.tag = "Canvas1";
		canvas.AddComponent<Canvas>();
		GameObject exit = Ui("exit", canvas);
		Ui("FadePanel", canvas).AddComponent<CanvasGroup>().alpha = 0f;
		CheckPointGroups(canvas);

		GameObject markerObject = new GameObject("Marker");
		markerObject.transform.position = levels.transform.GetChild(0).position + Vector3.up;
		MarkerScript marker = markerObject.AddComponent<MarkerScript>();
		Host.SetField(marker, "_renderer", markerObject.GetComponent<Renderer>());
		Host.SetField(marker, "_animation", markerObject.GetComponent<Animator>());

		Clickable(exit, canvas.AddComponent<GameManager>().MainMenuScene);
		MapMenuController menu = canvas.AddComponent<MapMenuController>();
		Host.SetField(menu, "_marker", marker);
		Music(canvas, "map_music");

		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 3.6f;
		Animation animation = cameraObject.AddComponent<Animation>();
		Host.SetAnimationClip(animation, "map_camera_animation2", 20f);
		MapCameraScript scroll = cameraObject.AddComponent<MapCameraScript>();
		Host.SetField(scroll, "_animation", animation);
		Host.SetField(scroll, "mapMenu", menu);
		Host.SetField(scroll, "camPositionBetweenLevelGroups", new object[0]);
	}

	static void LevelBlock(GameObject levels, int n)
	{
		GameObject block = Child("Level_" + n.ToString("00"), levels);
		block.transform.position = new Vector3(-5.6f + 1.6f * ((n - 1) % 8), 2.7f - 1.8f * ((n - 1) / 8), 0f);

		GameObject points = Child("Points", block);
		points.AddComponent<MeshRenderer>();
		points.AddComponent<BoxCollider>();
		MapsPoints mapsPoints = points.AddComponent<MapsPoints>();
		mapsPoints.levelNo = n;
		mapsPoints.LevelPoints = (GameManager.GlobalLevelsNames)(n + 2);

		GameObject number = Child("LvlNum", block);
		number.AddComponent<TextMesh>();
		number.AddComponent<MeshRenderer>();

		GameObject cube = Child("Cube", block);
		cube.AddComponent<MeshRenderer>();
		cube.AddComponent<Animator>();
		cube.AddComponent<SetMapCubeBlick>();
	}

	/// <summary>
	/// One CheckPoints per group of 8 levels, with a marker ("Points") for each 3 points the group
	/// can score, and CheckPointInfo before levels 9, 17 and 25 asking 12 points of the group behind.
	/// </summary>
	static void CheckPointGroups(GameObject canvas)
	{
		GameObject[] panels = new GameObject[3], towers = new GameObject[3];
		for (int group = 0; group < 4; group++)
		{
			GameObject checkPoint = new GameObject("CheckPoints" + (group + 1));
			for (int i = 0; i < 8; i++)
				Child("Points", Child("CheckPoint" + (i + 1), checkPoint)).AddComponent<MeshRenderer>();
			CheckPoints points = checkPoint.AddComponent<CheckPoints>();
			Host.SetField(points, "CheckPointStartBlock", group * 8);
			Host.SetField(points, "CheckPointLength", 8);

			if (group == 3)
				break;
			panels[group] = Ui("CheckPointInfo" + (group + 1), canvas);
			towers[group] = new GameObject("InfoTower" + (group + 1));
		}

		CheckPointInfo info = canvas.AddComponent<CheckPointInfo>();
		info.afterCheckPointLevels = new int[] { 9, 17, 25 };
		Host.SetField(info, "infoPanel", panels);
		Host.SetField(info, "_InfoTowers", towers);
		Host.SetField(info, "_minimumPointForCheckPoint", new int[] { 12, 12, 12 });
	}

	// ---------------------------------------------------------------- parts that screens share

	/// <summary>
	/// The object tagged "SFX" with the SFXController that the screens' scripts look up.
	/// </summary>
	static void Sfx()
	{
		GameObject sfx = new GameObject("SFX");
		sfx.tag = "SFX";
		sfx.AddComponent<SFXController>();
	}

	/// <summary>
	/// The screen's MusicManagerScript (with its AudioSource and filter) playing a looped clip.
	/// </summary>
	static void Music(GameObject go, string clip)
	{
		MusicManagerScript music = go.AddComponent<MusicManagerScript>();
		AudioSource source = go.GetComponent<AudioSource>();
		source.clip = Host.MakeClip(clip, 120f);
		source.loop = true;
		Host.SetField(music, "_source", source);
		Host.SetField(music, "_filter", go.GetComponent<AudioLowPassFilter>());
	}

	/// <summary>
	/// A volume slider from -80 (mute) to 0 dB, as AudioController reads it, calling its setter.
	/// </summary>
	static Slider VolumeSlider(string name, GameObject parent, UnityAction<float> setVolume)
	{
		Slider slider = Ui(name, parent).AddComponent<Slider>();
		Host.SetField(slider, "m_MinValue", -80f);
		Host.SetField(slider, "m_MaxValue", 0f);
		slider.onValueChanged.AddListener(setVolume);
		return slider;
	}

	/// <summary>
	/// Makes the object a button whose click calls the action.
	/// </summary>
	static void Clickable(GameObject go, UnityAction action)
	{
		go.AddComponent<Button>().onClick.AddListener(action);
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static GameObject Ui(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		return go;
	}
}

/*
 * Base class for menu tests. It builds each scene the same way: an EventSystem, an SFX-tagged
 * source holding one ui_click clip, and a GameManager canvas, followed by the Home or map layout,
 * then Extra. Open(scene) hands Build and the fixed build list to the shared Open. The builders
 * store what they make in the protected fields for tests to read after Open returns: the sliders
 * only for Home, and Points, Marker and CameraClip only for map scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>
	/// Menu screens as a scene fills them: each has an EventSystem, the SFX object and a "Canvas" with
	/// GameManager; Home adds menu, settings, reset panel and scaler; a map adds level blocks 1-3
	/// (x 0, 3, 6), the marker and a camera on which a tap at the screen centre hits level 2.
	/// </summary>
	public abstract class MenuScene : TestBase
	{
		/// <summary>
		/// The build order, where index 0 is Splash, 1 is Home and 2 is Map.
		/// </summary>
		protected static readonly string[] Builds = { "Splash", "Home", "Map", "01_3x3", "02_3x3", "StartCutScene", "Snake_lvl1" };
		protected readonly AudioMixer Mixer = Host.MakeMixer("Master");
		protected readonly AudioClip Click = Host.MakeClip("click", 0.2f);
		/// <summary>
		/// Test hook that runs last in Build, after the layout, so it can add to or change what was
		/// built.
		/// </summary>
		protected System.Action Extra;
		protected GameObject Canvas;
		protected AudioSource Sfx;
		protected Slider MusicSlider, SfxSlider;
		protected MapsPoints[] Points = new MapsPoints[3];
		protected MarkerScript Marker;
		protected AnimationState CameraClip;

		protected void Open(string scene) { Open(scene, Build, Builds); }

		protected void Build(string scene)
		{
			new GameObject("EventSystem").AddComponent<EventSystem>();
			Sfx = Add<SFXController>("SFX", ("_sounds", new List<SFXController.Sound> { new SFXController.Sound { key = "ui_click", clip = Click } })).GetComponent<AudioSource>();
			Sfx.tag = "SFX";
			Canvas = Add<GameManager>("Canvas").gameObject;
			// Home is matched case-sensitively but map in any case, so "world_map" and "Map_PL"
			// both take the map layout.
			if (scene.Contains("Home"))
				Home();
			else if (scene.ToLower().Contains("map"))
				Map();
			if (Extra != null)
				Extra();
		}

		void Home()
		{
			Canvas.AddComponent<HOME_UI_scaler>();
			Canvas.AddComponent<buttonURLs>();
			var audio = Canvas.AddComponent<AudioController>();
			Ui(Canvas, "TITLE").gameObject.AddComponent<CanvasScaler>();
			// The MENU scaler is made through Play's parent, so the MENU/Play path exists too.
			Ui(Canvas, "MENU/Play").parent.gameObject.AddComponent<CanvasScaler>();
			var paused = Ui(Canvas, "PausedPanel/Reset").parent.gameObject;
			paused.AddComponent<CanvasScaler>();
			paused.AddComponent<GameSettings>();
			Ui(paused, "ResetPanel");
			Ui(paused, "Confirmed");
			Host.SetField(audio, "masterMixer", Mixer);
			MusicSlider = Volume(audio, "musicSlider", "Music Slider", audio.SetMusicVolume);
			SfxSlider = Volume(audio, "sfxSlider", "SFX Slider", audio.SetSFXVolume);
			Add<ClearPrefsOnStart>("ClearPrefs");
		}

		Slider Volume(AudioController audio, string field, string name, UnityEngine.Events.UnityAction<float> handler)
		{
			var slider = Ui(Canvas, "PausedPanel/" + name).gameObject.AddComponent<Slider>();
			// Only the minimum is written, into the private m_MinValue field, and the maximum
			// keeps its default; the -40 and -80 used by the volume tests lie in this range.
			Host.SetField(slider, "m_MinValue", -80f);
			// The listener is added before the slider is stored on AudioController, so any value
			// set later also runs the volume handler.
			slider.onValueChanged.AddListener(handler);
			Host.SetField(audio, field, slider);
			return slider;
		}

		void Map()
		{
			Canvas.tag = "Canvas1";
			Ui(Canvas, "exit");
			Ui(Canvas, "FadePanel").gameObject.AddComponent<CanvasGroup>().alpha = 0f;
			Music(Canvas);
			Marker = Add<MarkerScript>("Marker");
			Host.SetField(Marker, "_renderer", Marker.GetComponent<Renderer>());
			Host.SetField(Marker, "_animation", Marker.GetComponent<Animator>());
			var menu = Canvas.AddComponent<MapMenuController>();
			Host.SetField(menu, "_marker", Marker);
			var levels = new GameObject("LEVELE");
			for (int n = 1; n <= 3; n++)
			{
				var block = Child(levels, "Block" + n);
				// Block n stands at x = 3(n - 1), so blocks 1, 2 and 3 sit at 0, 3 and 6, and the
				// camera at x 3 puts block 2 at the screen centre.
				block.transform.position = new Vector3(3f * (n - 1), 0f, 0f);
				var point = Points[n - 1] = Child(block, "Points").AddComponent<MapsPoints>();
				point.gameObject.AddComponent<BoxCollider>();
				point.gameObject.AddComponent<MeshRenderer>();
				// LevelPoints is the GlobalLevelsNames value n + 2, so blocks 1 to 3 take 3, 4 and
				// 5, while levelNo keeps n.
				point.LevelPoints = (GameManager.GlobalLevelsNames)(n + 2);
				point.levelNo = n;
				Child(block, "LvlNum").AddComponent<TextMesh>().gameObject.AddComponent<MeshRenderer>();
				var cube = Child(block, "Cube");
				cube.AddComponent<MeshRenderer>();
				cube.AddComponent<Animator>();
				cube.AddComponent<SetMapCubeBlick>();
			}
			var cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.AddComponent<Camera>().transform.position = new Vector3(3f, 0f, -10f);
			var animation = cam.AddComponent<Animation>();
			CameraClip = Host.SetAnimationClip(animation, "map_camera_animation2", 10f);
			// camPositionBetweenLevelGroups gets an empty array, and mapMenu gets the canvas's
			// MapMenuController.
			Add<MapCameraScript>("Map Camera", ("_animation", animation), ("camPositionBetweenLevelGroups", new object[0]), ("mapMenu", menu));
		}

		protected static MusicManagerScript Music(GameObject on)
		{
			var music = on.AddComponent<MusicManagerScript>();
			// Relies on an AudioSource and an AudioLowPassFilter being on the object once the
			// manager is added, since both are read back here for the private fields.
			on.GetComponent<AudioSource>().clip = Host.MakeClip("music", 60f);
			Host.SetField(music, "_source", on.GetComponent<AudioSource>());
			Host.SetField(music, "_filter", on.GetComponent<AudioLowPassFilter>());
			return music;
		}

		/// <summary>The UI element at path under parent, made with the missing ones on the way.</summary>
		protected static RectTransform Ui(GameObject parent, string path)
		{
			Transform t = parent.transform;
			// For "PausedPanel/Reset" it finds or makes PausedPanel, then Reset under it. Existing
			// elements are reused, so the same path always yields the same transform.
			foreach (string name in path.Split('/'))
				t = t.Find(name) ?? Child(t.gameObject, name).AddComponent<RectTransform>();
			return (RectTransform)t;
		}

		/// <summary>A press at x, y0 dragged to x, y1 and released there.</summary>
		protected static void Tap(float x, float y0, float y1)
		{
			// A step after the press, 0.1 seconds of run after the move, and a step after the
			// release put each phase in its own frames.
			Host.PressMouse(x, y0);
			Host.Step();
			Host.MoveMouse(x, y1);
			Host.Run(0.1f);
			Host.ReleaseMouse(x, y1);
			Host.Step();
		}
	}
}

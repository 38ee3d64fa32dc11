/*
 * Tests of the level camera's touch, key and wheel controls. Level builds the camera as a child of
 * a VertPivotC pivot, with zoom, shake and orientation components, plus the HUD, the board size, a
 * fading backdrop and a billboard marker; Open unlocks camera actions through PlayerPrefs unless
 * told not to, loads the scene and runs one frame. Tests feed touches, keys, scroll and device
 * info through Host, then read the pivot's yaw, the camera's field of view and its local position.
 * The PublicStatics flags are static, so they are cleared before and after each test.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
	/// <summary>J25: two-finger swipes turn the level view 45 degrees, pinch or wheel zoom within
	/// bounds, and the field of view fits the board and the device.</summary>
	public class LevelCameraTests : TestBase
	{
		/// <summary>
		/// Level reads this when it builds the GameBoard, so it must be set before Open.
		/// </summary>
		int boardSize = 4;
		GameObject pivot, backdrop, marker;
		Camera cam;

		/// <summary>The camera on its pivot over a board, the HUD canvas, the sounds and a backdrop
		/// that fades while the view is turned.</summary>
		void Level(string scene)
		{
			new GameObject("EventSystem").AddComponent<EventSystem>();
			new GameObject("SFX") { tag = "SFX" }.AddComponent<SFXController>();
			new GameObject("Canvas1") { tag = "Canvas1" }.AddComponent<GameControler>();
			new GameObject("GameBoard") { tag = "GameBoard" }.AddComponent<GameBoardScript>().boardSize = boardSize;
			pivot = new GameObject("Pivot");
			pivot.AddComponent<VertPivotC>();
			var go = new GameObject("Main Camera") { tag = "MainCamera" };
			go.transform.SetParent(pivot.transform, false);
			// The start offset from the pivot; the row with no device model expects it unchanged.
			go.transform.localPosition = new Vector3(0f, 30f, 50f);
			cam = go.AddComponent<Camera>();
			go.AddComponent<ShakeCamera>();
			go.AddComponent<CheckDeviceOrientation>();
			go.AddComponent<ZoomScript>();
			backdrop = Add<FadeOnRotationScript>("Backdrop", ("_material", Host.MakeMaterial("Fog"))).gameObject;
			backdrop.AddComponent<MeshRenderer>();
			marker = Add<BillboardScript>("Marker").gameObject;
		}

		void Open(bool unlocked = true)
		{
			// Without UnlockCamActions the camera actions stay locked; the locked row of the
			// ignore test leaves it unset.
			if (unlocked)
				PlayerPrefs.SetInt("UnlockCamActions", 1);
			Open("01_4x4", Level, "01_4x4");
			Host.Step();
		}

		static Touch Finger(int id, float x, float y, Vector2 delta, TouchPhase phase)
		{
			return new Touch(id, new Vector2(x, y), delta, phase);
		}

		/// <summary>Two fingers put down, then moved dx to the side together.</summary>
		static void Swipe(float dx)
		{
			// Two fingers 200 px apart go down with no movement, then both move dx in one frame
			// and lift.
			Host.SetTouches(Finger(0, 400, 300, Vector2.zero, TouchPhase.Began), Finger(1, 600, 300, Vector2.zero, TouchPhase.Began));
			Host.Step();
			var d = new Vector2(dx, 0f);
			Host.SetTouches(Finger(0, 400 + dx, 300, d, TouchPhase.Moved), Finger(1, 600 + dx, 300, d, TouchPhase.Moved));
			Host.Step();
			Host.SetTouches();
			Host.Run(1.5f);
		}

		/// <summary>
		/// eulerAngles runs from 0 to 360, so a turn of -45 reads 315.
		/// </summary>
		float Yaw { get { return pivot.transform.rotation.eulerAngles.y; } }

		/// <summary>The flags that hold the camera back live on across scenes: clear them before and after.</summary>
		static void ClearFlags()
		{
			// These flags are static, so a value left by one test would hold the camera back in
			// the next.
			PublicStatics.isiPhone = PublicStatics.isPaused = PublicStatics.matteSceneisPlaying = PublicStatics.usingLadder = PublicStatics.rotatingSwipe = false;
		}

		public LevelCameraTests() { ClearFlags(); }

		public override void Dispose()
		{
			ClearFlags();
			base.Dispose();
		}

		[Fact]
		public void ASwipeTurnsTheView45DegreesAndBack()
		{
			Host.SetPlatform(RuntimePlatform.IPhonePlayer);
			Open();
			Swipe(-60f);
			// A leftward swipe turns the pivot to 315, hides the backdrop and turns the marker to
			// face against the camera's forward.
			Assert.Equal(315f, Yaw, 1);
			Assert.False(backdrop.GetComponent<Renderer>().enabled);
			Assert.Equal(0f, Vector3.Distance(-cam.transform.forward, marker.transform.forward), 3);
			// A second swipe the same way stays at 315; the opposite swipe returns to 0 and shows
			// the backdrop again.
			Swipe(-60f);
			Assert.Equal(315f, Yaw, 1);
			Swipe(60f);
			Assert.Equal(0f, Yaw, 1);
			Assert.True(backdrop.GetComponent<Renderer>().enabled);
		}

		[Theory]
		[InlineData("locked")]
		[InlineData("ui")]
		[InlineData("paused")]
		[InlineData("cutscene")]
		[InlineData("ladder")]
		[InlineData("shaking")]
		public void ASwipeIsIgnoredWhileTheViewMayNotTurn(string state)
		{
			Open(state != "locked");
			Host.SetPointerOverUI(state == "ui");
			PublicStatics.isPaused = state == "paused";
			PublicStatics.matteSceneisPlaying = state == "cutscene";
			PublicStatics.usingLadder = state == "ladder";
			if (state == "shaking")
				cam.GetComponent<ShakeCamera>().SmallShake();
			// The left arrow key asks for a turn; in every state listed the yaw must stay at 0.
			Host.PressKey(KeyCode.LeftArrow);
			Host.Run(1f);
			Assert.Equal(0f, Yaw, 1);
		}

		[Theory]
		[InlineData(false, 3f, 57f)]
		[InlineData(false, 30f, 44f)]
		[InlineData(false, -30f, 60f)]
		[InlineData(true, -20f, 44f)]
		[InlineData(true, 3f, 60f)]
		public void PinchOrWheelZoomsWithinBounds(bool pinch, float amount, float fov)
		{
			if (pinch)
				Host.SetPlatform(RuntimePlatform.IPhonePlayer);
			Open();
			Host.SetTouches(Finger(0, 500, 200, Vector2.zero, TouchPhase.Began), Finger(1, 500, 600, Vector2.zero, TouchPhase.Began));
			Host.Step();
			for (int i = 0; i < 60; i++)
			{
				// A negative amount spreads the fingers (up and down, so no swipe), a positive one closes them.
				float y = amount * (i + 1);
				// Fingers and scroll wheel get the same amount each frame; over 60 frames a wheel
				// amount of 3 brings the field of view to 57, while larger moves stop at 44 or 60.
				Host.SetTouches(Finger(0, 500, 200 + y, new Vector2(0, amount), TouchPhase.Moved), Finger(1, 500, 600 - y, new Vector2(0, -amount), TouchPhase.Moved));
				Host.SetScroll(amount);
				Host.Step();
			}
			Assert.Equal(fov, cam.fieldOfView, 1);
		}

		[Fact]
		public void FingersFarApartSpreadSidewaysZoomIn()
		{
			Host.SetPlatform(RuntimePlatform.IPhonePlayer);
			Open();
			Host.SetTouches(Finger(0, 300, 300, Vector2.zero, TouchPhase.Began), Finger(1, 900, 300, Vector2.zero, TouchPhase.Began));
			Host.Step();
			// The fingers start 600 px apart and each moves 20 px outward per frame for 30 frames:
			// a zoom to 44 with no turn.
			for (int i = 1; i <= 30; i++)
			{
				Host.SetTouches(Finger(0, 300 - 20 * i, 300, Vector2.left * 20f, TouchPhase.Moved), Finger(1, 900 + 20 * i, 300, Vector2.right * 20f, TouchPhase.Moved));
				Host.Step();
			}
			Assert.Equal(44f, cam.fieldOfView, 1);
			Assert.Equal(0f, Yaw, 1);
		}

		[Fact]
		public void TwoFingersOrbitOrPanTheView()
		{
			GameObject orbit = null, pan = null;
			Open("01_4x4", s =>
			{
				orbit = Add<CamOrbit>("Orbit").gameObject;
				orbit.transform.position = new Vector3(0f, 0f, -20f);
				pan = Add<CameraPan>("Pan").gameObject;
			}, "01_4x4");
			var start = orbit.transform.rotation;
			var d = new Vector2(40f, 0f);
			// Both fingers move 40 px to the right per frame for 10 frames, with no Began phase:
			// the orbit turns 25 degrees at its distance of 20 and the pan moves 4.67.
			for (int i = 0; i < 10; i++)
			{
				Host.SetTouches(Finger(0, 400 + 40 * i, 300, d, TouchPhase.Moved), Finger(1, 600 + 40 * i, 300, d, TouchPhase.Moved));
				Host.Step();
			}
			Assert.Equal(25f, Quaternion.Angle(start, orbit.transform.rotation), 1);
			Assert.Equal(20f, orbit.transform.position.magnitude, 1);
			Assert.Equal(4.67f, pan.transform.localPosition.x, 1);
			Host.SetTouches();
			Host.Run(2f);
			// Two seconds after the fingers lift, the orbit is back at its start rotation.
			Assert.Equal(0f, Quaternion.Angle(start, orbit.transform.rotation), 0);
		}

		[Theory]
		[InlineData("iPhone9,1", 3, 65f, true, -1.7f, 33.5f, 57f)]
		[InlineData("iPhone10,3", 6, 74f, true, -1.7f, 33.5f, 57f)]
		[InlineData("iPad7,5", 4, 60f, false, -1.48f, 26.6f, 45.5f)]
		[InlineData(null, 5, 60f, false, 0f, 30f, 50f)]
		public void TheFieldOfViewFitsTheBoardAndTheDevice(string model, int size, float fov, bool iPhone, float x, float y, float z)
		{
			Host.SetSystemInfo(model, null);
			// The board size and the reported model set the field of view, the isiPhone flag and
			// the camera's offset; with no model the offset stays (0, 30, 50) and a board of 5
			// gives 60.
			boardSize = size;
			Open();
			Assert.Equal(fov, cam.fieldOfView, 1);
			Assert.Equal(iPhone, PublicStatics.isiPhone);
			Assert.Equal(new Vector3(x, y, z), cam.transform.localPosition);
		}
	}
}

/*
 * Tests for board blocks that drive them the way a player would, through a top-down orthographic
 * camera and simulated mouse input. Level builds the scene that ClickDetector needs and runs one
 * step, Block puts unit boxes on a 2-unit grid under the board, Screen turns board coordinates
 * into pixels, and Drag presses, moves and releases the pointer along a path. At then checks the
 * exact snapped position.
 */
using System;
using Apex.Steering;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J10: board blocks dragged through ClickDetector slide, push, snap and honour their locks.</summary>
	public class BoardBlocksTests : TestBase
	{
		Transform board;

		/// <summary>
		/// The drag flag is static and outlives a test, and xUnit builds a new instance for each
		/// test, so it is cleared here before every one.
		/// </summary>
		public BoardBlocksTests() { PublicStatics.drag = false; }

		/// <summary>A level's camera (looking down on a 6x6 board, 50 px a unit) with what ClickDetector needs.</summary>
		void Level(Action build)
		{
			Open("Level", s =>
			{
				var cam = new GameObject("Camera") { tag = "MainCamera" };
				var c = cam.AddComponent<Camera>();
				c.orthographic = true;
				// Half the view height is 7.2 units, and at Screen's 50 px a unit that fills 720
				// px.
				c.orthographicSize = 7.2f;
				cam.transform.position = new Vector3(-6, 30, 6);
				// A 90° turn about x points the camera straight down, with screen right along +x
				// and screen up along +z.
				cam.transform.rotation = Quaternion.Euler(90, 0, 0);
				cam.AddComponent<ClickDetector>();
				cam.AddComponent<ShakeCamera>();
				new GameObject("Canvas1") { tag = "Canvas1" }.AddComponent<GameControler>();
				new GameObject("SFX") { tag = "SFX" }.AddComponent<SFXController>();
				board = new GameObject("GameBoard") { tag = "GameBoard" }.transform;
				build();
			}, "Level");
			Host.Step();
		}

		swipeBox Block(float x, float z)
		{
			var go = new GameObject("klocek") { layer = 9, tag = "Platform" };
			go.transform.parent = board;
			// With the board at the origin, a y of 0.5 sets the unit box on the board's plane,
			// spanning y 0 to 1.
			go.transform.localPosition = new Vector3(x, 0.5f, z);
			go.AddComponent<BoxCollider>();
			return go.AddComponent<swipeBox>();
		}

		/// <summary>
		/// The camera sits over (-6, 6), which maps to pixel (640, 360). For example, (-5, 5) gives
		/// (640 + 1·50, 360 − 1·50) = (690, 310).
		/// </summary>
		static Vector2 Screen(float x, float z) { return new Vector2(640 + (x + 6) * 50, 360 + (z - 6) * 50); }

		/// <summary>Presses on (x, z), moves the pointer to each point in ten steps and holds it there.</summary>
		static void Drag(float x, float z, params (float x, float z, float hold)[] path)
		{
			Vector2 a = Screen(x, z);
			Host.PressMouse(a.x, a.y);
			Host.Step();
			foreach (var p in path)
			{
				Vector2 b = Screen(p.x, p.z);
				// Ten equal steps with a frame each, so the detector sees a moving drag instead of
				// a jump. After the hold, a becomes b, so the next leg starts where this one
				// ended.
				for (int i = 1; i <= 10; i++)
				{
					Host.MoveMouse(a.x + (b.x - a.x) * i / 10, a.y + (b.y - a.y) * i / 10);
					Host.Step();
				}
				Host.Run(p.hold);
				a = b;
			}
			Host.ReleaseMouse(a.x, a.y);
			Host.Run(0.05f);
		}

		static void At(swipeBox box, float x, float z)
		{
			// Assert.Equal goes through Vector3.Equals, which compares components exactly, so the
			// block must sit on the grid value itself, not just near it.
			Assert.Equal(new Vector3(x, 0.5f, z), box.transform.position);
			Assert.True(box.snap);
		}

		[Theory]
		[InlineData(1, 0)]
		[InlineData(-1, 0)]
		[InlineData(0, 1)]
		[InlineData(0, -1)]
		public void DragSlidesTheBlockPushesTheOneAheadAndSnaps(int dx, int dz)
		{
			swipeBox a = null, b = null;
			Level(() => { a = Block(-5, 5); b = Block(-5 + 2 * dx, 5 + 2 * dz); });
			// For dx = 1: a goes from (-5, 5) to (-3, 5) and pushes b from (-3, 5) to (-1, 5).
			Drag(-5, 5, (-5 + 2 * dx, 5 + 2 * dz, 3f));
			At(a, -5 + 2 * dx, 5 + 2 * dz);
			At(b, -5 + 4 * dx, 5 + 4 * dz);
			Assert.False(PublicStatics.drag);
		}

		[Fact]
		public void BlockWithACharacterStandingOnItDoesNotMove()
		{
			swipeBox a = null;
			Level(() =>
			{
				a = Block(-5, 5);
				a.gameObject.AddComponent<LockerCube>();
				var player = new GameObject("Tamino");
				player.AddComponent<AudioSource>();
				Host.SetField(player.AddComponent<PlayerControllerScript>(), "_steerable", player.AddComponent<SteerableUnitComponent>());
				player.transform.position = new Vector3(-5, 1, 5);
				var feet = Child(player, "Czujka").AddComponent<BoxCollider>();
				feet.isTrigger = true;
			});
			// The player and its feet trigger need a moment on the block before the drag starts.
			Host.Run(0.1f);
			Drag(-5.5f, 5, (-1, 5, 2f));
			At(a, -5, 5);
		}

		[Fact]
		public void TimedLockOnABlockNobodyStandsOnLiftsItself()
		{
			swipeBox a = null;
			Level(() => a = Block(-5, 5));
			var locker = a.gameObject.AddComponent<LockerCube>();
			Host.Run(2f);
			locker.TimeLock();
			Assert.True(a.unMovable);
			Host.Run(1f);
			Assert.False(a.unMovable);
		}

		[Fact]
		public void DragWhileALiftIsUsedMovesNoBlock()
		{
			swipeBox a = null;
			Level(() => a = Block(-5, 5));
			Drag(-5, 5, (-3, 5, 2f));
			// Cleared straight away because the constructor resets only the drag flag.
			PublicStatics.usingLift = true;
			Drag(-9, 1, (-9, 9, 2f));
			PublicStatics.usingLift = false;
			// The block is still where the first drag left it.
			At(a, -3, 5);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void BlockLockedForGoodStaysPutDraggedOrPushed(bool pushed)
		{
			swipeBox a = null, b = null;
			Level(() => { a = Block(-5, 5); b = Block(-3, 5); });
			b.CantMoveNeverAndEver = true;
			// The pushed case drives a into the locked b, and the other case drags b itself to the
			// left.
			if (pushed)
				Drag(-5, 5, (-1, 5, 2f));
			else
				Drag(-3, 5, (-9, 5, 2f));
			At(a, -5, 5);
			At(b, -3, 5);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void DragPastTheBoardEdgeStopsTheRowAtTheEdge(bool pushing)
		{
			swipeBox a = null, b = null;
			Level(() => { a = Block(-7, 5); if (pushing) b = Block(-5, 5); });
			// The drag overshoots to x = 2, but the assertion puts the last column at x = -1. A
			// pushed row stacks back from there: b at -1 and a at -3.
			Drag(-7, 5, (2, 5, 6f));
			At(pushing ? b : a, -1, 5);
			if (pushing)
				At(a, -3, 5);
		}

		[Fact]
		public void TurnMidDragPushesTheBlocksOnTheNewPathOnly()
		{
			swipeBox a = null, left = null, ahead = null;
			Level(() => { a = Block(-9, 3); left = Block(-9, 7); ahead = Block(-7, 5); });
			// The first leg takes a to (-7, 3). Turning up to (-7, 5) then pushes ahead on to (-7,
			// 7), while left, off the new path, stays put.
			Drag(-9, 3, (-7, 3, 2f), (-7, 5, 3f));
			At(a, -7, 5);
			At(ahead, -7, 7);
			At(left, -9, 7);
		}
	}
}

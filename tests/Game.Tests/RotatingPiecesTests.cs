using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J11: a rotating piece turns while dragged and settles on a right angle after release.</summary>
	public class RotatingPiecesTests : TestBase
	{
		public RotatingPiecesTests() { PublicStatics.drag = false; }

		/// <summary>
		/// Holds the pointer px pixels right (green) or up (blue) of the press for the given frames:
		/// 30 px turn the piece 1 degree a frame, the way its handler reads the drag.
		/// </summary>
		[Theory]
		[InlineData(true, 30, 40, 0f)]
		[InlineData(true, 30, 50, -90f)]
		[InlineData(true, 10, 90, 0f)]
		[InlineData(false, 30, 50, -90f)]
		[InlineData(false, 30, 40, 0f)]
		public void DragTurnsThePieceAndReleaseSettlesOnARightAngle(bool green, int px, int frames, float expected)
		{
			Transform piece = null;
			Open("Level", s =>
			{
				var cam = new GameObject("Camera") { tag = "MainCamera" };
				cam.AddComponent<Camera>().orthographic = true;
				cam.transform.position = new Vector3(0, 0, -20);
				piece = new GameObject("Rotating Cubes").transform;
				piece.gameObject.AddComponent<BoxCollider>();
				if (green)
					piece.gameObject.AddComponent<rotateGreen>();
				else
					piece.gameObject.AddComponent<rotateBlue>();
			}, "Level");
			Host.PressMouse(640, 360);
			Host.Step();
			Host.Step();
			Host.MoveMouse(green ? 640 + px : 640, green ? 360 : 360 + px);
			for (int i = 0; i < frames; i++)
				Host.Step();
			Host.ReleaseMouse();
			Host.Run(2f);
			float angle = green ? piece.eulerAngles.y : piece.eulerAngles.z;
			Assert.InRange(((angle - expected) % 360 + 540) % 360 - 180, -0.01f, 0.01f);
			Assert.False(PublicStatics.drag);
		}
	}
}

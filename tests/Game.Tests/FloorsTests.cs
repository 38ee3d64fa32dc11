/*
 * Tests for getting Tamino between two floors by ladder, lift, stairs and gravity switch, and for
 * caging a guard with a button. FloorsTestBase builds the shared pieces: an orthographic camera
 * looking straight down, a grid per floor, blocks on layer 9 parented to the GameBoard, characters
 * with their child triggers, buttons, and Tap and Drag helpers that feed input through Host. Each
 * test class has a Scene method that Open uses as the scene builder; it calls Level first, then
 * places blocks and the character. Tests then tap cells, run Host for set times and check
 * positions, flags and PublicStatics.
 */
using Apex.Input;
using Apex.Steering.Components;
using Apex.Units;
using Apex.WorldGeometry;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A board for the floor changes: blocks 2 units wide and high on layer 9 (centres at odd x/z, the
	/// floors' tops at y 0 and 2), a grid per floor, a camera looking down, the tap receiver, the sounds.
	/// </summary>
	public abstract class FloorsTestBase : TestBase
	{
		protected GameBoardScript Board;
		/// <summary>
		/// The index is the floor: grid 0 sits at height 0 and grid 1 at height 2, matching the
		/// block tops.
		/// </summary>
		protected GridComponent[] Floors = new GridComponent[2];
		protected PlayerControllerScript Tamino;

		/// <summary>
		/// PublicStatics.drag is static and outlives a test, so each test starts with it cleared;
		/// Drag sets it only while a block moves.
		/// </summary>
		protected FloorsTestBase() { PublicStatics.drag = false; }

		protected void Level()
		{
			// The camera sits over (-6, 6), where the grids are placed, with an orthographic size
			// of 10; Tap converts world points to pixels from exactly these values, so changing
			// them moves every tap.
			var cam = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 10f;
			cam.transform.position = new Vector3(-6f, 20f, 6f);
			cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			new GameObject("APEX") { tag = "APEX" }.AddComponent<InputReceiverBasic>();
			new GameObject("SFX") { tag = "SFX" }.AddComponent<SFXController>();
			Board = new GameObject("GameBoard") { tag = "GameBoard" }.AddComponent<GameBoardScript>();
			for (int floor = 0; floor < 2; floor++)
			{
				// Each grid is placed at (-6, floor * 2, 6) with six 2-unit cells a side, spanning
				// x -12 to 0 and z 0 to 12, so cell centres fall on the odd coordinates the blocks
				// use.
				var grid = Floors[floor] = new GameObject("Floor" + floor) { tag = "APEXfloor" }.AddComponent<GridComponent>();
				grid.transform.position = new Vector3(-6f, floor * 2f, 6f);
				grid.sizeX = grid.sizeZ = 6;
				grid.cellSize = 2f;
				grid.upperBoundary = 0.5f;
				grid.lowerBoundary = 1.2f;
			}
		}

		/// <summary>A block with its top at floor * 2.</summary>
		protected T Block<T>(string name, float x, int floor, float z) where T : Component
		{
			// Layer 9 is what the (LayerMask)(1 << 9) given to the ladder and the lift selects.
			var go = new GameObject(name) { layer = 9, tag = "Platform" };
			go.transform.parent = Board.transform;
			// The collider is 2 high around y floor * 2 - 1, so its top is at floor * 2: floor 1
			// gives centre 1 and top 2, floor 0 gives centre -1 and top 0.
			go.transform.localPosition = new Vector3(x, floor * 2f - 1f, z);
			go.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
			return go.AddComponent<T>();
		}

		protected void Character(float x, int floor, float z)
		{
			// Feet at floor * 2 stand on a block's top; he is made the selected unit, the one the
			// taps move.
			Tamino = Character<PlayerControllerScript, PlayerAnimationScript>("TAMINO", new Vector3(x, floor * 2f, z), 1);
			Tamino.GetComponent<UnitComponent>().isSelected = true;
		}

		/// <summary>A character with his body, his cell blocker, the sensor under his feet and climbing data.</summary>
		protected static T Character<T, TAnim>(string name, Vector3 feet, int attributes) where T : PlayerControllerScript where TAnim : PlayerAnimationScript
		{
			var controller = Unit<T, TAnim>(name, attributes, feet);
			var go = controller.gameObject;
			// Kinematic, so physics forces and gravity don't move the body.
			go.GetComponent<Rigidbody>().isKinematic = true;
			ClimbLadderData up = new ClimbLadderData(), down = new ClimbLadderData();
			Set(up, ("_closerToLadderOffset", 1.2f), ("_finalDelay", 0.5f));
			Set(down, ("_closerToLadderOffset", 0.8f), ("_heightOffset", 1f), ("_finalDelay", 0.5f));
			// The body trigger is centred 0.9 up with height 1.8, so it spans the feet to 1.8; the
			// PlayerBlockBlock trigger gets the same box.
			var body = Trigger(go, "ColliderCharacter", 0.9f, 1.8f);
			body.gameObject.AddComponent<ApexDeactiveWhileOnLadder>();
			// The controller is handed its body, its block trigger and both sets of ladder offsets
			// through their field names.
			Set(controller, ("_colliderCharacter", body), ("_playerBlockBlock", Trigger(go, "PlayerBlockBlock", 0.9f, 1.8f)), ("_ladderUpData", up), ("_ladderDownData", down));
			// The Czujka trigger is centred 0.2 below the feet with height 0.2, spanning -0.3 to
			// -0.1 under the character.
			Trigger(go, "Czujka", -0.2f, 0.2f);
			return controller;
		}

		protected static BoxCollider Trigger(GameObject parent, string name, float y, float height, string tag = null)
		{
			// The tag defaults to the object's name, so ColliderCharacter, PlayerBlockBlock and
			// Czujka carry their names as tags; LiftTests retags ColliderCharacter to test a body
			// tagged otherwise.
			var go = new GameObject(name) { tag = tag ?? name };
			go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = Vector3.up * y;
			var box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			// The footprint is 0.5 by 0.5; callers needing a wider one, like the cage tile's
			// Field, set size again on the returned box.
			box.size = new Vector3(0.5f, height, 0.5f);
			return box;
		}

		/// <summary>A field's upper obstacle trigger, without its collider: nothing stands on these fields.</summary>
		protected static AddDynamicObstacle Sphere(Component field)
		{
			// Only an AddDynamicObstacle is added, on a child named Sphere; the lift takes one as
			// upperFloor and the cage tile carries one.
			return Child(field.transform, "Sphere").AddComponent<AddDynamicObstacle>();
		}

		/// <summary>A button on top of a block that works the given blocks for Tamino.</summary>
		protected void Button(Component block, AActivateBlockScript activable)
		{
			// The button trigger is centred 1 above the block's centre, at the block's top, and is
			// 0.5 high, so it straddles the surface a character's feet stand on.
			var button = Trigger(block.gameObject, "Button", 1f, 0.5f, "Button").gameObject;
			button.AddComponent<MeshRenderer>();
			// The invoker is Tamino's Rigidbody, so Character must run before Button; the button
			// works the one activable it is given, with an offset of 0.1.
			Set(button.AddComponent<ActivationButtonScript>(), ("_invoker", Tamino.GetComponent<Rigidbody>()), ("_activable", new[] { activable }), ("_offset", 0.1f));
		}

		/// <summary>Taps the screen over a world point and waits.</summary>
		protected static void Tap(Vector3 world, float seconds)
		{
			// Maps a world point to pixels for the camera in Level on a 1280 by 720 screen: 10
			// units of half-height over 360 px, 10 * 1280 / 720 units of half-width over 640 px.
			// World (-7, y, 1) gives x = (-1 / 17.78 + 1) * 640 = 604 and y = (-5 / 10 + 1) * 360
			// = 180; the height doesn't enter, as the orthographic view looks straight down.
			float x = ((world.x + 6f) / (10f * 1280f / 720f) + 1f) * 640f, y = ((world.z - 6f) / 10f + 1f) * 360f;
			// Press, one frame, then release makes a tap rather than a hold; the wait after it
			// lets the walk play out.
			Host.PressMouse(x, y);
			Host.Step();
			Host.ReleaseMouse(x, y);
			Host.Run(seconds);
		}

		/// <summary>Slides a block to a new place as a drag does (PublicStatics.drag set while it moves).</summary>
		protected static void Drag(Component block, Vector3 to)
		{
			// The block jumps to its new place while drag is set and one frame runs; then drag is
			// cleared and 0.1 s more lets the board react.
			PublicStatics.drag = true;
			block.transform.localPosition = to;
			Host.Step();
			PublicStatics.drag = false;
			Host.Run(0.1f);
		}
	}

	/// <summary>J14: a ladder grows to the top of the column beside its block and links the floors.</summary>
	public class LadderTests : FloorsTestBase
	{
		LadderControllerScript ladder;
		/// <summary>
		/// top is the upper block of the column the ladder reaches; loose is a spare block a test
		/// can drag.
		/// </summary>
		swipeBox top, loose;
		/// <summary>
		/// Rails is the ladder transform the builder scales: its localScale.y is the ladder's
		/// height.
		/// </summary>
		Transform rails;

		/// <summary>
		/// The layout along z 1 is the start block at x -7, the ladder's block at -5, a two-block
		/// column at -3 whose top is at 2 and a goal block at -1 on floor 1; loose starts where the
		/// test puts it, and Tamino on the start's floor and x.
		/// </summary>
		void Scene(Vector3 start, Vector3 loosePlace)
		{
			Level();
			Block<swipeBox>("Start", -7f, 0, 1f);
			ladder = Block<LadderControllerScript>("Ladder", -5f, 0, 1f);
			rails = new GameObject("Rails").transform;
			// The builder gets one Rung object and the Rails and Rungs transforms to build into.
			Set(ladder.GetComponent<LadderBuilderScript>(), ("_footsteps", new[] { new GameObject("Rung") }), ("_ladder", rails),
				("_footstepsTransform", new GameObject("Rungs").transform));
			// The ladder gets the board, its own swipeBox and builder, and the layer 9 mask that
			// Block uses.
			Set(ladder, ("_gameBoard", Board), ("_swipeBox", ladder.GetComponent<swipeBox>()), ("_ladderBuilder", ladder.GetComponent<LadderBuilderScript>()),
				("_layerToRaycast", (LayerMask)(1 << 9)));
			Block<swipeBox>("Column", -3f, 0, 1f);
			top = Block<swipeBox>("Top", -3f, 1, 1f);
			Block<swipeBox>("Goal", -1f, 1, 1f);
			// loosePlace.y and start.y carry a floor number, cast to int, not a height.
			loose = Block<swipeBox>("Loose", loosePlace.x, (int)loosePlace.y, loosePlace.z);
			Character(start.x, (int)start.y, start.z);
		}

		[Theory]
		[InlineData(-7f, 0, -1f, 1)]
		[InlineData(-1f, 1, -7f, 0)]
		public void TaminoClimbsTheLadderBetweenTheFloors(float fromX, int fromFloor, float toX, int toFloor)
		{
			Open("Level", s => Scene(new Vector3(fromX, fromFloor, 1f), new Vector3(-11f, 0, 11f)), "Level");
			Host.Run(0.5f);
			// The ladder block's top is at 0 and the column's at 2, so the rails grow to 2 and end
			// at the Top block.
			Assert.Equal(2f, rails.localScale.y, 3);
			Assert.Same(top, ladder.EndLadder);
			Tap(new Vector3(toX, toFloor * 2f, 1f), 1.5f);
			// 1.5 s after the tap Tamino is on the ladder and it is marked in use; 8 s more bring
			// him to the tapped cell, with the ladder and the static usingLadder flag released.
			Assert.True(Tamino.IsClimbing);
			Assert.True(ladder.LadderIsInUse);
			Host.Run(8f);
			Assert.Equal(new Vector3(toX, toFloor * 2f, 1f), Tamino.transform.position);
			Assert.False(ladder.LadderIsInUse);
			Assert.False(PublicStatics.usingLadder);
		}

		/// <summary>After a climb that ends over the cell tapped, Tamino stands there idle and silent; the blocks at
		/// both ends of the ladder move again.</summary>
		[Theory]
		[InlineData(-7f, 0, -3f, 1)]
		[InlineData(-1f, 1, -7f, 0)]
		public void AfterAClimbTaminoIdlesAndTheLadderBlocksMove(float fromX, int fromFloor, float toX, int toFloor)
		{
			Open("Level", s => Scene(new Vector3(fromX, fromFloor, 1f), new Vector3(-11f, 0, 11f)), "Level");
			// The approach offset for going up is larger than the 1.2 that Character gives.
			Set(Tamino.LadderUpData, ("_closerToLadderOffset", 2f));
			Host.Run(0.5f);
			// The tapped cells lie at the ladder's two ends: the Top block at (-3, 2) or the start
			// block at (-7, 0).
			Tap(new Vector3(toX, toFloor * 2f, 1f), 8f);
			Assert.Equal(new Vector3(toX, toFloor * 2f, 1f), Tamino.transform.position);
			Assert.False(top.unMovable);
			Assert.False(ladder.GetComponent<swipeBox>().unMovable);
			Assert.Equal(0f, Tamino.GetComponent<Animator>().GetFloat("movement"));
			Assert.False(Tamino.GetComponent<AudioSource>().isPlaying);
		}

		/// <summary>A climber that dies on the ladder drops to its foot; one destroyed on it is gone. Either way the
		/// ladder and the cell at its top are freed.</summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ClimberLostOnTheLadderFreesIt(bool destroyed)
		{
			Open("Level", s => Scene(new Vector3(-7f, 0, 1f), new Vector3(-11f, 0, 11f)), "Level");
			Host.Run(0.5f);
			// Counts the DynamicObstacle components before the climb; an equal count after it
			// means any added for the climb are gone.
			int blockers = Object.FindObjectsOfType<DynamicObstacle>().Length;
			Tap(new Vector3(-1f, 2f, 1f), 2f);
			Assert.True(Tamino.IsClimbing);
			// The foot of the ladder is the climber's x and z at height 0.
			Vector3 foot = Tamino.transform.position;
			foot.y = 0f;
			if (destroyed)
				Object.Destroy(Tamino.gameObject);
			else
			{
				// _diedOnLadder is set before Die, so the death counts as one on the ladder.
				Tamino._diedOnLadder = true;
				Tamino.Die();
			}
			Host.Run(3f);
			Assert.False(ladder.LadderIsInUse);
			Assert.Equal(blockers, Object.FindObjectsOfType<DynamicObstacle>().Length);
			if (!destroyed)
				Assert.True(Vector3.Distance(foot, Tamino.transform.position) < 0.01f);
		}

		/// <summary>A monkey going up and down another ladder leaves Tamino's climb flagged.</summary>
		[Fact]
		public void AMonkeyOnAnotherLadderLeavesTaminosClimbFlagged()
		{
			Open("Level", s => Scene(new Vector3(-7f, 0, 1f), new Vector3(-11f, 0, 11f)), "Level");
			Host.Run(0.5f);
			Tap(new Vector3(-1f, 2f, 1f), 2f);
			// A second, unwired ladder; GoUp(true) and FreeLadder on it must leave the static
			// usingLadder flag that Tamino's climb set.
			var other = new GameObject("Other ladder").AddComponent<LadderControllerScript>();
			other.GoUp(true);
			Assert.True(PublicStatics.usingLadder);
			other.FreeLadder();
			Assert.True(PublicStatics.usingLadder);
		}

		[Theory]
		[InlineData(-3f, 2, 4f)]
		[InlineData(-5f, 1, 0f)]
		public void LadderFollowsABlockDraggedIntoItsWay(float x, int floor, float height)
		{
			// loose starts on row z 5 and is dragged to row z 1 at the given x and floor.
			Open("Level", s => Scene(new Vector3(-7f, 0, 1f), new Vector3(x, floor, 5f)), "Level");
			Host.Run(0.5f);
			Drag(loose, new Vector3(x, floor * 2f - 1f, 1f));
			Host.Run(0.5f);
			// For x -3 on floor 2 the block lands on Top, raising the column's top to 4; for x -5
			// on floor 1 it lands on the ladder block itself, leaving no height.
			Assert.Equal(height, rails.localScale.y, 3);
			var portal = ladder.GetComponent<GridPortalComponent>();
			// Height 0 leaves no portal; otherwise its second end is centred at (-2.5, height - 1,
			// 1), so height 4 gives (-2.5, 3, 1).
			if (height == 0f)
				Assert.Null(portal);
			else
				Assert.Equal(new Vector3(-2.5f, height - 1f, 1f), portal.portalTwo.center);
		}
	}

	/// <summary>J15: a button on a lift raises it with the character on it; leaving the button lowers it.</summary>
	public class LiftTests : FloorsTestBase
	{
		LiftControllerScript lift;

		void Scene(string scene)
		{
			Level();
			Block<swipeBox>("Start", -7f, 0, 1f);
			// The lift is a block at x -5 on floor 0, its top at 0 and its centre at -1, between
			// Start at -7 and the Upper block at -3 on floor 1.
			lift = Block<LiftControllerScript>("Lift", -5f, 0, 1f);
			// The ground starts at the lift's own position; the third test lowers it.
			var ground = new GameObject("Lift ground").transform;
			ground.position = lift.transform.position;
			var builder = lift.gameObject.AddComponent<LiftBuilderScript>();
			Set(builder, ("_lifter", new GameObject("Lifter").transform), ("_ground", ground), ("_colliders", new[] { new GameObject("Pillar").transform }));
			// The lift's DynamicObstacle starts disabled, and its upperFloor is a Sphere child
			// with an AddDynamicObstacle.
			lift.obstacle = lift.gameObject.AddComponent<DynamicObstacle>();
			lift.obstacle.enabled = false;
			lift.upperFloor = Sphere(lift);
			// The lift gets the board, a fresh swipeBox, the layer 9 mask Block uses and the
			// builder.
			Set(lift, ("_gameBoard", Board), ("_swipeBox", lift.gameObject.AddComponent<swipeBox>()), ("_goDownOnActive", false),
				("_layerToRaycast", (LayerMask)(1 << 9)), ("_builder", builder));
			// The Ceiling block on floor 3 spans y 4 to 6 above the lift and has a kinematic
			// Rigidbody.
			Block<swipeBox>("Ceiling", -5f, 3, 1f).gameObject.AddComponent<Rigidbody>().isKinematic = true;
			Block<swipeBox>("Upper", -3f, 1, 1f);
			Character(-7f, 0, 1f);
			// The button sits on the lift's top and works the lift itself; it needs Tamino, made
			// on the line before.
			Button(lift, lift);
		}

		[Fact]
		public void ButtonRaisesTheLiftWithItsRiderAndLeavingItLowersIt()
		{
			Open("Level", Scene, "Level");
			// Tamino walks onto the button at the lift's top.
			Tap(new Vector3(-5f, 0f, 1f), 3f);
			// The lift's centre goes from -1 to 1, a rise of 2, bringing its top and Tamino's feet
			// to 2, the upper floor; he ends unparented and steerable.
			Assert.Equal(new Vector3(-5f, 1f, 1f), lift.transform.position);
			Assert.Equal(new Vector3(-5f, 2f, 1f), Tamino.transform.position);
			Assert.Null(Tamino.transform.parent);
			Assert.True(Tamino.CanSteer);
			// Walking off onto Upper releases the button: the lift is back at -1 and the static
			// usingLift flag is cleared.
			Tap(new Vector3(-3f, 2f, 1f), 3f);
			Assert.Equal(new Vector3(-3f, 2f, 1f), Tamino.transform.position);
			Assert.Equal(new Vector3(-5f, -1f, 1f), lift.transform.position);
			Assert.False(PublicStatics.usingLift);
		}

		[Fact]
		public void ButtonPairsPressAndReleaseForABodyTaggedOtherwise()
		{
			// Only the body's tag changes; press and release must still pair, so the lift rises
			// and comes back down.
			Open("Level", s => { Scene(s); Tamino.transform.Find("ColliderCharacter").tag = "Untagged"; }, "Level");
			Tap(new Vector3(-5f, 0f, 1f), 3f);
			Assert.Equal(new Vector3(-5f, 1f, 1f), lift.transform.position);
			Tap(new Vector3(-3f, 2f, 1f), 3f);
			Assert.Equal(new Vector3(-5f, -1f, 1f), lift.transform.position);
		}

		[Fact]
		public void LiftStandingAboveItsGroundRisesAsHighAsFromTheGround()
		{
			// With the ground 2 below the lift, the lift still ends at centre 1, a rise of 2 from
			// where it stands.
			Open("Level", s => { Scene(s); lift.GetComponent<LiftBuilderScript>().Ground.position += Vector3.down * 2f; }, "Level");
			Tap(new Vector3(-5f, 0f, 1f), 3f);
			Assert.Equal(new Vector3(-5f, 1f, 1f), lift.transform.position);
			Assert.Equal(new Vector3(-5f, 2f, 1f), Tamino.transform.position);
		}
	}

	/// <summary>J15: a button drops the cage on the guard standing in it; leaving the button lets him out.</summary>
	public class CageTests : FloorsTestBase
	{
		CageControllerScript cage;
		MonostatosControllerScript guard;
		DynamicObstacle tile;
		Transform spikes;

		void Scene(string scene)
		{
			Level();
			new GameObject("HUD") { tag = "Canvas1" }.AddComponent<GameControler>();
			Block<swipeBox>("Start", -7f, 0, 1f);
			var pad = Block<swipeBox>("Pad", -5f, 0, 1f);
			// The cage is a block at x -3 beside the Pad at -5, with its own swipeBox and a
			// kinematic Rigidbody; Spikes is the transform whose y scale the tests read, 6 when
			// the cage is down and 0 when it is up.
			cage = Block<CageControllerScript>("Cage", -3f, 0, 1f);
			cage.gameObject.AddComponent<swipeBox>();
			cage.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			spikes = new GameObject("Spikes").transform;
			Set(cage, ("_spikes", spikes), ("_maxDistance", 1.5f));
			// The floor tile at the cage's cell is a DynamicObstacle with a flat 1.8 by 1.8 Field
			// trigger, a Lower trigger carrying RemoveDynamicObstacle and a Sphere carrying
			// AddDynamicObstacle.
			tile = new GameObject("Tile").AddComponent<DynamicObstacle>();
			tile.transform.position = new Vector3(-3f, 0f, 1f);
			Trigger(tile.gameObject, "Field", 0f, 0.2f).size = new Vector3(1.8f, 0.2f, 1.8f);
			Trigger(tile.gameObject, "Lower", -0.3f, 0.4f).gameObject.AddComponent<RemoveDynamicObstacle>();
			Sphere(tile);
			Character(-7f, 0, 1f);
			// The guard stands on the cage's cell with a SteerForPathComponent and a patrol.
			guard = Character<MonostatosControllerScript, MonostatosAnimationScript>("Monostatos", new Vector3(-3f, 0f, 1f), 8);
			Set(guard, ("_steer", guard.GetComponent<SteerForPathComponent>()), ("_patrol", guard.gameObject.AddComponent<PatrolCharacterControler>()));
			// The button sits on Pad and works the cage.
			Button(pad, cage);
		}

		[Fact]
		public void ButtonDropsTheCageOnTheGuardAndLeavingItLetsHimOut()
		{
			Open("Level", Scene, "Level");
			Host.Run(0.2f);
			// Before the button is pressed the tile's obstacle is off.
			Assert.False(tile.enabled);
			// Tamino walks from Start onto the Pad's button, which drops the cage on the guard.
			Tap(new Vector3(-5f, 0f, 1f), 3f);
			Assert.Equal(6f, spikes.localScale.y, 3);
			Assert.Equal("NotWalkable", cage.tag);
			Assert.True(tile.enabled);
			Assert.True(cage.GetComponent<swipeBox>().unMovable);
			Assert.False(guard.GetComponent<SteerForPathComponent>().enabled);
			// Walking back to Start leaves the button, which lifts the spikes and restores the
			// Platform tag and the guard's steering.
			Tap(new Vector3(-7f, 0f, 1f), 3f);
			Assert.Equal(0f, spikes.localScale.y, 3);
			Assert.Equal("Platform", cage.tag);
			Assert.True(guard.GetComponent<SteerForPathComponent>().enabled);
		}

		[Fact]
		public void CageWithNoFloorTileUnderItStillDropsAndLifts()
		{
			// Moving the tile to z 9 leaves nothing under the cage.
			Open("Level", s => { Scene(s); tile.transform.position = new Vector3(-3f, 0f, 9f); }, "Level");
			Tap(new Vector3(-5f, 0f, 1f), 3f);
			Assert.Equal(6f, spikes.localScale.y, 3);
			Tap(new Vector3(-7f, 0f, 1f), 3f);
			Assert.Equal(0f, spikes.localScale.y, 3);
		}

		[Fact]
		public void CageKeepsTheGuardWhenAnotherCharacterPassesThrough()
		{
			// A Side block at (-3, 0, 3) beside the cage's cell, with Tamino moved onto it.
			Open("Level", s => { Scene(s); Block<swipeBox>("Side", -3f, 0, 3f); Tamino.transform.position = new Vector3(-3f, 0f, 3f); }, "Level");
			Host.Run(0.2f);
			// Tamino walks into the guard's cell and back out; the cage must still count the guard
			// inside.
			Tap(new Vector3(-3f, 0f, 1f), 3f);
			Tap(new Vector3(-3f, 0f, 3f), 3f);
			Assert.Equal(new Vector3(-3f, 0f, 3f), Tamino.transform.position);
			Assert.False(cage.IsEmpty);
		}
	}

	/// <summary>J16: a stair block between a ground-floor block and an upper-floor block links the floors.</summary>
	public class StairTests : FloorsTestBase
	{
		StairManager stairs;
		swipeBox lower, upper;

		void Scene(string scene)
		{
			Level();
			lower = Block<swipeBox>("Lower", -7f, 0, 1f);
			// Made as a floor 1 block, then moved to centre y 0 and scaled: its 1 by 2 by 1
			// collider becomes 1.9 by 4 by 1.9, spanning y -2 to 2 across both floors.
			stairs = Block<StairManager>("Stairs", -5f, 1, 1f);
			stairs.transform.localPosition = new Vector3(-5f, 0f, 1f);
			stairs.transform.localScale = new Vector3(1.9f, 2f, 1.9f);
			stairs.gameObject.AddComponent<swipeBox>().SizeY = 2;
			// The sensors are placed in world space after parenting: StairBottom at x -6.5 by the
			// lower block, StairTop at -3.5 by the upper one, lastStair between them at -4.5;
			// their boxes take the stairs' scale.
			Trigger(stairs.gameObject, "czujkaBottom", 0f, 0.2f, "StairBottom").transform.position = new Vector3(-6.5f, 0.3f, 1f);
			Trigger(stairs.gameObject, "czujkaTop", 0f, 0.2f, "StairTop").transform.position = new Vector3(-3.5f, 2.3f, 1f);
			Trigger(stairs.gameObject, "lastStair", 0f, 0.2f).transform.position = new Vector3(-4.5f, 1f, 1f);
			upper = Block<swipeBox>("Upper", -3f, 1, 1f);
			// The stair model's steps under the walk line, on the default layer: what a character stands on
			// while the stair's own collider is off for the walk.
			for (int i = 0; i < 4; i++)
			{
				var step = new GameObject("Step").AddComponent<BoxCollider>();
				// Step tops rise 0.25, 0.625, 1.0 and 1.375; each box reaches from y -1 to its
				// top, and at 0.75 wide the four centres from -6.125 cover x -6.5 to -3.5 without
				// gaps.
				float top = 0.25f + 0.375f * i;
				step.size = new Vector3(0.75f, top + 1f, 1f);
				step.transform.position = new Vector3(-6.125f + 0.75f * i, (top - 1f) / 2f, 1f);
				// SetParent keeps the world placement by default, so the stairs' scale doesn't
				// resize the steps.
				step.transform.SetParent(stairs.transform);
			}
			Character(-7f, 0, 1f);
		}

		[Fact]
		public void StairLinkTakesTaminoUpAndDownAndClosesWhenTheBlocksPart()
		{
			Open("Level", Scene, "Level");
			Host.Run(0.2f);
			// The link exists once the stairs sit between a ground-floor block and an upper-floor
			// block.
			Assert.True(stairs.canClimbStairs);
			Tap(new Vector3(-3f, 2f, 1f), 1f);
			// During the crossing the block being walked to is held unMovable, and it is freed
			// once Tamino stands on it.
			Assert.True(upper.unMovable);
			Host.Run(2f);
			Assert.Equal(new Vector3(-3f, 2f, 1f), Tamino.transform.position);
			Assert.False(upper.unMovable);
			Tap(new Vector3(-7f, 0f, 1f), 1f);
			Assert.True(lower.unMovable);
			Host.Run(2f);
			Assert.Equal(new Vector3(-7f, 0f, 1f), Tamino.transform.position);
			Assert.False(lower.unMovable);
			// Moving Lower to z 3 at the same height parts it from the stairs: the link closes and
			// the portal is removed.
			Drag(lower, new Vector3(-7f, -1f, 3f));
			Assert.False(stairs.canClimbStairs);
			Assert.Null(stairs.GetComponent<GridPortalComponent>());
		}

		/// <summary>The stairs report a crossing done once, at its start, as the unit then walks them on its path.</summary>
		[Fact]
		public void StairsReportACrossingDoneOnce()
		{
			Open("Level", Scene, "Level");
			Host.Run(0.2f);
			int calls = 0;
			// Execute is called directly with cells at the two blocks' tops; the count is read
			// before any frame runs, so the callback fires during Execute.
			stairs.GetComponent<PortalActionStairsComponent>().Execute(Tamino.transform, new PortalCell(new Vector3(-7f, 0f, 1f)),
				new PortalCell(new Vector3(-3f, 2f, 1f)), () => calls++);
			Assert.Equal(1, calls);
			Host.Run(3f);
			// No more calls come while the unit goes on walking the stairs.
			Assert.Equal(1, calls);
		}
	}

	/// <summary>J16: crossing a gravity switch to the upper floor leaves only that floor's grid active.</summary>
	public class GravitySwitchTests : FloorsTestBase
	{
		void Scene(string scene)
		{
			Level();
			// Both grids are raised half a unit, to 0.5 and 2.5.
			foreach (var floor in Floors)
				floor.transform.position += Vector3.up * 0.5f;
			Block<swipeBox>("Lower", -7f, 0, 1f);
			Block<swipeBox>("Upper", -5f, 1, 1f);
			Character(-7f, 0, 1f);
			Tamino.tag = "Player";
			// Tamino is tagged Player and lifted 1 above the lower block's top.
			Tamino.transform.position += Vector3.up;
			var slope = new GameObject("Slope");
			// A portal whose ends are unit boxes at the two blocks' tops, with PortalGravitySwitch
			// as its crossing action.
			Set(slope.AddComponent<GridPortalComponent>(), ("_portalOne", new Bounds(new Vector3(-7f, 0f, 1f), Vector3.one)),
				("_portalTwo", new Bounds(new Vector3(-5f, 2f, 1f), Vector3.one)), ("_action", slope.AddComponent<PortalGravitySwitch>()));
		}

		[Fact]
		public void ActiveFloorFollowsTheCharactersHeight()
		{
			Open("Level", Scene, "Level");
			Tap(new Vector3(-5f, 2f, 1f), 2f);
			// Above 2.8 means at least 0.8 over the upper block's top; then only the upper grid is
			// active.
			Assert.True(Tamino.transform.position.y > 2.8f);
			Assert.False(Floors[0].gameObject.activeSelf);
			Assert.True(Floors[1].gameObject.activeSelf);
		}

		/// <summary>A rise that stays short of 0.8 above the upper floor still ends when the wait runs out.</summary>
		[Fact]
		public void ShortRiseEndsWithGravityBackOnTheUpperFloor()
		{
			Open("Level", Scene, "Level");
			// Undoes the 1-unit lift from Scene, so Tamino starts with his feet on the lower
			// block.
			Tamino.transform.position -= Vector3.up;
			Tap(new Vector3(-5f, 2f, 1f), 6f);
			Assert.True(Tamino.GetComponent<Rigidbody>().useGravity);
			Assert.False(Floors[0].gameObject.activeSelf);
			Assert.True(Floors[1].gameObject.activeSelf);
		}
	}
}

/*
 * Enemy behaviour tests on a shared 12 by 12 board. Each test opens a scene, builds ground, grid
 * and characters through the EnemyBoard helpers, lets simulated time pass and checks movement,
 * animator bools and level failure. The monkey test drives the walking character with screen
 * clicks and links her, a following cube and the monkey by hand. The other tests cover guard
 * patrol and cage timing, guard sight depending on a flag, and Monostatos dancing while a static
 * note timer runs. They also cover bell carrying that freezes enemies, and the queen rising from
 * below.
 */
using Apex.Input;
using Apex.Steering.Behaviours;
using Apex.Steering.Components;
using Apex.Units;
using Apex.WorldGeometry;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>A 6 x 6 board of 2-unit fields (centres at odd x/z) and its characters.</summary>
	public abstract class EnemyBoard : TestBase
	{
		protected static void Board()
		{
			var ground = new GameObject("Ground").AddComponent<BoxCollider>();
			ground.transform.position = new Vector3(0f, -0.5f, 0f);
			// The ground's top is at 0 and it covers x and z from -6 to 6, matching 6 grid cells
			// of 2 units.
			ground.size = new Vector3(12f, 1f, 12f);
			var grid = Add<GridComponent>("Grid");
			grid.sizeX = grid.sizeZ = 6;
			grid.cellSize = 2f;
		}

		protected static T Character<T, A>(string name, int attributes, float x, float z) where T : PlayerControllerScript where A : PlayerAnimationScript
		{
			var c = Unit<T, A>(name, attributes, new Vector3(x, 0f, z));
			// Attributes below 8 make a player and 8 or more an enemy: Pamina (4) is "Player",
			// Slave2 (16) is "enemy".
			c.tag = attributes < 8 ? "Player" : "enemy";
			c.GetComponent<Rigidbody>().isKinematic = true;
			// Both colliders go into private fields by name; the ColliderCharacter tag is the one
			// the monkey test changes.
			Host.SetField(c, "_colliderCharacter", Child(c.gameObject, "ColliderCharacter", "PlayerColider"));
			Host.SetField(c, "_playerBlockBlock", Child(c.gameObject, "BlockBlock", "Untagged"));
			return c;
		}

		protected static PlayerControllerScript Character(string name, int attributes, float x, float z)
		{
			return Character<PlayerControllerScript, PlayerAnimationScript>(name, attributes, x, z);
		}

		protected static BoxCollider Child(GameObject parent, string name, string tag)
		{
			var c = new GameObject(name) { tag = tag }.AddComponent<BoxCollider>();
			c.transform.SetParent(parent.transform, false);
			// A default 1-unit box raised to centre 1 spans height 0.5 to 1.5 above the parent.
			c.center = new Vector3(0f, 1f, 0f);
			return c;
		}

		protected static bool Dances(PlayerControllerScript c)
		{
			// Reads the "dance" bool from the Animator on the character's root object.
			return c.GetComponent<Animator>().GetBool("dance");
		}
	}

	/// <summary>J18: the monkey steps after the character that its chasing cube follows.</summary>
	public class MonkeyChaseTests : EnemyBoard
	{
		private PlayerControllerScript tamino, monkey;
		private GameControler gc;
		private ChasingCube chasing;

		private void Level(string colliderTag)
		{
			Board();
			var cam = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			cam.orthographic = true;
			// With the 600 by 600 screen set in the test, a size of 6 gives 50 px per unit and the
			// whole board fills the view.
			cam.orthographicSize = 6f;
			cam.transform.position = new Vector3(0f, 10f, 0f);
			cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			Add<InputReceiverBasic>("Apex").tag = "APEX";
			gc = Add<GameControler>("Canvas1");
			gc.tag = "Canvas1";
			var failed = Child(gc.transform, "FailedPanel");
			failed.SetActive(false);
			tamino = Character("TAMINO", 2, -5f, -5f);
			tamino.GetComponent<UnitComponent>().isSelected = true;
			// Only the "PlayerColider" case makes the catch kill her and fail the level.
			tamino.transform.FindChild("ColliderCharacter").tag = colliderTag;
			monkey = Character("Monkey", 8, 5f, 5f);
			monkey.gameObject.AddComponent<LevelFailOnMonkeyCatch>();
			Child(monkey.gameObject, "Catch", "Untagged").isTrigger = true;
			var cube = new GameObject("followingCube");
			cube.AddComponent<UnitComponent>().isSelected = true;
			cube.AddComponent<SteerForPathComponent>();
			chasing = cube.AddComponent<ChasingCube>();
			// The cube follows Tamino, and the monkey is given the cube; the test checks that the
			// monkey's destination equals the cube's roundedVector.
			chasing._followingUnit = tamino.GetComponent<UnitComponent>();
			chasing._monkey = monkey.gameObject.AddComponent<MonkeyChaseBehavior>();
			Host.SetField(chasing._monkey, "_chasingCube", chasing);
		}

		private static void Tap(float x, float z)
		{
			// Maps -6 to 6 onto 0 to 600; a tap at (-5, 5) clicks (50, 550).
			Click((x / 6f + 1f) * 300f, (z / 6f + 1f) * 300f);
		}

		[Theory]
		[InlineData("PlayerColider", true)]
		[InlineData("Untagged", false)]
		public void MonkeyFollowsTheWalkingCharacterAndCatchingHerFailsTheLevel(string colliderTag, bool fails)
		{
			Host.SetScreen(600, 600);
			Open("Monkey", s => Level(colliderTag), "Monkey");
			Tap(-5f, 5f);
			Host.Run(1f);
			Assert.True(tamino.IsMoving);
			Assert.NotEqual(new Vector3(-5f, 0f, -5f), chasing.roundedVector);
			Assert.Equal(chasing.roundedVector, monkey.GetComponent<SteerForPathComponent>().destination);
			// Up to 10 s in 0.1 s steps until the level ends, then 1.5 s more; in both cases the
			// monkey has to reach Tamino's position.
			for (int i = 0; i < 100 && !gc.HasLevelEnded; i++)
				Host.Run(0.1f);
			Host.Run(1.5f);
			Assert.Equal(tamino.transform.position, monkey.transform.position);
			Assert.Equal(fails, !tamino.IsAlive);
			Assert.Equal(fails, gc.transform.FindChild("FailedPanel").gameObject.activeSelf);
		}
	}

	/// <summary>J19: a guard walks his route over the blocks, stops in a cage and goes on after release.</summary>
	public class GuardsTests : EnemyBoard
	{
		private MonostatosControllerScript guard;

		private void Level(bool visible)
		{
			Board();
			// The route goes from (-5, -5) to (5, -5), and the guard starts on its first block.
			var route = new[] { Block(-5f, -5f), Block(5f, -5f) };
			guard = Character<MonostatosControllerScript, MonostatosAnimationScript>("Monostatos", 8, -5f, -5f);
			var czujka = Child(guard.gameObject, "Czujka", "Untagged");
			czujka.center = Vector3.zero;
			czujka.isTrigger = true;
			var patrol = guard.gameObject.AddComponent<PatrolCharacterControler>();
			patrol.Patrol.Blocks = route;
			Host.SetField(guard, "_patrol", patrol);
			Host.SetField(guard, "_steer", guard.GetComponent<SteerForPathComponent>());
			// Pamina stands on the route's last block; visibleForPatrollers decides whether the
			// guard reacts to her.
			Character("PAMINA", 4, 5f, -5f).visibleForPatrollers = visible;
		}

		private static swipeBox Block(float x, float z)
		{
			var block = new GameObject("Block") { tag = "Platform" };
			block.transform.position = new Vector3(x, -0.5f, z);
			block.AddComponent<BoxCollider>();
			block.AddComponent<LockerCube>();
			return block.AddComponent<swipeBox>();
		}

		[Fact]
		public void CagedGuardStopsAndGoesOnHalfASecondAfterRelease()
		{
			Open("Guards", s => Level(false), "Guards");
			Host.Run(3f);
			Assert.True(guard.IsMoving);
			guard.LockInCage();
			Vector3 caged = guard.transform.position;
			Host.Run(2f);
			guard.ReleaseFromCage();
			Host.Run(0.4f);
			// 0.4 s after release the guard has not moved; within 3.5 s more he reaches x = 5 to
			// two decimals.
			Assert.Equal(caged, guard.transform.position);
			Host.Run(3.5f);
			Assert.Equal(5f, guard.transform.position.x, 2);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void GuardSeesOnlyACharacterVisibleForPatrollers(bool visible)
		{
			Open("Guards", s => Level(visible), "Guards");
			Host.Run(6.5f);
			Assert.Equal(visible, guard.GetComponent<Animator>().GetBool("catch"));
			// A visible Pamina sets "catch" and stops the guard before x 4.
			Assert.Equal(visible, guard.transform.position.x < 4f);
		}

		[Fact]
		public void FrozenMonostatosDancesUntilTheNoteTimerRunsOut()
		{
			PlayerControllerScript monostatos = null;
			Open("Disco", s =>
			{
				Board();
				Character("TAMINO", 2, -5f, -5f);
				monostatos = Character("Monostatos", 8, 5f, 5f);
				monostatos.gameObject.AddComponent<NEWMonostatosChaseBehavior>();
			}, "Disco");
			Host.Run(0.5f);
			// The flag is static; it is cleared again below so later tests start with the timer
			// off.
			HUDNoteControler.RunNoteTimer = true;
			monostatos.GetComponent<NEWMonostatosChaseBehavior>().FreezeChase(true);
			Host.Run(1f);
			Assert.True(Dances(monostatos) && !monostatos.CanSteer);
			HUDNoteControler.RunNoteTimer = false;
			Host.Run(0.5f);
			Assert.True(monostatos.IsMoving);
		}
	}

	/// <summary>J20: the magic bells hold the enemies while their carrier stands; the queen emerges.</summary>
	public class BellsAndQueenTests : EnemyBoard
	{
		[Fact]
		public void EnemiesDanceWhileTheWanderingBellCarrierStandsAndChaseWhileSheWalks()
		{
			PlayerControllerScript pamina = null;
			PlayerControllerScript[] enemies = null;
			GameObject bell = null;
			Open("Bells", s =>
			{
				Board();
				enemies = new[] { Character("Slave1", 8, 5f, 5f), Character("Slave2", 16, 5f, -5f) };
				foreach (var e in enemies)
					e.gameObject.AddComponent<ChaseBehaviour>();
				pamina = Character("PAMINA", 4, -1f, -1f);
				pamina.gameObject.AddComponent<magicBells>();
				var wander = pamina.gameObject.AddComponent<WanderBehaviour>();
				// Equal bounds fix every pause at 5 s.
				wander.minPause = wander.maxPause = 5f;
				Child(pamina.transform, "Bell").AddComponent<ShowTheBell>();
				bell = new GameObject("dzwonek_krotki_mdl_dzwonek");
			}, "Bells");
			Host.Run(0.3f);
			Assert.True(pamina.IsMoving);
			// Pamina is expected to walk at 0.3 s with the bell inactive, and to stand with it
			// shown by 2.3 s while the enemies dance.
			Assert.False(bell.activeSelf);
			Assert.All(enemies, e => Assert.True(e.IsMoving));
			Host.Run(2f);
			Assert.False(pamina.IsActive);
			Assert.True(bell.activeSelf);
			Assert.All(enemies, e => Assert.True(Dances(e) && !e.CanSteer));
			Host.Run(4f);
			// By 6.3 s she walks again and the enemies move.
			Assert.All(enemies, e => Assert.True(e.IsMoving));
		}

		[Fact]
		public void QueenRisesToHerPlaceAndTheMarkerShowsAfterTenSeconds()
		{
			emergeQueen queen = null;
			MarkerScript marker = null;
			Open("Queen", s =>
			{
				new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
				Add<GameControler>("Canvas1").tag = "Canvas1";
				marker = Add<MarkerScript>("Marker");
				Host.SetField(marker, "_renderer", marker.GetComponent<Renderer>());
				Host.SetField(marker, "_animation", marker.GetComponent<Animator>());
				queen = Add<emergeQueen>("Queen", ("_marker", marker));
				Child(Child(queen.transform, "Cylinder"), "Krolowa");
				// The queen starts 5 units under (-1, 1); by 21.1 s she is at (-1, 0, 1), and the
				// marker shows between 9.9 and 10.1 s, one unit above her.
				queen.transform.position = new Vector3(-1f, -5f, 1f);
			}, "Queen");
			Host.Run(9.9f);
			Assert.False(marker.IsShown);
			Host.Run(0.2f);
			Assert.True(marker.IsShown);
			Assert.True(Vector3.Distance(queen.transform.position + Vector3.up, marker.transform.position) < 0.01f);
			Host.Run(11f);
			Assert.True(Vector3.Distance(new Vector3(-1f, 0f, 1f), queen.transform.position) < 0.01f);
		}
	}
}

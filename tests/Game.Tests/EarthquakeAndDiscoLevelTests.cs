/*
 * Tests for the earthquake and disco levels. Each test opens a named scene with a builder
 * callback, lets simulated time pass through Host.Run or Host.Step, and then checks component
 * state. SpecialLevelTest holds the shared builders; Hud has to run inside the callback because it
 * assigns Failed, which the tests read afterwards. The builder callbacks also fill the test-class
 * fields (fields, hero, disco parts), and the assertions read those fields once Open returns. The
 * disco tests move the dancer with simulated screen clicks, which only hit the right spot because
 * of the camera geometry set up in Hud.
 */
using System;
using System.Linq;
using Apex.Input;
using Apex.Steering;
using Apex.Units;
using Apex.WorldGeometry;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>What both special levels stand on: the HUD with its failed panel, the sound
	/// effects, a camera looking down and the characters.</summary>
	public abstract class SpecialLevelTest : TestBase
	{
		/// <summary>
		/// Hud assigns this and leaves it inactive, so its activeSelf later tells whether the level
		/// was failed.
		/// </summary>
		protected GameObject Failed;

		protected Transform Hud()
		{
			var hud = Add<GameControler>("HUD");
			hud.tag = "Canvas1";
			Failed = Child(hud.transform, "FailedPanel");
			// Starting hidden is what lets the panel's later activation count as failure.
			Failed.SetActive(false);
			new GameObject("SFX") { tag = "SFX" }.AddComponent<SFXController>();
			var cam = new GameObject("Camera") { tag = "MainCamera" };
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3(0f, 10f, 0f);
			// A 90-degree pitch aims the camera straight down, so screen right is world +x and
			// screen up is world +z; Tap in the disco tests depends on this.
			cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			// 100 pixels to a unit: screen (640 + 100 x, 360 + 100 z) shows the board at x, z.
			cam.GetComponent<Camera>().orthographic = true;
			cam.GetComponent<Camera>().orthographicSize = 3.6f;
			// The earthquake test detects shaking by the camera leaving (0, 10, 0).
			cam.AddComponent<ShakeCamera>();
			return hud.transform;
		}

		/// <summary>A unit standing at x, z with its body colliders.</summary>
		protected static PlayerControllerScript Unit(string name, string tag, int attributes, float x, float z)
		{
			var pc = Unit<PlayerControllerScript, PlayerAnimationScript>(name, attributes, new Vector3(x, 0f, z));
			var go = pc.gameObject;
			go.tag = tag;
			// Kinematic, so physics leaves the unit in place; the fall test treats gravity on with
			// kinematic off as having fallen.
			go.GetComponent<Rigidbody>().isKinematic = true;
			// SetField fills private fields by name, so the strings must match the controller's
			// field names exactly.
			Host.SetField(pc, "_playerBlockBlock", Child(go.transform, "PlayerBlockBlock").AddComponent<BoxCollider>());
			var body = Child(go.transform, "ColliderCharacter");
			// The monkey test in EnemyTests shows that a catch fails the level only when this body
			// collider carries the "PlayerColider" tag.
			body.tag = "PlayerColider";
			Host.SetField(pc, "_colliderCharacter", body.AddComponent<CapsuleCollider>());
			return pc;
		}

		/// <summary>A selected character (TAMINO, PAPAGENO or PAMINA) at x, z with its foot sensor
		/// "Czujka", its field pointer and the model that the pointer blinks on.</summary>
		protected static PlayerControllerScript Character(string name, int attributes, float x, float z)
		{
			// Any name other than TAMINO or PAPAGENO gets Pamina's model, so a call with "PAMINA"
			// ends in the last branch.
			string model = name == "TAMINO" ? "Tamino_v2" : name == "PAPAGENO" ? "papageno_mdl:papageno" : "pamina_03_0019:pamina";
			// Unit must come first: it creates the PlayerBlockBlock child that the pointer is
			// wired to further down.
			var pc = Unit(name, "Player", attributes, x, z);
			var go = pc.gameObject;
			go.GetComponent<UnitComponent>().isSelected = true;
			var switcher = go.AddComponent<PlayerSwitcher>();
			switcher.IsFirst = true;
			switcher.SwitchAnimation = Child(go.transform, model).AddComponent<Animator>();
			var sensor = Child(go.transform, "Czujka").AddComponent<SphereCollider>();
			sensor.isTrigger = true;
			// A 0.05-radius trigger at the unit's origin, which is its feet at height 0.
			sensor.radius = 0.05f;
			var pointer = Child(go.transform, "FieldPointer").AddComponent<currentFieldPointer>();
			pointer.fieldPointer = Child(go.transform, "Pointer").transform;
			pointer.fieldPointer.gameObject.AddComponent<Animator>();
			// The pointer shares the same block collider that Unit stored in _playerBlockBlock.
			Host.SetField(pointer, "PlayerBlock", go.transform.Find("PlayerBlockBlock").gameObject);
			Host.SetField(pc, "_currentFieldPointer", pointer);
			return pc;
		}

		/// <summary>A board field at x, z with its top at height 0, under parent.</summary>
		protected static GameObject Field(Transform parent, float x, float z)
		{
			var go = Child(parent, "Field");
			go.tag = "Platform";
			// A default 1-unit box centred at -0.5 spans -1 to 0, so its top sits at 0, where
			// units stand.
			go.transform.localPosition = new Vector3(x, -0.5f, z);
			go.AddComponent<BoxCollider>();
			go.AddComponent<swipeBox>();
			return go;
		}
	}

	/// <summary>J22: the quake cracks, slides or breaks the fields; rocks fall; the camera shakes.</summary>
	public class EarthquakeLevelTests : SpecialLevelTest
	{
		EartquakeOnCube[] _fields;
		PlayerControllerScript _hero;
		/// <summary>
		/// Cracked fields are found by comparing sharedMaterial by reference with this loaded
		/// asset.
		/// </summary>
		Material _cracked;

		/// <summary>The quake level: fields in a row from x = -3, the hero on the first of them or
		/// beside the board; each quake gives the outcomes counted in perQuake.</summary>
		void Level(int fields, bool heroOnBoard, params (string field, object value)[] perQuake)
		{
			// Loaded before Open, so the comparisons later use the same material object.
			_cracked = Resources.Load("Materials/chodnik_pekniety_AO") as Material;
			Open("Earthquake_lvl1", s =>
			{
				Hud();
				var board = new GameObject("Board") { tag = "GameBoard" }.transform;
				_fields = Enumerable.Range(0, fields).Select(i =>
				{
					// Fields go along z = 1 at x = 2i - 3; four fields give x = -3, -1, 1, 3.
					var field = Field(board, 2 * i - 3, 1f);
					Child(field.transform, "platform").AddComponent<MeshRenderer>();
					return field.AddComponent<EartquakeOnCube>();
				}).ToArray();
				foreach (var debris in new[] { "CrackingParticles", "CrackingParticles", "CrackingParticles", "DestroyParticles", "DestroyParticles" })
					Child(board, debris).AddComponent<ParticleSystem>();
				// At (-3, 1) the hero stands on field 0; at z = 5 she is off the board and no
				// quake outcome reaches her.
				_hero = Character("TAMINO", 1, -3f, heroOnBoard ? 1f : 5f);
				var audio = Add<RandomAudioScript>("EarthAudio", ("_runClips", new System.Collections.Generic.List<AudioClip>()),
					("_failClips", new System.Collections.Generic.List<AudioClip> { Host.MakeClip("fail", 1f) }));
				Host.SetField(audio, "_audio", audio.GetComponent<AudioSource>());
				FallDown();
				// perQuake becomes field overrides on the controller, for example
				// ("_destroyedFieldsPerQuake", 0), and the rest keep their defaults.
				var quake = Add<EartquakeControler>("Quake", perQuake);
				Host.SetField(quake, "_earthAudio", audio);
			}, "Earthquake_lvl1");
		}

		static Transform Rock(EartquakeOnCube field)
		{
			// A field counts as slid once a FallingRock object appears under its platform child.
			return field.transform.Find("platform/FallingRock");
		}

		[Fact]
		public void QuakeBreaksSlidesAndCracksFieldsAndShakesTheCamera()
		{
			Level(4, false);
			var shake = Camera.main.GetComponent<ShakeCamera>();
			// The first quake is expected between 9.9 s and 10.1 s: no shaking before, a large
			// shake and a hero that cannot steer just after.
			Host.Run(9.9f);
			Assert.False(shake.CameraIsShaking);
			Host.Run(0.2f);
			Assert.True(shake.CameraHasLargeShake);
			Assert.False(_hero.CanSteer);
			Assert.NotEqual(new Vector3(0f, 10f, 0f), Camera.main.transform.position);
			Host.Run(7f);

			var broken = _fields.Where(f => !f.gameObject.activeSelf).ToArray();
			var slid = _fields.Where(f => Rock(f) != null).ToArray();
			var cracked = _fields.Where(f => f.transform.Find("platform").GetComponent<MeshRenderer>().sharedMaterial == _cracked).ToArray();
			// With the default counts, four fields end up as one broken, one slid and two cracked;
			// the next line checks that these sets are disjoint and cover every field.
			Assert.Equal(new[] { 1, 1, 2 }, new[] { broken.Length, slid.Length, cracked.Length });
			Assert.Equal(4, broken.Concat(slid).Concat(cracked).Distinct().Count());
			Assert.False(shake.CameraHasLargeShake);
			Assert.True(_hero.CanSteer);
			Assert.DoesNotContain(Host.LogLines, l => l.StartsWith("Exception") || l.StartsWith("Error"));
		}

		/// <summary>A rock comes down 0.8 into a walkable field, onto the middle of another, then sinks
		/// 0.6 with the platform; it blocks the field, and for good one that was blocked already.</summary>
		[Theory]
		[InlineData("Platform", -1.9f, -1.3f, false)]
		[InlineData("NotWalkable", -1.1f, -0.5f, true)]
		public void RockFallsOntoItsFieldAndBlocksIt(string tag, float low, float high, bool forGood)
		{
			// With one field and destroy and crack set to zero, a slide is the only outcome left,
			// so a rock must land on the field.
			Level(1, false, ("_destroyedFieldsPerQuake", 0), ("_crackedFieldsPerQuake", 0));
			// The tag set before the quake picks the case: a walkable field lets the rock sink
			// lower (-1.9 to -1.3) than a blocked one (-1.1 to -0.5).
			_fields[0].tag = tag;
			Host.Run(17f);

			Assert.InRange(Rock(_fields[0]).position.y, low, high);
			Assert.Equal("NotWalkable", _fields[0].tag);
			Assert.True(_fields[0].GetComponent<swipeBox>().unMovable);
			Assert.Equal(forGood, _fields[0].GetComponent<swipeBox>().CantMoveNeverAndEver);
		}

		[Theory]
		[InlineData(1, 0, 0, true)]
		[InlineData(0, 0, 1, true)]
		[InlineData(0, 1, 0, false)]
		public void HeroOnABrokenFieldFallsAndFailsTheLevel(int destroyed, int slid, int cracked, bool falls)
		{
			// Each row sets exactly one outcome to 1 for the hero's field; destroyed or cracked
			// make her fall, a slide does not.
			Level(1, true, ("_destroyedFieldsPerQuake", destroyed), ("_slidedFieldsPerQuake", slid), ("_crackedFieldsPerQuake", cracked));
			// At most 180 steps of 0.1 s, so 18 s, stopping early once she dies.
			for (int i = 0; i < 180 && _hero.IsAlive; i++)
				Host.Run(0.1f);

			Assert.Equal(falls, !_hero.IsAlive);
			Assert.Equal(falls, _hero.GetComponent<Rigidbody>().useGravity && !_hero.GetComponent<Rigidbody>().isKinematic);
			// The failed panel has to appear within 1.5 s of the death, and stays hidden when she
			// lives.
			Host.Run(1.5f);
			Assert.Equal(falls, Failed.activeSelf);
		}

		[Fact]
		public void CrackedFieldSendsTheHeroAwayThenBreaks()
		{
			GameObject field = null;
			// Builds its own scene with a CrackedField and no quake controller, so only the crack
			// acts on the field.
			Open("Earthquake_lvl1", s =>
			{
				Hud();
				_hero = Character("TAMINO", 1, -3f, 1f);
				field = Field(new GameObject("Board").transform, -3f, 1f);
				Child(field.transform, "platform").AddComponent<MeshRenderer>();
				Child(field.transform, "DestroyParticles").AddComponent<ParticleSystem>();
				field.AddComponent<CrackedField>();
				// The level's ground where the crack sends the hero.
				new GameObject("Landing").AddComponent<BoxCollider>().transform.position = new Vector3(-5f, 4.01f, -1f);
			}, "Earthquake_lvl1");
			Host.Run(3f);
			// The landing box is a default 1-unit cube centred at y 4.01, so its top is at 4.51,
			// where the hero should stand.
			Assert.True(Vector3.Distance(new Vector3(-5f, 4.51f, -1f), _hero.transform.position) < 0.2f);
			Assert.True(_hero.CanSteer);
			Assert.True(field.GetComponent<Collider>().enabled);
			// By 4.1 s in total the field's collider and renderer are off and its DestroyParticles
			// child is gone.
			Host.Run(1.1f);

			Assert.False(field.GetComponent<Collider>().enabled);
			Assert.False(field.transform.Find("platform").GetComponent<Renderer>().enabled);
			Assert.Null(field.transform.Find("DestroyParticles"));
		}
	}

	/// <summary>J23: a dancer settling on its safe field shuffles the board and starts the round of
	/// notes, lights and countdown; the next safe field must be reached before the time runs out.</summary>
	public class DiscoLevelTests : SpecialLevelTest
	{
		DiscoControler _disco;
		DiscoField[] _fields;
		PlayerControllerScript _monostatos;
		Text _timer;
		Slider _timeline;

		/// <summary>The disco level: a 3 by 3 board from (-3, -3), its corner static and the dancer on
		/// it, the goal on (1, 1); Monostatos waits on a stage east of the board. Steps are marked for
		/// the dancers given, else for Papageno and Pamina.</summary>
		void Level(string dancer, int attributes, params DiscoField.Player[] dancers)
		{
			// This flag is static and survives between tests, and the guard test turns it on, so
			// it is cleared before the scene opens.
			HUDNoteControler.RunNoteTimer = false;
			Open("Disco", s =>
			{
				var hud = Hud();
				var area = Child(hud, "NotesArea");
				Child(area.transform, "StartBar").AddComponent<CanvasGroup>();
				Child(area.transform, "EndBar").AddComponent<CanvasGroup>();
				var notes = Child(area.transform, "Notes");
				notes.AddComponent<RectTransform>();
				notes.AddComponent<CanvasGroup>();
				for (int i = 1; i <= 2; i++)
				{
					// Two step-note prefabs, named DiscoHUDStepNote1 and 2, are put under Notes
					// before HUDNoteControler is added.
					var line = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/DiscoHUDStepNote"));
					line.name = "DiscoHUDStepNote" + i;
					line.transform.SetParent(notes.transform, false);
				}
				notes.AddComponent<HUDNoteControler>();
				_timeline = Child(hud, "Timeline").AddComponent<DiscoTimeline>().GetComponent<Slider>();
				_timer = Child(hud, "Timer").AddComponent<DiscoTimer>().GetComponent<Text>();

				_disco = Add<DiscoControler>("DiscoBoard");
				// The dancer list is overridden only when dancers are given; otherwise the
				// controller keeps its own value.
				if (dancers.Length > 0)
					Host.SetField(_disco, "_dancers", dancers);
				_disco.MainLight = new GameObject("MainLight").AddComponent<Light>();
				_disco.FloorLight = new GameObject("FloorLight").AddComponent<Light>();
				_disco.DiscoLights = new[] { new GameObject("DiscoLight").AddComponent<DiscoLight>().gameObject };
				_disco.DiscoLights[0].GetComponent<Light>().enabled = false;
				_fields = Enumerable.Range(0, 9).Select(i =>
				{
					// i % 3 gives x and i / 3 gives z, both as 2n - 3: i = 0 is (-3, -3) and i = 8
					// is (1, 1), the goal's field.
					var field = Field(_disco.transform, 2 * (i % 3) - 3, 2 * (i / 3) - 3);
					field.AddComponent<LockerCube>();
					var socket = Child(field.transform, "DiscoFieldSocket");
					socket.AddComponent<MeshRenderer>();
					socket.AddComponent<Animator>();
					return field.AddComponent<DiscoField>();
				}).ToArray();
				// Field 0 is the static corner the dancer starts on; the shuffle test checks it is
				// never locked.
				_fields[0].GetComponent<swipeBox>().isDiscoStaticField = true;
				_disco._metaField = _fields[8].transform;
				var goal = new GameObject("Goal") { tag = "GOAL" };
				goal.transform.position = new Vector3(1f, 0.5f, 1f);
				goal.AddComponent<SphereCollider>().isTrigger = true;
				goal.AddComponent<FinishCollider>();

				var stage = new GameObject("Stage").AddComponent<BoxCollider>();
				stage.size = new Vector3(12f, 1f, 6f);
				// The 12 by 6 stage centred at (8, -0.5, -1) spans x 2 to 14 and z -4 to 2, with
				// its top at 0; Monostatos starts on it at x 13.
				stage.transform.position = new Vector3(8f, -0.5f, -1f);
				Add<GridComponent>("Grid", ("sizeX", 9), ("sizeZ", 3), ("cellSize", 2f)).transform.position = new Vector3(5f, 0f, -1f);
				Add<InputReceiverBasic>("Input");
				Character(dancer, attributes, -3f, -3f);
				_monostatos = Unit("MONOSTATOS", "enemy", 8, 13f, -1f);
				_monostatos.GetComponent<SteerableUnitComponent>().speed = 1f;
				_monostatos.gameObject.AddComponent<Apex.Steering.Behaviours.NEWMonostatosChaseBehavior>();
				var grip = Child(_monostatos.transform, "Grip");
				grip.AddComponent<SphereCollider>().isTrigger = true;
				grip.AddComponent<LevelFailOnMonkeyCatch>();
			}, "Disco");
			Host.Step();
		}

		DiscoField Step(DiscoField.Player dancer)
		{
			// First throws when no step is marked for that dancer, so calling this also asserts
			// that such a step exists.
			return _fields.First(f => f.IsStep && f.PlayerNameField == dancer);
		}

		static void Tap(Component field)
		{
			// Board to screen at 100 px per unit from the centre (640, 360); field 0 at (-3, -3)
			// is clicked at (340, 60).
			Click(640f + 100f * field.transform.position.x, 360f + 100f * field.transform.position.z);
		}

		static void Until(Func<bool> done, float seconds)
		{
			// Steps at most seconds × 60 frames (5 s gives 300) and asserts the condition at the
			// end either way.
			for (int i = 0; i < seconds * 60f && !done(); i++)
				Host.Step();
			Assert.True(done());
		}

		/// <summary>
		/// True while the show runs: main and floor lights off, disco light on.
		/// </summary>
		bool Show { get { return !_disco.MainLight.enabled && !_disco.FloorLight.enabled && _disco.DiscoLights[0].GetComponent<Light>().enabled; } }

		[Fact]
		public void SafeFieldsInTimeShuffleTheBoardTillTheTimeRunsOut()
		{
			Level("PAPAGENO", 2);
			var first = Step(DiscoField.Player.Papageno);
			Tap(first);
			Until(() => _disco.PrepareForShuffle, 5f);
			Host.Step();
			// One frame after the settle: movement is locked, the show is on and Monostatos is
			// frozen.
			Assert.False(_disco.CanPlayerMove);
			Assert.True(Show);
			Assert.False(_monostatos.CanSteer);
			Host.Run(1.2f);

			Assert.True(_disco.CanPlayerMove);
			Assert.Equal("9", _timer.text);
			// 1.2 s into the round, the timer reads 9 and the timeline is between 0.1 and 0.15.
			Assert.InRange(_timeline.value, 0.1f, 0.15f);
			var locked = _fields.Where(f => f.tag == "NotWalkable").ToArray();
			// The shuffle locks three fields, and none of them is the static corner, the goal
			// field or a step.
			Assert.Equal(3, locked.Length);
			Assert.DoesNotContain(_fields[0], locked);
			Assert.DoesNotContain(_fields[8], locked);
			Assert.DoesNotContain(locked, f => f.IsStep);
			Assert.True(first.IsCurrentActiveStep && !first.IsStep);
			var next = Step(DiscoField.Player.Papageno);
			// Called only for its check that a Pamina step exists.
			Step(DiscoField.Player.Pamina);

			Tap(next);
			Until(() => _disco.PrepareForShuffle, 5f);
			Host.Step();
			Assert.False(first.IsCurrentActiveStep);
			Host.Run(9f);
			Assert.True(Show);
			Assert.False(DiscoTimeline.Instance.MaxTimeIsReached);
			// The round ends between 10 and 11.5 s after the second settle: steps cleared, show
			// off, timer at 0.
			Host.Run(1.5f);
			Assert.True(DiscoTimeline.Instance.MaxTimeIsReached);
			Assert.DoesNotContain(_fields, f => f.IsStep || f.IsCurrentActiveStep);
			Assert.False(Show);
			Assert.Equal("0", _timer.text);
			// The field under the dancer stays locked, the one left before moves again.
			Assert.True(next.GetComponent<swipeBox>().unMovable);
			Assert.False(first.GetComponent<swipeBox>().unMovable);

			// Once the round is over Monostatos can steer again, and his catch has to fail the
			// level within 20 s.
			Assert.True(_monostatos.CanSteer);
			Until(() => Failed.activeSelf, 20f);
			Assert.DoesNotContain(Host.LogLines, l => l.StartsWith("Exception") || l.StartsWith("Error"));
		}

		[Fact]
		public void AQuickShuffleLeavesNoTemporaryColliderBehind()
		{
			Level("PAPAGENO", 2);
			// A shuffle of 0.05 s; two seconds later no "DiscoTmp" object may remain.
			Host.SetField(_disco, "_shuffleTime", 0.05f);
			Tap(Step(DiscoField.Player.Papageno));
			Until(() => _disco.PrepareForShuffle, 5f);
			Host.Run(2f);
			Assert.Null(GameObject.Find("DiscoTmp"));
		}

		[Theory]
		[InlineData("PAMINA", 4, DiscoField.Player.Pamina, true)]
		[InlineData("PAMINA", 4, DiscoField.Player.Papageno, false)]
		[InlineData("PAPAGENO", 2, DiscoField.Player.Pamina, false)]
		public void OnlyItsOwnDancerSettlesOnASafeField(string dancer, int attributes, DiscoField.Player owner, bool settles)
		{
			// The owner is the only dancer with steps, so the show starts within 3 s only when the
			// tapping dancer matches it.
			Level(dancer, attributes, owner);
			Tap(Step(owner));
			Host.Run(3f);
			Assert.Equal(settles, Show);
		}
	}
}

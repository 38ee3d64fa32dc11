using Apex;
using Apex.Input;
using Apex.Steering.Components;
using Apex.WorldGeometry;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A level's board as the game joins it: 2-unit floor blocks (tops at y 0, centres at x, z 1, 3, 5), and
	/// over each a field: its DynamicObstacle with the upper trigger (AddDynamicObstacle: what stands on the
	/// field) and the lower one (RemoveDynamicObstacle: the block under it), all under the floor that holds
	/// the Apex grid; the camera with ClickDetector looks down, the HUD holds GameControler.
	/// </summary>
	static class ApexBoard
	{
		/// <summary>gap leaves the middle column (x 3) without blocks.</summary>
		public static void Build(bool gap = false)
		{
			var cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.transform.position = new Vector3(3f, 10f, 3f);
			cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			cam.AddComponent<Camera>().orthographic = true;
			cam.AddComponent<ShakeCamera>();
			cam.AddComponent<ClickDetector>();
			new GameObject("Canvas1") { tag = "Canvas1" }.AddComponent<GameControler>();
			new GameObject("SFX") { tag = "SFX" }.AddComponent<SFXController>();
			new GameObject("APEX") { tag = "APEX" }.AddComponent<InputReceiverBasic>();
			var floor = new GameObject("Floor") { tag = "APEXfloor" };
			floor.transform.position = new Vector3(3f, 0f, 3f);
			var grid = floor.AddComponent<GridComponent>();
			grid.sizeX = grid.sizeZ = 3;
			grid.cellSize = 2f;
			for (int x = 1; x < 6; x += 2)
				for (int z = 1; z < 6; z += 2)
				{
					if (gap && x == 3)
						continue;
					var block = Box("Block", null, new Vector3(x, -1f, z), new Vector3(2f, 2f, 2f), false);
					block.layer = 9;
					block.tag = "StaticPlatform";
					block.AddComponent<Rigidbody>().isKinematic = true;
					var field = Box("Field", floor.transform, new Vector3(x, 0.5f, z), new Vector3(2f, 1f, 2f), true);
					field.AddComponent<DynamicObstacle>();
					Box("Up", field.transform, new Vector3(x, 0.5f, z), Vector3.one, true).AddComponent<AddDynamicObstacle>();
					Box("Down", field.transform, new Vector3(x, -1f, z), Vector3.one, true).AddComponent<RemoveDynamicObstacle>();
				}
		}

		public static GameObject Box(string name, Transform parent, Vector3 at, Vector3 size, bool trigger)
		{
			var go = new GameObject(name);
			go.transform.position = at;
			go.transform.SetParent(parent, true);
			var box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = trigger;
			return go;
		}

		/// <summary>A kinematic NotWalkable box standing on the field at x, z.</summary>
		public static void Rock(float x, float z)
		{
			var rock = Box("Rock", null, new Vector3(x, 1f, z), new Vector3(1.8f, 2f, 1.8f), false);
			rock.tag = "NotWalkable";
			rock.AddComponent<Rigidbody>().isKinematic = true;
		}

		/// <summary>A character root as the game joins it: attributes 1 Tamino, 2 Papageno, 4 Pamina, 8 an
		/// enemy; the players (ids 0 to 2) carry a PlayerSwitcher.</summary>
		public static PlayerControllerScript Unit(string name, int attributes, float x, float z, bool first = false)
		{
			var pc = TestBase.Unit<PlayerControllerScript, PlayerAnimationScript>(name, attributes, new Vector3(x, 0f, z));
			var root = pc.gameObject;
			root.GetComponent<Rigidbody>().isKinematic = true;
			if (attributes < 8)
			{
				root.tag = "Player";
				var switcher = root.AddComponent<PlayerSwitcher>();
				switcher._myID = attributes / 2;
				switcher.IsFirst = first;
			}
			var feet = Box("ColliderCharacter", root.transform, new Vector3(x, 0.9f, z), new Vector3(0.8f, 1.8f, 0.8f), false);
			feet.layer = 8;
			feet.AddComponent<ApexDeactiveWhileOnLadder>();
			var block = Box("PlayerBlockBlock", root.transform, new Vector3(x, 0.9f, z), new Vector3(1.6f, 1.8f, 1.6f), false);
			block.tag = "PlayerColider";
			Host.SetField(pc, "_colliderCharacter", feet.GetComponent<Collider>());
			Host.SetField(pc, "_playerBlockBlock", block.GetComponent<Collider>());
			return pc;
		}

		/// <summary>Taps the board at world x, z (the camera looks down on the board's centre).</summary>
		public static void Tap(float x, float z)
		{
			TestBase.Click(640f + (x - 3f) / (5f * 1280f / 720f) * 640f, 360f + (z - 3f) / 5f * 360f);
		}

		/// <summary>Runs frames until the unit stops; returns its nearest approach to the point.</summary>
		public static float Walk(Component unit, Vector3 point)
		{
			float nearest = float.MaxValue;
			for (int i = 0; i < 360; i++)
			{
				Host.Step();
				nearest = Mathf.Min(nearest, Vector3.Distance(unit.transform.position, point));
			}
			return nearest;
		}
	}

	/// <summary>J12: a tap on a reachable field walks the selected character there around blocked fields.</summary>
	public class WalkWhereTappedTests : TestBase
	{
		PlayerControllerScript tamino;

		void Level(string scene)
		{
			ApexBoard.Build();
			ApexBoard.Rock(3f, 1f);
			tamino = ApexBoard.Unit("TAMINO", 1, 1f, 1f, true);
		}

		/// <summary>A tap on the far free field walks around the rock's field; one on the rock's field, which
		/// no free path reaches, leaves the character standing.</summary>
		[Theory]
		[InlineData(5f, true)]
		[InlineData(3f, false)]
		public void TapWalksAroundTheBlockedFieldThenIdles(float x, bool walks)
		{
			Open("Level", Level, "Level");
			Host.Run(1.5f);
			var animator = tamino.GetComponent<Animator>();
			ApexBoard.Tap(x, 1f);
			Host.Run(0.5f);
			Assert.Equal(walks ? 0.1f : 0f, animator.GetFloat("movement"));
			Assert.True(ApexBoard.Walk(tamino, new Vector3(3f, 0f, 1f)) > 1.5f);
			Assert.Equal(new Vector3(walks ? 5f : 1f, 0f, 1f), tamino.transform.position);
			Assert.Equal(0f, animator.GetFloat("movement"));
		}

		/// <summary>A field a character stands on excepts that character and the enemies, no one else.</summary>
		[Theory]
		[InlineData(2, false)]
		[InlineData(8, true)]
		public void FieldUnderACharacterLetsOnlyItsOwnAndEnemiesThrough(int attributes, bool through)
		{
			PlayerControllerScript other = null;
			Open("Level", s => { ApexBoard.Build(); tamino = ApexBoard.Unit("TAMINO", 1, 3f, 3f, true); other = ApexBoard.Unit("OTHER", attributes, 1f, 1f); }, "Level");
			Host.Run(1.5f);
			ApexBoard.Tap(3f, 1f);
			ApexBoard.Walk(tamino, Vector3.zero);
			Assert.True(other.GetComponent<SteerForPathComponent>().MoveTo(new Vector3(5f, 0f, 1f)));
			Assert.Equal(through, ApexBoard.Walk(other, tamino.transform.position) < 0.5f);
			Assert.Equal(new Vector3(5f, 0f, 1f), other.transform.position);
		}

		/// <summary>A field that one character walked off still masks another that a ladder leaves on its edge.</summary>
		[Fact]
		public void FieldWalkedOffEarlierMasksTheNextOneOffALadder()
		{
			PlayerControllerScript papageno = null;
			Open("Level", s => { ApexBoard.Build(); tamino = ApexBoard.Unit("TAMINO", 1, 1f, 1f, true); papageno = ApexBoard.Unit("PAPAGENO", 2, 5f, 5f); }, "Level");
			var field = GameObject.Find("Field").GetComponent<DynamicObstacle>(); // the field at 1, 1, built first
			Host.Run(1.5f);
			ApexBoard.Tap(3f, 1f);
			ApexBoard.Walk(tamino, Vector3.zero);
			papageno._unmaskLadderField = true;
			papageno.transform.position = new Vector3(1.8f, 0f, 1.8f);
			Host.Run(1f);
			Assert.Equal(2 + 8 + 16 + 32, field.exceptionsMask.value);
		}

		/// <summary>Holds the unit until the test calls back; the first crossing also calls back at once.</summary>
		class HeldCrossing : MonoBehaviour, IPortalAction
		{
			public int runs;
			public System.Action callBack;

			public void Execute(Transform unit, PortalCell from, IPositioned to, System.Action callWhenComplete)
			{
				if (++runs == 1)
					callWhenComplete();
				callBack = callWhenComplete;
			}

			public int GetActionCost(IPositioned from, IPositioned to, Apex.PathFinding.MoveCost.IMoveCost costProvider)
			{
				return 0;
			}
		}

		/// <summary>A crossing's second call back does not end the next crossing.</summary>
		[Fact]
		public void APortalActionCalledBackTwiceCountsOnce()
		{
			Open("Level", s => { ApexBoard.Build(true); tamino = ApexBoard.Unit("TAMINO", 1, 1f, 1f, true); }, "Level");
			HeldCrossing action;
			GridPortalComponent.Create(new GameObject("Portal"), PortalType.Connector,
				new Bounds(new Vector3(1f, 0f, 3f), Vector3.one), new Bounds(new Vector3(5f, 0f, 3f), Vector3.one), "portal", out action);
			Host.Run(1.5f);
			ApexBoard.Tap(5f, 5f);
			ApexBoard.Walk(tamino, Vector3.zero);
			Assert.Equal(new Vector3(5f, 0f, 5f), tamino.transform.position);
			var first = action.callBack;
			ApexBoard.Tap(1f, 1f);
			Host.Run(3f);
			first();
			Host.Run(1f);
			Assert.Equal(new Vector3(5f, 0f, 3f), tamino.transform.position);
			action.callBack();
			ApexBoard.Walk(tamino, Vector3.zero);
			Assert.Equal(new Vector3(1f, 0f, 1f), tamino.transform.position);
			Assert.Equal(2, action.runs);
		}
	}
}

namespace Game.Tests
{
	/// <summary>J13: the menu shows one button per character; choosing one makes it the unit a tap moves.</summary>
	public class SwitchCharactersTests : TestBase
	{
		static readonly string[] Names = { "Tamino", "Papageno", "Pamina" };

		/// <summary>The HUD's switch menu for Tamino and Papageno, as the level lays it out.</summary>
		static ButtonState Menu()
		{
			var menu = new GameObject("SwitchPlayer2");
			foreach (string name in new[] { "Tamino", "Papageno", "Pamina", "dot", "dot2", "line L", "line R" })
			{
				var item = Child(menu, name);
				item.AddComponent<RectTransform>();
				if (System.Array.IndexOf(Names, name) >= 0)
				{
					item.AddComponent<Button>();
					Child(item, "Image");
				}
			}
			menu.AddComponent<DisableSwitcherIfOnePlayer>();
			var state = menu.AddComponent<ButtonState>();
			state.b_Tamino = state.b_Papageno = true;
			Host.SetField(state, "taminoButton", menu.transform.Find("Tamino").GetComponent<Button>());
			Host.SetField(state, "papagenoButton", menu.transform.Find("Papageno").GetComponent<Button>());
			Host.SetField(state, "paminaButton", menu.transform.Find("Pamina").GetComponent<Button>());
			Host.SetField(state, "partikle", new GameObject("Sparks").AddComponent<ParticleSystem>());
			return state;
		}

		/// <summary>Papageno is chosen by its menu button (which calls what its onClick names) or by a tap on him.</summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void MenuShowsAButtonEachAndTheChosenCharacterWalks(bool tapOnHim)
		{
			ButtonState menu = null;
			PlayerControllerScript tamino = null, papageno = null;
			Open("Level", s =>
			{
				ApexBoard.Build();
				tamino = ApexBoard.Unit("TAMINO", 1, 1f, 1f, true);
				papageno = ApexBoard.Unit("PAPAGENO", 2, 5f, 5f);
				menu = Menu();
			}, "Level");
			Host.Run(1.5f);
			Button[] buttons = System.Array.ConvertAll(Names, n => menu.transform.Find(n).GetComponent<Button>());
			Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(buttons, b => b.gameObject.activeSelf));
			Assert.Equal(new[] { false, true }, new[] { buttons[0].interactable, buttons[1].interactable });
			if (tapOnHim)
				ApexBoard.Tap(5f, 5f);
			else
			{
				menu.SwapInteractivity(1);
				GameControler.Instance.SwitchPlayer(1);
			}
			Assert.Equal(new[] { true, false }, new[] { buttons[0].interactable, buttons[1].interactable });
			ApexBoard.Tap(5f, 1f);
			ApexBoard.Walk(papageno, Vector3.zero);
			Assert.Equal(new Vector3(5f, 0f, 1f), papageno.transform.position);
			Assert.Equal(new Vector3(1f, 0f, 1f), tamino.transform.position);
		}
	}
}

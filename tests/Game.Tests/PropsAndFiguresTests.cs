/*
 * Checks three level props, each in a one-scene Level build: a spinning fan, an object that loses
 * health, and a figure that faces the player. Every test makes its object in Open's builder and
 * then advances frames with Host.Step or Host.Run.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J26: fans spin, a damaged object loses health and dies at zero, figures turn to the player.</summary>
	public class PropsAndFiguresTests : TestBase
	{
		[Fact]
		public void FanSpinsAboutItsAxleAtASteadyPace()
		{
			Open("Level", s => Add<SpinFan>("Fan"), "Level");
			Transform fan = GameObject.Find("Fan").transform;
			Host.Step();
			float first = fan.eulerAngles.z;
			Host.Step();
			float step = fan.eulerAngles.z - first;
			Host.Step();
			Assert.InRange(step, 0.001f, 5f);
			// With a steady step, z after three steps equals first plus two steps, and x and y
			// stay zero.
			Assert.Equal(first + 2 * step, fan.eulerAngles.z, 0.001f);
			Assert.Equal(Vector3.zero, new Vector3(fan.eulerAngles.x, fan.eulerAngles.y, 0));
		}

		[Theory]
		[InlineData(3, 2, false)]
		[InlineData(5, 0, true)]
		[InlineData(8, 0, true)]
		public void DamageLowersHealthAndZeroHealthDestroysTheObject(int damage, int health, bool dies)
		{
			serializeTest target = null;
			// Starting from health 5, damage 3 leaves 2 and damage 5 or 8 gives 0, so health does
			// not drop below zero.
			Open("Level", s => target = Add<serializeTest>("Target", ("health", 5), ("maxHealth", 10)), "Level");
			target.MakeDamage(damage);
			Assert.Equal(health, target.Health);
			// Unity's == reports destroyed objects as null: a dead object survives 1.9 seconds and
			// is gone by 2.1.
			Host.Run(1.9f);
			Assert.True(target != null);
			Host.Run(0.2f);
			Assert.Equal(dies, target == null);
		}

		[Fact]
		public void FigureTurnsToThePlayerAboutItsUprightAxis()
		{
			LookTarget witch = null;
			Open("Level", s =>
			{
				// The player stands 10 to the right and 5 above, so the figure should turn to a
				// yaw of 90 degrees and keep its pitch near zero.
				new GameObject("Tamino") { tag = "Player" }.transform.position = new Vector3(10, 5, 0);
				var go = new GameObject("Witch");
				go.AddComponent<Animator>();
				witch = go.AddComponent<LookTarget>();
				Host.SetField(witch, "WitchNo", 2);
			}, "Level");
			Host.Run(5f);
			Assert.Equal(2, witch.GetComponent<Animator>().GetInteger("WitchNo"));
			Assert.Equal(90f, witch.transform.eulerAngles.y, 0);
			Assert.Equal(0f, witch.transform.eulerAngles.x, 1);
		}
	}
}

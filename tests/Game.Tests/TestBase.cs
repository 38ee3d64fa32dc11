using System;
using System.IO;
using Apex.Steering;
using Apex.Steering.Components;
using Apex.Units;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Each test starts from a fresh engine, with the game's prefabs, and its own save folder.</summary>
	public abstract class TestBase : IDisposable
	{
		protected readonly string Folder;

		protected TestBase()
		{
			Host.Reset();
			PrefabRegistry.Register();
			Folder = Path.Combine(Path.GetTempPath(), "gametests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			Host.SetPersistentDataPath(Folder);
		}

		public virtual void Dispose()
		{
			Host.Reset();
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}

		/// <summary>Loads a scene built by the given builder, as the engine would.</summary>
		protected static void Open(string scene, Action<string> builder, params string[] buildList)
		{
			Host.SetBuildList(buildList);
			Host.SetSceneBuilder(builder);
			Host.Start(scene);
		}

		/// <summary>A new object under parent, at its origin.</summary>
		protected static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		protected static GameObject Child(Transform parent, string name) { return Child(parent.gameObject, name); }

		/// <summary>A press and release at screen x, y, a frame each.</summary>
		internal static void Click(float x, float y)
		{
			Host.PressMouse(x, y);
			Host.Step();
			Host.ReleaseMouse(x, y);
			Host.Step();
		}

		/// <summary>The trigger 6 under the board, 20 wide, whose FallDownControler fails the level for
		/// a character that falls into it.</summary>
		protected static void FallDown()
		{
			var pit = new GameObject("FallDown").AddComponent<BoxCollider>();
			pit.isTrigger = true;
			pit.size = new Vector3(20f, 2f, 20f);
			pit.transform.position = new Vector3(0f, -6f, 0f);
			pit.gameObject.AddComponent<FallDownControler>();
		}

		/// <summary>A character's root standing at feet, wired as the game joins it: its sound, its animation,
		/// its unit with the attributes (1 Tamino, 2 Papageno, 4 Pamina, 8 an enemy), path steering and
		/// the controller T; the caller adds the tag and the colliders.</summary>
		internal static T Unit<T, TAnim>(string name, int attributes, Vector3 feet) where T : PlayerControllerScript where TAnim : PlayerAnimationScript
		{
			var go = new GameObject(name);
			go.transform.position = feet;
			go.AddComponent<AudioSource>();
			var anim = go.AddComponent<TAnim>();
			Host.SetField(anim, "_animator", go.GetComponent<Animator>());
			go.AddComponent<UnitComponent>().attributes = attributes;
			var path = go.AddComponent<SteerForPathComponent>();
			var c = go.AddComponent<T>();
			Host.SetField(c, "_animation", anim);
			Host.SetField(c, "_steerable", go.GetComponent<SteerableUnitComponent>());
			Host.SetField(c, "_pathable", path);
			Host.SetField(c, "_rigidbody", go.GetComponent<Rigidbody>());
			return c;
		}

		protected static T Add<T>(string name, params (string field, object value)[] fields) where T : Component
		{
			var go = new GameObject(name);
			var c = go.AddComponent<T>();
			Set(c, fields);
			return c;
		}

		/// <summary>Sets fields (private or serialized) by name, as a scene would.</summary>
		protected static void Set(object target, params (string field, object value)[] fields)
		{
			foreach (var f in fields)
				Host.SetField(target, f.field, f.value);
		}
	}
}

using System;
using System.IO;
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

		protected static T Add<T>(string name, params (string field, object value)[] fields) where T : Component
		{
			var go = new GameObject(name);
			var c = go.AddComponent<T>();
			foreach (var f in fields)
				Host.SetField(c, f.field, f.value);
			return c;
		}
	}
}

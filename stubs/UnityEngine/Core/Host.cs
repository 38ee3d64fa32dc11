// Engine stand-in (not Unity): Host, the one non-Unity surface: what the example and the tests use to drive the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		internal static List<string> s_LogLines = new List<string>();

		// The data part resets its static state in its Host partial (Data/Host.Data.cs).
		static partial void ResetData();

		/// Resets the whole engine between tests: destroys everything, clears time, input, build list, scene builder, prefabs, log callback and lines, platform, screen and the PlayerPrefs cache (the persistent data path stays).
		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
			Application.s_LogCallback = null;
			Application.s_Platform = Application.DefaultPlatform();
			Application.targetFrameRate = -1;
			Screen.s_Width = 1280; Screen.s_Height = 720;
			SystemInfo.s_DeviceModel = SystemInfo.DefaultDeviceModel; SystemInfo.s_OperatingSystem = null;
			s_LogLines.Clear();
			ResetData();
		}

		/// Every log line since the last Reset, as "Log: ...", "Warning: ...", "Error: ...", "Exception: ..." (OpenURL logs "Application.OpenURL: url").
		public static IReadOnlyList<string> LogLines { get { return s_LogLines; } }

		/// Sets the scenes in the build (index to name) for LoadLevel, loadedLevel and levelCount.
		public static void SetBuildList(params string[] sceneNames) { Engine.s_BuildList.Clear(); Engine.s_BuildList.AddRange(sceneNames); }

		/// Sets the scene builder, called with the scene name on each load; its objects get Awake/OnEnable after it returns.
		public static void SetSceneBuilder(Action<string> builder) { Engine.s_SceneBuilder = builder; }

		/// Builds build-list scene 0 now, as the player starts the game.
		public static void LoadFirstScene()
		{
			if (Engine.s_BuildList.Count == 0) throw new InvalidOperationException("Host.SetBuildList first.");
			Start(Engine.s_BuildList[0]);
		}

		/// Builds the named scene now as if loaded (its build-list index becomes loadedLevel; no OnLevelWasLoaded, as for the first scene).
		public static void Start(string sceneName) { Engine.LoadScene(Engine.s_BuildList.IndexOf(sceneName), sceneName, false); }

		/// Runs one frame of dt seconds (default 1/60 s).
		public static void Step(float dt = 1f / 60f) { Engine.Frame(dt); }

		/// Runs frames of 1/60 s until the given seconds have passed.
		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds * 60.0 - 1e-4);
			for (int i = 0; i < n; i++) Engine.Frame(1f / 60f);
		}

		/// Presses the mouse button (0 by default) at x, y: down for the next frame, then held.
		public static void PressMouse(float x, float y, int button = 0)
		{
			Input.s_MousePosition = new Vector3(x, y, 0f);
			Input.s_Held[button] = true; Input.s_Down[button] = true;
		}

		/// Moves the mouse pointer to x, y (a drag while a button is held).
		public static void MoveMouse(float x, float y) { Input.s_MousePosition = new Vector3(x, y, 0f); }

		/// Releases the mouse button (0 by default) at x, y: up for the next frame.
		public static void ReleaseMouse(float x, float y, int button = 0)
		{
			Input.s_MousePosition = new Vector3(x, y, 0f);
			Input.s_Held[button] = false; Input.s_Up[button] = true;
		}

		/// Releases the mouse button where the pointer is.
		public static void ReleaseMouse() { Input.s_Held[0] = false; Input.s_Up[0] = true; }

		/// Sets the current touches (they stay until set again; Input.touchCount is their number).
		public static void SetTouches(params Touch[] touches) { Input.s_Touches = touches ?? new Touch[0]; }

		/// Presses a key for one frame: down in the next frame, up in the one after.
		public static void PressKey(KeyCode key) { Input.SetKey(key, true); Input.s_ReleaseAfterFrame.Add(key); }

		/// Sets the "Mouse ScrollWheel" axis for the next frame.
		public static void SetScroll(float delta) { Input.s_Scroll = delta; }

		/// Picks the platform (Application.platform, isEditor, isMobilePlatform); the host's editor by default.
		public static void SetPlatform(RuntimePlatform platform) { Application.s_Platform = platform; }

		/// Sets Screen.width and Screen.height (1280x720 by default).
		public static void SetScreen(int width, int height) { Screen.s_Width = width; Screen.s_Height = height; }

		/// Sets SystemInfo.deviceModel and SystemInfo.operatingSystem (null keeps the default).
		public static void SetSystemInfo(string deviceModel, string operatingSystem)
		{
			SystemInfo.s_DeviceModel = deviceModel ?? SystemInfo.DefaultDeviceModel; SystemInfo.s_OperatingSystem = operatingSystem;
		}

		/// Points Application.persistentDataPath (PlayerPrefs file, screenshots) at a folder; tests use a temp folder.
		public static void SetPersistentDataPath(string path) { Application.s_PersistentDataPath = path; PlayerPrefs.Reset(); }

		/// Registers a prefab for Resources.Load(path): it is taken out of the scene (never active, never destroyed by scene loads) with activeSelf true, so copies are active. Build it inside the scene builder or inactive so its scripts get no Awake.
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			if (prefab.m_Transform.m_Parent != null) prefab.m_Transform.SetParent(null, true);
			bool was = prefab.activeInHierarchy;
			prefab.m_Template = true;
			if (was) Engine.ActiveChanged(prefab, false);
			prefab.m_ActiveSelf = true;
			Resources.s_Prefabs[path] = prefab;
		}

		/// Sets a field (private or serialized) by name, walking base classes, as a scene would; a Type as target sets a static field.
		public static void SetField(object target, string name, object value)
		{
			FieldInfo f = FindField(target, name);
			f.SetValue(target is Type ? null : target, Convert(value, f.FieldType));
		}

		/// Sends OnApplicationPause(paused) to every script on an active object.
		public static void ApplicationPause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }

		/// Sends OnApplicationQuit to every script on an active object.
		public static void ApplicationQuit() { Engine.SendToAll("OnApplicationQuit", null); }

		static FieldInfo FindField(object target, string name)
		{
			bool isStatic = target is Type;
			Type type = isStatic ? (Type)target : target.GetType();
			BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			for (Type k = type; k != null; k = k.BaseType)
			{
				FieldInfo f = k.GetField(name, flags);
				if (f != null) return f;
			}
			throw new MissingFieldException(type.FullName, name);
		}

		// As a message argument is converted (Engine.ConvertArg), plus enum names and arrays element by element.
		static object Convert(object value, Type t)
		{
			if (t.IsEnum && value is string) return Enum.Parse(t, (string)value);
			if (t.IsArray && value is Array && !t.IsInstanceOfType(value))
			{
				Array src = (Array)value, dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(Convert(src.GetValue(i), t.GetElementType()), i);
				return dst;
			}
			return Engine.ConvertArg(value, t);
		}
	}
}

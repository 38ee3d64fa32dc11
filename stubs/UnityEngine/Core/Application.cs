// Engine stand-in (not Unity): Application (scenes, platform, log callback, URLs, screenshots), RuntimePlatform, Screen, SystemInfo.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxEditor = 16
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback s_LogCallback;
		internal static RuntimePlatform s_Platform = DefaultPlatform();
		internal static string s_PersistentDataPath;

		/// <summary>
		/// Always an editor platform, picked from the host OS; Unity reports the platform the game
		/// actually runs on.
		/// </summary>
		internal static RuntimePlatform DefaultPlatform()
		{
			if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsEditor;
			if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXEditor;
			return RuntimePlatform.LinuxEditor;
		}

		public static RuntimePlatform platform { get { return s_Platform; } }
		public static bool isEditor
		{
			get { return s_Platform == RuntimePlatform.WindowsEditor || s_Platform == RuntimePlatform.OSXEditor || s_Platform == RuntimePlatform.LinuxEditor; }
		}
		public static bool isMobilePlatform { get { return s_Platform == RuntimePlatform.Android || s_Platform == RuntimePlatform.IPhonePlayer; } }
		public static string persistentDataPath
		{
			get
			{
				// A fixed folder under the user's local application data, created on each read;
				// Unity builds the path from the company and product names.
				if (s_PersistentDataPath == null)
					s_PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityStandIn", "Game");
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
		}
		public static int targetFrameRate { get; set; } = -1;

		// ---- scenes
		public static int loadedLevel { get { return Engine.s_LoadedLevel; } }
		public static string loadedLevelName { get { return Engine.s_LoadedLevelName; } }
		public static int levelCount { get { return Engine.s_BuildList.Count; } }

		public static void LoadLevel(int index) { if (CheckLevel(index)) Engine.RequestLoad(index, Engine.s_BuildList[index]); }
		public static void LoadLevel(string name) { int i = Engine.s_BuildList.IndexOf(name); if (CheckLevel(i, name)) Engine.RequestLoad(i, name); }
		public static AsyncOperation LoadLevelAsync(int index) { return CheckLevel(index) ? Engine.RequestLoadAsync(index, Engine.s_BuildList[index]) : null; }

		static bool CheckLevel(int index, string name = null)
		{
			if (index >= 0 && index < Engine.s_BuildList.Count) return true;
			Debug.LogError("Level '" + (name ?? "") + "' (" + index + ") couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		// ---- device and OS
		public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
		/// <summary>
		/// Only logs the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		/// Writes a blank 1x1 PNG at the absolute path given, else, as the engine does, under persistentDataPath on a mobile platform and under the working folder (the project's, in the editor) elsewhere.
		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
		/// <summary>
		/// superSize is ignored; Unity multiplies the capture's resolution by it.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(isMobilePlatform ? persistentDataPath : Directory.GetCurrentDirectory(), filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, BlankPng);
		}

		internal static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNgYGAAAAAEAAH2FzhVAAAAAElFTkSuQmCC");
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720; Unity reports the real screen or window size.
		/// </summary>
		internal static int s_Width = 1280, s_Height = 720;
		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
	}

	public static class SystemInfo
	{
		internal const string DefaultDeviceModel = "Stand-in PC";
		internal static string s_DeviceModel = DefaultDeviceModel;
		internal static string s_OperatingSystem;
		public static string deviceModel { get { return s_DeviceModel; } }
		public static string operatingSystem { get { return s_OperatingSystem ?? Environment.OSVersion.ToString(); } }
	}
}

namespace UnityEngine.SceneManagement
{
	// The scripts only name this namespace in using directives; a type keeps it in the assembly's metadata.
	internal static class SceneManagementNamespace { }
}

// Part of a plain stand-in for the Unity engine's API, written for this build: Application, with level
// loading through Host (there are no scene files: the old scene's objects go, the kept ones stay).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, WindowsPlayer = 2, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11
	}

	public static class Application
	{
		internal static string s_LoadedLevelName = "";

		/// <summary>The platform the game believes it runs on; the host may set it (Android by default, the
		/// game's target).</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isPlaying { get { return true; } }
		public static string version { get; set; } = "1.0";

		/// <summary>The folder that the UNITY_DATA_DIR setting names, else a folder under the system's temp folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "unity-standin");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory; } }

		public static string loadedLevelName { get { return s_LoadedLevelName; } }

		/// <summary>The level loads at the end of this frame, as in Unity.</summary>
		public static void LoadLevel(string name) { Host.s_PendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return Host.s_PendingLevelOperation = new AsyncOperation();
		}
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return new AsyncOperation { isDone = true }; }

		public static void Quit()
		{
			if (Host.QuitRequested) return;
			Host.QuitRequested = true;
			Host.Broadcast("OnApplicationQuit");
		}

		internal static void ResetState() { s_LoadedLevelName = ""; }
	}
}

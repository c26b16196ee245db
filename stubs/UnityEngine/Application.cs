// Part of a plain stand-in for the Unity engine's API, written for this build: Application, with level
// loading through Host (there are no scene files: the old scene's objects go, the kept ones stay).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15,
		WP8Player = 20, BlackBerryPlayer = 22
	}
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { English = 10, Unknown = 42 }

	public static class Application
	{
		internal static string s_LoadedLevelName = "";

		/// <summary>The platform the game believes it runs on; the host may set it (Android by default, the
		/// game's target).</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isLoadingLevel { get { return Host.s_PendingLevel != null; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string unityVersion { get { return "4.6.0"; } }
		public static string version { get; set; } = "1.0";
		public static string bundleIdentifier { get; set; } = "com.example.game";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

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
		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static int loadedLevel { get { return Host.Levels.IndexOf(s_LoadedLevelName); } }
		public static int levelCount { get { return Host.Levels.Count; } }

		/// <summary>The level loads at the end of this frame, as in Unity.</summary>
		public static void LoadLevel(string name) { Host.s_PendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(Host.Levels[index]); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return Host.s_PendingLevelOperation = new AsyncOperation();
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Host.Levels[index]); }
		/// <summary>Additive loads bring no objects here (there are no scene files) and keep the current scene.</summary>
		public static void LoadLevelAdditive(string name) { }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return new AsyncOperation { isDone = true }; }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return new AsyncOperation { isDone = true }; }

		public static void Quit()
		{
			if (Host.QuitRequested) return;
			Host.QuitRequested = true;
			Host.Broadcast("OnApplicationQuit");
		}
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void CaptureScreenshot(string filename) { }
		public static void ExternalCall(string functionName, params object[] args) { }

		internal static void ResetState() { s_LoadedLevelName = ""; }
	}
}

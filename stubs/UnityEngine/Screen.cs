// Part of a plain stand-in for the Unity engine's API, written for this build: Screen, SystemInfo, Handheld,
// QualitySettings, Caching and TextAsset. The device is a plausible fixed Android phone; the host may change
// the screen's size and the device's values (their setters are not Unity's).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public sealed class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	/// <summary>A 960x640 landscape screen by default; width and height are settable (not Unity's) so the
	/// host can pick another size.</summary>
	public static class Screen
	{
		static Screen() { Reset(); }
		/// <summary>Not Unity's: back to the defaults (for Host.Reset).</summary>
		internal static void Reset()
		{
			width = 960; height = 640; dpi = 326f; fullScreen = true;
			orientation = ScreenOrientation.LandscapeLeft; sleepTimeout = SleepTimeout.SystemSetting;
			autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
			showCursor = true; lockCursor = false;
		}
		public static int width { get; set; }
		public static int height { get; set; }
		public static float dpi { get; set; }
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; }
		public static int sleepTimeout { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool showCursor { get; set; }
		public static bool lockCursor { get; set; }
	}

	/// <summary>A plausible fixed Android phone; every value is settable (not Unity's) for the host and tests.</summary>
	public static class SystemInfo
	{
		static SystemInfo() { Reset(); }
		/// <summary>Not Unity's: back to the defaults (for Host.Reset).</summary>
		internal static void Reset()
		{
			deviceUniqueIdentifier = "5f3c1e0a9b7d4c2e8a6f1b3d5c7e9a0b";
			deviceName = "<unknown>";
			deviceModel = "samsung GT-I9300";
			deviceType = DeviceType.Handheld;
			operatingSystem = "Android OS 4.4.2 / API-19 (KOT49H/I9300XXUGNA8)";
			processorType = "ARMv7 VFPv3 NEON";
			processorCount = 4;
			systemMemorySize = 1024;
			graphicsMemorySize = 256;
			graphicsDeviceName = "Mali-400 MP";
			graphicsDeviceVendor = "ARM";
			graphicsDeviceID = 0;
			graphicsDeviceVendorID = 0;
			graphicsDeviceVersion = "OpenGL ES 2.0";
			graphicsShaderLevel = 30;
			graphicsPixelFillrate = -1;
			supportsShadows = false;
			supportsRenderTextures = true;
			supportsRenderToCubemap = true;
			supportsImageEffects = true;
			supports3DTextures = false;
			supportsComputeShaders = false;
			supportsInstancing = false;
			supportsStencil = 1;
			supportedRenderTargetCount = 1;
			npotSupport = NPOTSupport.Full;
			maxTextureSize = 4096;
			supportsAccelerometer = true;
			supportsGyroscope = true;
			supportsLocationService = true;
			supportsVibration = true;
		}
		public static string deviceUniqueIdentifier { get; set; }
		public static string deviceName { get; set; }
		public static string deviceModel { get; set; }
		public static DeviceType deviceType { get; set; }
		public static string operatingSystem { get; set; }
		public static string processorType { get; set; }
		public static int processorCount { get; set; }
		public static int systemMemorySize { get; set; }
		public static int graphicsMemorySize { get; set; }
		public static string graphicsDeviceName { get; set; }
		public static string graphicsDeviceVendor { get; set; }
		public static int graphicsDeviceID { get; set; }
		public static int graphicsDeviceVendorID { get; set; }
		public static string graphicsDeviceVersion { get; set; }
		public static int graphicsShaderLevel { get; set; }
		public static int graphicsPixelFillrate { get; set; }
		public static bool supportsShadows { get; set; }
		public static bool supportsRenderTextures { get; set; }
		public static bool supportsRenderToCubemap { get; set; }
		public static bool supportsImageEffects { get; set; }
		public static bool supports3DTextures { get; set; }
		public static bool supportsComputeShaders { get; set; }
		public static bool supportsInstancing { get; set; }
		public static int supportsStencil { get; set; }
		public static int supportedRenderTargetCount { get; set; }
		public static NPOTSupport npotSupport { get; set; }
		public static int maxTextureSize { get; set; }
		public static bool supportsAccelerometer { get; set; }
		public static bool supportsGyroscope { get; set; }
		public static bool supportsLocationService { get; set; }
		public static bool supportsVibration { get; set; }
	}

	/// <summary>Movies are not played: PlayFullScreenMovie logs the request and reports it played.</summary>
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (" + controlMode + ", " + scalingMode + ")");
			return true;
		}
	}

	/// <summary>Unity's six default levels; the game starts at level 0 unless the host sets another.</summary>
	public static class QualitySettings
	{
		static int s_Level;
		/// <summary>Not Unity's: back to level 0 (for Host.Reset).</summary>
		internal static void Reset() { s_Level = 0; }
		public static int GetQualityLevel() { return s_Level; }
	}

	/// <summary>The asset-bundle cache: nothing is downloaded into it here, so it is empty unless the WWW
	/// stand-in records a version (internal Record).</summary>
	public static class Caching
	{
		static readonly HashSet<string> s_Cached = new HashSet<string>();
		static string Key(string url, int version) { return version + "|" + url; }
		internal static void Reset() { s_Cached.Clear(); }

		public static bool CleanCache() { s_Cached.Clear(); return true; }
		public static bool IsVersionCached(string url, int version) { return s_Cached.Contains(Key(url, version)); }
	}

	/// <summary>Not Unity's: puts the settings that this part of the stand-in keeps in statics (screen, device,
	/// quality, cache, audio listener, active render texture, GUI) back to their defaults; for Host.Reset.</summary>
	public static class StandInSettings
	{
		public static void Reset()
		{
			Screen.Reset();
			SystemInfo.Reset();
			QualitySettings.Reset();
			Caching.Reset();
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			RenderTexture.active = null;
			GUI.ResetState();
		}
	}

	/// <summary>Text or binary data; Resources makes these from the data files.</summary>
	public class TextAsset : Object
	{
		[SerializeField] string m_Text;
		[SerializeField] byte[] m_Bytes;

		public TextAsset() { }

		public string text
		{
			get { return m_Text ?? (m_Bytes != null ? Encoding.UTF8.GetString(m_Bytes) : ""); }
			internal set { m_Text = value; }
		}
		public byte[] bytes
		{
			get { return m_Bytes ?? Encoding.UTF8.GetBytes(m_Text ?? ""); }
			internal set { m_Bytes = value; }
		}
		public override string ToString() { return text; }
	}
}

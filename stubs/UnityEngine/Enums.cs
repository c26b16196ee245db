// Part of a plain stand-in for the Unity engine's API, written for this build: Unity's enums (keys, wrap
// and play modes, camera, texture, screen, device and movie settings), with Unity's values.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Pause = 19, Escape = 27,
		A = 97, B = 98,
		D = 100, F = 102,
		L = 108, M = 109, N = 110, Q = 113, R = 114, S = 115,
		T = 116, U = 117, V = 118, X = 120,
		F2 = 283, F3 = 284, F5 = 286
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public enum CameraClearFlags { Skybox = 1, Depth = 3 }

	public enum TextureFormat
	{
		RGB24 = 3, ARGB32 = 5
	}
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }
	public enum NPOTSupport { None = 0, Full = 2 }

	public enum ScreenOrientation { Unknown = 0, LandscapeLeft = 3 }
	public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }
	public enum DeviceType { Unknown = 0, Handheld = 1 }
	public enum FullScreenMovieControlMode { Full = 0, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1 }
}

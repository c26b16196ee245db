// Part of a plain stand-in for the Unity engine's API, written for this build: Camera (its settings and
// real screen/viewport/world conversions from its transform, field of view or orthographic size and the
// Screen's size; nothing is rendered) and Ray.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] float m_NearClipPlane = 0.3f;
		[SerializeField] float m_FarClipPlane = 1000f;
		[SerializeField] bool m_Orthographic;
		[SerializeField] float m_OrthographicSize = 5f;
		[SerializeField] float m_Depth;
		[SerializeField] int m_CullingMask = -1;
		[SerializeField] int m_EventMask = -1;
		[SerializeField] Color m_BackgroundColor = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
		[SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		[SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		[SerializeField] RenderTexture m_TargetTexture;
		[SerializeField] float m_Aspect = -1f;
		[SerializeField] RenderingPath m_RenderingPath = RenderingPath.UsePlayerSettings;
		[SerializeField] bool m_Hdr;
		[SerializeField] bool m_UseOcclusionCulling = true;
		[SerializeField] DepthTextureMode m_DepthTextureMode;
		[SerializeField] TransparencySortMode m_TransparencySortMode;

		// ---- the cameras of the scene ----

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		/// <summary>The camera that is rendering: none here, as in Unity outside its render callbacks.</summary>
		public static Camera current { get { return null; } }
		/// <summary>The enabled cameras on active objects, by depth.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled) list.Add(c);
				Camera[] sorted = list.ToArray();
				Array.Sort(sorted, (a, b) => a.m_Depth.CompareTo(b.m_Depth));
				return sorted;
			}
		}
		public static int allCamerasCount { get { return allCameras.Length; } }

		// ---- settings ----

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		[Obsolete("use orthographic")] public bool isOrthoGraphic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public int eventMask { get { return m_EventMask; } set { m_EventMask = value; } }
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
		public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
		public RenderingPath renderingPath { get { return m_RenderingPath; } set { m_RenderingPath = value; } }
		public RenderingPath actualRenderingPath { get { return m_RenderingPath == RenderingPath.UsePlayerSettings ? RenderingPath.Forward : m_RenderingPath; } }
		public bool hdr { get { return m_Hdr; } set { m_Hdr = value; } }
		public bool useOcclusionCulling { get { return m_UseOcclusionCulling; } set { m_UseOcclusionCulling = value; } }
		public DepthTextureMode depthTextureMode { get { return m_DepthTextureMode; } set { m_DepthTextureMode = value; } }
		public TransparencySortMode transparencySortMode { get { return m_TransparencySortMode; } set { m_TransparencySortMode = value; } }
		public float[] layerCullDistances { get; set; } = new float[32];
		public bool layerCullSpherical { get; set; }
		public Vector3 velocity { get { return Vector3.zero; } }

		/// <summary>The normalized viewport rectangle.</summary>
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
		public Rect pixelRect
		{
			get
			{
				float w = TargetWidth, h = TargetHeight;
				return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
			}
			set
			{
				float w = TargetWidth, h = TargetHeight;
				m_Rect = new Rect(w > 0f ? value.x / w : 0f, h > 0f ? value.y / h : 0f, w > 0f ? value.width / w : 0f, h > 0f ? value.height / h : 0f);
			}
		}
		float TargetWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
		float TargetHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect
		{
			get
			{
				if (m_Aspect > 0f) return m_Aspect;
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
			set { m_Aspect = value; }
		}
		public void ResetAspect() { m_Aspect = -1f; }

		// ---- rendering (nothing is drawn) ----

		/// <summary>Nothing is drawn and no render messages are sent.</summary>
		public void Render() { }
		public void RenderWithShader(Shader shader, string replacementTag) { Render(); }
		public void SetReplacementShader(Shader shader, string replacementTag) { }
		public void ResetReplacementShader() { }
		public bool RenderToCubemap(Cubemap cubemap) { return false; }
		public void CopyFrom(Camera other)
		{
			if (other == null) return;
			m_FieldOfView = other.m_FieldOfView; m_NearClipPlane = other.m_NearClipPlane; m_FarClipPlane = other.m_FarClipPlane;
			m_Orthographic = other.m_Orthographic; m_OrthographicSize = other.m_OrthographicSize; m_Depth = other.m_Depth;
			m_CullingMask = other.m_CullingMask; m_EventMask = other.m_EventMask; m_BackgroundColor = other.m_BackgroundColor;
			m_ClearFlags = other.m_ClearFlags; m_Rect = other.m_Rect; m_TargetTexture = other.m_TargetTexture; m_Aspect = other.m_Aspect;
			m_RenderingPath = other.m_RenderingPath; m_Hdr = other.m_Hdr; m_DepthTextureMode = other.m_DepthTextureMode;
			if (transform != null && other.transform != null)
			{
				transform.position = other.transform.position;
				transform.rotation = other.transform.rotation;
			}
		}

		// ---- conversions ----

		Vector3 Position { get { return transform != null ? transform.position : Vector3.zero; } }
		Quaternion Rotation { get { return transform != null ? transform.rotation : Quaternion.identity; } }

		/// <summary>Half the view's height at the given distance in front of the camera.</summary>
		float HalfHeight(float distance)
		{
			return m_Orthographic ? m_OrthographicSize : (float)Math.Tan(m_FieldOfView * 0.5 * Math.PI / 180.0) * distance;
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = HalfHeight(position.z), halfW = halfH * aspect;
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
			return Position + Rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(Rotation) * (position - Position);
			float halfH = HalfHeight(local.z), halfW = halfH * aspect;
			float x = halfW != 0f ? local.x / halfW : 0f, y = halfH != 0f ? local.y / halfH : 0f;
			return new Vector3((x + 1f) * 0.5f, (y + 1f) * 0.5f, local.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
			if (m_Orthographic) return new Ray(near, Rotation * Vector3.forward);
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(near, far - Position);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}

	public sealed class Cubemap : Texture
	{
		Cubemap() { }
		public Cubemap(int size, TextureFormat format, bool mipmap) { m_Width = m_Height = size; }
	}

	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
		public override string ToString() { return string.Format("Origin: {0}, Dir: {1}", m_Origin, m_Direction); }
	}
}

// Part of a plain stand-in for the Unity engine's API, written for this build: Camera (its settings and
// real screen/viewport/world conversions from its transform, field of view or orthographic size and the
// Screen's size; nothing is rendered).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] bool m_Orthographic;
		[SerializeField] float m_OrthographicSize = 5f;
		[SerializeField] float m_Depth;
		[SerializeField] int m_CullingMask = -1;
		[SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		[SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		[SerializeField] RenderTexture m_TargetTexture;
		[SerializeField] float m_Aspect = -1f;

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

		// ---- settings ----

		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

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

		// ---- rendering (nothing is drawn) ----

		/// <summary>Nothing is drawn and no render messages are sent.</summary>
		public void Render() { }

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
	}
}

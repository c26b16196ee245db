// Part of a plain stand-in for the Unity engine's API, written for this build: Collider and BoxCollider
// (their settings and world bounds; nothing is simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] internal bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		/// <summary>The world-space box around the collider (an empty box at the object's position for a
		/// collider without a shape of its own).</summary>
		public Bounds bounds
		{
			get
			{
				Bounds? local = LocalBounds();
				if (!local.HasValue) return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero);
				return Renderer.TransformBounds(transform, local.Value);
			}
		}
		internal virtual Bounds? LocalBounds() { return null; }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center = Vector3.zero;
		[SerializeField] Vector3 m_Size = Vector3.one;
		internal override Bounds? LocalBounds() { return new Bounds(m_Center, m_Size); }
	}
}

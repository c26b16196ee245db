// Part of a plain stand-in for the Unity engine's API, written for this build: ParticleSystem (Shuriken) as
// a holder of its settings and its play state. No particles are made: the system keeps a simulation clock
// that runs with Time.time times playbackSpeed unless paused (Simulate moves it on and pauses, as in Unity);
// it emits from Play until Stop or, when not looping, for its duration, and stays alive for startLifetime
// after it stops emitting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Unity plays a system with playOnAwake when its object becomes active; here that happens the
	/// first time the system is used while its object is active (the stand-in's frame loop gives built-in
	/// components no activation message).</summary>
	public sealed class ParticleSystem : Component
	{
		[SerializeField] float m_Duration = 5f;
		[SerializeField] bool m_Loop = true;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] float m_StartDelay;
		[SerializeField] float m_PlaybackSpeed = 1f;
		[SerializeField] float m_StartLifetime = 5f;

		enum State { Stopped, Playing, Paused }
		State m_State = State.Stopped;
		bool m_Awoken;
		float m_Clock;                     // simulation time at m_Anchor
		float m_Anchor;                    // Time.time when m_Clock was taken
		float m_EmitStart;                 // simulation time emission starts (after the delay)
		float m_EmitEnd = float.NegativeInfinity;      // simulation time emission ends (+inf while it goes on)
		float m_AliveUntil = float.NegativeInfinity;   // simulation time the last particle dies
		int m_Emitted;                     // particles made by Emit that are alive
		float m_EmittedDieAt = float.NegativeInfinity;

		void EnsureAwake()
		{
			if (m_Awoken || gameObject == null || !gameObject.activeInHierarchy) return;
			m_Awoken = true;
			if (m_PlayOnAwake) Begin();
		}

		float Clock { get { return m_State == State.Paused ? m_Clock : m_Clock + (Time.time - m_Anchor) * m_PlaybackSpeed; } }
		void Rebase() { m_Clock = Clock; m_Anchor = Time.time; }

		float AliveUntil
		{
			get
			{
				float until = Math.Max(m_AliveUntil, m_EmittedDieAt);
				if (m_State != State.Stopped && m_EmitEnd > m_EmitStart)
					until = Math.Max(until, float.IsPositiveInfinity(m_EmitEnd) ? float.PositiveInfinity : m_EmitEnd + m_StartLifetime);
				return until;
			}
		}
		/// <summary>Playing, or not looping and past the duration with all particles gone.</summary>
		bool PlayingNow
		{
			get
			{
				if (m_State != State.Playing) return false;
				if (m_Loop || Clock < m_EmitEnd) return true;
				if (Clock < AliveUntil) return true;
				m_State = State.Stopped;
				return false;
			}
		}

		void Begin()
		{
			Rebase();
			m_EmitStart = m_Clock + m_StartDelay;
			m_EmitEnd = m_Loop ? float.PositiveInfinity : m_EmitStart + m_Duration;
			m_State = State.Playing;
		}

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			if (!withChildren || gameObject == null) { yield return this; yield break; }
			foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true)) yield return ps;
		}

		// ---- state ----

		public bool isPlaying { get { EnsureAwake(); return PlayingNow; } }
		public bool isPaused { get { EnsureAwake(); return m_State == State.Paused; } }
		public bool isStopped { get { EnsureAwake(); return !PlayingNow && m_State != State.Paused; } }
		/// <summary>Seconds since the system started (within the current loop when looping).</summary>
		public float time
		{
			get
			{
				EnsureAwake();
				if (m_State == State.Stopped && !PlayingNow) return 0f;
				float t = Math.Max(0f, Clock - m_EmitStart);
				if (m_Loop && m_Duration > 0f) return t % m_Duration;
				return Math.Min(t, m_Duration);
			}
			set
			{
				EnsureAwake();
				Rebase();
				float shift = (m_Clock - m_EmitStart) - value;
				m_EmitStart += shift;
				if (!float.IsInfinity(m_EmitEnd)) m_EmitEnd += shift;
			}
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.EnsureAwake();
				if (ps.m_State == State.Paused) { ps.m_Anchor = Time.time; ps.m_State = State.Playing; }
				else if (!ps.PlayingNow) ps.Begin();
			}
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.EnsureAwake();
				if (ps.m_State == State.Stopped) continue;
				ps.Rebase();
				float now = ps.m_Clock;
				if (ps.m_EmitEnd > now) ps.m_EmitEnd = Math.Max(now, ps.m_EmitStart);
				if (ps.m_EmitEnd > ps.m_EmitStart) ps.m_AliveUntil = Math.Max(ps.m_AliveUntil, Math.Min(now, ps.m_EmitEnd) + ps.m_StartLifetime);
				ps.m_State = State.Stopped;
			}
		}
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.EnsureAwake();
				if (!ps.PlayingNow) continue;
				ps.Rebase();
				ps.m_State = State.Paused;
			}
		}
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.EnsureAwake();
				float now = ps.Clock;
				ps.m_Emitted = 0;
				ps.m_EmittedDieAt = float.NegativeInfinity;
				ps.m_AliveUntil = Math.Min(ps.m_AliveUntil, now);
			}
		}
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.m_Awoken = true;
				ps.Rebase();
				if (restart)
				{
					ps.m_Emitted = 0;
					ps.m_EmittedDieAt = ps.m_AliveUntil = float.NegativeInfinity;
					ps.m_EmitStart = ps.m_Clock + ps.m_StartDelay;
					ps.m_EmitEnd = ps.m_Loop ? float.PositiveInfinity : ps.m_EmitStart + ps.m_Duration;
				}
				else if (ps.m_State == State.Stopped && ps.m_EmitEnd <= ps.m_EmitStart)
				{
					ps.m_EmitStart = ps.m_Clock + ps.m_StartDelay;
					ps.m_EmitEnd = ps.m_Loop ? float.PositiveInfinity : ps.m_EmitStart + ps.m_Duration;
				}
				ps.m_Clock += Math.Max(0f, t);
				ps.m_State = State.Paused;
			}
		}
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.EnsureAwake();
				if (ps.m_State == State.Paused || ps.PlayingNow || ps.Clock < ps.AliveUntil) return true;
			}
			return false;
		}
	}
}

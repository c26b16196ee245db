// Part of a plain stand-in for the Unity engine's API, written for this build: AudioClip, AudioSource and
// AudioListener. No sound is made: a source keeps its settings and what it plays, and a clip that is not
// looping counts as playing for its length (in real time, scaled by pitch).
using System;

namespace UnityEngine
{
	/// <summary>A clip with a name and a length in seconds (settable here: the placeholders have no sound data).</summary>
	public sealed class AudioClip : Object
	{
		[SerializeField] float m_Length;

		public AudioClip() { }

		public float length { get { return m_Length; } set { m_Length = value < 0f ? 0f : value; } }
	}

	/// <summary>Keeps its settings, its clip and whether it plays. Unity plays a source with playOnAwake
	/// when its object becomes active; here that happens the first time the source is used while its object
	/// is active (the stand-in's frame loop gives built-in components no activation message).</summary>
	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] float m_Pitch = 1f;
		[SerializeField] bool m_Loop;
		[SerializeField] bool m_Mute;
		[SerializeField] bool m_PlayOnAwake = true;

		bool m_Awoken;
		bool m_Playing;
		bool m_Paused;
		float m_StartReal;     // real time at which the clip's position was 0
		float m_PausedPosition;
		float m_OneShotsEnd;

		static float Now { get { return Time.realtimeSinceStartup; } }

		void EnsureAwake()
		{
			if (m_Awoken || gameObject == null || !isActiveAndEnabled) return;
			m_Awoken = true;
			if (m_PlayOnAwake && m_Clip != null) Begin(0f, 0f);
		}

		void Begin(float position, float delay)
		{
			m_Playing = true;
			m_Paused = false;
			m_StartReal = Now + delay - position / Pitch;
		}
		float Pitch { get { return Math.Abs(m_Pitch) > 1e-6f ? Math.Abs(m_Pitch) : 1e-6f; } }
		float ClipLength { get { return m_Clip != null ? m_Clip.length : 0f; } }

		float Position
		{
			get
			{
				if (!m_Playing) return 0f;
				float p = m_Paused ? m_PausedPosition : Math.Max(0f, (Now - m_StartReal) * Pitch);
				if (m_Loop && ClipLength > 0f) p %= ClipLength;
				return p;
			}
		}
		bool MainFinished { get { return !m_Loop && (Now - m_StartReal) * Pitch >= ClipLength; } }

		public AudioClip clip
		{
			get { EnsureAwake(); return m_Clip; }
			set { EnsureAwake(); m_Clip = value; }
		}
		public bool isPlaying
		{
			get
			{
				EnsureAwake();
				if (m_OneShotsEnd > Now && !m_Paused) return true;
				if (!m_Playing || m_Paused || m_Clip == null) return false;
				if (MainFinished) { m_Playing = false; return false; }
				return true;
			}
		}

		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { float pos = Position; m_Pitch = value; if (m_Playing && !m_Paused) m_StartReal = Now - pos / Pitch; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }

		bool CanPlay()
		{
			if (isActiveAndEnabled) return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}

		/// <summary>Plays the clip from its start, or from where Pause left it.</summary>
		public void Play()
		{
			EnsureAwake();
			if (!CanPlay() || m_Clip == null) return;
			if (m_Paused && m_Playing) { Begin(m_PausedPosition, 0f); return; }
			Begin(0f, 0f);
		}
		public void Stop()
		{
			EnsureAwake();
			m_Playing = false;
			m_Paused = false;
			m_OneShotsEnd = 0f;
		}
		public void Pause()
		{
			EnsureAwake();
			if (!m_Playing || m_Paused) return;
			if (MainFinished) { m_Playing = false; return; }
			m_PausedPosition = Position;
			m_Paused = true;
		}
		/// <summary>Unity 4.6's: goes on from where Pause left the clip.</summary>
		public void UnPause() { if (m_Paused && m_Playing) Begin(m_PausedPosition, 0f); }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			EnsureAwake();
			if (clip == null || !CanPlay()) return;
			m_OneShotsEnd = Math.Max(m_OneShotsEnd, Now + clip.length / Pitch);
		}
	}

	public sealed class AudioListener : Behaviour
	{
		static float s_Volume = 1f;
		public static float volume { get { return s_Volume; } set { s_Volume = Mathf.Clamp01(value); } }
		public static bool pause { get; set; }
	}
}

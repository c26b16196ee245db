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
		[SerializeField] int m_Channels = 1;
		[SerializeField] int m_Frequency = 44100;
		[SerializeField] bool m_3D = true;
		float[] m_Data;

		public AudioClip() { }

		public float length { get { return m_Length; } set { m_Length = value < 0f ? 0f : value; } }
		public int samples { get { return (int)Math.Round(m_Length * m_Frequency); } }
		public int channels { get { return m_Channels; } set { m_Channels = value; } }
		public int frequency { get { return m_Frequency; } set { m_Frequency = value; } }
		public bool isReadyToPlay { get { return true; } }
		public bool is3D { get { return m_3D; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip c = new AudioClip { name = name, m_Channels = channels, m_Frequency = frequency, m_3D = _3D };
			c.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return c;
		}
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream, PCMReaderCallback pcmreadercallback)
		{
			return Create(name, lengthSamples, channels, frequency, _3D, stream);
		}
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
		{
			return Create(name, lengthSamples, channels, frequency, _3D, stream);
		}
		public delegate void PCMReaderCallback(float[] data);
		public delegate void PCMSetPositionCallback(int position);

		public bool GetData(float[] data, int offsetSamples)
		{
			if (data == null) return false;
			Array.Clear(data, 0, data.Length);
			if (m_Data != null)
				for (int i = 0; i < data.Length && offsetSamples * m_Channels + i < m_Data.Length; i++) data[i] = m_Data[offsetSamples * m_Channels + i];
			return true;
		}
		public bool SetData(float[] data, int offsetSamples)
		{
			if (data == null) return false;
			int need = offsetSamples * m_Channels + data.Length;
			if (m_Data == null || m_Data.Length < need) Array.Resize(ref m_Data, need);
			Array.Copy(data, 0, m_Data, offsetSamples * m_Channels, data.Length);
			return true;
		}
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
		[SerializeField] int m_Priority = 128;
		[SerializeField] float m_MinDistance = 1f, m_MaxDistance = 500f, m_PanLevel = 1f, m_Pan, m_Spread, m_DopplerLevel = 1f;
		[SerializeField] AudioRolloffMode m_RolloffMode = AudioRolloffMode.Logarithmic;
		[SerializeField] bool m_BypassEffects, m_IgnoreListenerVolume, m_IgnoreListenerPause;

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
		public float time
		{
			get { EnsureAwake(); return m_Playing && !m_Paused && MainFinished ? 0f : Position; }
			set
			{
				EnsureAwake();
				float t = Math.Max(0f, value);
				if (m_Paused) m_PausedPosition = t;
				else if (m_Playing) m_StartReal = Now - t / Pitch;
			}
		}
		public int timeSamples
		{
			get { return m_Clip != null ? (int)(time * m_Clip.frequency) : 0; }
			set { if (m_Clip != null && m_Clip.frequency > 0) time = (float)value / m_Clip.frequency; }
		}

		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { float pos = Position; m_Pitch = value; if (m_Playing && !m_Paused) m_StartReal = Now - pos / Pitch; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public int priority { get { return m_Priority; } set { m_Priority = value; } }
		public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
		public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }
		public float panLevel { get { return m_PanLevel; } set { m_PanLevel = value; } }
		public float pan { get { return m_Pan; } set { m_Pan = value; } }
		public float spread { get { return m_Spread; } set { m_Spread = value; } }
		public float dopplerLevel { get { return m_DopplerLevel; } set { m_DopplerLevel = value; } }
		public AudioRolloffMode rolloffMode { get { return m_RolloffMode; } set { m_RolloffMode = value; } }
		public bool bypassEffects { get { return m_BypassEffects; } set { m_BypassEffects = value; } }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public bool ignoreListenerVolume { get { return m_IgnoreListenerVolume; } set { m_IgnoreListenerVolume = value; } }
		public bool ignoreListenerPause { get { return m_IgnoreListenerPause; } set { m_IgnoreListenerPause = value; } }
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; }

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
		public void Play(ulong delay)
		{
			EnsureAwake();
			if (!CanPlay() || m_Clip == null) return;
			Begin(0f, m_Clip.frequency > 0 ? (float)delay / m_Clip.frequency : 0f);
		}
		public void PlayDelayed(float delay)
		{
			EnsureAwake();
			if (!CanPlay() || m_Clip == null) return;
			Begin(0f, Math.Max(0f, delay));
		}
		public void PlayScheduled(double time)
		{
			EnsureAwake();
			if (!CanPlay() || m_Clip == null) return;
			Begin(0f, Math.Max(0f, (float)time - (float)AudioSettings.dspTime));
		}
		public void SetScheduledStartTime(double time) { }
		public void SetScheduledEndTime(double time) { }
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

		/// <summary>Makes an object "One shot audio" at the position that plays the clip and is destroyed after it.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.m_PlayOnAwake = false;
			source.m_Clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}

		public void GetOutputData(float[] samples, int channel) { if (samples != null) Array.Clear(samples, 0, samples.Length); }
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { if (samples != null) Array.Clear(samples, 0, samples.Length); }
	}

	public enum FFTWindow { Rectangular = 0, Triangle = 1, Hamming = 2, Hanning = 3, Blackman = 4, BlackmanHarris = 5 }

	public sealed class AudioListener : Behaviour
	{
		static float s_Volume = 1f;
		public static float volume { get { return s_Volume; } set { s_Volume = Mathf.Clamp01(value); } }
		public static bool pause { get; set; }
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
		public static void GetOutputData(float[] samples, int channel) { if (samples != null) Array.Clear(samples, 0, samples.Length); }
		public static void GetSpectrumData(float[] samples, int channel, FFTWindow window) { if (samples != null) Array.Clear(samples, 0, samples.Length); }
	}

	public static class AudioSettings
	{
		public static double dspTime { get { return Time.realtimeSinceStartup; } }
		public static int outputSampleRate { get; set; } = 44100;
		public static AudioSpeakerMode speakerMode { get; set; } = AudioSpeakerMode.Stereo;
		public static AudioSpeakerMode driverCaps { get { return AudioSpeakerMode.Stereo; } }
		public static void SetDSPBufferSize(int bufferLength, int numBuffers) { }
		public static void GetDSPBufferSize(out int bufferLength, out int numBuffers) { bufferLength = 1024; numBuffers = 4; }
	}
	public enum AudioSpeakerMode { Raw = 0, Mono = 1, Stereo = 2, Quad = 3, Surround = 4, Mode5point1 = 5, Mode7point1 = 6, Prologic = 7 }
}

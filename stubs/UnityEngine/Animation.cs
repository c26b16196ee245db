// Part of a plain stand-in for the Unity engine's API, written for this build: the legacy Animation
// component, AnimationState, AnimationClip, AnimationCurve and Keyframe. Nothing is posed:
// an Animation keeps which clips it has and which states play; a state's time runs on with Time.time while
// it plays, and a clip that neither loops nor clamps forever stops at its end (then a queued clip starts).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A clip with a name, a length in seconds (settable here: the placeholders have no curves) and
	/// a wrap mode.</summary>
	public sealed class AnimationClip : Object
	{
		[SerializeField] float m_Length;
		[SerializeField] WrapMode m_WrapMode = WrapMode.Default;

		public AnimationClip() { }

		public float length { get { return m_Length; } set { m_Length = value < 0f ? 0f : value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
	}

	public class TrackedReference
	{
		protected TrackedReference() { }
	}

	/// <summary>One clip's playback on an Animation: enabled while it plays, its time running on with Time.time
	/// times its speed.</summary>
	public sealed class AnimationState : TrackedReference
	{
		internal readonly Animation m_Owner;
		internal AnimationClip m_Clip;
		string m_Name;
		bool m_Enabled;
		float m_Weight;
		float m_Speed = 1f;
		int m_Layer;
		WrapMode m_WrapMode = WrapMode.Default;
		float m_Time;      // the time at m_Anchor
		float m_Anchor;    // Time.time when m_Time was taken

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_Owner = owner; m_Clip = clip; m_Name = name;
		}

		internal float RawTime { get { return m_Enabled ? m_Time + (Time.time - m_Anchor) * m_Speed : m_Time; } }
		void Rebase() { m_Time = RawTime; m_Anchor = Time.time; }
		internal bool EnabledRaw { get { return m_Enabled; } }
		/// <summary>Starts from the clip's start at the given Time.time (a queued clip starts when the others ended).</summary>
		internal void StartAt(float anchor, float weight) { m_Time = 0f; m_Anchor = anchor; m_Enabled = true; m_Weight = weight; }
		internal void Halt() { m_Enabled = false; m_Time = 0f; m_Weight = 0f; }
		internal void Begin(float weight)
		{
			Rebase();
			m_Enabled = true;
			m_Weight = weight;
		}

		/// <summary>The wrap mode in force: the state's, else the clip's, else the Animation's, else Once.</summary>
		internal WrapMode EffectiveWrap
		{
			get
			{
				if (m_WrapMode != WrapMode.Default) return m_WrapMode;
				if (m_Clip != null && m_Clip.wrapMode != WrapMode.Default) return m_Clip.wrapMode;
				if (m_Owner != null && m_Owner.m_WrapMode != WrapMode.Default) return m_Owner.m_WrapMode;
				return WrapMode.Once;
			}
		}
		/// <summary>The Time.time at which this state, playing on, reaches its end (or its start, backwards);
		/// null when it never stops by itself.</summary>
		internal float? EndsAt
		{
			get
			{
				if (!m_Enabled) return null;
				WrapMode w = EffectiveWrap;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return null;
				if (m_Speed > 0f) return m_Anchor + (length - m_Time) / m_Speed;
				if (m_Speed < 0f) return m_Anchor + (0f - m_Time) / m_Speed;
				return null;
			}
		}

		public bool enabled
		{
			get { m_Owner?.Refresh(); return m_Enabled; }
			set { m_Owner?.Refresh(); if (value == m_Enabled) return; Rebase(); m_Enabled = value; }
		}
		public float weight { get { m_Owner?.Refresh(); return m_Weight; } set { m_Weight = value; } }
		public float time
		{
			get { m_Owner?.Refresh(); return RawTime; }
			set { m_Owner?.Refresh(); m_Time = value; m_Anchor = Time.time; }
		}
		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public string name { get { return m_Name; } set { m_Name = value; } }
	}

	/// <summary>Keeps its clips (by name), the default clip and which states play. Unity plays the default
	/// clip when the object becomes active if playAutomatically is set; here that happens the first time the
	/// Animation is used while its object is active (the stand-in's frame loop gives built-in components no
	/// activation message). Queued clips are the queued state itself, not a copy.</summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		[Serializable]
		internal class ClipEntry
		{
			public string name;
			public AnimationClip clip;
		}

		[SerializeField] AnimationClip m_Animation;
		[SerializeField] List<ClipEntry> m_Animations = new List<ClipEntry>();
		[SerializeField] internal WrapMode m_WrapMode = WrapMode.Default;
		[SerializeField] bool m_PlayAutomatically = true;

		readonly List<AnimationState> m_States = new List<AnimationState>();
		readonly List<KeyValuePair<AnimationState, QueueMode>> m_Queue = new List<KeyValuePair<AnimationState, QueueMode>>();
		bool m_Awoken;
		bool m_Refreshing;

		// ---- bookkeeping ----

		void EnsureAwake()
		{
			if (m_Awoken || gameObject == null || !isActiveAndEnabled) return;
			m_Awoken = true;
			if (m_PlayAutomatically && m_Animation != null) Play();
		}

		/// <summary>Makes the states match the clip list (clones start with their clips and no states).</summary>
		List<AnimationState> States
		{
			get
			{
				foreach (ClipEntry e in m_Animations)
					if (e != null && e.clip != null && Find(e.name) == null) m_States.Add(new AnimationState(this, e.clip, e.name));
				if (m_Animation != null && Find(m_Animation.name) == null)
				{
					m_Animations.Add(new ClipEntry { name = m_Animation.name, clip = m_Animation });
					m_States.Add(new AnimationState(this, m_Animation, m_Animation.name));
				}
				return m_States;
			}
		}
		AnimationState Find(string name)
		{
			foreach (AnimationState s in m_States) if (s.name == name) return s;
			return null;
		}
		AnimationState State(string name)
		{
			EnsureAwake();
			Refresh();
			foreach (AnimationState s in States) if (s.name == name) return s;
			return null;
		}

		/// <summary>Stops the states that have reached their end and starts queued ones whose turn has come.</summary>
		internal void Refresh()
		{
			if (m_Refreshing) return;
			m_Refreshing = true;
			try
			{
				for (int round = 0; round < 64; round++)
				{
					float lastEnd = float.NegativeInfinity;
					foreach (AnimationState s in m_States)
					{
						float? end = s.EndsAt;
						if (end.HasValue && end.Value <= Time.time)
						{
							s.Halt();
							lastEnd = Math.Max(lastEnd, end.Value);
						}
					}
					bool started = false;
					for (int i = 0; i < m_Queue.Count; i++)
					{
						AnimationState q = m_Queue[i].Key;
						bool othersPlaying = false;
						foreach (AnimationState s in m_States) if (s != q && s.EnabledRaw) { othersPlaying = true; break; }
						if (m_Queue[i].Value == QueueMode.CompleteOthers && othersPlaying) continue;
						m_Queue.RemoveAt(i);
						q.StartAt(float.IsNegativeInfinity(lastEnd) ? Time.time : lastEnd, 1f);
						started = true;
						break;
					}
					if (!started) break;
				}
			}
			finally { m_Refreshing = false; }
		}

		void StopOthers(AnimationState keep, PlayMode mode)
		{
			foreach (AnimationState s in m_States)
				if (s != keep && (mode == PlayMode.StopAll || s.layer == keep.layer)) s.Halt();
		}

		// ---- settings ----

		public AnimationState this[string name] { get { return State(name); } }

		public bool isPlaying
		{
			get
			{
				EnsureAwake();
				Refresh();
				foreach (AnimationState s in States) if (s.enabled) return true;
				return false;
			}
		}
		public bool IsPlaying(string name)
		{
			AnimationState s = State(name);
			return s != null && s.enabled;
		}

		// ---- clips ----

		public int GetClipCount() { return States.Count; }
		public AnimationClip GetClip(string name)
		{
			foreach (ClipEntry e in m_Animations) if (e != null && e.name == name) return e.clip;
			return null;
		}
		public void AddClip(AnimationClip clip, string newName)
		{
			EnsureAwake();
			if (clip == null) { Debug.LogError("AddClip: the clip is null"); return; }
			RemoveClip(newName);
			m_Animations.Add(new ClipEntry { name = newName, clip = clip });
			m_States.Add(new AnimationState(this, clip, newName));
		}
		public void RemoveClip(string clipName)
		{
			m_Animations.RemoveAll(e => e == null || e.name == clipName);
			m_States.RemoveAll(s => s.name == clipName);
			m_Queue.RemoveAll(q => q.Key.name == clipName);
		}

		// ---- playing ----

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode)
		{
			EnsureAwake();
			if (m_Animation == null) return false;
			return Play(m_Animation.name, mode);
		}
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>Stops the other states of the layer (or all) and plays this one; a state that already
		/// plays goes on from where it is, as in Unity.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = State(animation);
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + animation + "' or call this function only for existing animations.");
				return false;
			}
			StopOthers(s, mode);
			m_Queue.RemoveAll(q => q.Key == s);
			s.Begin(1f);
			return true;
		}
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
		/// <summary>As Play: the fade is not drawn, so the others stop at once.</summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		/// <summary>Plays the state beside the others, at the target weight.</summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = State(animation);
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return; }
			s.Begin(targetWeight);
		}
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState s = State(animation);
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be queued because it couldn't be found!"); return null; }
			if (queue == QueueMode.PlayNow) { Play(animation, mode); return s; }
			m_Queue.RemoveAll(q => q.Key == s);
			m_Queue.Add(new KeyValuePair<AnimationState, QueueMode>(s, queue));
			Refresh();
			return s;
		}
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }

		public void Stop(string name)
		{
			AnimationState s = State(name);
			if (s != null) s.Halt();
			m_Queue.RemoveAll(q => q.Key.name == name);
		}

		public IEnumerator GetEnumerator()
		{
			EnsureAwake();
			Refresh();
			return new List<AnimationState>(States).GetEnumerator();
		}
	}

	// ---------------------------------------------------------------- curves

	public struct Keyframe
	{
		float m_Time, m_Value, m_InTangent, m_OutTangent;

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
	}

	/// <summary>Keys evaluated as Unity does: a cubic Hermite curve between keys from their tangents, a step
	/// where a tangent is infinite, and the pre/post wrap modes outside the keys (clamp by default).</summary>
	[Serializable]
	public sealed class AnimationCurve
	{
		[SerializeField] Keyframe[] m_Curve = new Keyframe[0];
		[SerializeField] WrapMode m_PreInfinity = WrapMode.ClampForever;
		[SerializeField] WrapMode m_PostInfinity = WrapMode.ClampForever;

		public AnimationCurve() { }

		public float Evaluate(float time)
		{
			int n = m_Curve.Length;
			if (n == 0) return 0f;
			if (n == 1) return m_Curve[0].value;
			float start = m_Curve[0].time, end = m_Curve[n - 1].time, span = end - start;
			if (time < start) time = Wrap(time, start, span, m_PreInfinity);
			else if (time > end) time = Wrap(time, start, span, m_PostInfinity);
			if (time <= start) return m_Curve[0].value;
			if (time >= end) return m_Curve[n - 1].value;
			int i = 0;
			while (i < n - 2 && time >= m_Curve[i + 1].time) i++;
			Keyframe k0 = m_Curve[i], k1 = m_Curve[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f, h10 = t3 - 2f * t2 + t, h01 = -2f * t3 + 3f * t2, h11 = t3 - t2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
		static float Wrap(float time, float start, float span, WrapMode mode)
		{
			if (span <= 0f) return start;
			float rel = time - start;
			if (mode == WrapMode.Loop) return start + (float)(rel - Math.Floor(rel / span) * span);
			if (mode == WrapMode.PingPong)
			{
				float m = (float)(rel - Math.Floor(rel / (2f * span)) * 2f * span);
				return start + (m <= span ? m : 2f * span - m);
			}
			return time;
		}
	}
}

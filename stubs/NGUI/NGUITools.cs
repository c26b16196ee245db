// Part of a plain stand-in for NGUI (Tasharen's UI library, 2.x as the game uses it), written for this build:
// NGUITools, EventDelegate, the AnimationOrTween enums and the spring maths that the panels use. No drawing.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	public enum EnableCondition { DoNothing = 0, EnableThenPlay }
	public enum DisableCondition { DoNotDisable = 0 }
}

public static class NGUITools
{
	static AudioListener mListener;
	static bool mLoaded;
	static float mGlobalVolume = 1f;

	/// <summary>Stand-in state: how many clips PlaySound was asked to play.</summary>
	public static int playedSoundCount;

	/// <summary>Global sound volume, kept in PlayerPrefs "Sound" as NGUI does.</summary>
	public static float soundVolume
	{
		get { if (!mLoaded) { mLoaded = true; mGlobalVolume = PlayerPrefs.GetFloat("Sound", 1f); } return mGlobalVolume; }
		set { if (mGlobalVolume != value) { mLoaded = true; mGlobalVolume = value; PlayerPrefs.SetFloat("Sound", value); } }
	}

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
	/// <summary>As NGUI: plays the clip once on the AudioListener's object (found, or added to the main
	/// camera), unless the volume is (nearly) off.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f) return null;
		playedSoundCount++;
		if (mListener == null)
		{
			mListener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
			if (mListener == null)
			{
				Camera cam = Camera.main;
				if (cam == null) cam = Object.FindObjectOfType(typeof(Camera)) as Camera;
				if (cam != null) mListener = cam.gameObject.AddComponent<AudioListener>();
			}
		}
		if (mListener != null && mListener.enabled && GetActive(mListener.gameObject))
		{
			AudioSource source = mListener.GetComponent<AudioSource>();
			if (source == null) source = mListener.gameObject.AddComponent<AudioSource>();
			source.pitch = pitch;
			source.PlayOneShot(clip, volume);
			return source;
		}
		return null;
	}

	/// <summary>An empty child of the parent, with a reset local transform and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null) Attach(parent, go);
		return go;
	}

	/// <summary>Instantiates the prefab under the parent, resetting its local position, rotation and scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null) Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T comp = go.GetComponent<T>();
		for (Transform t = go.transform.parent; t != null && comp == null; t = t.parent) comp = t.gameObject.GetComponent<T>();
		return comp;
	}

	/// <summary>As NGUI: a GameObject is first taken off its parent, so the parent's child count drops at once.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is GameObject go) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }

	public static void SetActiveSelf(GameObject go, bool state) { go.SetActive(state); }

	/// <summary>NGUI 2.x: activating an object whose children are all inactive activates them too (its
	/// Unity 3.5 fallback); deactivating only deactivates the object itself.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0, imax = t.childCount; i < imax; ++i)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0, imax = t.childCount; i < imax; ++i) Activate(t.GetChild(i));
	}

}

/// <summary>NGUI's spring maths, used by SpringPanel.</summary>
public static class NGUIMath
{
	public static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		deltaTime = 0.001f * strength;
		float cumulative = 0f;
		for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, deltaTime);
		return cumulative;
	}
	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime) { return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime)); }
}

/// <summary>A callback list entry, as NGUI's: a target MonoBehaviour and a method name (kept on copies),
/// or a plain callback.</summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[NonSerialized] Callback mCachedCallback;
	[NonSerialized] Callback mPlainCallback;

	public bool oneShot = false;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }

	public bool isValid { get { return mPlainCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

	void Set(Callback call)
	{
		mTarget = null; mMethodName = null; mCachedCallback = null; mPlainCallback = null;
		if (call == null) return;
		if (call.Target is MonoBehaviour mb) { mTarget = mb; mMethodName = call.Method.Name; mCachedCallback = call; }
		else mPlainCallback = call;
	}

	Callback Get()
	{
		if (mPlainCallback != null) return mPlainCallback;
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
		if (mCachedCallback == null || !ReferenceEquals(mCachedCallback.Target, mTarget))
		{
			MethodInfo mi = null;
			for (Type t = mTarget.GetType(); t != null && mi == null; t = t.BaseType)
				mi = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			mCachedCallback = mi == null ? null : (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mi);
		}
		return mCachedCallback;
	}

	public bool Execute()
	{
		Callback call = Get();
		if (call == null) return false;
		call();
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return !isValid;
		if (obj is Callback callback)
		{
			if (mPlainCallback != null) return mPlainCallback.Equals(callback);
			return callback.Target is MonoBehaviour mb && ReferenceEquals(mb, mTarget) && callback.Method.Name == mMethodName;
		}
		if (obj is EventDelegate del)
		{
			if (mPlainCallback != null || del.mPlainCallback != null) return Equals(del.mPlainCallback, mPlainCallback);
			return ReferenceEquals(mTarget, del.mTarget) && mMethodName == del.mMethodName;
		}
		return false;
	}
	public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }
	public override string ToString() { return mPlainCallback != null ? mPlainCallback.Method.Name : mTarget != null ? mTarget.GetType().Name + "." + mMethodName : "[delegate]"; }

	/// <summary>Runs each entry in order; one-shot entries are removed after they run.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count;)
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}

	public static void Add(List<EventDelegate> list, Callback callback) { Add(list, callback, false); }
	public static void Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) { Debug.LogWarning("Attempting to add a callback to a list that's null"); return; }
		foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
	}
	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
		return false;
	}
}

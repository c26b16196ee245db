using System;
using UnityEngine;

/// <summary>
/// Base for components of which one instance is shared by the whole game. Instance returns the
/// registered instance, else the first active one in the scene, else a new GameObject named after
/// T carrying the component. s_instance is the registered instance without any finding or
/// creating, for code that must not make a new one (for example while being torn down).
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T s_instance;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so it is looked for again.
			if (s_instance == null)
			{
				s_instance = (T)FindObjectOfType(typeof(T));
				if (s_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					s_instance = go.AddComponent<T>();
				}
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Registers this as the instance when none is. Subclasses that declare their own Awake hide
	/// this one; Instance still finds them in the scene.
	/// </summary>
	protected virtual void Awake()
	{
		if (s_instance == null)
		{
			s_instance = (T)(object)this;
		}
	}

	/// <summary>
	/// Forgets this instance. Subclasses that declare their own OnDestroy hide this one; a
	/// destroyed instance still reads as null.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (ReferenceEquals(s_instance, this))
		{
			s_instance = null;
		}
	}
}

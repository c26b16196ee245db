using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Helpers used all over the game: logging with the time since start-up prefixed, small list and
/// array helpers, and extension methods on GameObject, Component and Transform.
/// </summary>
public static class NTExtensions
{
	#region Logging

	private static string WithTime(string message)
	{
		return "[" + Time.realtimeSinceStartup.ToString("F3", CultureInfo.InvariantCulture) + "] " + message;
	}

	public static void LogTime(this string message)
	{
		Debug.Log(WithTime(message));
	}

	public static void LogWarningTime(this string message)
	{
		Debug.LogWarning(WithTime(message));
	}

	public static void LogErrorTime(this string message)
	{
		Debug.LogError(WithTime(message));
	}

	/// <summary>
	/// Logs the exception (type, message and stack trace) as an error.
	/// </summary>
	public static void LogException(this Exception exception)
	{
		Debug.LogError(WithTime(exception.ToString()));
	}

	#endregion

	#region Collections

	/// <summary>
	/// The last element; throws InvalidOperationException when the list is empty.
	/// </summary>
	public static T Last<T>(this IList<T> list)
	{
		if (list == null || list.Count == 0)
		{
			throw new InvalidOperationException("The list has no elements.");
		}
		return list[list.Count - 1];
	}

	/// <summary>
	/// Index of the first element equal to item, or -1.
	/// </summary>
	public static int Find<T>(T[] array, T item)
	{
		if (array == null)
		{
			return -1;
		}
		return Array.IndexOf(array, item);
	}

	/// <summary>
	/// Grows the list to at least count elements, each new one made with its default constructor.
	/// </summary>
	public static void EnlargeNew<T>(this List<T> list, int count) where T : new()
	{
		while (list.Count < count)
		{
			list.Add(new T());
		}
	}

	/// <summary>
	/// The element at index, or the default value when the index is out of range.
	/// </summary>
	public static T GetSafe<T>(this List<T> list, int index)
	{
		if (index < 0 || index >= list.Count)
		{
			return default(T);
		}
		return list[index];
	}

	/// <summary>
	/// Sets the element at index, first growing the list with default values when it is too
	/// short. A negative index is ignored.
	/// </summary>
	public static void SetSafe<T>(this List<T> list, int index, T value)
	{
		if (index < 0)
		{
			return;
		}
		while (list.Count <= index)
		{
			list.Add(default(T));
		}
		list[index] = value;
	}

	/// <summary>
	/// One past the highest value of an enum: the first int value that none of its members uses,
	/// from which indices beyond the named ones can be handed out.
	/// </summary>
	public static int GetEnumLastValue(Type enumType)
	{
		int last = -1;
		foreach (object value in Enum.GetValues(enumType))
		{
			int intValue = Convert.ToInt32(value, CultureInfo.InvariantCulture);
			if (intValue > last)
			{
				last = intValue;
			}
		}
		return last + 1;
	}

	#endregion

	#region Settings

	public static bool AtLeastQualityLevel(int qualityLevel)
	{
		return QualitySettings.GetQualityLevel() >= qualityLevel;
	}

	/// <summary>
	/// False for a null or empty tag and for "Untagged", which no lookup by tag should use.
	/// </summary>
	public static bool IsTagValid(this string tag)
	{
		if (string.IsNullOrEmpty(tag) || tag == "Untagged")
		{
			("Invalid tag: \"" + tag + "\"").LogWarningTime();
			return false;
		}
		return true;
	}

	#endregion

	#region Components

	public static T AddComponent<T>(this Component component) where T : Component
	{
		return component.gameObject.AddComponent<T>();
	}

	public static T GetOrCreateComponent<T>(this GameObject gameObject) where T : Component
	{
		T result = gameObject.GetComponent<T>();
		if (result == null)
		{
			result = gameObject.AddComponent<T>();
		}
		return result;
	}

	public static T GetOrCreateComponent<T>(this Component component) where T : Component
	{
		return component.gameObject.GetOrCreateComponent<T>();
	}

	/// <summary>
	/// The first component of the object that implements the interface T, or null.
	/// </summary>
	public static T GetInterfaceComponent<T>(this GameObject gameObject) where T : class
	{
		foreach (Component component in gameObject.GetComponents<Component>())
		{
			T result = component as T;
			if (result != null)
			{
				return result;
			}
		}
		return null;
	}

	public static T GetInterfaceComponent<T>(this Component component) where T : class
	{
		return component.gameObject.GetInterfaceComponent<T>();
	}

	/// <summary>
	/// Calls action on every component of the object that is (or implements) T.
	/// </summary>
	public static void ForEachComponent<T>(this GameObject gameObject, Action<T> action) where T : class
	{
		foreach (Component component in gameObject.GetComponents<Component>())
		{
			T item = component as T;
			if (item != null)
			{
				action(item);
			}
		}
	}

	public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
	{
		foreach (T item in items)
		{
			action(item);
		}
	}

	public static void ForEachComponent<T>(this Component component, Action<T> action) where T : class
	{
		component.gameObject.ForEachComponent<T>(action);
	}

	#endregion

	#region Animation

	private static Animation FindAnimation(GameObject gameObject)
	{
		Animation anim = gameObject.GetComponent<Animation>();
		if (anim == null)
		{
			anim = gameObject.GetComponentInChildren<Animation>();
		}
		return anim;
	}

	/// <summary>
	/// Adds the clip (under its own name) to the object's Animation on the given layer, and plays
	/// it at once when playImmediately is set. Returns false when there is no clip or no Animation.
	/// </summary>
	public static bool AddAnimation(this GameObject gameObject, AnimationClip clip, int layer, bool playImmediately)
	{
		if (clip == null)
		{
			return false;
		}
		Animation anim = FindAnimation(gameObject);
		if (anim == null)
		{
			(gameObject.name + " has no Animation to add " + clip.name + " to.").LogWarningTime();
			return false;
		}
		if (anim.GetClip(clip.name) == null)
		{
			anim.AddClip(clip, clip.name);
		}
		AnimationState state = anim[clip.name];
		if (state != null)
		{
			state.layer = layer;
		}
		if (playImmediately)
		{
			anim.Play(clip.name);
		}
		return true;
	}

	/// <summary>
	/// Plays the clip on the object's Animation on the given layer, cross-fading over blendTime
	/// seconds (straight away when 0), adding the clip first when the Animation lacks it.
	/// </summary>
	public static void PlayAnimation(this GameObject gameObject, AnimationClip clip, int layer, float blendTime = 0f)
	{
		if (!gameObject.AddAnimation(clip, layer, false))
		{
			return;
		}
		Animation anim = FindAnimation(gameObject);
		if (blendTime > 0f)
		{
			anim.CrossFade(clip.name, blendTime);
		}
		else
		{
			anim.Play(clip.name);
		}
	}

	#endregion

	#region Transform

	/// <summary>
	/// Sets the world position's x, keeping y and z.
	/// </summary>
	public static void SetX(this Transform transform, float x)
	{
		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
	}

	/// <summary>
	/// The transform itself or its first descendant (depth first) with the given name, or null.
	/// </summary>
	public static Transform FindRecursively(this Transform transform, string name)
	{
		if (transform.name == name)
		{
			return transform;
		}
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform found = transform.GetChild(i).FindRecursively(name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	#endregion
}

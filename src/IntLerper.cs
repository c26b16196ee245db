using System;
using UnityEngine;

/// <summary>
/// Counts an int from a start value to a target over a fixed time, for money and score labels.
/// </summary>
[Serializable]
public class IntLerper
{
	public float duration = 1.5f;

	int from;
	int to;
	float elapsed;
	bool counting;

	public void StartLerp(int startValue, int targetValue)
	{
		from = startValue;
		to = targetValue;
		elapsed = 0f;
		counting = true;
	}

	public bool IsCounting()
	{
		return counting;
	}

	/// <summary>The next DoLerp gives the target and reports the end.</summary>
	public void SkipToTheEnd()
	{
		elapsed = duration;
	}

	/// <summary>Advances the count; true on the call that reaches the target.</summary>
	public bool DoLerp(float deltaTime, out int value)
	{
		if (!counting)
		{
			value = to;
			return false;
		}
		elapsed += deltaTime;
		if (duration <= 0f || elapsed >= duration)
		{
			counting = false;
			value = to;
			return true;
		}
		value = Mathf.RoundToInt(Mathf.Lerp(from, to, elapsed / duration));
		return false;
	}
}

using System;

/// <summary>
/// Counts a level's time down from a limit and calls the time-up listeners once when it runs out.
/// </summary>
public class TimeCounter
{
	private float limit;
	private float elapsed;
	private Action timeUp;

	public TimeCounter(float limit)
	{
		this.limit = limit;
	}

	public float GetElapsedTime() { return elapsed; }
	public float GetTimeRemaining() { return Math.Max(0f, limit - elapsed); }

	public void AddTime(float seconds)
	{
		limit += seconds;
	}

	public void RegisterTimeUpDel(Action del) { timeUp += del; }
	public void UnregisterTimeUpDel(Action del) { timeUp -= del; }

	public void Update(float deltaTime)
	{
		if (elapsed >= limit)
		{
			return;
		}
		elapsed += deltaTime;
		if (elapsed >= limit && timeUp != null)
		{
			timeUp();
		}
	}
}

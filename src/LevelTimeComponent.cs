using UnityEngine;

/// <summary>
/// The level's clock, on LevelManager's object: time played, and the countdown when the level has
/// a time limit. Nothing advances while PauseTimeinLevel is set.
/// </summary>
public class LevelTimeComponent : MonoBehaviour
{
	public bool PauseTimeinLevel;
	public bool TimeDisabled = true;
	public TimeCounter ActiveTimer { get; private set; }
	public float ElapsedFloatTime { get; private set; }
	public int ElapsedTime { get { return (int)ElapsedFloatTime; } }

	public float TimeRemaining
	{
		get { return ActiveTimer != null ? ActiveTimer.GetTimeRemaining() : 0f; }
	}

	public void StartTimer(float timeLimit)
	{
		ElapsedFloatTime = 0f;
		PauseTimeinLevel = false;
		TimeDisabled = timeLimit <= 0f;
		ActiveTimer = TimeDisabled ? null : new TimeCounter(timeLimit);
	}

	public void StopTimer()
	{
		ActiveTimer = null;
		TimeDisabled = true;
	}

	void Update()
	{
		if (PauseTimeinLevel)
		{
			return;
		}
		ElapsedFloatTime += Time.deltaTime;
		if (ActiveTimer != null)
		{
			ActiveTimer.Update(Time.deltaTime);
		}
	}
}

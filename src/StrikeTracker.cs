/*
 * Remembers the times of the last MaxEvents strikes received in a ring buffer and counts how many
 * of them fall within a recent span.
 */
using UnityEngine;

public class StrikeTracker : MonoBehaviour, StrikeReceiver
{
	public int MaxEvents = 10;
	
	int Index;
	float[] TimeOccured;

	void Start()
	{
		TimeOccured = new float[MaxEvents];
		
		for (int c = 0; c < MaxEvents; c++)
		{
			// Empty slots hold negative infinity, so StrikeCount never counts them.
			TimeOccured[c] = float.NegativeInfinity;
		}
	}

	public void ReceiveStrike(CombatContact contact)
	{
		TimeOccured[Index] = contact.StrikeTime;

		Index++;
		// With MaxEvents 10, the eleventh strike overwrites slot 0.
		Index %= MaxEvents;
	}

	public bool WillImpact(CombatContact contact)
	{
		return false;
	}
	
	public int StrikeCount(float Duration)
	{
		int count = 0;
		
		float now = Time.realtimeSinceStartup - Duration;
		
		foreach (float farTime in TimeOccured)
		{
			if (farTime > now)
			{
				count++;
			}
		}

		return count;
	}
}

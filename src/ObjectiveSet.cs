/*
 * Holds an ordered list of Challenges for a district, tower and floor. It passes gameplay events
 * to each challenge and relays their progress to the ObjectiveManager singleton. It can also reset
 * all challenges and total the rewards of the completed ones.
 */
using System;
using System.Collections.Generic;

public class ObjectiveSet
{
	private List<Challenge> objectives = new List<Challenge>();

	public int District { get; set; }

	public int Tower { get; set; }

	public int Floor { get; set; }

	public void RecieveEvent(GameplayEvent cEvent)
	{
		foreach (Challenge challenge in objectives)
		{
			bool completed = challenge.Completed;
			Challenge.CompleteStatus completeStatus = challenge.RecieveEvent(cEvent);
		}
	}

	public void AddObjective(Challenge challenge)
	{
		if (!objectives.Contains(challenge))
		{
			objectives.Add(challenge);
			// These assignments replace any earlier callbacks, so a challenge reports only to the
			// last set that added it. Adding the same challenge again leaves it untouched.
			challenge.OnComplete = ProgressObjective;
			challenge.OnPartialComplete = ProgressObjective;
		}
	}

	private void ProgressObjective(Challenge challenge)
	{
		// Progress is dropped when nothing is subscribed to OnObjectiveProgress.
		if (SingletonBehaviour<ObjectiveManager>.Instance.OnObjectiveProgress != null)
		{
			SingletonBehaviour<ObjectiveManager>.Instance.OnObjectiveProgress(challenge);
		}
	}

	public Challenge GetObjective(int index)
	{
		// An index past the end gives null, but a negative index still throws.
		return (index < objectives.Count) ? objectives[index] : null;
	}

	public void ResetAllObjectives()
	{
		foreach (Challenge challenge in objectives)
		{
			challenge.HardReset();
		}
	}

	public List<Challenge> GetSubObjectives()
	{
		// This returns the live list, so changes made by callers change this set.
		return objectives;
	}

	/// <summary>
	/// Only completed challenges count. For example, completed rewards of 10 and 5 plus an
	/// unfinished 20 give 15.
	/// </summary>
	public int GetReward()
	{
		int reward = 0;
		List<Challenge> subObjectives = GetSubObjectives();
		foreach (Challenge challenge in subObjectives)
		{
			if (challenge.Completed)
			{
				reward += challenge.reward.rewardValue;
			}
		}
		return reward;
	}
}

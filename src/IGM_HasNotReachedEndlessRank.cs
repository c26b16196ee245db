using UnityEngine;

/// <summary>
/// PUZZ-7588
/// Condition used to check if player has not yet reached a specific endless rank.
/// </summary>
public class IGM_HasNotReachedEndlessRank : IGMConditionEvent
{
    /// <summary>
    /// Holds the number of the endless rank.
    /// </summary>
    public int rankRequirement;

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // Reads the current rank from the friend tracker, not the stored highest rank, so it can
        // pass again if that rank falls.
        int currentRank = FriendTrackerProxy.Instance.LocalPlayerRank;

        return currentRank < rankRequirement;
    }
}

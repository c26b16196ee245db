using UnityEngine;

/// <summary>
/// PUZZ-24076
/// Condition used to fire an IGM node only if you have at least a given amount of friends.
/// </summary>
public class IGM_HasMoreThanAmountFriends : IGMConditionEvent
{
    /// <summary>
    /// Holds the amount to check against.
    /// </summary>
    public int amount;

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // False when the friend tracker is not available.
        if (FriendTrackerProxy.Instance != null)
        {
            // Despite the class name, the count may equal the amount; e.g. 3 friends with an
            // amount of 3 passes.
            return FriendTrackerProxy.Instance.FriendList().Count >= amount;
        }

        return false;
    }
}

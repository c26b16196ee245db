using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to check how many days have passed since the player first played the game.
/// </summary>
public class IGM_PlayedTimeIsGreaterThan : IGMConditionEvent
{
    /// <summary>
    /// Holds the number of days that should have passed.
    /// </summary>
    public int dayThreshold;

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // The first play time is compared against UTC now, so it is expected to be stored in UTC.
        System.DateTime time = AnalyticsSubmitter.FirstPlayTime;
                
        // Since we're dealing with backend time, work off of UTC
        System.TimeSpan span = System.DateTime.UtcNow - time;

        // The cast truncates, so 6.9 days counts as 6 and a threshold of 7 is not met yet.
        int days = (int)span.TotalDays;

        return (days >= dayThreshold);
    }
}

using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to see of the player used any weapon last level.
/// </summary>
public class IGM_DidUseWeaponLastFloor : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        LevelAnalytics levelStats = LevelManager.Instance.Analytics;


        // No analytics for the last level means false.
        if (levelStats == null)
        {
            return false;
        }

        // Weapon use is read from the smart bomb count of the last level.
        return (levelStats.PlayerSmartBombs > 0);
    }
}

using UnityEngine;

/// <summary>
/// PUZZ-7588
/// Condition used to fire an IGM node only if the player has just levelled up to a level that is a multiple of a given number.
/// </summary>
public class IGM_IsLevelAMultipleOf : IGMConditionEvent
{
    /// <summary>
    /// Holds the multiple to check against.
    /// </summary>
    public int multiple;

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        CustomisationPlayer playerData = CustomisationPlayer.GetPersistentInstance();

        // Only true right after a level-up; a multiple of 0 would make the modulo throw, so the
        // field must be non-zero.
        return playerData.GetHasJustLeveled() &&
                    playerData.GetCurrentLevel() % multiple == 0;
    }
}

using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to determined if the player has enough stamina to play a level.
/// </summary>
public class IGM_HasStaminaToEnterLevel : IGMConditionEvent
{
    /// <summary>
    /// Holds the type of level being played.
    /// </summary>
    public LevelType levelType;

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        StaminaBridge staminaBridge = StaminaBridge.Instance;
        // Every level type other than Endless uses the normal cost.
        int reduction = staminaBridge.NormalStaminaReduction;
        if (levelType == LevelType.Endless)
        {
            reduction = staminaBridge.EndlessStaminaReduction;
        }
        // Equal stamina is enough; e.g. 5 stamina with a cost of 5 passes.
        return (staminaBridge.CurrentStamina >= reduction);
    }
}

using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to determined if the player has any stamina remaining.
/// </summary>
public class IGM_HasStaminaRemaining : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        StaminaBridge staminaBridge = StaminaBridge.Instance;
        // Any stamina above 0 passes, even if it is less than a level costs.
        return (staminaBridge.CurrentStamina > 0);
    }
}

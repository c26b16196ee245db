using UnityEngine;

/// <summary>
/// PUZZ-19091
/// Condition used to determined if the player has purchased an IAP pack.
/// </summary>
public class IGM_HasPurchasedIAP : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // Reads the analytics flag for a converted player directly; no purchase history is queried
        // here.
        return AnalyticsSubmitter.ConvertedPlayer;
    }
}

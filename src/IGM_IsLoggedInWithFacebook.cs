using UnityEngine;

/// <summary>
/// PUZZ-2309
/// Condition used to determine if the player is logged in with their FB account.
/// </summary>
public class IGM_IsLoggedInWithFacebook : IGMConditionEvent
{
    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    public override bool Evaluate(GameObject owner)
    {
        // False when the Facebook proxy is not available.
        if (FacebookProxy.Instance != null)
        {
            return FacebookProxy.Instance.IsLoggedIn;
        }

        return false;
    }
}

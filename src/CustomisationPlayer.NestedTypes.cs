/*
 * Nested types of CustomisationPlayer: the rate-my-app prompt states and a callback delegate that
 * receives loaded string data.
 */
using UnityEngine;
using LitJson;

public partial class CustomisationPlayer : MonoBehaviour
{
    public enum RateMyAppStatus
    {
        NeverAsked,
        RemindLater,
        HasReviewed
    }

    private delegate void WaitLoadHandel(string data);
}

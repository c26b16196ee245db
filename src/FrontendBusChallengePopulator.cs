using UnityEngine;

/// <summary>
/// The Start method is empty, so the two labels are never filled from this component.
/// </summary>
public class FrontendBusChallengePopulator : MonoBehaviour
{
    public UILabel descriptionLabel;

    public UILabel rewardLabel;

    private void Start()
    {
    }
}

/*
 * Forwards clicks on this button to the reward mediator's skip handler.
 */
using UnityEngine;

public class FrontendRewardSkipButton : MonoBehaviour
{
    FrontendRewardMediator myMediator;

	// Use this for initialization
	void Start ()
    {
        myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
	}
	
	void OnClick ()
    {
        myMediator.OnClickSkip();
	}
}

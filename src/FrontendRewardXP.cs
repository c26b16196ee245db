/*
 * Registers with the reward mediator. Once the XP award has been both started through AwardXP and
 * marked complete through AwardXPComplete, it wakes the next chained element a single time,
 * forcing it to skip when the mediator is skipping.
 */
using UnityEngine;

public class FrontendRewardXP : MonoBehaviour
{
    bool isTriggered = false;
    bool isSkipping = false;

    FrontendRewardMediator myMediator;
    bool isChainTriggered = false;

	public bool IsXPComplete
	{
		get;
		private set;
	}
    public FrontendChainableAdapter nextChainElement;

    /// <summary>
    /// Notifies the mediator that ranking is complete; Update does nothing until this has run.
    /// </summary>
    public void AwardXP()
    {
        isTriggered = true;
        myMediator.OnRankingComplete();
    }

    public void ForceSkipping()
    {
        isSkipping = true;
    }

	// Use this for initialization
	void Start ()
    {
        myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
		myMediator.RegisterXPReward(this);
    }

    public void AwardXPComplete()
    {
        IsXPComplete = true;
    }

	// Update is called once per frame
	void Update ()
    {
        if (isTriggered)
        {
            isSkipping = myMediator.IsSkipping();

			if (!IsXPComplete)
			{
				return;
			}

            // isChainTriggered ensures the next element is toggled only once, even though Update
            // keeps running.
            if (!isChainTriggered)
            {
                if (nextChainElement != null)
                {
                    nextChainElement.ToggleChainer();

                    if (myMediator.IsSkipping()) { nextChainElement.ForceSkip(); }
                }

                isChainTriggered = true;
            }
		}
	}
}

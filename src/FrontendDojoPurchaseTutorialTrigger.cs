/*
 * Tutorial hook for the first dojo purchase. As a custom UI action conditioner it reports the
 * action valid only while attack is at level 1, part 0, and its fallback refreshes analytics IDs
 * and then loads the latest level. A click tops up the player's coins when they cannot cover the
 * first attack coin price.
 */
using UnityEngine;

public class FrontendDojoPurchaseTutorialTrigger : MonoBehaviour, IIGMCustomUIActionConditioner {
    public bool IsActionValid()
    {
        CustomisationPlayer cPlayer = CustomisationPlayer.GetPersistentInstance();
        int skillLevel, skillPart;
        // A null player or a failed GetCurrentSkill call makes the action invalid.
        if (cPlayer != null && cPlayer.GetCurrentSkill(out skillLevel, out skillPart, CustomisationMgr.DojoSkillData.SkillType.Attack))
        {
            return skillLevel == 1 && skillPart == 0;
        }
        return false;
    }

    public void OnFailureFallback()
    {
        AnalyticsSubmitter.UpdateItemSwrveIDs();
        AnalyticsSubmitter.UpdatePerkSwrveIDs();
        AnalyticsSubmitter.UpdateDojoSwrveIDs();
        SingletonBehaviour<LevelManager>.Instance.LoadLatestLevel();
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        CustomisationPlayer cPlayer = CustomisationPlayer.GetPersistentInstance();
        FrontendDojoMediator mediator = FrontendDojoMediator.GetFromCustomisationCentral();
        int coinPrice = mediator.GetMoneyPrice(CustomisationMgr.DojoSkillData.SkillType.Attack, true);
        int currentCoins = cPlayer.GetCurrentCoins();
        // A coin price of 0 or -1 is logged instead of topping up.
        if (coinPrice <= 0)
        {
            NTExtensions.LogErrorTime("We expect the first attack price to be in coins");
        }
        else if (currentCoins < coinPrice)// 银币不够，给银币
        {
             // Passes the full price, not the shortfall: a price of 300 with 120 coins passes 300.
             StartCoroutine(cPlayer.AddCoinEarned(coinPrice));
        }
    }
}

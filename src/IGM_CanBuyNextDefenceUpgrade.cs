/*
 * Checks whether the next Defense skill upgrade can be paid for in either currency. Both prices
 * come from the dojo mediator and are reduced by the configured discount fractions through
 * IGMUtils.GetDiscountedPrice. They are then compared with the player's coin and gold balances,
 * and a totally maxed Defense skill fails regardless of money.
 */
using UnityEngine;


public class IGM_CanBuyNextDefenceUpgrade : IGMConditionEvent
{
	public float coinsDiscount;
	public float goldDiscount;
	
	public override bool Evaluate(GameObject owner)
	{
		GameObject co = GameObject.Find("CustomisationCentral");
		
		// Without a CustomisationCentral object in the scene, the check fails before any player or
		// mediator lookup runs.
		if (co == null)
			return false;
		
		CustomisationPlayer player = 
            CustomisationPlayer.GetPersistentInstance();
		FrontendDojoMediator frontendMediator = 
            FrontendDojoMediator.GetFromCustomisationCentral();
		
		int curCoins = player.GetCurrentCoins();
		int curGold = player.GetCurrentGold();
		int coinsPrice = frontendMediator.GetMoneyPrice(CustomisationMgr.DojoSkillData.SkillType.Defense, true);
		int goldPrice = frontendMediator.GetMoneyPrice(CustomisationMgr.DojoSkillData.SkillType.Defense, false);
		
		coinsPrice = IGMUtils.GetDiscountedPrice(coinsPrice, coinsDiscount);
		goldPrice = IGMUtils.GetDiscountedPrice(goldPrice, goldDiscount);
		
		if (frontendMediator.IsTotallyMaxed(CustomisationMgr.DojoSkillData.SkillType.Defense))
		{
			return false;
		}
		
		// A price of -1 skips that currency, and either currency alone is enough, e.g. 30 coins
		// against a coin price of 20 passes before gold is looked at.
		if (coinsPrice != -1 && curCoins >= coinsPrice)
		{
			return true;
		}
		
		if (goldPrice != -1 && curGold >= goldPrice)
		{
			return true;
		}
		
		return false;
	}
}

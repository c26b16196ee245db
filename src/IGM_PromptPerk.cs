/*
 * Optionally discounts the perk named by perkUniqueTag and prompts it in the consumables shop.
 * Fails only when the CustomisationCentral object is absent.
 */
using System;
using UnityEngine;

public class IGM_PromptPerk : IGMActionEvent
{
	public String perkUniqueTag;
	public float coinsDiscount;
	public float goldDiscount;
	
	public override bool Execute ()
	{
		GameObject consumablesCentralObj = GameObject.Find("CustomisationCentral");
		if (!consumablesCentralObj)
		{
			return false;
		}
		
		FrontendConsumablesMediator consumablesMediator = FrontendConsumablesMediator.GetFromCustomisationCentral();

		// A discount is applied only when both values are non-zero.
		if (coinsDiscount != 0 && goldDiscount != 0)
		{
			consumablesMediator.ApplyDiscount(perkUniqueTag, goldDiscount, coinsDiscount);
		}
		
		consumablesMediator.PromptItem(perkUniqueTag);
		
		return true;
	}
}

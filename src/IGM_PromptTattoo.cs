/*
 * Optionally discounts the tattoo named by tattooUniqueID and prompts it in the gear shop. Returns
 * false without the CustomisationCentral object.
 */
using System;
using UnityEngine;

public class IGM_PromptTattoo : IGMActionEvent
{
	public String tattooUniqueID;
	public float coinsDiscount;
	public float goldDiscount;
	
	public override bool Execute()
	{
		GameObject consumablesCentralObj = GameObject.Find("CustomisationCentral");
		if (!consumablesCentralObj)
		{
			return false;
		}
		
		FrontendGearMediator gearMediator = FrontendGearMediator.GetFromCustomisationCentral();

		// Both discounts must be non-zero for either one to apply.
		if (coinsDiscount != 0 && goldDiscount != 0)
		{
			gearMediator.ApplyDiscount(tattooUniqueID, goldDiscount, coinsDiscount);
		}
		
		gearMediator.PromptItem(tattooUniqueID);
		
		return true;
	}
}

/*
 * Optionally discounts the vest named by vestUniqueId and prompts it in the gear shop. Returns
 * false when the CustomisationCentral object is absent.
 */
using System;
using UnityEngine;

public class IGM_PromptVest : IGMActionEvent
{
	public String vestUniqueId;
	public float coinsDiscount;
	public float goldDiscount;
	
	public override bool Execute ()
	{
		GameObject consumablesCentralObj = GameObject.Find("CustomisationCentral");
		if (!consumablesCentralObj)
		{
			return false;
		}
		
		FrontendGearMediator gearMediator = FrontendGearMediator.GetFromCustomisationCentral();

		// Applied only when both discounts are non-zero.
		if (coinsDiscount != 0 && goldDiscount != 0)
		{
			gearMediator.ApplyDiscount(vestUniqueId, goldDiscount, coinsDiscount);
		}
		
		gearMediator.PromptItem(vestUniqueId);
		
		return true;
	}
}

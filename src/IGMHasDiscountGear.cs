using UnityEngine;

/// <summary>
/// Condition true on entering the gear menu while gear is discounted.
/// </summary>
public class IGMHasDiscountGear : IGMCondition
{
	public override void OnGearsMenuEntry()
	{
		BaseDoGearsMenuEntryUpdate(GameObject.Find("CustomisationCentral") && FrontendGearMediator.GetFromCustomisationCentral().HasDiscounts());
	}
}

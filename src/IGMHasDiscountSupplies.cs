using UnityEngine;

/// <summary>
/// Condition true on entering the supplies menu while a supply is discounted.
/// </summary>
public class IGMHasDiscountSupplies : IGMCondition
{
	public override void OnSuppliesMenuEntry()
	{
		BaseDoSuppliesMenuEntryUpdate(GameObject.Find("CustomisationCentral") && FrontendConsumablesMediator.GetFromCustomisationCentral().HasDiscounts());
	}
}

using UnityEngine;

/// <summary>
/// Condition true on entering the dojo while a skill step is discounted.
/// </summary>
public class IGMHasDiscountDojo : IGMCondition
{
	public override void OnDojoMenuEntry()
	{
		BaseDoDojoMenuEntryUpdate(GameObject.Find("CustomisationCentral") && FrontendDojoMediator.GetFromCustomisationCentral().HasDiscounts());
	}
}

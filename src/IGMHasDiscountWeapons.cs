using UnityEngine;

/// <summary>
/// Condition true on entering the weapons menu while a weapon or attachment is discounted.
/// </summary>
public class IGMHasDiscountWeapons : IGMCondition
{
	public override void OnWeaponsMenuEntry()
	{
		bool result = false;
		if (GameObject.Find("CustomisationCentral"))
		{
			FrontendWeaponsMediator mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
			result = mediator.HasDiscounts() || mediator.HasAttachmentDiscounts();
		}
		BaseDoWeaponsMenuEntryUpdate(result);
	}
}

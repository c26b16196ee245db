/*
 * Holds a value-pack id and a discount. Execute reports success without doing any other work.
 * Finish records a non-zero discount for swrveId in the player's discount container.
 */
using UnityEngine;

public class IGM_PromptValuePackScreen : IGMActionEvent
{
	public string swrveId;
	public float discount;
	
	public override bool Execute()
	{
		return true;
	}
	
	private void Finish()
	{
		CustomisationPlayer playerData = CustomisationPlayer.GetPersistentInstance();
		FrontendDiscountContainer discountContainer = playerData.GetDiscountContainer();

		// Assign the discount to the discount container
		if (discount != 0)
		{
			discountContainer.AddDiscount(swrveId, discount);
		}
	}
}

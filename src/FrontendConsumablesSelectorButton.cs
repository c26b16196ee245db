using UnityEngine;

/// <summary>A supplies category button, standing for one consumable effect.</summary>
public class FrontendConsumablesSelectorButton : MonoBehaviour, IFrontendSelectorButton
{
	CustomisationMgr.ConsumedEffect myEffect;

	public void SetGlue(FrontendConsumablesMediator mediator, CustomisationMgr.ConsumedEffect effect)
	{
		myEffect = effect;
	}

	public CustomisationMgr.ConsumedEffect GetEffect()
	{
		return myEffect;
	}
}

/*
 * Forwards enable, disable and menu exit to the gear mediator's activate, deactivate and
 * discount-clearing calls.
 */
using UnityEngine;

using P31;
using P31RestKit;

public class FrontendGearPanelSentry : MonoBehaviour
{
	public FrontendGearMediator mediator;

	void OnEnable()
	{
		mediator.OnGearMenuActivate();
	}

	void OnDisable()
	{
		mediator.OnGearMenuDeactivate();
	}

	public void DoMenuExit()
	{
		mediator.ClearDiscounts();
	}
}

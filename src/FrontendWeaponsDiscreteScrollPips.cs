/*
 * Registers these pips with the weapons mediator in the OnStart override.
 */
using UnityEngine;

public class FrontendWeaponsDiscreteScrollPips : FrontendDiscreteScrollPips
{
	protected override void OnStart()
	{
		FrontendWeaponsMediator.GetFromCustomisationCentral().Register(this);
	}
}

/*
 * Pips that register with the shared consumables mediator when they start.
 */
using UnityEngine;

public class FrontendConsumablesDiscreteScrollPips : FrontendDiscreteScrollPips
{
    protected override void OnStart()
    {
        FrontendConsumablesMediator.GetFromCustomisationCentral().Register(this);
    }
}

/*
 * Builds the vending machine step, passing its delay, four seconds by default, and the HUD wave
 * counter to the flow.
 */
using System;
using UnityEngine;

public class FlowVendingMachinesParameters : FlowParameters
{
    public HUDNumber waveCounter;
    public float DelayDuration = 4.0f;

    public FlowVendingMachinesParameters() { }

    override public LevelFlow CreateFlow(Action CompletedDelegate)
    {
        LevelFlow flow = new LevelFlowVendingMachines(DelayDuration, waveCounter);
        flow.Completed = CompletedDelegate;
        return flow;
    }
}

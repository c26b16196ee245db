/*
 * Builds a tutorial delay flow lasting DelayDuration seconds, four by default, that then calls the
 * completion delegate.
 */
using System;
using UnityEngine;

public class FlowToTutorialDelayParameters : FlowParameters
{
    public float DelayDuration = 4.0f;

    public FlowToTutorialDelayParameters() { }

    override public LevelFlow CreateFlow(Action CompletedDelegate) 
    {
        LevelFlow flow = new LevelFlowTutorialDelay(DelayDuration);
        flow.Completed = CompletedDelegate;
        return flow;
    }
}

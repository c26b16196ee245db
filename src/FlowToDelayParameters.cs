/*
 * Builds a flow that waits DelayDuration seconds, four by default, then completes.
 */
using System;
using UnityEngine;

public class FlowToDelayParameters : FlowParameters
{
    public float DelayDuration = 4.0f;

    public FlowToDelayParameters() { }

	override public LevelFlow CreateFlow(Action CompletedDelegate )
	{
        LevelFlow flow = new LevelFlowDelay(DelayDuration);
        flow.Completed = CompletedDelegate;
        return flow;
    }
}

/*
 * Builds a flow that applies the configured list of enemy timings, passing the list as is.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlowSetEnemyTimingsParameters : FlowParameters
{
	public List<float> Timings;
	
    public FlowSetEnemyTimingsParameters() { }

	override public LevelFlow CreateFlow(Action CompletedDelegate)
	{
		return new LevelFlowSetEnemyTimings(Timings) { Completed = CompletedDelegate };
	}
}

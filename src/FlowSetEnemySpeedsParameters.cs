/*
 * Builds a flow that applies the configured list of enemy speeds, passing the list as is.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlowSetEnemySpeedsParameters : FlowParameters {

	public List<float> Speeds;

    public FlowSetEnemySpeedsParameters() { }

	override public LevelFlow CreateFlow(Action CompletedDelegate) {
		return new LevelFlowSetEnemySpeeds(Speeds) { Completed = CompletedDelegate };
	}
}

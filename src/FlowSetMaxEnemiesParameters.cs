/*
 * Builds a flow that sets the onscreen enemy limit, six unless configured.
 */
using System;
using UnityEngine;

public class FlowSetMaxEnemiesParameters : FlowParameters
{
	public int MaxEnemiesOnscreen = 6;

    public FlowSetMaxEnemiesParameters() { }

	override public LevelFlow CreateFlow(Action CompletedDelegate )
	{
		return new LevelFlowSetMaxEnemies(MaxEnemiesOnscreen) { Completed = CompletedDelegate };
	}
}

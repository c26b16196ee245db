/*
 * Builds a flow that restricts which sides enemies may spawn from, defaulting to both sides.
 */
using System;
using UnityEngine;

public class FlowSetEnemySpawnSideParameters : FlowParameters {
    public FlowSetEnemySpawnSideParameters() { }

    public SpawnParameters.SpawnSide ValidSpawnSides = SpawnParameters.SpawnSide.SpawnBoth;

    override public LevelFlow CreateFlow(Action CompletedDelegate) {
        return new LevelFlowSetSpawnSide(ValidSpawnSides) { Completed = CompletedDelegate };
    }
}

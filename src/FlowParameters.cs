/*
 * Base asset that builds a LevelFlow, by default counting no enemies and not being a wave.
 */
using UnityEngine;
using System;

public abstract class FlowParameters : ScriptableObject
{
    public abstract LevelFlow CreateFlow(Action CompletedDelegate);

    public virtual int GetEnemyTotal() { return 0; }
    public virtual bool IsWave() { return false; }
}

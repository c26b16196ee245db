/*
 * Describes one wave: a list of enemy prefabs, released with at most MaxEnemiesOnscreen alive at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class FlowToLinearWaveParameters : FlowParameters
{
    public List<GameObject> Enemies;
    public int MaxEnemiesOnscreen = 6;
    public FlowToLinearWaveParameters() { }

    /// <summary>
    /// Counts list entries, so duplicates count each time.
    /// </summary>
    public override int GetEnemyTotal() { return Enemies.Count; }
    /// <summary>
    /// Marking this as a wave makes FlowRunner increment WaveNum when it starts.
    /// </summary>
    public override bool IsWave() { return true; }

    override public LevelFlow CreateFlow(Action CompletedDelegate )
    {
        WaveEnemies waveEnemies = new WaveEnemies(Enemies);
        LevelFlowLinearWave flow = new LevelFlowLinearWave(waveEnemies, MaxEnemiesOnscreen);
        
        // Every created flow gets a fresh pool.
        EnemyPool pool = new EnemyPool();
        flow.SetEnemyPool(pool);
        flow.Completed = CompletedDelegate;

        return flow;
    }
}

/*
 * Describes a boss wave and builds its runtime flow from the Bosses list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]

public class FlowBossWaveParameters : FlowParameters 
{
	public		List<GameObject>	Bosses = new List<GameObject>();
	private		List<GameObject>	Enemies = new List<GameObject>();

	private		int					MaxEnemiesOnscreen = 1;
	/// <summary>
	/// Enemies starts empty and nothing here adds to it, so the total equals Bosses.Count.
	/// </summary>
	public override int GetEnemyTotal()
	{
		return Enemies.Count + Bosses.Count;
	}

	
	public override bool IsWave() { return true; }

	/// <summary>
	/// Copies Bosses into a new list, so the wave does not share the serialized list. It then gives
	/// the wave a new EnemyPool and the private on-screen limit of 1.
	/// </summary>
	public override LevelFlow CreateFlow(System.Action CompletedDelegate)
	{
		LevelFlow mFlow = null;
	
		List<GameObject> mEnemies = new List<GameObject>(Bosses);
		
		WaveEnemies mWaveEnemies = new WaveEnemies(mEnemies);
		
		LevelFlowBossWave mFlowBossWave = new LevelFlowBossWave(mWaveEnemies, MaxEnemiesOnscreen);

		EnemyPool pool = new EnemyPool();

		mFlowBossWave.SetEnemyPool(pool);
		
		mFlowBossWave.Completed = CompletedDelegate;

		mFlow = mFlowBossWave;

		return mFlow;
	}
}

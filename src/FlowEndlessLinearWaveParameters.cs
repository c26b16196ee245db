/*
 * Builds an endless linear wave from the inherited Enemies and MaxEnemiesOnscreen, with a fresh
 * EnemyPool and a separate FlowRunner over setupParameters.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlowEndlessLinearWaveParameters : FlowToLinearWaveParameters 
{
	public List<FlowParameters> setupParameters;

	// Use ONLY for ENDLESS
	public LevelFlow CreateFlow(System.Action CompletedDelegate, LevelFlowFactory flowFactory)
	{
		WaveEnemies mWaveEnemies = new WaveEnemies(Enemies);
		// setupParameters goes both to the wave and to its own runner, built with the same
		// factory.
		FlowRunner setupRunner = new FlowRunner(setupParameters, flowFactory);
		LevelFlowEndlessLinearWave mFlowLinearWave = new LevelFlowEndlessLinearWave(mWaveEnemies, MaxEnemiesOnscreen, setupParameters, setupRunner);
		
		EnemyPool pool = new EnemyPool();

		mFlowLinearWave.SetEnemyPool(pool);
		
		mFlowLinearWave.Completed = CompletedDelegate;

		return mFlowLinearWave;
	}
}

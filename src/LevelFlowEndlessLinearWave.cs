using System.Collections.Generic;

/// <summary>
/// An endless-mode wave: runs its setup flows (spawn side, speeds, timings …) first, then the wave.
/// </summary>
public class LevelFlowEndlessLinearWave : LevelFlowLinearWave
{
	private FlowRunner setupRunner;
	private bool hasSetup;

	public LevelFlowEndlessLinearWave(WaveEnemies enemies, int maxEnemiesOnscreen, List<FlowParameters> setupParameters, FlowRunner setupRunner)
		: base(enemies, maxEnemiesOnscreen)
	{
		this.setupRunner = setupRunner;
		hasSetup = setupParameters != null && setupParameters.Count > 0;
	}

	public override void Start()
	{
		if (!hasSetup)
		{
			base.Start();
			return;
		}
		setupRunner.SetCompletedDelegate(base.Start);
		setupRunner.Start();
	}

	public override void Update(float deltaTime)
	{
		if (!running)
		{
			setupRunner.Update(deltaTime);
		}
		base.Update(deltaTime);
	}
}

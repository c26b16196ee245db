/*
 * Raises the endless-mode enemy health and damage multipliers every perWave waves and sends them,
 * multiplied by the player's enemy strength modifier, to EnemyScaleUpManager. Start sends the
 * initial values, and the step setters must run before a wave completes.
 */
using UnityEngine;

public class EndlessEnemyScaleUpMonitor : MonoBehaviour 
{
	float currentHealthScale = 0;
	float currentDamageScale = 0;
	float healthStep = 0;
	float damageStep = 0;
	int perWave = 0;
	int waveNumber = 0;

	public float initialHealthScale = 1.0F;
	public float initialDamageScale = 1.0F;

	CustomisationPlayer player;

	// Use this for initialization
	void Start () 
	{
		player = CustomisationPlayer.GetPersistentInstance();

		currentHealthScale = initialHealthScale;
		currentDamageScale = initialDamageScale;

		float strength = player.GetEnemyStrengthModifier();

		SingletonBehaviour<EnemyScaleUpManager>.Instance.UpdateCurrentEndlessScaleUp( currentHealthScale * strength, currentDamageScale * strength);
		NTExtensions.LogTime( "Scaling wave:  New health scale: " + currentHealthScale*strength + " New damage scale: " + currentDamageScale*strength  );
		waveNumber = 0;
	}

	public void SetHealthStep( float newHealthStep )
	{
		healthStep = newHealthStep;
	}

	public void SetDamageStep( float newDamageStep )
	{
		damageStep = newDamageStep;
	}

	public void SetWaveStep( int newPerWave )
	{
		perWave = newPerWave;
	}

	public void OnEndlessWaveComplete( FlowParameters flow )
	{
		if( flow.IsWave() )
		{
			waveNumber++;
			// perWave must be nonzero here, because a modulo by zero throws. With perWave 3 and
			// healthStep 0.1, waves 3, 6 and 9 lift the health scale from 1.0 to 1.1, 1.2 and 1.3.
			if( waveNumber % perWave == 0 )
			{
				currentHealthScale += healthStep;
				currentDamageScale += damageStep;

				// The modifier is re-read each time and applied to the stored base scale, so it is
				// never compounded into it.
				float strength = player.GetEnemyStrengthModifier();

				SingletonBehaviour<EnemyScaleUpManager>.Instance.UpdateCurrentEndlessScaleUp( currentHealthScale * strength, currentDamageScale * strength);
				NTExtensions.LogTime( "Scaling wave:  New health scale: " + currentHealthScale*strength + " New damage scale: " + currentDamageScale*strength  );
			}
		}
	}
}

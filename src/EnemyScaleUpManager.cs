using UnityEngine;

/// <summary>
/// How much stronger enemies are than their data says: endless mode raises it wave by wave.
/// </summary>
public class EnemyScaleUpManager : SingletonBehaviour<EnemyScaleUpManager>
{
	public class ScaleUp
	{
		public float healthMultiplier = 1f;
		public float damageMultiplier = 1f;
	}

	public ScaleUp CurrentScaleUp = new ScaleUp();

	public void UpdateCurrentEndlessScaleUp(float healthMultiplier, float damageMultiplier)
	{
		CurrentScaleUp = new ScaleUp { healthMultiplier = healthMultiplier, damageMultiplier = damageMultiplier };
	}
}

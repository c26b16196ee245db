/*
 * Wave spawn tuning with no logic of its own: area entries that choose the spawn side from where
 * the player stands, plus lane count, lane spacing and spawn distance.
 */
using UnityEngine;

[System.Serializable]
public class EnemySpawnSideData
{
	public float AreaPercentageFromLeft;
	public float SpawnFromRightPercentage;
}

public class GeneralEnemyWaveParameters : ScriptableObject
{
#region Attributes
	[InspectorTooltip( "AreaPercentageFromLeft is stackable. When player stand within AreaPercentageFromLeft, SpawnFromRightPercentage will be used to spawn enemy." )]
	public EnemySpawnSideData[] SpawnSideData;
	[InspectorTooltip( "How many lane we want to spawn enemy?" )]
	public int SpawnLaneCount = 3;
	[InspectorTooltip( "How far apart for each spawn lane?" )]
	public float SpawnLaneSeparationDistance = 0.8f;
	[InspectorTooltip( "How far away we want to spawn enemy from?" )]
	public float SpawnDistanceFromPlayer = 5;
#endregion
}

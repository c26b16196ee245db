using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps track of the objects that count as enemies around the player; projectiles are flagged
/// to be ignored.
/// </summary>
public class CharacterPositionMonitor : SingletonBehaviour<CharacterPositionMonitor>
{
	private List<GameObject> ignoredEnemies = new List<GameObject>();

	public void AddIgnoreEnemy(GameObject enemy)
	{
		ignoredEnemies.RemoveAll(e => e == null);
		if (!ignoredEnemies.Contains(enemy))
		{
			ignoredEnemies.Add(enemy);
		}
	}
}

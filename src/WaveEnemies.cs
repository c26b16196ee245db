using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enemy prefabs of one wave, handed out in order.
/// </summary>
public class WaveEnemies
{
	private List<GameObject> enemies;
	private int next;

	public WaveEnemies(List<GameObject> enemies)
	{
		this.enemies = enemies ?? new List<GameObject>();
	}

	public int Total { get { return enemies.Count; } }
	public int Remaining { get { return enemies.Count - next; } }

	public GameObject Next()
	{
		return next < enemies.Count ? enemies[next++] : null;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a wave's enemies and keeps track of the ones still alive; an enemy counts as killed once
/// its object is destroyed or deactivated.
/// </summary>
public class EnemyPool
{
	private List<GameObject> live = new List<GameObject>();

	public int Killed { get; private set; }

	public int LiveCount
	{
		get
		{
			Killed += live.RemoveAll(e => e == null || !e.activeInHierarchy);
			return live.Count;
		}
	}

	public GameObject Spawn(GameObject prefab)
	{
		GameObject player = GameObject.FindWithTag("Player");
		Vector3 origin = player != null ? player.transform.position : Vector3.zero;
		bool right;
		switch (SpawnParameters.ValidSpawnSides)
		{
			case SpawnParameters.SpawnSide.SpawnLeft: right = false; break;
			case SpawnParameters.SpawnSide.SpawnRight: right = true; break;
			default: right = Random.value >= 0.5f; break;
		}
		Vector3 position = origin + new Vector3(right ? SpawnParameters.SpawnDistanceFromPlayer : -SpawnParameters.SpawnDistanceFromPlayer, 0f, 0f);
		GameObject enemy = (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
		enemy.SetActive(true);
		live.Add(enemy);
		return enemy;
	}

	public void Clear()
	{
		foreach (GameObject e in live)
		{
			if (e != null)
			{
				Object.Destroy(e);
			}
		}
		live.Clear();
	}
}

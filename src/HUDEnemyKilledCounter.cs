/*
 * Counts enemy deaths and writes the count into the first UILabel on this object or its children.
 * Spawn and destroy events attach and detach a death handler on each enemy's CombatHealth. Enemies
 * that spawned before Awake ran are not counted.
 */
using UnityEngine;

[AddComponentMenu("HUD/Enemies Killed Label")]
public class HUDEnemyKilledCounter : MonoBehaviour
{
	private UILabel m_Label;
	private int m_EnemiesDestroyedCount;
	
	private void OnEnemyDied(CombatHealth health)
	{
		m_EnemiesDestroyedCount++;
		m_Label.text = m_EnemiesDestroyedCount.ToString();
	}

	void Awake()
	{
		m_Label = GetComponentInChildren<UILabel>();
		EnemyController.EnemySpawned += RegisterEnemyCallbacks;
		EnemyController.EnemyDestroyed += UnregisterEnemyCallbacks;
	}

	void OnDestroy()
	{
		EnemyController.EnemySpawned -= RegisterEnemyCallbacks;
		EnemyController.EnemyDestroyed -= UnregisterEnemyCallbacks;
	}

	#region Register/unregister player enemy disconnected callbacks
	
	private void RegisterEnemyCallbacks(EnemyController enemy)
	{
		CombatHealth health = enemy.GetComponent<CombatHealth>();
		if(health != null)
		{
			health.Died += OnEnemyDied;
		}
	}
	
	private void UnregisterEnemyCallbacks(EnemyController enemy)
	{
		CombatHealth health = enemy.GetComponent<CombatHealth>();
		if(health != null)
		{
			health.Died -= OnEnemyDied;
		}
	}
	
	#endregion
}

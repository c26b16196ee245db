/*
 * Shows the level's enemy total minus the enemies that died while this label was listening. Awake
 * hooks spawn and destroy events to attach and detach a death handler on each enemy's
 * CombatHealth. Start writes the full total, and each death writes the total minus the deaths.
 */
using UnityEngine;

public class HUDEnemiesRemainingLabel : MonoBehaviour
{
	private UILabel m_Label;
	private int m_EnemiesDestroyedCount;
	
	private void OnEnemyDied(CombatHealth health)
	{
		m_EnemiesDestroyedCount++;
		// The total is recalculated on each death: a total of 12 after 3 deaths shows 9.
		m_Label.text = (SingletonBehaviour<LevelManager>.Instance.CalculateTotalEnemiesInLevel() - m_EnemiesDestroyedCount).ToString();
		m_Label.MarkAsChanged();
	}

	void Awake()
	{
		m_Label = GetComponent<UILabel>();
		EnemyController.EnemySpawned += RegisterEnemyCallbacks;
		EnemyController.EnemyDestroyed += UnregisterEnemyCallbacks;
	}

	// The level's total is read in Start: the level starts after its scene's Awakes, when the load is done.
	void Start()
	{
		m_Label.text = SingletonBehaviour<LevelManager>.Instance.CalculateTotalEnemiesInLevel().ToString();
		m_Label.MarkAsChanged();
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

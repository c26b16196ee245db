/*
 * Spawns a floating damage number at each enemy that takes damage. Spawn and destroy events attach
 * and detach a damage handler on each enemy's CombatHealth. The handler asks the required
 * HUDDamageNumbersController to show the amount at the enemy's position plus WorldSpaceOffset.
 */
using UnityEngine;

[AddComponentMenu("HUD/Enemy damage numbers")]
[RequireComponent(typeof(HUDDamageNumbersController))]
public class HUDEnemyDamageNumbers : MonoBehaviour
{
	public Vector3 WorldSpaceOffset;

	public GameObject HUDElementPrefab;

	private HUDDamageNumbersController m_DamageNumbersController;

	#region Game event callbacks

	private void OnEnemyTakesDamage(CombatHealth health, float damage)
	{
		// The offset is in world units, added to the enemy's position at the moment of the hit.
		m_DamageNumbersController.SpawnNumber(HUDElementPrefab, damage, health.transform.position + WorldSpaceOffset);
	}

	#endregion Game event callbacks

	void Start ()
	{
		EnemyController.EnemySpawned += RegisterEnemyCallbacks;
		EnemyController.EnemyDestroyed += UnregisterEnemyCallbacks;

		// Cache the controller
		m_DamageNumbersController = GetComponent<HUDDamageNumbersController>();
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
			health.DamageTaken += OnEnemyTakesDamage;
		}
	}

	private void UnregisterEnemyCallbacks(EnemyController enemy)
	{
		CombatHealth health = enemy.GetComponent<CombatHealth>();
		// Detaching when the enemy is destroyed keeps its health from calling back into this
		// component.
		if(health != null)
		{
			health.DamageTaken -= OnEnemyTakesDamage;
		}
	}

	#endregion
}

/*
 * Spawns a floating damage number at the local player whenever the player takes damage. The
 * local-player listener pair attaches and detaches a damage handler on the player's CombatHealth.
 * The handler asks the required HUDDamageNumbersController to show the amount at the player's
 * position plus WorldSpaceOffset.
 */
using UnityEngine;

[RequireComponent(typeof(HUDDamageNumbersController))]
[AddComponentMenu("HUD/Player damage numbers")]
public class HUDPlayerDamageNumbers : MonoBehaviour
{
	public Vector3 WorldSpaceOffset;

	public GameObject HUDElementPrefab;

	private HUDDamageNumbersController m_DamageNumbersController;

	#region Game event callbacks

	private void OnPlayerTakesDamage(CombatHealth health, float damage)
	{
		m_DamageNumbersController.SpawnNumber(HUDElementPrefab, damage, health.transform.position + WorldSpaceOffset);
	}

	#endregion Game event callbacks

	void Start ()
	{
		PlayerController.AddLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);

		// Cache the controller
		m_DamageNumbersController = GetComponent<HUDDamageNumbersController>();
	}

	void OnDestroy()
	{
		// Removes the same register and unregister pair that Start added.
		PlayerController.RemoveLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
	}

	#region Register/unregister player enemy disconnected callbacks

	private void RegisterPlayerCallbacks(PlayerController player)
	{
		CombatHealth health = player.GetComponent<CombatHealth>();
		if(health != null)
		{
			health.DamageTaken += OnPlayerTakesDamage;
		}
	}

	private void UnregisterPlayerCallbacks(PlayerController player)
	{
		CombatHealth health = player.GetComponent<CombatHealth>();
		// Players without a CombatHealth are skipped on both register and unregister.
		if(health != null)
		{
			health.DamageTaken -= OnPlayerTakesDamage;
		}
	}

	#endregion
}

using System;
using UnityEngine;

/// <summary>
/// Takes the strikes that reach the player: none land while the player evades; one that lands
/// hurts the player times its damage-taken multiplier, less what a charged vest absorbs, and plays
/// the reaction of the player's state.
/// </summary>
public class PlayerStrikeReceiver : MonoBehaviour, StrikeReceiver
{
	public int VestCharges;
	public int VestDurability;
	[Range(0f, 1f)]
	public float VestProtection = 0.5f;

	/// <summary>Raised with the charges and durability left.</summary>
	public event Action<int, int> VestDamaged;

	public void GetLiveVestCondition(out int charges, out int durability)
	{
		charges = VestCharges;
		durability = VestDurability;
	}

	public bool WillImpact(CombatContact contact)
	{
		PlayerController player = GetComponent<PlayerController>();
		CombatHealth health = GetComponent<CombatHealth>();
		return (player == null || !player.IsEvading) && (health == null || !health.IsDead);
	}

	public void ReceiveStrike(CombatContact contact)
	{
		if (contact == null || !WillImpact(contact))
		{
			return;
		}
		contact.Impacted = true;
		PlayerController player = GetComponent<PlayerController>();
		float damage = contact.Attack.Damage * (player != null ? player.DamageTakenMultiplier : 1f);
		if (VestCharges > 0)
		{
			damage *= 1f - VestProtection;
			VestCharges--;
			if (VestDamaged != null)
			{
				VestDamaged(VestCharges, VestDurability);
			}
		}
		contact.CausedDeath = gameObject.GetOrCreateComponent<CombatHealth>().TakeDamage(damage);
		if (!contact.CausedDeath && player != null && player.CurrentState != null && player.CurrentState.ReactionSelector != null)
		{
			ReactionInterface reaction = player.CurrentState.ReactionSelector.SelectReaction(contact);
			if (reaction != null)
			{
				reaction.Play(contact);
			}
		}
	}
}

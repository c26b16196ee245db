using System;
using UnityEngine;

/// <summary>
/// A character's health. Damage lowers it to no less than zero; reaching zero kills once.
/// </summary>
public class CombatHealth : MonoBehaviour
{
	public float MaxHealth = 100f;
	private float m_CurrentHealth = -1f;

	public event Action<CombatHealth> Died;
	public event Action<CombatHealth, float> DamageTaken;
	/// <summary>Raised with the health before the change.</summary>
	public event Action<CombatHealth, float> HealthChanged;

	public float CurrentHealth
	{
		get { return m_CurrentHealth < 0f ? MaxHealth : m_CurrentHealth; }
		set
		{
			float old = CurrentHealth;
			m_CurrentHealth = Mathf.Clamp(value, 0f, MaxHealth);
			if (old != m_CurrentHealth && HealthChanged != null)
			{
				HealthChanged(this, old);
			}
		}
	}

	public float CurrentHealthFactor { get { return MaxHealth > 0f ? CurrentHealth / MaxHealth : 0f; } }
	public float CurrentHealthPercent { get { return CurrentHealthFactor * 100f; } }
	public bool IsDead { get; private set; }

	/// <summary>
	/// Returns true when this damage killed the character.
	/// </summary>
	public bool TakeDamage(float damage)
	{
		if (IsDead || damage <= 0f)
		{
			return false;
		}
		CurrentHealth -= damage;
		if (DamageTaken != null)
		{
			DamageTaken(this, damage);
		}
		if (CurrentHealth <= 0f)
		{
			IsDead = true;
			if (Died != null)
			{
				Died(this);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Brings the character back to life with full health.
	/// </summary>
	public void Revive()
	{
		IsDead = false;
		CurrentHealth = MaxHealth;
	}
}

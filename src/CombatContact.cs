using UnityEngine;

/// <summary>
/// One strike of an attack reaching one victim, and what came of it.
/// </summary>
public class CombatContact : CombatContextInterface
{
	public CombatContact(CombatAttack attack, GameObject victim, StrikeData strike)
	{
		Attack = attack;
		Victim = victim;
		Strike = strike;
		StrikeTime = Time.realtimeSinceStartup;
	}

	public CombatAttack Attack { get; private set; }
	public GameObject Victim { get; private set; }
	public GameObject Attacker { get { return Attack.Attacker; } }
	public StrikeData Strike { get; private set; }
	public float StrikeTime { get; private set; }
	public bool Impacted;
	public bool Missed;
	public bool Evaded;
	public bool CausedDeath;
}

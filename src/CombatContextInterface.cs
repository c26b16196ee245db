using UnityEngine;

/// <summary>
/// The context of combat actions and conditions: the attack and the object it is aimed at.
/// </summary>
public interface CombatContextInterface
{
	/// <summary>
	/// The object being hit; may be null.
	/// </summary>
	GameObject Victim { get; }
	
	/// <summary>
	/// The attack, which carries the attacker.
	/// </summary>
	CombatAttack Attack { get; }
}

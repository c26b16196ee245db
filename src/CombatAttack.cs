using UnityEngine;

/// <summary>
/// One attack by an attacker, carried through the combat contexts. Its members come with the combat
/// files that use them.
/// </summary>
public class CombatAttack
{
}

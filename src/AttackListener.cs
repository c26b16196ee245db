/// <summary>
/// An interface used to communicate special attack events.
/// </summary>
public interface AttackListener
{
	/// <summary>
	/// A method that is called by an attack when the attack begins.
	/// </summary>
	/// <param name="attack">CombatAttack that is starting.</param>
	void AttackStartedByMe(CombatAttack attack);

	/// <summary>
	/// A method that is called by an attack when the windup step is started.
	/// </summary>
	/// <param name="attack">CombatAttack that is starting windup.</param>
	void WindupStartedByMe(CombatAttack attack);
}

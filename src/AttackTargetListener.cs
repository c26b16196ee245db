/// <summary>
/// An interface used to communicate special attack events.
/// </summary>
public interface AttackTargetListener
{
	/// <summary>
	/// A method that is called when an attack lands on this object.
	/// </summary>
	/// <param name="attack">CombatAttack that is starting.</param>
	void AttackStartedOnMe(CombatAttack attack);
}

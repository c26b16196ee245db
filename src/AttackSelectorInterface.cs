using System.Collections.Generic;

/// <summary>
/// Interface of an AI attack selector.
/// Used in conjunction with AISetupAction.
/// </summary>
public interface AttackSelectorInterface
{
	/// <summary>
	/// Selects the attack.
	/// </summary>
	/// <returns>
	/// IEnumerable of AttackParameters to use.
	/// </returns>
	/// <param name="context">Context.</param>
	IEnumerable<AttackParameters> SelectAttack(AttackSelectionContext context);

	/// <summary>
	/// Gets a value indicating whether this instance has any attacks.
	/// </summary>
	/// <value><c>true</c> if this instance has any attacks; otherwise, <c>false</c>.</value>
	bool HasAttacks();
}

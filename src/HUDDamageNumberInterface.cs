/// <summary>
/// Interface used to communicate damage from objects that are computing damage
/// to the HUDDamageNumber objects.
/// </summary>
public interface HUDDamageNumberInterface
{
	/// <summary>
	/// Function to communicate damage from a cinematic back to a HUD object.
	/// </summary>
	/// <param name="damage">The amount of damage to display.</param>
	void SetDamage(float damage);
}

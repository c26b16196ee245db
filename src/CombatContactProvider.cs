/// <summary>
/// A context that carries the contact it came from.
/// </summary>
public interface CombatContactProvider
{
	CombatContact Contact { get; }
}

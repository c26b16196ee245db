/// <summary>
/// A context that gives the combat animation of its character.
/// </summary>
public interface CombatAnimationProvider
{
	CombatAnimation CombatAnimation { get; }
}

/// <summary>
/// Chooses the reaction to a contact, or null when there is none.
/// </summary>
public interface ReactionSelectorInterface
{
	ReactionInterface SelectReaction(CombatContact contact);
}

/// <summary>
/// Something a victim plays in answer to a contact. Impacted tells whether the contact hurt.
/// </summary>
public interface ReactionInterface
{
	void Play(CombatContact contact);
	bool Impacted { get; }
}

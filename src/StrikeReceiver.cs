/// <summary>
/// A component that is told about strikes that reach its object.
/// </summary>
public interface StrikeReceiver
{
	void ReceiveStrike(CombatContact contact);
	bool WillImpact(CombatContact contact);
}

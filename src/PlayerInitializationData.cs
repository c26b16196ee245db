/// <summary>
/// What the player's gear and upgrades make of the player at the start of a level; filled by
/// CustomisationPlayer.FillPlayerInitializationData and given to PlayerController.Initialize.
/// </summary>
public class PlayerInitializationData
{
	public float KickPowerMultiplier = 1f;
	public float PunchPowerMultiplier = 1f;
	public float DamageTakenMultiplier = 1f;
}

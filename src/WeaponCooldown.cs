/// <summary>
/// Seconds left before a weapon level can fire again.
/// </summary>
public class WeaponCooldown
{
	public string weaponTag;
	public int level;
	public float cooldownRemaining;
}

/// <summary>
/// The weapon the player carries: tag and level are saved, type and cooldown are looked up again.
/// </summary>
public class EquippedWeapon
{
	public string weaponTag = string.Empty;
	public int level;
	public CustomisationMgr.WeaponType weaponType;
	public WeaponCooldown weaponCooldown;

	public void Clear()
	{
		weaponTag = string.Empty;
		level = 0;
		weaponType = null;
		weaponCooldown = null;
	}
}

/// <summary>
/// Condition true on entering a tower that is locked until the player has a weapon (PISTOL, SHOTGUN or
/// AUTO) the player does not own yet.
/// </summary>
public class IGMTowerLockWeapon : IGMCondition
{
	private int mDistrict, mTower;
	private string mWeapon;

	public IGMTowerLockWeapon(int district, int tower, string weapon)
	{
		mDistrict = district;
		mTower = tower;
		mWeapon = weapon;
	}

	public override void OnTowerEntry(int districtID, int towerID)
	{
		bool locked = false;
		if (districtID == mDistrict && towerID == mTower)
		{
			CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
			// Weapon tags are written Pistol, Shotgun, Auto.
			string tag = mWeapon.Substring(0, 1) + mWeapon.Substring(1).ToLower();
			locked = player != null && !player.IsWeaponOwned(tag);
		}
		BaseDoTowerEntryUpdate(locked);
	}

	public override string GetExtraID()
	{
		return "D" + mDistrict + "T" + mTower + mWeapon;
	}
}

/// <summary>
/// Condition true on entering one district's tower.
/// </summary>
public class IGMTowerEntry : IGMCondition
{
	private int mDistrict, mTower;

	public IGMTowerEntry(int district, int tower)
	{
		mDistrict = district;
		mTower = tower;
	}

	public override void OnTowerEntry(int districtID, int towerID)
	{
		BaseDoTowerEntryUpdate(districtID == mDistrict && towerID == mTower);
	}

	public override string GetExtraID()
	{
		return "D" + mDistrict + "T" + mTower;
	}
}

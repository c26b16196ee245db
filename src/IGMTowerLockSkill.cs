/// <summary>
/// Condition true on entering a tower that is locked until a dojo skill reaches a level the player has
/// not reached yet.
/// </summary>
public class IGMTowerLockSkill : IGMCondition
{
	private int mDistrict, mTower, mLevel;
	private CustomisationMgr.DojoSkillData.SkillType mSkillType;

	public IGMTowerLockSkill(int district, int tower, int level, CustomisationMgr.DojoSkillData.SkillType skillType)
	{
		mDistrict = district;
		mTower = tower;
		mLevel = level;
		mSkillType = skillType;
	}

	public override void OnTowerEntry(int districtID, int towerID)
	{
		bool locked = false;
		if (districtID == mDistrict && towerID == mTower)
		{
			CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
			int skillLevel, skillPart;
			locked = player != null && (!player.GetCurrentSkill(out skillLevel, out skillPart, mSkillType) || skillLevel < mLevel);
		}
		BaseDoTowerEntryUpdate(locked);
	}

	public override string GetExtraID()
	{
		return "D" + mDistrict + "T" + mTower + "L" + mLevel + mSkillType;
	}
}

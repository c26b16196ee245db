using UnityEngine;

/// <summary>
/// Condition true on the floor complete of one district/tower/floor with the given result; a floor of -1
/// (success rules only) matches any floor of the tower.
/// </summary>
public class IGMFloorComplete : IGMCondition
{
	private int mDistrict, mTower, mFloor;
	private bool mSuccess;

	public IGMFloorComplete(int district, int tower, int floor, bool success)
	{
		mDistrict = district;
		mTower = tower;
		mFloor = floor;
		mSuccess = success;
	}

	public override void OnFloorComplete()
	{
		bool result = false;
		FrontendRewardMediator reward = FrontendRewardMediator.GetFromCustomisationCentral();
		if (reward)
		{
			FrontendReportCard report = reward.GetReportCard();
			result = report.district == mDistrict && report.tower == mTower && (mFloor == -1 || report.floor == mFloor)
				&& (report.result == FrontendReportCard.Result.Success) == mSuccess;
		}
		BaseDoFloorUpdate(result);
	}

	public override string GetExtraID()
	{
		return "D" + mDistrict + "T" + mTower + "F" + mFloor + (mSuccess ? "S" : "F");
	}
}

using System;
using System.Collections.Generic;

/// <summary>
/// The floor reward table: base amounts, and per district, tower and floor the multipliers and
/// completion gold that CustomisationMgr.AddRewardsBase/AddFloorReward fill.
/// </summary>
[Serializable]
public class FloorRewards
{
	[Serializable]
	public class RewardsBaseData
	{
		public int Bounty;
		public int ZeroStar;
		public int OneStar;
		public int TwoStar;
		public int ThreeStar;
	}

	[Serializable]
	public class FloorRewardData
	{
		public int FloorNumber;
		public float CashMultiplier;
		public float ZeroStarCashMultiplier;
		public float OneStarCashMultiplier;
		public float TwoStarCashMultiplier;
		public float ThreeStarCashMultiplier;
		public int BossCompleteGold;
		public int FailureDivisor;
		public int ReplayDivisor;
	}

	/// <summary>A tower's floors.</summary>
	[Serializable]
	public class FloorLookupData
	{
		public int TowerNumber;
		public int CompleteGold;
		public List<FloorRewardData> FloorData = new List<FloorRewardData>();
	}

	/// <summary>A district's towers.</summary>
	[Serializable]
	public class TowerLookupData
	{
		public int DistrictNumber;
		public int CompleteGold;
		public List<FloorLookupData> TowerData = new List<FloorLookupData>();
	}

	public RewardsBaseData RewardsBaseDatas = new RewardsBaseData();
	public List<TowerLookupData> AllFloorRewardDatas = new List<TowerLookupData>();
}

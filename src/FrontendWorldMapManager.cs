using UnityEngine;

/// <summary>
/// Answers questions about the map's districts and towers from the player's progression.
/// </summary>
public class FrontendWorldMapManager : MonoBehaviour
{
	/// <summary>The district's furthest tower whose first floor is unlocked, or null when none is.</summary>
	public FrontendMapTowerInfo GetLatestTowerByDistrict(FrontendMapGameModeInfo districtInfo)
	{
		FrontendMapTowerInfo latest = null;
		if (districtInfo == null || districtInfo.towers == null)
		{
			return null;
		}
		LevelProgressionData progression = SingletonBehaviour<LevelProgressionData>.Instance;
		foreach (FrontendMapTowerInfo tower in districtInfo.towers)
		{
			if (tower != null && tower.towerParameters != null && progression.IsUnlock(0, districtInfo.districtParam.Index, tower.towerParameters.TowerIndex, 0))
			{
				latest = tower;
			}
		}
		return latest;
	}
}

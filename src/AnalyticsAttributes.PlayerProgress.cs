/// <summary>
/// The player's current level and campaign progress, read from the persistent player and the level manager.
/// </summary>
public partial class AnalyticsAttributes
{
	public partial class PlayerLevel
	{
		public static PlayerLevel CurrentLevel
		{
			get
			{
				CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
				return new PlayerLevel(player != null ? player.GetCurrentLevel() : 0);
			}
		}
	}

	public partial class CampaignProgress
	{
		public static CampaignProgress CurrentProgress
		{
			get
			{
				CurrentLevelData latest = SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel;
				return new CampaignProgress(latest.DistrictIndex + 1, latest.TowerIndex + 1, latest.FloorIndex + 1);
			}
		}
	}
}

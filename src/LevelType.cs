/// <summary>
/// The kind of level being played: a floor of the regular tower campaign, or endless mode. The
/// code names the regular kind in several ways (Normal, Regular, Campaign, Main, MainCampaign,
/// Arcade); they are one value, so each of those checks means "not endless".
/// </summary>
public enum LevelType
{
	Normal = 0,
	Endless = 1,

	Regular = Normal,
	Campaign = Normal,
	Main = Normal,
	MainCampaign = Normal,
	Arcade = Normal,
}

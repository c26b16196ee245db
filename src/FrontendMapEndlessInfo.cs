/// <summary>
/// Endless-mode map entry, unlocked only once progression reports the first twenty minutes
/// completed.
/// </summary>
public class FrontendMapEndlessInfo : FrontendMapGameModeInfo
{
	public override bool IsGameModeUnlocked ()
	{
		return SingletonBehaviour<LevelProgressionData>.Instance.IsFirstTwentyMinutesCompleted();
	}
}

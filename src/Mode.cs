/// <summary>
/// How the current level is played: the normal arcade game, or a challenge run asked for by
/// ChallengeMgr.
/// </summary>
public enum Mode
{
	Arcade,
	Challenge
}

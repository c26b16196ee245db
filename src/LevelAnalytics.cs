using System.Linq;

/// <summary>
/// Counters of what happened in the current level, for the results screen and analytics. Kick
/// arrays are per kick direction (7 = all), combo arrays per combo id, enemy arrays per enemy type.
/// </summary>
public class LevelAnalytics
{
	public int EnemiesKilled;
	public int EnemiesKilledByGun;
	public int PlayerPunchesHit;
	public int PlayerPunchesDamage;
	public int[] PlayerKicksHit = new int[8];
	public int[] PlayerKicksDamage = new int[8];
	public int PlayerWeaponHit;
	public int PlayerWeaponDamage;
	public int PlayerEvades;
	public int PlayerEnemiesMissed;
	public int PlayerJumps;
	public int PlayerCrouches;
	public int PlayerSmartBombs;
	public int PlayerCombosComplete;
	public int HighestCombo;
	public int[] PlayerCombos = new int[58];
	public int[] EnemyMeleeTotalDamage = new int[12];
	public int[] EnemyRangedTotalDamage = new int[12];
	public int[] EnemyMeleeActualDamage = new int[12];
	public int[] EnemyRangedActualDamage = new int[12];
	public object lastAttacker;
	public object lastAttackTag;

	public int PlayerKicksHitTotal { get { return PlayerKicksHit[7]; } }

	public int DamageTaken { get { return EnemyMeleeActualDamage.Sum() + EnemyRangedActualDamage.Sum(); } }
}

/*
 * Reports endless-mode analytics for each wave and on death. LevelAnalytics keeps running totals
 * for the whole level, so this component keeps a snapshot of each total as it stood at the end of
 * the previous wave. OnEndlessWaveComplete subtracts the snapshot to get that wave's figures, then
 * refreshes the snapshot and submits. Update takes a one-time reading of the player's health and
 * vest once a local player exists. OnReviveResult reports the death using the hit and evade
 * snapshots plus that health reading.
 */
using UnityEngine;

public class EndlessAnalyticsSubmitter : MonoBehaviour 
{
	/// <summary>
	/// Fetched in Start and again on each wave; OnReviveResult uses whichever reference was set
	/// last.
	/// </summary>
	LevelAnalytics analytics;

	/// <summary>
	/// Counts completed waves only; the death event reports waveNumber+1 as the wave reached.
	/// </summary>
	int				waveNumber = 0;
	
	/// <summary>
	/// Fields prefixed Total hold LevelAnalytics' cumulative values as copied at the last wave end.
	/// The 8 kick slots mirror PlayerKicksHit and PlayerKicksDamage, and only index 7 of them is
	/// reported.
	/// </summary>
	int				TotalPunchesContacted = 0;
	int[]			TotalKicksContacted = new int[8];
	int				TotalWeaponsContacted = 0;

	int				TotalPunchesDamage = 0;
	int[]			TotalKicksDamage = new int[8];
	int				TotalWeaponsDamage = 0;

	int				TotalEvades = 0;

	int				TotalCombosComplete = 0;
	/// <summary>
	/// Snapshot of PlayerCombos, 58 slots, copied at each wave end.
	/// </summary>
	int[]			TotalCombos = new int[58];

	/// <summary>
	/// One slot per enemy type, in the index order used when the event is built, from 0 BrokenWheel
	/// through 11 FatBoss. These two fields snapshot EnemyMeleeTotalDamage and
	/// EnemyRangedTotalDamage.
	/// </summary>
	int[] 			TotalEnemyMeleeDamage = new int[12];
	int[]			TotalEnemyRangedDamage = new int[12];
	
	/// <summary>
	/// These two fields snapshot EnemyMeleeActualDamage and EnemyRangedActualDamage, whose deltas
	/// feed HealthLost.
	/// </summary>
	int[] 			ActualEnemyMeleeDamage = new int[12];
	int[]			ActualEnemyRangedDamage = new int[12];
	
	/// <summary>
	/// Baselines for ammo, bag counts and level time at the previous wave end; lastAmmoCount is
	/// first set in Start.
	/// </summary>
	int				lastAmmoCount = 0;
	int				lastCashBagCount = 0;
	int				lastBonusBagCount = 0;
	float			lastElapsedTime = 0;

	/// <summary>
	/// Health at the start of the current wave. healthSet makes Update read it only once; after
	/// that, each wave end refreshes it.
	/// </summary>
	float			lastHealth = 0;
	bool			healthSet = false;
	
	/// <summary>
	/// Vest charges at the start of the wave. lastVestDurability is overwritten by each
	/// GetLiveVestCondition call but never reported.
	/// </summary>
	int				lastVestChargesRemaining = 0;
	int				lastVestDurability = 0;

	// Use this for initialization
	void Start () 
	{
		analytics = SingletonBehaviour<LevelManager>.Instance.Analytics;

		CustomisationPlayer mPlayer = CustomisationPlayer.GetPersistentInstance();
		lastAmmoCount = mPlayer.GetEquippedWeaponAmmo();
	}

	void Update()
	{
		// Checked every frame until a local player exists, then reads health and vest once;
		// healthSet is never cleared.
		if( (PlayerController.LocalPlayer!=null)&&(healthSet==false) )
		{
			lastHealth = PlayerController.LocalPlayer.GetComponent<CombatHealth>().CurrentHealth;
			
			// Also store current vest condition
			PlayerStrikeReceiver vestReceiver = PlayerController.LocalPlayer.GetComponent<PlayerStrikeReceiver>();
			if( vestReceiver != null )
			{
				vestReceiver.GetLiveVestCondition( out lastVestChargesRemaining, out lastVestDurability  );
			}
			
			healthSet = true;

		}
	}
	
	public void OnEndlessWaveComplete( FlowParameters flow )
	{
		// Non-wave flows passed by the runner are ignored, so waveNumber and the snapshots advance
		// only on waves.
		if( flow.IsWave() )
		{
			waveNumber++;

			// Refetched in case LevelManager's Analytics object changed since Start.
			analytics = SingletonBehaviour<LevelManager>.Instance.Analytics;
			CustomisationPlayer mPlayer = CustomisationPlayer.GetPersistentInstance();

			// Get session ID
			AnalyticsAttributes.SessionID sessionId = new AnalyticsAttributes.SessionID( AnalyticsSubmitter.SessionID );


			// Combat
			// ------//
			int curTotalPunches = analytics.PlayerPunchesDamage - TotalPunchesDamage;

			// Each cur value is the cumulative total minus the snapshot, which is the amount added
			// during this wave. For example, 540 punch damage now against 400 at the last wave end
			// gives 140.
			int[] curTotalKicks = new int[8];
			for (int i = 0; i < curTotalKicks.Length; i++)
			{
				curTotalKicks[i] = analytics.PlayerKicksDamage[i] - TotalKicksDamage[i];
			}
			
			int curTotalWeaponDmg = analytics.PlayerWeaponDamage - TotalWeaponsDamage;
			
			int curTotalCombos = analytics.PlayerCombosComplete - TotalCombosComplete;
			int[] curTotalCombosExecuted = new int[58];
			for( int i = 0; i < curTotalCombosExecuted.Length; ++i )
			{
				curTotalCombosExecuted[i] = analytics.PlayerCombos[i] - TotalCombos[i];
			}

			// Actual Damage enemies caused
			// ----------------------------//
			int[] curEnemyMeleeActualDamage = new int[12];
			// The EnemyActualDamageCaused figures come from the deltas of EnemyMeleeTotalDamage
			// and EnemyRangedTotalDamage.
			for( int i = 0; i < curEnemyMeleeActualDamage.Length; ++i ) 
			{
				curEnemyMeleeActualDamage[i] = analytics.EnemyMeleeTotalDamage[i] - TotalEnemyMeleeDamage[i];
			}
			
			int[] curEnemyRangedActualDamage = new int[12];
			for( int i = 0; i < curEnemyRangedActualDamage.Length; ++i ) 
			{
				curEnemyRangedActualDamage[i] = analytics.EnemyRangedTotalDamage[i] - TotalEnemyRangedDamage[i];
			}
			
			// These deltas are taken from EnemyMeleeActualDamage and EnemyRangedActualDamage; only
			// their sum is sent, as HealthLost.
			int[] curEnemyMeleeAttemptedDamage = new int[12];
			for( int i = 0; i < curEnemyMeleeAttemptedDamage.Length; ++i ) 
			{
				curEnemyMeleeAttemptedDamage[i] = analytics.EnemyMeleeActualDamage[i] - ActualEnemyMeleeDamage[i];
			}
			
			int[] curEnemyRangedAttemptedDamage = new int[12];
			for( int i = 0; i < curEnemyRangedAttemptedDamage.Length; ++i ) 
			{
				curEnemyRangedAttemptedDamage[i] = analytics.EnemyRangedActualDamage[i] - ActualEnemyRangedDamage[i];
			}
			
			// Adds all 12 melee and all 12 ranged deltas. For example, 30 melee from one type plus
			// 15 ranged from another gives 45.
			int curHealthLost = 0;
			foreach( int dam in curEnemyMeleeAttemptedDamage )
			{
				curHealthLost+=dam;
			}
			foreach( int dam in curEnemyRangedAttemptedDamage )
			{
				curHealthLost+=dam;
			}
			// Smart bombs
			int curSmartBombsExecuted = mPlayer.GetEquippedWeaponAmmo() - lastAmmoCount;

			// Bag collected
			int curBags = SingletonBehaviour<ScoreManager>.Instance.GetTotalBonusTypeCount(PickupBonus.BonusType.Money) - lastCashBagCount;
			// Bag counts are level totals from ScoreManager, differenced against the counts saved
			// at the previous wave end.
			int curBonusBags = SingletonBehaviour<ScoreManager>.Instance.GetTotalBonusTypeCount(PickupBonus.BonusType.Custom) - lastBonusBagCount;

			// Time passed
			float curWaveTime = SingletonBehaviour<LevelManager>.Instance.LevelTime.ElapsedFloatTime - lastElapsedTime;

			// Vest
			// ---------//
			int vestChargeDifference = 0;
			// Stays 0 if the player has no PlayerStrikeReceiver, so the charges-used figure then
			// equals the whole previous count.
			int currentVestCharges = 0;
			
			PlayerStrikeReceiver vestReceiver = PlayerController.LocalPlayer.GetComponent<PlayerStrikeReceiver>();
			if(vestReceiver!=null)
			{
				vestReceiver.GetLiveVestCondition( out currentVestCharges, out lastVestDurability );
			}
			// Charges used equal the start charges minus the current charges; for example, 4 then
			// 1 gives 3.
			vestChargeDifference = lastVestChargesRemaining - currentVestCharges;

			// -- end
			TotalPunchesDamage			= analytics.PlayerPunchesDamage;
			// Snapshots are refreshed only after every delta above is computed; moving this block
			// earlier would make each delta zero. Array.Copy fills the existing snapshot arrays
			// element by element, so later changes in LevelAnalytics' arrays do not alter them.
			System.Array.Copy( analytics.PlayerKicksDamage, TotalKicksDamage, TotalKicksDamage.Length );
			TotalWeaponsDamage			= analytics.PlayerWeaponDamage;
			
			// The hit and evade snapshots are not used in the wave event; they give OnReviveResult
			// figures covering the time since the last wave end.
			TotalPunchesContacted		= analytics.PlayerPunchesHit;
			System.Array.Copy( analytics.PlayerKicksHit, TotalKicksContacted, TotalKicksContacted.Length );
			TotalWeaponsContacted		= analytics.PlayerWeaponHit;
			
			TotalEvades					= analytics.PlayerEvades;
			
			TotalCombosComplete			= analytics.PlayerCombosComplete;
			System.Array.Copy( analytics.PlayerCombos, TotalCombos, TotalCombos.Length );
			
			System.Array.Copy( analytics.EnemyMeleeTotalDamage, TotalEnemyMeleeDamage, TotalEnemyMeleeDamage.Length );
			System.Array.Copy( analytics.EnemyRangedTotalDamage, TotalEnemyRangedDamage, TotalEnemyRangedDamage.Length );

			System.Array.Copy( analytics.EnemyMeleeActualDamage, ActualEnemyMeleeDamage, ActualEnemyMeleeDamage.Length );
			System.Array.Copy( analytics.EnemyRangedActualDamage, ActualEnemyRangedDamage, ActualEnemyRangedDamage.Length );
			
			// The ammo delta is current minus previous, so using bombs gives a negative number and
			// the event sends its absolute value. For example, 5 then 3 gives -2, reported as 2.
			lastAmmoCount				= mPlayer.GetEquippedWeaponAmmo();
			lastCashBagCount			= SingletonBehaviour<ScoreManager>.Instance.GetTotalBonusTypeCount(PickupBonus.BonusType.Money);
			lastBonusBagCount			= SingletonBehaviour<ScoreManager>.Instance.GetTotalBonusTypeCount(PickupBonus.BonusType.Custom);
			// The time delta is sent as a TimeSpan in seconds; for example, 120.0 at the last wave
			// end and 185.5 now gives 65.5 s.
			lastElapsedTime				= SingletonBehaviour<LevelManager>.Instance.LevelTime.ElapsedFloatTime;

			// Health read at the wave end becomes the next wave's starting health, which is
			// reported if the player dies during that wave.
			lastHealth					= PlayerController.LocalPlayer.GetComponent<CombatHealth>().CurrentHealth;
			
			// Current charges become the next wave's baseline and are also reported below as the
			// charges remaining.
			lastVestChargesRemaining	= currentVestCharges;

			// ANALYTICS CODE:
			AnalyticsSubmitter.Instance.Submit( new EndlessWaveCompletedAnalyticsEvent( sessionId,
			                                                                            new AnalyticsAttributes.EndlessWaveReached(waveNumber),
			                                                                            // Living enemy attributes 
			                                                                            new AnalyticsAttributes.EnemyActualDamageCaused( AnalyticsAttributes.EnemyTypeHit.EnemyType.BrokenWheel, 	curEnemyMeleeActualDamage[0] ),
			                                                                            new AnalyticsAttributes.EnemyActualDamageCaused( AnalyticsAttributes.EnemyTypeHit.EnemyType.ToxicYouth, 	curEnemyMeleeActualDamage[1] ),
			                                                                            new AnalyticsAttributes.EnemyActualDamageCaused( AnalyticsAttributes.EnemyTypeHit.EnemyType.Ghoul, 			curEnemyMeleeActualDamage[2] ),
			                                                                            new AnalyticsAttributes.EnemyActualDamageCaused( AnalyticsAttributes.EnemyTypeHit.EnemyType.KnifeHigh, 		curEnemyMeleeActualDamage[3] ),
			                                                                            new AnalyticsAttributes.EnemyActualDamageCaused( AnalyticsAttributes.EnemyTypeHit.EnemyType.KnifeLow, 		curEnemyMeleeActualDamage[4] ),
			                                                                            new AnalyticsAttributes.EnemyActualDamageCaused( AnalyticsAttributes.EnemyTypeHit.EnemyType.KnifeMixed, 	curEnemyMeleeActualDamage[5] ),
			                                                                            new AnalyticsAttributes.EnemyActualDamageCaused( AnalyticsAttributes.EnemyTypeHit.EnemyType.Barrel, 		curEnemyMeleeActualDamage[6] ),
			                                                                            new AnalyticsAttributes.EnemyActualDamageCaused( AnalyticsAttributes.EnemyTypeHit.EnemyType.Samurai, 		curEnemyMeleeActualDamage[7] ),
			                                                                            new AnalyticsAttributes.EnemyActualDamageCaused( AnalyticsAttributes.EnemyTypeHit.EnemyType.Albino, 		curEnemyMeleeActualDamage[8] ),
			                                                                            new AnalyticsAttributes.EnemyActualDamageCaused( AnalyticsAttributes.EnemyTypeHit.EnemyType.Voodoo, 		curEnemyMeleeActualDamage[9] ),
			                                                                            new AnalyticsAttributes.EnemyActualDamageCaused( AnalyticsAttributes.EnemyTypeHit.EnemyType.Baller, 		curEnemyMeleeActualDamage[10] ),
			                                                                            new AnalyticsAttributes.EnemyActualDamageCaused( AnalyticsAttributes.EnemyTypeHit.EnemyType.FatBoss, 		curEnemyMeleeActualDamage[11] ),
			                                                                            // Ranged
			                                                                            // Not all enemies are ranged
			                                                                            new AnalyticsAttributes.EnemyActualRangedDamageCaused(AnalyticsAttributes.EnemyTypeHit.EnemyType.KnifeLow, 		curEnemyRangedActualDamage[4] ),
			                                                                            new AnalyticsAttributes.EnemyActualRangedDamageCaused(AnalyticsAttributes.EnemyTypeHit.EnemyType.KnifeHigh, 	curEnemyRangedActualDamage[3] ),
			                                                                            new AnalyticsAttributes.EnemyActualRangedDamageCaused(AnalyticsAttributes.EnemyTypeHit.EnemyType.KnifeMixed, 	curEnemyRangedActualDamage[5] ),
			                                                                            new AnalyticsAttributes.EnemyActualRangedDamageCaused(AnalyticsAttributes.EnemyTypeHit.EnemyType.Barrel, 		curEnemyRangedActualDamage[6] ),
			                                                                            new AnalyticsAttributes.EnemyActualRangedDamageCaused(AnalyticsAttributes.EnemyTypeHit.EnemyType.FatBoss, 		curEnemyRangedActualDamage[11] ),
			                                                                            // Player attributes
			                                                                            new AnalyticsAttributes.PunchDamage( curTotalPunches ),
			                                                                            new AnalyticsAttributes.KicksDamage( curTotalKicks[7], 
			                                                                                                                    AnalyticsAttributes.NumKicksExecuted.KickDirection.All ),
			                                                                            new AnalyticsAttributes.WeaponDamage( curTotalWeaponDmg ),
			                                                                            new AnalyticsAttributes.NumCombosExecuted( curTotalCombos ),
			                                                                            new AnalyticsAttributes.HealthLost( curHealthLost ),
			                                                                            new AnalyticsAttributes.SmartBombsUsed( System.Math.Abs(curSmartBombsExecuted) ),
			                                                                            new AnalyticsAttributes.SmartBombsRemaining( mPlayer.GetEquippedWeaponAmmo() ),
			                                                                            new AnalyticsAttributes.CashBagsCollectedCount( curBags ),
			                                                                            new AnalyticsAttributes.BonusBagsCollectedCount( curBonusBags ),
			                                                                            new AnalyticsAttributes.EndlessWaveTime( System.TimeSpan.FromSeconds((double)curWaveTime) ),
			                                                                            new AnalyticsAttributes.VestChargesRemaining(lastVestChargesRemaining),
			                                                                            new AnalyticsAttributes.VestChargesUsed(vestChargeDifference)));
			
			NTExtensions.LogTime( "Sending out wave completed analytics event." );
		}
	}

	/// <summary>
	/// Reports a death with the revive choice. It sends hits, kick contacts from slot 7 only,
	/// weapon hits and evades since the last wave end, the last attacker and tag, and
	/// AICoordinator's enemy count. It refreshes no snapshot.
	/// </summary>
	public void OnReviveResult(bool accepted)
	{
		// Get session ID
		AnalyticsAttributes.SessionID sessionId = new AnalyticsAttributes.SessionID( AnalyticsSubmitter.SessionID );
		
		int curPunchesContacted = analytics.PlayerPunchesHit - TotalPunchesContacted;
		int[] curKicksContacted = new int[8];
		for (int i = 0; i < curKicksContacted.Length; i++)
		{
			curKicksContacted[i] = analytics.PlayerKicksHit[i] - TotalKicksContacted[i];
		}
		int curWeaponHits = analytics.PlayerWeaponHit - TotalWeaponsContacted;
		int curTotalEvades = analytics.PlayerEvades - TotalEvades;
		
		AnalyticsSubmitter.Instance.Submit( new EndlessModeDiedAnalyticsEvent( sessionId,
		                                    new AnalyticsAttributes.EndlessWaveReached(waveNumber+1),
			                                new AnalyticsAttributes.DidRevive( accepted ),
			                                new AnalyticsAttributes.Killer( analytics.lastAttacker ),
			                                new AnalyticsAttributes.DiedFrom( analytics.lastAttackTag ),
			                                new AnalyticsAttributes.EnemyMisses( curTotalEvades ),
			                                new AnalyticsAttributes.NumPunchesContacted( curPunchesContacted ),
			                                new AnalyticsAttributes.NumKicksContacted( curKicksContacted[7],
			                                                                            AnalyticsAttributes.NumKicksExecuted.KickDirection.All ),
			                                new AnalyticsAttributes.NumWeaponsContacted( curWeaponHits ),
			                                new AnalyticsAttributes.EnemiesOnScreen(SingletonBehaviour<AICoordinator>.Instance.AllEnemies.Count),
			                                new AnalyticsAttributes.HealthAtWaveStart((int)lastHealth) ) ); 
		
		// Store current health if they revive
		if(PlayerController.LocalPlayer!=null) 
		{
			CombatHealth health = PlayerController.LocalPlayer.GetComponent<CombatHealth>();
			if(health!=null)
			{
				// Adds MaxHealth rather than replacing the value, so a revive with lastHealth 60
				// and MaxHealth 100 makes it 160. The next wave end overwrites it with the real
				// current health.
				lastHealth += health.MaxHealth;
			}	
		}
	}
}

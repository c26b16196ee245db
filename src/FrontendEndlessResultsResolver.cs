/*
 * Pays out the rewards on an endless-mode report card and exposes read-only values that a
 * PlayMaker FSM can show. Start takes the card from the persistent menu bridge, and
 * AwardEverything starts the DoAward coroutine. DoAward awards the bonus bags one at a time and
 * pauses while shouldWaitForPlayer is set, which happens after an XP bag that levels the player
 * up, until StopWaitingForPlayer clears it. It then pays cash, records the best wave and rank,
 * sends analytics, saves to the cloud, marks the card collected and raises "FinishedRewards".
 * request_ReqdBonusIndex chooses which bag the reference_ReqdBonus* properties describe.
 */
using UnityEngine;
using System.Collections;

public class FrontendEndlessResultsResolver : MonoBehaviour
{
	FrontendEndlessReportCard reportCard;
	CustomisationPlayer player;

	public FrontendRewardLevelUpButton levelUpButton;
	public PlayMakerFSM fsm;

	/// <summary>
	/// Index of the next bonus bag to award; DoAward resets it to 0 at the start of each run.
	/// </summary>
	int awardIndex;
	/// <summary>
	/// Number of XP bags awarded in this run; it only ever counts up.
	/// </summary>
	int currentXpBag;
	/// <summary>
	/// Bonus gold and coin totals for the run, passed to DoUmengMethodEndlessResult at the end.
	/// </summary>
	int goldEarnInBonus;
	int coinEarnInBonus;

	/// <summary>
	/// Set by DoAward when an XP bag will level the player up; the award loop then checks it once
	/// per frame until it is false again.
	/// </summary>
	public bool shouldWaitForPlayer { get; set; }

	public int reference_CashCollected {
		get { return reportCard.CashCollected; }
	}
	public int reference_WaveReached {
		get { return reportCard.WaveReached; }
	}
	public int reference_NumBonuses {
		get { return reportCard.BonusBags.Count; }
	}
	public int reference_NumCashBags {
		get { return reportCard.CashBagsCount; }
	}
	public int request_ReqdBonusIndex { get; set; }
	public string reference_ReqdBonus {
		// An index that is negative or not below the bag count gives an empty string; for example,
		// with 2 bags, index 2 gives "".
		get { return reportCard.BonusBags.Count > request_ReqdBonusIndex && request_ReqdBonusIndex >= 0 ? reportCard.BonusBags [request_ReqdBonusIndex].slot : string.Empty; }
	}
	public string reference_ReqdBonusImage {
		get { return reportCard.BonusBags.Count > request_ReqdBonusIndex && request_ReqdBonusIndex >= 0 ? reportCard.BonusBags [request_ReqdBonusIndex].hudIconName : string.Empty; }
	}
	public string reference_ReqdBonusName {
		get { return reportCard.BonusBags.Count > request_ReqdBonusIndex && request_ReqdBonusIndex >= 0 ? reportCard.BonusBags [request_ReqdBonusIndex].localisationKey : string.Empty; }
	}
	public int reference_ReqdBonusAmount {
		// The multiplier is truncated to an int (2.9 gives 2), and an index out of range gives 0.
		get { return reportCard.BonusBags.Count > request_ReqdBonusIndex && request_ReqdBonusIndex >= 0 ? (int)reportCard.BonusBags [request_ReqdBonusIndex].multiplierValue : 0; }
	}
	public bool reference_WillLevelUp {
		// Adds up every XP bag on the card and asks whether gaining that total at once would level
		// the player up.
		get { return WillLevelUp (CalculateTotalOfType(CustomisationMgr.ConsumedEffect.Bonus_XP01)); }
	}
	public bool reference_NewRecord {
		get {
			// The player is fetched here if still null, so the getter works before Start has run.
			// The comparison is strict, so equalling the record does not count as a new one.
			if (player == null) {
				player = CustomisationPlayer.GetPersistentInstance ();
			}
			return reportCard.WaveReached > player.EndlessHighestLevel;
		}
	}

	void Start()
	{
		FrontendMenuBridge bridge = FrontendMenuBridge.GetPersistentMenuBridge ();
		SetReportCard (bridge.endlessReport);
		player = CustomisationPlayer.GetPersistentInstance ();
	}

	public void SetReportCard(FrontendEndlessReportCard newReportCard)
	{
		reportCard = newReportCard;
	}

	/// <summary>
	/// Clears shouldWaitForPlayer, so the award run goes on with the next bag.
	/// </summary>
	public void StopWaitingForPlayer()
	{
		shouldWaitForPlayer = false;
	}

	/// <summary>
	/// Collected is set only at the end of DoAward, so this guard refuses a card whose award run
	/// has finished.
	/// </summary>
	public void AwardEverything()
	{
		if( reportCard.Collected )
		{
			NTExtensions.LogWarningTime( "Trying to collect an Endless Report Card that has already been collected - failing." );
			return;
		}

		StartCoroutine( DoAward() );
	}

	IEnumerator DoAward()
	{
		goldEarnInBonus = 0;
		coinEarnInBonus = 0;

		awardIndex = 0;
		currentXpBag = 0;
		// The <= gives one extra pass after the last bag. With 3 bags, indices 0 to 2 are awarded,
		// and the pass at 3 only waits out a level-up from the final bag and then breaks.
		while( awardIndex <= reportCard.BonusBagsCount )
		{
			while( shouldWaitForPlayer )
			{
				// Polls once per frame until StopWaitingForPlayer clears the flag.
				yield return new WaitForEndOfFrame();
			}

			if( awardIndex == reportCard.BonusBagsCount )
			{
				break;
			}

			// check to see if it's an xp bag, and if it will level us up - if it does,
			// wait for the level to do the xp, and then once that's done, do the rest of
			// the bonuses.
			shouldWaitForPlayer = AwardBonus( awardIndex );
			awardIndex++;
		}

		// A run with no cash bags has no cash to pay (the ledger refuses an ADD of 0).
		if( reportCard.CashCollected > 0 )
		{
			// AwardCash pays the card's whole CashCollected total in a single call.
			AwardCash();
		}

		// AwardWaveReached and AwardRankReached use the player field without fetching it, so they
		// rely on Start or the earlier award steps having set it.
		AwardWaveReached();

		AwardRankReached();

		DoAnalytics();

		// Runs after AwardWaveReached, so the local tracked maximum is already updated when the
		// cloud save is made.
		SaveProgressionToCloud( reportCard );

		// From here on, AwardEverything refuses this card.
		reportCard.Collected = true;

		SingletonBehaviour<AutoCtrol>.Instance.DoUmengMethodEndlessResult(reference_CashCollected, reference_WaveReached , 
		                                              reference_NumBonuses, reference_NumCashBags, reportCard.PerksUsed, coinEarnInBonus, goldEarnInBonus);

		// The FSM is optional; without one, the run simply ends.
		if (fsm != null) {
			fsm.Fsm.Event("FinishedRewards");
		}

	}

	/// <summary>
	/// Returns true only for an XP bag that would level the player up. The check happens before
	/// AddXP, because once the XP is added the level-up has already happened and can no longer be
	/// predicted.
	/// </summary>
	bool AwardBonus(int whichBonus)
	{
		if( reportCard == null )
		{
			NTExtensions.LogErrorTime( "Trying to award a bonus bag without having an endless report card - failing." );
			return false;
		}

		player = CustomisationPlayer.GetPersistentInstance();

		string details;
		CustomisationMgr.ConsumableType type = reportCard.BonusBags[ whichBonus ];
		CustomisationMgr.ConsumedEffect whichEffect = CustomisationMgr.ConsumableGroup.GetEffectFromSlot( type.slot, out details );
		switch( whichEffect )
		{
			case CustomisationMgr.ConsumedEffect.Bonus_Cash01:
			{
				// The coin and gold grants run as coroutines on this behaviour, while the bonus
				// totals are updated straight away.
				StartCoroutine(player.AddCoinEarned((int)type.multiplierValue));
				coinEarnInBonus += (int)type.multiplierValue;
				break;
			}
			case CustomisationMgr.ConsumedEffect.Bonus_Gold01:
			{
				StartCoroutine(player.AddGoldEarned((int)type.multiplierValue));
				goldEarnInBonus += (int)type.multiplierValue;
				break;
			}
			case CustomisationMgr.ConsumedEffect.Bonus_XP01:
				{
					currentXpBag++;
					bool willLevel = false;
					if( player.GetWouldLevelUp( (int)type.multiplierValue ) )
					{
						willLevel = true;
					}
					player.AddXP( (int)type.multiplierValue );
					return willLevel;		
				}
			default:
			{
				// Any effect other than cash, gold or XP is given to the player as a found
				// consumable.
				player.AcceptFoundConsumable( type );
				break;
			}
		}

		return false;
	}

	/// <summary>
	/// Pays the cash bags collected in the run (their total on the card), once, after the bonus bags.
	/// </summary>
	void AwardCash()
	{
		if( reportCard == null )
		{
			NTExtensions.LogErrorTime( "Trying to award cash without having an endless report card - failing." );
			return;
		}

		// The player is fetched again here before the cash is added.
		player = CustomisationPlayer.GetPersistentInstance();

		player.AddCoinearn( reportCard.CashCollected );
	}

	void AwardWaveReached()
	{
		if( reportCard == null )
		{
			NTExtensions.LogErrorTime( "Trying to award wave reached without having an endless report card - failing." );
			return;
		}
		// The player's record (its setter keeps the higher) and the tracked maximum keep the best wave.
		player.EndlessHighestLevel = reportCard.WaveReached;
		FriendProgressItem localUser = SingletonBehaviour<FriendTrackerProxy>.Instance.GetLocalUser();
		// The tracked maximum keeps the larger of the two; with a stored 12 and a reached 9, it
		// stays 12.
		localUser.maxEndless = Mathf.Max(localUser.maxEndless, reportCard.WaveReached);
	}

	void AwardRankReached()
	{
		if( reportCard == null )
		{
			NTExtensions.LogErrorTime( "Trying to award rank reached without having an endless report card - failing." );
			return;
		}

		// Rank is recorded only while logged in to Facebook.
		if (FacebookProxy.Instance.IsLoggedIn)
		{
			int rank = SingletonBehaviour<FriendTrackerProxy>.Instance.LocalPlayerRank;
			// A lower rank is better, and 0 means none has been stored yet. With a stored 5 and a
			// new 3 the result is 3; with a stored 0 and a new 7 the result is 7.
			if( rank < player.HighestEndlessRank ||
				player.HighestEndlessRank == 0 )
			{
				player.HighestEndlessRank = rank;
			}
		}
	}

	/// <summary>
	/// Every out value gets a default first because C# requires outs to be assigned; the effect is
	/// then always overwritten from the slot.
	/// </summary>
	void GetConsumableTypeAndEffectFromSlot( string slot, out CustomisationMgr.ConsumableType type, out CustomisationMgr.ConsumedEffect effect, out string details )
	{
		type = null;
		effect = CustomisationMgr.ConsumedEffect.Ammo;
		details = string.Empty;
		
		CustomisationMgr mgr = CustomisationMgr.GetFromCustomisationCentral();
		mgr.FindConsumableTypeBySlot(slot, out type);
		effect = CustomisationMgr.ConsumableGroup.GetEffectFromSlot(slot, out details);
	}

	/// <summary>
	/// Counts the bags on the card whose slot resolves to the XP effect.
	/// </summary>
	int GetNumberOfXPBags()
	{
		int result = 0;
		foreach( CustomisationMgr.ConsumableType bag in reportCard.BonusBags )
		{
			CustomisationMgr.ConsumableType type;
			CustomisationMgr.ConsumedEffect effect;
			string details;
			GetConsumableTypeAndEffectFromSlot( bag.slot, out type, out effect, out details );
			if( effect == CustomisationMgr.ConsumedEffect.Bonus_XP01 )
			{
				result++;
			}
		}

		return result;
	}

	bool WillLevelUp( int addedXP )
	{
		player = CustomisationPlayer.GetPersistentInstance();
		return player.GetWouldLevelUp( addedXP );
	}

	/// <summary>
	/// Each bag's multiplier is truncated before summing, so bags of 1.5 and 2.5 give 1 + 2 = 3.
	/// </summary>
	int	CalculateTotalOfType( CustomisationMgr.ConsumedEffect whichEffect )
	{
		int result = 0;
		foreach( CustomisationMgr.ConsumableType bag in reportCard.BonusBags )
		{
			string details;
			CustomisationMgr.ConsumableType type;
			CustomisationMgr.ConsumedEffect effect;
			GetConsumableTypeAndEffectFromSlot( bag.slot, out type, out effect, out details );
			if( effect == whichEffect )
			{
				result += (int)(bag.multiplierValue );
			}
		}

		return result;
	}

	void DoAnalytics()
	{
		AnalyticsAttributes.SessionID sessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
		string[] bonusArray = new string[reportCard.BonusBagsCount];
		for(int i = 0; i < reportCard.BonusBagsCount; i++){
			bonusArray[i] = reportCard.BonusBags[i].swrveID;
		}
		// The event always holds three entries and pads with empty strings; one bag gives [id, "",
		// ""], and bags past the third are left out.
		AnalyticsSubmitter.Instance.Submit(
			new EndlessModeSuccessScreenAnalyticsEvent 
			(
				sessionID, 
				new AnalyticsAttributes.BonusBagsContents(new string[]
				{
					reportCard.BonusBagsCount >= 1 ? reportCard.BonusBags[0].swrveID : string.Empty,
					reportCard.BonusBagsCount >= 2 ? reportCard.BonusBags[1].swrveID : string.Empty,
					reportCard.BonusBagsCount >= 3 ? reportCard.BonusBags[2].swrveID : string.Empty
				})
			)
		);
	}


	/// <summary>
	/// Saves both the overall best wave and the weekly record of wave, enemies killed and perks
	/// used.
	/// </summary>
	void SaveProgressionToCloud( FrontendEndlessReportCard card )
	{
		SingletonBehaviour<FriendTrackerProxy>.Instance.SaveEndlessProgress( card.WaveReached );
		SingletonBehaviour<FriendTrackerProxy>.Instance.SaveWeeklyEndlessProgress( card.WaveReached, card.EnemiesKilled, card.PerksUsed );
	}
}

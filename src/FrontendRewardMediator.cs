/*
 * Drives the results screen after a floor is played, as a frame-by-frame state machine in Update
 * that computes coin, gold and XP rewards from the last report card and hands them to the player.
 * External panels and widgets register themselves here, then report back through the On…Done and
 * On…Finished callbacks, and each callback sets the next state for Update to act on. States that
 * show a panel drop to Idle and wait for that panel's callback, while myDelay holds a state back
 * for a set time unless the player skips. The report card stored by OnLevelComplete is the shared
 * input every reward calculation and branch reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrontendRewardMediator : MonoBehaviour
{
	/// <summary>
	/// One tween instruction for TriggerTweenerSet: every UITweener on the tweener's GameObject
	/// whose tweenGroup matches is played forward, played in reverse, or toggled, as direction
	/// says.
	/// </summary>
	[Serializable]
	public class TweenerTigger
	{
		public UITweener tweener;

		public int tweenGroup;

		public TweenDirection direction = TweenDirection.Toggle;
	}

	public delegate void DoConnectSuccessMethod();

	/// <summary>
	/// Start states trigger a panel or tween and then fall to Idle; the matching Finalise state is
	/// set only by that panel's callback, and Update then picks the next step.
	/// </summary>
	private enum MyState
	{
		Idle = 0,
		FloorFinalise = 1,
		BragStart = 2,
		BragFinalise = 3,
		TowerStart = 4,
		TowerFinalise = 5,
		BossStart = 6,
		BossFinalise = 7,
		DistrictStart = 8,
		DistrictFinalise = 9,
		FailureFinalise = 10,
		FloorCompleteDone = 11,
		RankingFinalise = 12,
		MoneyFinalise = 13,
		XPFinalise = 14,
		UnlockStart = 15,
		UnlockFinalise = 16,
		RateMyApp = 17
	}

	public enum SubtotalType
	{
		TotalScore = 0,
		TotalTime = 1,
		ScoreMoney = 2,
		TimeMoney = 3,
		AccessoriesMoney = 4,
		TattoosMoney = 5,
		FloorMoney = 6,
		FloorFailureMoney = 7,
		ChallengesMoney = 8,
		TimeBonus = 9
	}

	public enum TweenDirection
	{
		Forward = 0,
		Reverse = 1,
		Toggle = 2
	}

	/// <summary>
	/// Identifies which count-up animation finished; OnMoneyCountingUpFinished maps each value to a
	/// Finalise state and ignores NotApplicable.
	/// </summary>
	public enum WhatFinished
	{
		FloorCount = 0,
		FloorFailureCount = 1,
		TowerCount = 2,
		BossCount = 3,
		DistrictCount = 4,
		NotApplicable = 5
	}

	public UILabel floorFinalScoreLabel;

	public float floorDisplayTime = 1.3f;

	public float bragDisplayTime = 1f;

	public UILabel failureFinalScoreLabel;

	public float towerDisplayTime = 2.3f;

	public TweenerTigger[] bossCompleteTweens;

	public float bossDisplayTime = 1.8f;

	public TweenerTigger[] rewardsCompleteTweens;

	public TweenerTigger[] failureCompleteTweens;

	/// <summary>
	/// Read and advanced only in Update; the public callbacks write it directly and expect to find
	/// it in Idle.
	/// </summary>
	private MyState myState = MyState.Idle;

	private CustomisationPlayer playerInstance;

	private CustomisationMgr customisationMgr;

	private FrontendRewardNoisyIcon timeRecordIcon;

	private FrontendRewardNoisyIcon scoreRecordIcon;

	private FrontendRewardNoisyIcon tattooCashBonusIcon;

	private FrontendRewardNoisyIcon totalCashBonusIcon;

	/// <summary>
	/// Set by OnClickSkip and never cleared in this class, so once the player skips, every later
	/// myDelay is ignored for the rest of this component's life.
	/// </summary>
	private bool isSkipping;

	/// <summary>
	/// Floor coins after the cash multiplier, set in FloorFinalise and later paid out, and used to
	/// seed the countdown, by OnSuccessScreenDone.
	/// </summary>
	private int totalMoneyForCollection;

	private LevelManager myLevelMgr;

	private FrontendMoneyValue moneyValue;

	private FrontendCharacterProgressBar progressBar;

	private FrontendRewardXP xpReward;

	private FrontendMoneyCountdown moneyCountdown;

	public TweenerTigger[] moneyCompleteTweens;

	private float xpMultiplier;

	private float cashMultiplier;

	private bool hasTriggeredLevelUp;

	/// <summary>
	/// Set before a tower or district gold payout; while true, the TowerFinalise and
	/// DistrictFinalise states return at once each frame without changing state, and nothing in
	/// this class sets it back to false.
	/// </summary>
	public bool ifconnecting;

	public DoConnectSuccessMethod ConnectSuccess;

	/// <summary>
	/// A negative value means no pending wait; a value of zero or more is counted down by
	/// Time.deltaTime before the current state runs, so 1.3 at 60 frames per second holds the state
	/// for about 78 frames.
	/// </summary>
	private float myDelay = -1f;

	/// <summary>
	/// Starts as an empty card, so the properties below read default flags until OnLevelComplete
	/// stores a real one.
	/// </summary>
	private FrontendReportCard lastReport = new FrontendReportCard();

	public int towerCompleteGold
	{
		get;
		private set;
	}

	public int districtCompleteGold
	{
		get;
		private set;
	}

	/// <summary>
	/// True when the player's cash end modifier, truncated to an int, is at least 1.
	/// </summary>
	public bool HasTattooPerkBonus
	{
		get
		{
			return GetTattoosMoney() > 0;
		}
	}

	/// <summary>
	/// The milestone properties report a tower, district or unlock only on a first play, never on a
	/// replay.
	/// </summary>
	public bool HasCompletedTower
	{
		get
		{
			if (lastReport == null)
			{
				return false;
			}
			return lastReport.isTowerComplete && !lastReport.isReplayPlay;
		}
	}

	public bool IsNewTowerUnlocked
	{
		get
		{
			if (lastReport == null)
			{
				return false;
			}
			return lastReport.isNewTowerUnlocked && !lastReport.isReplayPlay;
		}
	}

	public bool HasCompletedDistrict
	{
		get
		{
			if (lastReport == null)
			{
				return false;
			}
			return lastReport.isDistrictComplete && !lastReport.isReplayPlay;
		}
	}

	public bool IsNewDistrictUnlocked
	{
		get
		{
			if (lastReport == null)
			{
				return false;
			}
			return lastReport.isNewDistrictUnlocked && !lastReport.isReplayPlay;
		}
	}

	public bool HasTriggeredLevelUp
	{
		get
		{
			return hasTriggeredLevelUp;
		}
	}

	/// <summary>
	/// Queries the friend tracker on every read, so the answer follows its current data for the
	/// stored floor.
	/// </summary>
	public bool ShouldShowBragPanel
	{
		get => HasABrag();
	}

	/// <summary>
	/// Looks the object up by name on every call; returns null and logs an error if the object is
	/// missing or lacks this component.
	/// </summary>
	public static FrontendRewardMediator GetFromCustomisationCentral()
	{
		string name = "CustomisationCentral";
		GameObject gameObject = GameObject.Find(name);
		if ((bool)gameObject)
		{
			FrontendRewardMediator mediator = gameObject.GetComponent<FrontendRewardMediator>();
			if (mediator == null)
			{
				NTExtensions.LogErrorTime("Found the \"" + name + "\" game object but it does not have a FrontendRewardMediator component on it");
			}
			else
			{
				return mediator;
			}
		}
		else
		{
			NTExtensions.LogErrorTime("Could not find the \"" + name + "\" game object. It is created as part of the main menu");
		}
		return null;
	}

	/// <summary>
	/// Keeps one icon per condition, so a later registration for the same condition replaces the
	/// earlier one; any other condition is only logged.
	/// </summary>
	public void RegisterNoisyIcon(FrontendRewardNoisyIcon noisyIcon, FrontendRewardNoisyIcon.Condition condition)
	{
		if (condition == FrontendRewardNoisyIcon.Condition.ScoreRecord)
		{
			scoreRecordIcon = noisyIcon;
		}
		else if (condition == FrontendRewardNoisyIcon.Condition.TimeRecord)
		{
			timeRecordIcon = noisyIcon;
		}
		else if (condition == FrontendRewardNoisyIcon.Condition.TattooCashBonus)
		{
			tattooCashBonusIcon = noisyIcon;
		}
		else if (condition == FrontendRewardNoisyIcon.Condition.TotalCashBonus)
		{
			totalCashBonusIcon = noisyIcon;
		}
		else
		{
			NTExtensions.LogErrorTime("No idea what the condition " + condition.ToString() + " means.");
		}
	}

	public void RegisterMoneyValue(FrontendMoneyValue newMoneyValue)
	{
		moneyValue = newMoneyValue;
	}

	public void RegisterCharacterProgressBar(FrontendCharacterProgressBar newProgressBar)
	{
		progressBar = newProgressBar;
	}

	public void RegisterXPReward(FrontendRewardXP newXPReward)
	{
		xpReward = newXPReward;
	}

	public void RegisterMoneyCountdown(FrontendMoneyCountdown newMoneyCountdown)
	{
		moneyCountdown = newMoneyCountdown;
	}

	/// <summary>
	/// Tower and district counts are logged as unexpected but still advance the machine; the floor
	/// count leads to FloorFinalise, where the coin total is computed.
	/// </summary>
	public void OnMoneyCountingUpFinished(WhatFinished whatFinished)
	{
		if (whatFinished == WhatFinished.FloorCount)
		{
			myState = MyState.FloorFinalise;
		}
		else if (whatFinished == WhatFinished.TowerCount)
		{
			NTExtensions.LogWarningTime("Don't expect the completed tower to use a money countered upper.");
			myState = MyState.TowerFinalise;
		}
		else if (whatFinished == WhatFinished.BossCount)
		{
			myState = MyState.BossFinalise;
		}
		else if (whatFinished == WhatFinished.DistrictCount)
		{
			NTExtensions.LogWarningTime("Don't expect the completed district to use a money countered upper.");
			myState = MyState.DistrictFinalise;
		}
		else if (whatFinished == WhatFinished.FloorFailureCount)
		{
			myState = MyState.FailureFinalise;
		}
		else if (whatFinished != WhatFinished.NotApplicable)
		{
			NTExtensions.LogErrorTime("Unknown enum value: " + whatFinished.ToString());
		}
	}

	/// <summary>
	/// Must run before the reward screen uses any values here, because every calculation and branch
	/// reads the stored card.
	/// </summary>
	public void OnLevelComplete(FrontendReportCard reportCard)
	{
		lastReport = reportCard;
		// A failure caused by running out of time does not lock level health; other failures do.
		if (reportCard.result == FrontendReportCard.Result.Failure && !reportCard.isOutOfTime)
		{
			playerInstance.SetLevelHealthLock();
		}
		// The report's district, tower and floor are passed minus one, because the friend tracker
		// takes indices one lower than the report's numbers; the first friend found is the one
		// bragged about.
		if (this.HasABrag())
		{
			List<FriendProgressItem> list = SingletonBehaviour<FriendTrackerProxy>.Instance.FriendsInFloor(lastReport.district - 1, lastReport.tower - 1, lastReport.floor - 1);
			SetupBragPanel(list[0]);
		}
	}

	private void OnNotificationsDone()
	{
		if (moneyCompleteTweens != null)
		{
			TriggerTweenerSet(moneyCompleteTweens);
		}
	}

	/// <summary>
	/// Supplies the figures a subtotal widget counts up, plus an optional action it runs partway
	/// through to fire a record or bonus icon; unknown types log an error and return zeros.
	/// </summary>
	public void GetWorkingValues(SubtotalType subtotalType, out int primaryValue, out bool hasSecondary, out int secondaryValue, out System.Action midWayAction)
	{
		if (subtotalType == SubtotalType.TotalScore)
		{
			primaryValue = lastReport.score;
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = DoScoreRecord;
		}
		else if (subtotalType == SubtotalType.TotalTime)
		{
			// Converting the time span's milliseconds to int throws an OverflowException for times
			// beyond the int range, about 24.8 days.
			primaryValue = Convert.ToInt32(lastReport.levelTime.TotalMilliseconds);
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = DoTimeRecord;
		}
		else if (subtotalType == SubtotalType.FloorMoney)
		{
			primaryValue = GetFloorCompleteMoney(lastReport.district, lastReport.tower, lastReport.floor, true, lastReport.isReplayPlay);
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = null;
		}
		else if (subtotalType == SubtotalType.FloorFailureMoney)
		{
			primaryValue = GetFloorCompleteMoney(lastReport.district, lastReport.tower, lastReport.floor, false, lastReport.isReplayPlay);
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = null;
		}
		else if (subtotalType == SubtotalType.ScoreMoney)
		{
			primaryValue = GetScoreMoney(lastReport.district, lastReport.tower, lastReport.floor, true, lastReport.isReplayPlay, lastReport.scoreStarCount);
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = null;
		}
		else if (subtotalType == SubtotalType.AccessoriesMoney)
		{
			primaryValue = GetAccessoriesMoney();
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = null;
		}
		else if (subtotalType == SubtotalType.TattoosMoney)
		{
			primaryValue = GetTattoosMoney();
			// The secondary value is the multiplied amount rounded up, and it is shown only if it
			// is larger: 10 with a 1.5 multiplier gives 15 and a secondary, while a multiplier of
			// 1 gives 10 and none.
			secondaryValue = Mathf.CeilToInt((float)primaryValue * playerInstance.GetTattooCashMultiplier());
			hasSecondary = secondaryValue > primaryValue;
			midWayAction = DoTattooCashBonus;
		}
		else
		{
			NTExtensions.LogErrorTime("No idea what is being asked for");
			primaryValue = 0;
			hasSecondary = false;
			secondaryValue = 0;
			midWayAction = null;
		}
	}

	public FrontendReportCard GetReportCard()
	{
		return lastReport;
	}

	/// <summary>
	/// Set by OnStartRewardScreen; if that was never called it stays 0 and the reported view time
	/// becomes the full time since startup.
	/// </summary>
	private float RewardDisplayStartedTime;

	public void OnStartRewardScreen()
	{
		this.RewardDisplayStartedTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Pays out the floor coins as a coroutine, so the caller must run it with StartCoroutine for
	/// the later steps to happen.
	/// </summary>
	public IEnumerator OnSuccessScreenDone()
	{
		this.myState = MyState.Idle;
	    SingletonBehaviour<AutoCtrol>.Instance.ifsuccessComPlete = true;
		SingletonBehaviour<AutoCtrol>.Instance.towerCompleteGetCoin = this.totalMoneyForCollection;
		Debug.Log("当通过关卡的结果"+ this.totalMoneyForCollection);
		SingletonBehaviour<AutoCtrol>.Instance.DoUmengMethodOnTowerFinished();
		// Waits for the coin award to finish so that the player's network error flag read on the
		// next line reflects this award.
		yield return StartCoroutine(this.playerInstance.AddCoinEarned (this.totalMoneyForCollection));
		// On a network error, nothing below runs: the bonus is not marked claimed, nothing is
		// saved, and no countdown, friend progress or analytics event follows.
		if (!this.playerInstance.IFHaveErrorOnNet) {
			this.DoMoneyCountdown();
			// Progression data uses slot 0 and the same one-lower indices as the friend tracker;
			// the floor's record is read, marked as bonus claimed and written back before saving.
			LevelProgressionData.FloorCompletionData floorCompletionData = SingletonBehaviour<LevelProgressionData>.Instance.GetFloorCompletionData(0, this.lastReport.district - 1, this.lastReport.tower - 1, this.lastReport.floor - 1);
			floorCompletionData.BonusClaimed = true;
			SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, this.lastReport.district - 1, this.lastReport.tower - 1, this.lastReport.floor - 1, floorCompletionData);
			SingletonBehaviour<SaveData>.Instance.SaveLevelProgression();

			if (FriendTrackerProxy.UseFriendProgressList())
			{
				SingletonBehaviour<FriendTrackerProxy>.Instance.SaveProgress(0, this.lastReport.district - 1, this.lastReport.tower - 1, this.lastReport.floor - 1, !this.lastReport.isReplayPlay);
			}
			if (FacebookProxy.Instance.IsLoggedIn)
			{
				OpenGraphFloor openGraphFloor = new OpenGraphFloor(this.lastReport.district, this.lastReport.tower, this.lastReport.floor);
				openGraphFloor.Complete(false, null);
			}

			if (AnalyticsSubmitter.StartTutorialActive) {
				// View time runs from OnStartRewardScreen to this point, in real time, so it is
				// unaffected by time scale.
				var viewTime = Time.realtimeSinceStartup - this.RewardDisplayStartedTime;
				AnalyticsSubmitter.Instance.Submit(new SkipScreenAnalyticsEvent("Reward_Screen", new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), new AnalyticsAttributes.WasSkipped(this.isSkipping), new AnalyticsAttributes.TimeViewed(TimeSpan.FromSeconds(viewTime))));
				AnalyticsSubmitter.Instance.CheckTutorialComplete();
			}
		}
	}

	/// <summary>
	/// Unsubscribes itself so a later money change does not move the machine again; this
	/// subscription is made in FailureFinalise.
	/// </summary>
	public void OnTotalMoneyFinished()
	{
		myState = MyState.MoneyFinalise;
		if ((bool)moneyValue)
		{
			moneyValue.OnMoneyChangeFinished -= OnTotalMoneyFinished;
		}
	}

	/// <summary>
	/// Subscribed in RankingFinalise and unsubscribed here so that a later bar fill does not repeat
	/// the step.
	/// </summary>
	public void OnXPFinished()
	{
		if ((bool)progressBar)
		{
			progressBar.OnFillFinish -= OnXPFinished;
		}
		if ((bool)xpReward)
		{
			xpReward.AwardXPComplete();
		}
		// On a level up the machine stays where it is, and OnLevelUpPanelDone later sets
		// XPFinalise, which runs the same choice as below. Brag comes first, then tower, boss and
		// district completion, then a newly unlocked tower; only the unlock branch also applies to
		// replays.
		if (!hasTriggeredLevelUp)
		{
			if (!lastReport.isReplayPlay && HasABrag())
			{
				myDelay = bragDisplayTime;
				myState = MyState.BragStart;
			}
			else if (lastReport.isTowerComplete && !lastReport.isReplayPlay)
			{
				myDelay = floorDisplayTime;
				myState = MyState.TowerStart;
			}
			else if (lastReport.isBossComplete && !lastReport.isReplayPlay)
			{
				myDelay = floorDisplayTime;
				myState = MyState.BossStart;
			}
			else if (lastReport.isDistrictComplete && !lastReport.isReplayPlay)
			{
				myDelay = floorDisplayTime;
				myState = MyState.DistrictStart;
			}
			else if (lastReport.isNewTowerUnlocked)
			{
				myDelay = floorDisplayTime;
				myState = MyState.UnlockStart;
			}
			else
			{
				myState = MyState.FloorCompleteDone;
			}
		}
	}

	public void OnClickSkip()
	{
		isSkipping = true;
	}

	public bool IsSkipping()
	{
		return isSkipping;
	}

	/// <summary>
	/// Caches the player, customisation manager and level manager that later steps use; they are
	/// read without null checks.
	/// </summary>
	private void Start()
	{
		playerInstance = CustomisationPlayer.GetPersistentInstance();
		customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		myLevelMgr = SingletonBehaviour<LevelManager>.Instance;
	}

	/// <summary>
	/// Each frame either spends pending delay or runs the current state once; most states either
	/// move to another state or drop to Idle to wait for a callback.
	/// </summary>
	private void Update()
	{
		// Skipping bypasses the wait without clearing myDelay, so the state runs this frame
		// regardless of remaining time.
		if (myDelay >= 0f && !IsSkipping())
		{
			myDelay -= Time.deltaTime;
			return;
		}
		switch (myState)
		{
		default:
			NTExtensions.LogErrorTime("Unknown enum:" + myState.ToString());
			break;
		case MyState.Idle:
			break;
		// Sums every floor coin source, then applies the cash multiplier. For example: bounty 100,
		// star money 50, tattoo money 10 at a 1.5 multiplier giving 15, and pickup bonus 5 make
		// 170, and a cash multiplier of 1.2 gives 204.
		case MyState.FloorFinalise:
		{
			float replayModifier = 1f;
			if (lastReport.isReplayPlay)
			{
				replayModifier = GetReplayModifier(lastReport.district, lastReport.tower, lastReport.floor);
			}
			int floorMoney = GetFloorCompleteMoney(lastReport.district, lastReport.tower, lastReport.floor, true, lastReport.isReplayPlay);
			floorMoney += GetScoreMoney(lastReport.district, lastReport.tower, lastReport.floor, true, lastReport.isReplayPlay, lastReport.scoreStarCount);
			floorMoney += GetAccessoriesMoney();
			// Tattoo money is multiplied and rounded up here, matching the secondary value shown
			// by GetWorkingValues.
			floorMoney += Mathf.CeilToInt(GetTattoosMoney() * playerInstance.GetTattooCashMultiplier());
			floorMoney += SingletonBehaviour<ScoreManager>.Instance.GetTotalBonusType(PickupBonus.BonusType.Money);
			// Money pickup bonuses are purged right after being read so they are counted into only
			// one floor total.
			SingletonBehaviour<ScoreManager>.Instance.PurgeBonuses(PickupBonus.BonusType.Money);
			DoTotalCashBonus();
			playerInstance.AwardingFloorBonuses(out xpMultiplier, out cashMultiplier);
			towerCompleteGold = GetTowerCompleteGold(lastReport.district, lastReport.tower);
			districtCompleteGold = GetDistrictCompleteGold(lastReport.district);
			// Convert.ToInt32 of a float rounds to the nearest integer, with ties to even, rather
			// than truncating.
			totalMoneyForCollection = Convert.ToInt32(floorMoney * cashMultiplier);
			// The amount is formatted with group separators, so 12345 shows as 12,345 in an
			// English culture; the prefix is NGUI color markup around a symbol.
			floorFinalScoreLabel.text = "[FFFFFF]{[-]" + string.Format("{0:n0}", totalMoneyForCollection);
			floorFinalScoreLabel.MarkAsChanged();
			NGUITools.SetActive(floorFinalScoreLabel.gameObject, true);
			NotifyEventDistributor();
			myState = MyState.Idle;
			break;
		}
		// Both branches wait floorDisplayTime and then run RankingFinalise, for replays and first
		// plays alike.
		case MyState.MoneyFinalise:
			if (lastReport.isReplayPlay)
			{
				myDelay = floorDisplayTime;
				myState = MyState.RankingFinalise;
			}
			else
			{
				myDelay = floorDisplayTime;
				myState = MyState.RankingFinalise;
			}
			break;
		// Reached from OnLevelUpPanelDone after a level up, and repeats the choice OnXPFinished
		// makes when there was none.
		case MyState.XPFinalise:
			if (!lastReport.isReplayPlay && HasABrag())
			{
				myDelay = bragDisplayTime;
				myState = MyState.BragStart;
			}
			else if (lastReport.isTowerComplete && !lastReport.isReplayPlay)
			{
				myDelay = floorDisplayTime;
				myState = MyState.TowerStart;
			}
			else if (lastReport.isBossComplete && !lastReport.isReplayPlay)
			{
				myDelay = floorDisplayTime;
				myState = MyState.BossStart;
			}
			else if (lastReport.isDistrictComplete && !lastReport.isReplayPlay)
			{
				myDelay = floorDisplayTime;
				myState = MyState.DistrictStart;
			}
			else if (lastReport.isNewTowerUnlocked)
			{
				myDelay = floorDisplayTime;
				myState = MyState.UnlockStart;
			}
			else
			{
				myState = MyState.FloorCompleteDone;
			}
			break;
		// A failed floor pays only the failure-scaled bounty times the cash multiplier; stars,
		// tattoos and pickups are not added.
		case MyState.FailureFinalise:
		{
			int towerCompleteGoldTemp = GetFloorCompleteMoney(lastReport.district, lastReport.tower, lastReport.floor, false, lastReport.isReplayPlay);
			playerInstance.AwardingFloorBonuses(out xpMultiplier, out cashMultiplier);
			towerCompleteGoldTemp = Convert.ToInt32((float)towerCompleteGoldTemp * cashMultiplier);
			if ((bool)moneyValue)
			{
				// Lets the money display's change-finished event move the machine on through
				// OnTotalMoneyFinished into the XP ranking step.
				moneyValue.OnMoneyChangeFinished += OnTotalMoneyFinished;
			}
			SingletonBehaviour<AutoCtrol>.Instance.ifsuccessComPlete = false;
			SingletonBehaviour<AutoCtrol>.Instance.towerCompleteGetCoin = towerCompleteGoldTemp;
			Debug.Log("当通过关卡的结果"+ towerCompleteGoldTemp);
			SingletonBehaviour<AutoCtrol>.Instance.DoUmengMethodOnTowerFinished();
			StartCoroutine(playerInstance.AddCoinEarned(towerCompleteGoldTemp));
			failureFinalScoreLabel.text = "[FFFFFF]{[-]" + string.Format("{0:n0}", towerCompleteGoldTemp);
			failureFinalScoreLabel.MarkAsChanged();
			NGUITools.SetActive(failureFinalScoreLabel.gameObject, true);
			TriggerTweenerSet(failureCompleteTweens);
			myState = MyState.Idle;
			break;
		}
		case MyState.BragStart:
			myState = MyState.Idle;
			break;
		// After the brag panel, a newly unlocked tower leads to the app rating prompt rather than
		// UnlockStart.
		case MyState.BragFinalise:
			if (lastReport.isTowerComplete && !lastReport.isReplayPlay)
			{
				myDelay = floorDisplayTime;
				myState = MyState.TowerStart;
			}
			else if (lastReport.isBossComplete && !lastReport.isReplayPlay)
			{
				myDelay = towerDisplayTime;
				myState = MyState.BossStart;
			}
			else if (lastReport.isDistrictComplete && !lastReport.isReplayPlay)
			{
				myDelay = towerDisplayTime;
				myState = MyState.DistrictStart;
			}
			else if (lastReport.isNewTowerUnlocked)
			{
				myDelay = floorDisplayTime;
				myState = MyState.RateMyApp;
			}
			else
			{
				myState = MyState.FloorCompleteDone;
			}
			break;
		case MyState.TowerStart:
			towerCompleteGold = GetTowerCompleteGold(lastReport.district, lastReport.tower);
			myState = MyState.Idle;
			break;
		// The guard means tower gold is sent at most once while the flag stays set, even if this
		// state is entered again.
		case MyState.TowerFinalise:
			if (ifconnecting)
				return;//多次连接网络，避免通过关卡获取多次奖励。
		   // Gold is passed to the player's add coroutine without waiting for it, and the machine
		   // moves on in the same frame.
		   ifconnecting = true;;
		SingletonBehaviour<AutoCtrol>.Instance.ifsuccessComPlete = true;

			SingletonBehaviour<AutoCtrol>.Instance.towerCompleteGetGold = this.towerCompleteGold;
			SingletonBehaviour<AutoCtrol>.Instance.DoUmengMethodOnTowerFinished();

			StartCoroutine(playerInstance.AddGoldEarned(towerCompleteGold));
			if (lastReport.isBossComplete && !lastReport.isReplayPlay)
			{
				myDelay = towerDisplayTime;
				myState = MyState.BossStart;
			}
			else if (lastReport.isDistrictComplete && !lastReport.isReplayPlay)
			{
				myDelay = towerDisplayTime;
				myState = MyState.DistrictStart;
			}
			else
			{
				myState = MyState.FloorCompleteDone;
			}
			break;
		case MyState.RateMyApp:
			NTExtensions.LogTime("Asking user to rate the app");
			AppRatingProxy.Instance.AskForReview(Localization.instance.Get("RateMyAppTitle"), Localization.instance.Get("RateMyAppMessage"));
			myState = MyState.FloorCompleteDone;
			break;
		case MyState.BossStart:
			TriggerTweenerSet(bossCompleteTweens);
			myState = MyState.Idle;
			break;
		case MyState.BossFinalise:
			if (lastReport.isDistrictComplete && !lastReport.isReplayPlay)
			{
				myDelay = bossDisplayTime;
				myState = MyState.DistrictStart;
			}
			else if (lastReport.isNewTowerUnlocked)
			{
				myDelay = floorDisplayTime;
				myState = MyState.UnlockStart;
			}
			else
			{
				myState = MyState.FloorCompleteDone;
			}
			break;
		// Recomputes district gold so the district panel can read it through GetDisplayMoneyValue
		// before the payout in DistrictFinalise.
		case MyState.DistrictStart:
			districtCompleteGold = GetDistrictCompleteGold(lastReport.district);
			myState = MyState.Idle;
			break;
		case MyState.DistrictFinalise:
			if (ifconnecting)
				return;
			ifconnecting = true;
			StartCoroutine(playerInstance.AddGoldEarned(districtCompleteGold));
			if (lastReport.isNewTowerUnlocked)
			{
				myDelay = floorDisplayTime;
				myState = MyState.UnlockStart;
			}
			else
			{
				myState = MyState.FloorCompleteDone;
			}
			break;
		case MyState.UnlockStart:
			myState = MyState.Idle;
			break;
		case MyState.UnlockFinalise:
			myState = MyState.FloorCompleteDone;
			break;
		// Plays the closing tweens and then runs the notifications step, which plays the money
		// tweens.
		case MyState.FloorCompleteDone:
			TriggerTweenerSet(rewardsCompleteTweens);
			// Because && binds tighter than ||, a level up alone takes the delayed path; otherwise
			// a tower, district or boss completion is needed, and only on a first play.
			if (hasTriggeredLevelUp || (lastReport.isTowerComplete || lastReport.isDistrictComplete || lastReport.isBossComplete) && !lastReport.isReplayPlay)
			{
				// Invoke finds the method by its name string, so renaming OnNotificationsDone
				// makes this delayed call silently do nothing.
				Invoke("OnNotificationsDone", 1.8f);
			}
			else
			{
				OnNotificationsDone();
			}
			myState = MyState.Idle;
			break;
		// XP is awarded only on success, scaled by the XP multiplier from FloorFinalise or
		// FailureFinalise, plus any XP pickups; on failure only the pickups count.
		case MyState.RankingFinalise:
		{
				if ((bool)progressBar)
				{
					progressBar.OnFillFinish += OnXPFinished;
				}
				int levelXP = ((lastReport.result == FrontendReportCard.Result.Success) ? customisationMgr.GetFloorCompleteXP(lastReport.district, lastReport.tower, lastReport.floor) : 0);
				int earnedXP = Convert.ToInt32(levelXP * xpMultiplier);
				earnedXP += SingletonBehaviour<ScoreManager>.Instance.GetTotalBonusType(PickupBonus.BonusType.XP);
				// XP pickups are purged after being read so the next floor does not add them
				// again.
				SingletonBehaviour<ScoreManager>.Instance.PurgeBonuses(PickupBonus.BonusType.XP);
				int currentLevel = playerInstance.GetCurrentLevel();
				playerInstance.AddXP(earnedXP);
				// Comparing the level before and after AddXP detects a level up even if the XP
				// spans several levels; OnXPFinished reads this flag.
				hasTriggeredLevelUp = currentLevel < playerInstance.GetCurrentLevel();
				myState = MyState.Idle;
				break;
		}
		}
	}

	/// <summary>
	/// Applies each instruction to every UITweener component on the target GameObject whose group
	/// matches, so one entry can drive several tweens at once.
	/// </summary>
	private static void TriggerTweenerSet(TweenerTigger[] tweenerSet)
	{
		foreach (TweenerTigger tweenerTigger in tweenerSet)
		{
			// Null entries and entries without a tweener are skipped.
			if (tweenerTigger == null || !(tweenerTigger.tweener != null))
			{
				continue;
			}
			UITweener[] components = tweenerTigger.tweener.GetComponents<UITweener>();
			foreach (UITweener uITweener in components)
			{
				if (uITweener.tweenGroup == tweenerTigger.tweenGroup)
				{
					if (tweenerTigger.direction == TweenDirection.Toggle)
					{
						uITweener.Toggle();
					}
					else
					{
						// Starts the tween in the chosen direction and then calls Reset on it.
						uITweener.Play(tweenerTigger.direction == TweenDirection.Forward);
						uITweener.Reset();
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses map data when the floor has an entry, else the manager's bounty. For example, a bounty
	/// of 200 with a failure modifier of 0.25 and a replay modifier of 0.5 gives floor(200 × 0.25 ×
	/// 0.5) = 25.
	/// </summary>
	private int GetFloorCompleteMoney(int districtNumber, int towerNumber, int floorNumber, bool success, bool isRepeatPlay)
	{
		CustomisationMapData persistentInstance = CustomisationMapData.GetPersistentInstance();
		CustomisationMapData.MapFloor floorData = persistentInstance.GetFloorData(districtNumber, towerNumber, floorNumber);
		if (floorData != null)
		{
			// A replay scales by the floor's replay modifier and a failure by its failure
			// modifier; success on a first play pays the full bounty.
			float replayScale = (isRepeatPlay ? floorData.replayModifier : 1f);
			float failureScale = (success ? 1f : floorData.failureModifier);
			return Mathf.FloorToInt(floorData.floorBounty * failureScale * replayScale);
		}
		return customisationMgr.GetFloorBounty(districtNumber, towerNumber, floorNumber, success, isRepeatPlay);
	}

	/// <summary>
	/// Searches entries whose DistrictNumber matches, then the inner list for a matching
	/// TowerNumber, and returns the first hit's CompleteGold; no match logs a warning and pays 0.
	/// </summary>
	private int GetTowerCompleteGold(int districtNumber, int towerNumber)
	{
		List<FloorRewards.TowerLookupData> allFloorRewardDatas = customisationMgr.FloorRewardsData.AllFloorRewardDatas;
		foreach (FloorRewards.TowerLookupData towerLookupData in allFloorRewardDatas)
		{
			if (towerLookupData.DistrictNumber != districtNumber)
			{
				continue;
			}
			List<FloorRewards.FloorLookupData> towerData = towerLookupData.TowerData;
			foreach (FloorRewards.FloorLookupData floorLookupData in towerData)
			{
				if (floorLookupData.TowerNumber == towerNumber)
				{
					return floorLookupData.CompleteGold;
				}
			}
		}
		NTExtensions.LogWarningTime("No entry found for Tower Complete Gold for District " + districtNumber + " Tower " + towerNumber);
		return 0;
	}

	/// <summary>
	/// District gold comes from the first outer entry with the matching district number, not from
	/// its per-tower data; no match gives 0.
	/// </summary>
	private int GetDistrictCompleteGold(int districtNumber)
	{
		List<FloorRewards.TowerLookupData> allFloorRewardDatas = customisationMgr.FloorRewardsData.AllFloorRewardDatas;
		foreach (FloorRewards.TowerLookupData towerLookupData in allFloorRewardDatas)
		{
			if (towerLookupData.DistrictNumber == districtNumber)
			{
				return towerLookupData.CompleteGold;
			}
		}
		NTExtensions.LogWarningTime("No entry found for District Complete Gold for District " + districtNumber);
		return 0;
	}

	/// <summary>
	/// The star count indexes the bounty table directly, so it must be a valid index into that
	/// floor's star bounties. Replays do not scale this amount.
	/// </summary>
	private int GetScoreMoney(int districtNumber, int towerNumber, int floorNumber, bool success, bool isRepeatPlay, int starCount)
	{
		CustomisationMapData persistentInstance = CustomisationMapData.GetPersistentInstance();
		CustomisationMapData.MapFloor floorData = persistentInstance.GetFloorData(districtNumber, towerNumber, floorNumber);
		if (floorData != null)
		{
			float failureScale = (success ? 1f : floorData.failureModifier);
			// Rounds down after failure scaling; the fallback path below applies no scaling at
			// all.
			return Mathf.FloorToInt(floorData.starBounty[starCount] * failureScale);
		}
		return customisationMgr.GetStarBounty(districtNumber, towerNumber, floorNumber)[starCount];
	}

	private int GetAccessoriesMoney()
	{
		return 0;
	}

	/// <summary>
	/// Reads the player's cash end modifier and truncates it toward zero, so 9.9 counts as 9.
	/// </summary>
	private int GetTattoosMoney()
	{
		int result = 0;
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		result += (int)persistentInstance.GetCashEndModifier();
		return result;
	}

	private float GetReplayModifier(int districtNumber, int towerNumber, int floorNumber)
	{
		return customisationMgr.GetReplayModifier(districtNumber, towerNumber, floorNumber);
	}

	private void DoScoreRecord()
	{
		if (lastReport.isNewHighScore && (bool)scoreRecordIcon)
		{
			scoreRecordIcon.Fire();
		}
	}

	private void DoTimeRecord()
	{
		if (lastReport.isNewFastestTime && (bool)timeRecordIcon)
		{
			timeRecordIcon.Fire();
		}
	}

	/// <summary>
	/// The string returned by the buff check is passed on to the icon to display.
	/// </summary>
	private void DoTattooCashBonus()
	{
		string empty;
		if ((bool)tattooCashBonusIcon && playerInstance.HasTattooBuff(out empty))
		{
			tattooCashBonusIcon.Fire(true, empty);
		}
	}

	private void DoTotalCashBonus()
	{
		string empty;
		if ((bool)totalCashBonusIcon && playerInstance.HasTotalCashBuff(out empty))
		{
			totalCashBonusIcon.Fire(true, empty);
		}
	}

	private void DoMoneyCountdown()
	{
		if ((bool)moneyCountdown)
		{
			moneyCountdown.SetInitialMoney(totalMoneyForCollection);
		}
	}

	/// <summary>
	/// True when at least one friend has progress on this floor, using indices one lower than the
	/// report's numbers.
	/// </summary>
	private bool HasABrag()
	{
		List<FriendProgressItem> list = SingletonBehaviour<FriendTrackerProxy>.Instance.FriendsInFloor(lastReport.district - 1, lastReport.tower - 1, lastReport.floor - 1);
		if (list.Count > 0)
		{
			return true;
		}
		return false;
	}

	public FriendBragPopulator bragPopulator;

	private void SetupBragPanel(FriendProgressItem friend)
	{
		if ((bool)bragPopulator)
		{
			bragPopulator.DisplayBragFriend(friend);
		}
	}

	/// <summary>
	/// The panel callbacks each log a warning if the machine is not Idle, but always set their
	/// Finalise state anyway.
	/// </summary>
	public void OnBragPanelDone()
	{
		if (myState != MyState.Idle)
		{
			NTExtensions.LogWarningTime("We expected the Reward mediator to be in the idle state waiting for a call back.");
		}
		myState = MyState.BragFinalise;
	}

	public void OnTowerCompletePanelDone()
	{
		if (myState != MyState.Idle)
		{
			NTExtensions.LogWarningTime("We expected the Reward mediator to be in the idle state waiting for a call back.");
		}
		myState = MyState.TowerFinalise;
	}

	public void OnDistrictCompletePanelDone()
	{
		if (myState != MyState.Idle)
		{
			NTExtensions.LogWarningTime("We expected the Reward Medaitor to be in the idle state waiting for a call back.");
		}
		myState = MyState.DistrictFinalise;
	}

	public void OnLevelUpPanelDone()
	{
		if (myState != MyState.Idle)
		{
			NTExtensions.LogWarningTime("We expected the reward mediator to be in the idle state waiting for a call back.");
		}
		myState = MyState.XPFinalise;
	}

	public void OnTowerUnlockPanelDone()
	{
		if (myState != MyState.Idle)
		{
			NTExtensions.LogWarningTime("We expected the Reward mediator to be in the idle state waiting for a call back.");
		}
		myState = MyState.UnlockFinalise;
	}

	public void OnRankingComplete()
	{
		if (myState != MyState.Idle)
		{
			NTExtensions.LogWarningTime("We expected the Reward Medaitor to be in the idle state waiting for a call back.");
		}
		myState = MyState.RankingFinalise;
	}

	/// <summary>
	/// Returns the tower or district gold computed by the latest FloorFinalise, TowerStart or
	/// DistrictStart; any other value logs an error and gives 0.
	/// </summary>
	public int GetDisplayMoneyValue(FrontendRewardMoneyValue.RewardValue whichMoney)
	{
		if (whichMoney == FrontendRewardMoneyValue.RewardValue.TowerCompleteGold)
		{
			return towerCompleteGold;
		}
		if (whichMoney == FrontendRewardMoneyValue.RewardValue.DistrictCompleteGold)
		{
			return districtCompleteGold;
		}
		NTExtensions.LogErrorTime("Unknown enum value: " + whichMoney.ToString());
		return 0;
	}

	/// <summary>
	/// Returns the display name of the report's district, or of the newly unlocked tower; the tower
	/// name is empty when no tower was unlocked.
	/// </summary>
	public string GetNextUnlockedDisplayValue(FrontendRewardNextUnlockedValue.UnlockedItem whichUnlocked)
	{
		string name;
		if (whichUnlocked == FrontendRewardNextUnlockedValue.UnlockedItem.District)
		{
			myLevelMgr.GetDistrictDisplayName(out name, lastReport.district);
		}
		else if (whichUnlocked == FrontendRewardNextUnlockedValue.UnlockedItem.Tower)
		{
			if (!lastReport.isNewTowerUnlocked)
			{
				return string.Empty;
			}
			int whichDistrictUnlocked = lastReport.whichDistrictUnlocked;
			int whichTowerUnlocked = lastReport.whichTowerUnlocked;
			// If the unlocked tower has no name at that index, the name of tower 0 in the next
			// district is used instead.
			if (!myLevelMgr.GetTowerDisplayName(out name, whichDistrictUnlocked, whichTowerUnlocked))
			{
				myLevelMgr.GetTowerDisplayName(out name, whichDistrictUnlocked + 1, 0);
			}
		}
		else
		{
			NTExtensions.LogErrorTime(string.Empty);
			name = string.Empty;
		}
		return name;
	}

	/// <summary>
	/// Called from FloorFinalise; raises a rank event only when the card marks the first three-star
	/// result.
	/// </summary>
	private void NotifyEventDistributor()
	{
		if (lastReport.isFirstThreeStar)
		{
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.BadassRank));
		}
	}
}

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class CustomisationPlayer : MonoBehaviour
{
#region Floor Upgrades
	/// <summary>
	/// Both multipliers start at 1, and ApplyMultiplier folds in each equipped tattoo buff, then
	/// each temporary upgrade, then each time-based upgrade. The call is not read-only: every call
	/// also resolves the temporary loadout, so calling it twice for one floor charges floor-limited
	/// upgrades twice.
	/// </summary>
	public void AwardingFloorBonuses( out float xpMultiplier, out float cashMultiplier )
	{
		xpMultiplier = 1.0f;
		cashMultiplier = 1.0f;
		
		foreach ( Upgrade upgrade in GetEquippedTattooBuffs() )
		{
			ApplyMultiplier( upgrade.upgrade, ref xpMultiplier, ref cashMultiplier );
		}

		foreach ( TemporaryUpgrade upgrade in temporaryUpgrades )
		{
			ApplyMultiplier( upgrade.upgrade, ref xpMultiplier, ref cashMultiplier );
		}

		// Resolving after the temporary loop means upgrades that run out on this floor still add
		// to this floor's multipliers before RemoveAll drops them. Moving the call above that loop
		// would lose their last bonus.
		ResolveTemporaryUpgrades();

		foreach ( TimeBasedUpgrade timeBasedUpgrade in timeBasedUpgrades )
		{
			ApplyMultiplier( timeBasedUpgrade.upgrade, ref xpMultiplier, ref cashMultiplier );
		}
	}

	/// <summary>
	/// Only wave-limited TemporaryUpgrade entries in the loadout lose one from numOfLimit.
	/// Floor-limited entries and entries that are not TemporaryUpgrade are left as they are.
	/// </summary>
	public void RemoveExpiredWaveBasedUpgrades()
	{
		foreach ( Upgrade upgrade in temporaryUpgradeLoadout )
		{
			if ( upgrade is TemporaryUpgrade )
			{
				TemporaryUpgrade temporaryUpgrade = upgrade as TemporaryUpgrade;
				if ( temporaryUpgrade.howLimited == TemporaryUpgrade.LimitedBy.Waves )
				{
					--temporaryUpgrade.numOfLimit;
					upgradesUpdated = true;
				}
			}
		}
		// RemoveAll scans temporaryUpgrades rather than the loadout, so any entry that
		// IsUpgradeUsedUp reports is dropped, whether or not it was charged in this call.
		temporaryUpgrades.RemoveAll( IsUpgradeUsedUp );
		// Clearing the loadout after charging means a second call, made before the loadout is
		// filled again, decrements nothing.
		temporaryUpgradeLoadout.Clear();
	}

	// Note - this appears to only be operating for temporary upgrades - only used within the temporaryupgrades-block
	public void ResolveTemporaryUpgrades()
	{
		// Floor-limited upgrades lose one count per call. Wave-limited ones are set to zero at
		// once, so finishing a floor ends them however many waves remain, for example 3 becomes 0.
		foreach ( Upgrade upgrade in temporaryUpgradeLoadout )
		{
			if ( upgrade is TemporaryUpgrade )
			{
				TemporaryUpgrade temporaryUpgrade = upgrade as TemporaryUpgrade;
				if ( temporaryUpgrade.howLimited == TemporaryUpgrade.LimitedBy.Floors )
				{
					--temporaryUpgrade.numOfLimit;
					upgradesUpdated = true;
				}
				else if ( temporaryUpgrade.howLimited == TemporaryUpgrade.LimitedBy.Waves )
				{
					temporaryUpgrade.numOfLimit = 0;
					upgradesUpdated = true;
				}
			}
		}

		// perkValues is computed before RemoveAll, so it reflects the list while it still holds
		// the upgrades that are about to be dropped.
		SingletonBehaviour<AutoCtrol>.Instance.perkValues = HasTemporaryTest();

		temporaryUpgrades.RemoveAll( IsUpgradeUsedUp );
		temporaryUpgradeLoadout.Clear();

		// The ifunityPowerAdd flag is cleared on every resolve, so it lasts one floor at most.
		if ( ifunityPowerAdd )
		{
			ifunityPowerAdd = false;
		}
	}
#endregion

	/// <summary>
	/// Removes every temporary upgrade that the translated perk IsUpgradeTo. Matches are first
	/// gathered into a separate list, because removing from a List inside its own foreach throws
	/// InvalidOperationException.
	/// </summary>
	public void ResolveEndlessUpgrade( CustomisationMgr.ConsumedEffect effect, CustomisationMgr.ConsumableType type )
	{
		IUpgrade upgradePerk = Translate( effect, type );

		List<TemporaryUpgrade> upgradesToDelete = new List<TemporaryUpgrade>();
		foreach ( TemporaryUpgrade temporaryUpgrade in temporaryUpgrades )
		{
			if ( upgradePerk.IsUpgradeTo( temporaryUpgrade.upgrade ) )
			{
				upgradesToDelete.Add( temporaryUpgrade );
				upgradesUpdated = true;
			}
		}
		
		foreach ( TemporaryUpgrade temporaryUpgrade in upgradesToDelete )
		{
			temporaryUpgrades.Remove( temporaryUpgrade );
		}
	}

	/// <summary>
	/// Returns the perk's multiplier or modifier field. For any other upgrade kind it returns 0,
	/// not 1, so a caller that multiplies by the result must check for this.
	/// </summary>
	public float GetUpgradeModifier( CustomisationMgr.ConsumedEffect effect, CustomisationMgr.ConsumableType type )
	{
		IUpgrade upgradePerk = Translate( effect, type );

		if ( upgradePerk is MultiplierUpgrade )
		{
			return ( upgradePerk as MultiplierUpgrade ).multiplier;
		}
		if ( upgradePerk is ModifierUpgrade )
		{
			return ( upgradePerk as ModifierUpgrade ).modifier;
		}
		return 0.0f;
	}

	/// <summary>
	/// Only temporary upgrades count here, and their TattooCash multipliers are multiplied
	/// together. For example, 1.5 and 2 give 3.0, and no match leaves 1.
	/// </summary>
	public float GetTattooCashMultiplier()
	{
		float multiplier = 1.0f;

		foreach ( TemporaryUpgrade upgrade in temporaryUpgrades )
		{
			MultiplierUpgrade multiplierUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if ( multiplierUpgrade != null )
			{
				if ( multiplierUpgrade.toWhat == MultiplierToWhat.TattooCash )
				{
					multiplier *= multiplierUpgrade.multiplier;
				}
			}
		}

		return multiplier;
	}

	/// <summary>
	/// Reports the HUD icon of the first TattooCash multiplier among the temporary upgrades. If
	/// there is none, iconName is empty and the result is false.
	/// </summary>
	public bool HasTattooBuff( out string iconName )
	{
		foreach ( TemporaryUpgrade upgrade in temporaryUpgrades )
		{
			MultiplierUpgrade multiplierUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if ( multiplierUpgrade != null )
			{
				if ( multiplierUpgrade.toWhat == MultiplierToWhat.TattooCash )
				{
					iconName = multiplierUpgrade.hudIconName;
					return true;
				}
			}
		}

		iconName = string.Empty;
		return false;
	}

	/// <summary>
	/// Permanent upgrades are checked before temporary ones, so a permanent Cash multiplier's icon
	/// wins when both exist. Permanent entries are IUpgrade values themselves, while temporary
	/// entries wrap theirs in .upgrade.
	/// </summary>
	public bool HasTotalCashBuff( out string iconName )
	{
		foreach ( IUpgrade upgrade in permanentUpgrades )
		{
			MultiplierUpgrade multiplierUpgrade = upgrade as MultiplierUpgrade;
			if ( multiplierUpgrade != null )
			{
				if ( multiplierUpgrade.toWhat == MultiplierToWhat.Cash )
				{
					iconName = multiplierUpgrade.hudIconName;
					return true;
				}
			}
		}

		foreach ( TemporaryUpgrade upgrade in temporaryUpgrades )
		{
			MultiplierUpgrade multiplierUpgrade = upgrade.upgrade as MultiplierUpgrade;
			if ( multiplierUpgrade != null )
			{
				if ( multiplierUpgrade.toWhat == MultiplierToWhat.Cash )
				{
					iconName = multiplierUpgrade.hudIconName;
					return true;
				}
			}
		}

		iconName = string.Empty;
		return false;
	}

	public bool GetHasUsedVendingMachines()
	{
		return hasUsedVendingMachines;
	}

	/// <summary>
	/// Marks the save dirty instead of saving, so the flag is written whenever Save next runs.
	/// </summary>
	public void SetHasUsedVendingMachines( bool state )
	{
		hasUsedVendingMachines = state;
		isSaveDirty = true;
	}

	public RateMyAppStatus GetPlayerAppRateState()
	{
		return playerAppRateState;
	}

	public void SetPlayerAppRateState( RateMyAppStatus state )
	{
		playerAppRateState = state;
		isSaveDirty = true;
	}

	public int GetCurrentCoins()
	{
		return mcurrentCoins;
	}

	/// <summary>
	/// Takes one charge: it returns false at zero and otherwise decrements and returns true. The
	/// stamina and power Get* methods below follow the same pattern, so a call that returns true
	/// has already used up the item.
	/// </summary>
	public bool GetPowerAddBlood()
    {
        if(mPowerAddBlood == 0)
        {
            return false;
        }
        mPowerAddBlood--;

        return true;
    }
    
	public bool GetPowerAddTime()
    {
        if(mPowerAddTime == 0)
        {
            return false;
        }
        mPowerAddTime--;

        return true;
    }

	public bool GetStaminaBig()
    {
        if(mStaminaBig == 0)
        {
            return false;
        }
        mStaminaBig--;

        return true;
    }

	public bool GetStaminaSmall()
    {
        if(mStaminaSmall == 0)
        {
            return false;
        }
        mStaminaSmall--;

        return true;
    }

	/// <summary>
	/// Only tests the infinite-stamina count and never decrements it, so it keeps returning true
	/// while the count is positive.
	/// </summary>
	public bool GetStaminInfinity()
    {
        if(mStaminaInfinity > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

	public bool GetPowerAddDamage()
    {
        if(mPowerAddDamage == 0)
        {
            return false;
        }
        mPowerAddDamage--;

        return true;
    }

	public bool GetPowerWeaponTime()
    {
        if(mPowerWeaponTime == 0)
        {
            return false;
        }
        mPowerWeaponTime--;

        return true;
    }

    public int StoryModeStamina
    {
        get
        {
            return mStoryModeStamina;
        }
        set
        {
            mStoryModeStamina = value;
        }
    }

    public int EndlessStamina
    {
        get
        {
            return mEndlessStamina;
        }
        set
        {
            mEndlessStamina = value;
        }
    }

	/// <summary>
	/// The setter adds rather than assigns, so writing 3 raises the count by 3. The getter caps
	/// what it reports at 999, for example a stored 1200 reads as 999, while the field itself is
	/// not capped.
	/// </summary>
	public int getsetTimesaAddBlood
	{
		get {
            return Mathf.Min(999, mPowerAddBlood);
       }
        set {
            mPowerAddBlood += value;
        }
	}

	public int getsetTimesaAddTime
	{
		get {
            return Mathf.Min(999,mPowerAddTime);
        }
        set {
            mPowerAddTime += value;
        }
	}

	public int getsetStaminaBig
	{
		get {
            return Mathf.Min(999, mStaminaBig);
        }
        set {
            mStaminaBig += value;
        }
	}

	/// <summary>
	/// Also adds on set, but the getter returns the stored count without the 999 cap.
	/// </summary>
	public int getsetStaminaSmall
	{
		get {
            return mStaminaSmall;
        }
        set {
            mStaminaSmall += value;
        }
	}

    /// <summary>
    /// Adds on set and returns the stored count without a cap, and GetStaminInfinity treats any
    /// positive value as active.
    /// </summary>
    public int getsetStaminaInfinity
	{
		get {
            return mStaminaInfinity;
        }
        set {
            mStaminaInfinity += value;
        }
	}

	/// <summary>
	/// These string accessors assign directly. The matching Change* methods below set the same
	/// fields and also mark the save dirty.
	/// </summary>
	public string getsetmPlayerSelfName
	{
		get {
            return mPlayerSelfName;
        }
        set {
            mPlayerSelfName = value;
        }
	}
	
	public string getmlevelinfos
	{
		get {
            return mlevleinfos;
        }
	}

	public string getmlevlefloorinfos
	{
		get {
            return mlevlefloorinfos;
        }
	}
	
	public string getsetmlevleresults
	{
		get {
            return mlevleresults;
        }
        set {
            mlevleresults = value;
        }
	}

	public string getsetmlevelwarded
	{
		get {
            return mlevelwarded;
        }
        set {
            mlevelwarded = value;
        }
	}

	public string getsetmLockArcadeMode
	{
		get {
            return mLockArcadeMode;
        }
        set {
            mLockArcadeMode = value;
        }
	}

	public string getsetmSinaFirstGold
	{
		get {
            return mSinaFirstGold;
        }
        set {
            mSinaFirstGold = value;
        }
	}

	public string getsetmQzoneFirstGold
	{
		get {
            return mQzoneFirstGold;
        }
        set {
            mQzoneFirstGold = value;
        }
	}

	public string getsetmWechatMomentFirstGold
	{
		get {
            return mWechatMomentFirstGold;
        }
        set {
			mWechatMomentFirstGold = value;
        }
	}

	public string getsetmAntiAddictionResult
	{
		get{
			return mAntiAddictionResult;
		}
		set{
			mAntiAddictionResult = value;
		}
	}

	public string getsetmFirstPurchase
	{
		get{
			return mFirstPurchase;
		}
		set{
			mFirstPurchase = value;
		}
	}

	public string getsetmFirstPurchaseCurrencyInfo
	{
		get{
			return mFirstPurchaseCurrencyInfo;
		}
		set{
			mFirstPurchaseCurrencyInfo = value;
		}
	}

	public string getsetmFirstBeginTutorial
	{
		get{
			return mFirstBeginTutorial;
		}
		set{
			mFirstBeginTutorial = value;
		}
	}

	public string getsetmFirstPassTutorial
	{
		get{
			return mFirstPassTutorial;
		}
		set{
			mFirstPassTutorial = value;
		}
	}

	public string getsetmisPlayMovie
	{
		get{
			return misPlayMovie;
		}
		set{
			misPlayMovie = value;
		}
	}

	/// <summary>
	/// Adds on set like the other power counters, and the getter returns the count without a cap.
	/// </summary>
	public int getsetTimesaAddDamage
	{
		get{
			return mPowerAddDamage;
		}
		set{
			mPowerAddDamage += value;
		}
	}

	/// <summary>
	/// Adds on set, and the getter returns the stored count without a cap.
	/// </summary>
	public int getsetTimesaAddWeaponTime
	{
		get{
			return mPowerWeaponTime;
		}
		set{
			mPowerWeaponTime += value;
		}
	}


	public int GetCurrentGold()
	{
		return mcurrentGold;
	}

	/// <summary>
	/// Maps each enum member to its counter, including the stamina and power counters that have
	/// their own accessors. The defaults member and any unlisted value give 0.
	/// </summary>
	public int GetFivePerks( ugcfiveperks perksItem)
	{
		switch(perksItem)
		{
		case ugcfiveperks.Ammunition :
			return mperks_ammon;
		case ugcfiveperks.doublelifves :
			return mperks_doublelifves;
		case ugcfiveperks.Invincible :
			return mperks_Invincible;
		case ugcfiveperks.powerhand :
			return mperks_powerhand;
		case ugcfiveperks.powerkick :
			return mpreks_powerkick;
		case ugcfiveperks.AddTime :
			return mPowerAddTime;
		case ugcfiveperks.StaminaBig :
			return mStaminaBig;
		case ugcfiveperks.StaminaSmall :
			return mStaminaSmall;
		case ugcfiveperks.StaminaInfinity:
			return mStaminaInfinity;
		case ugcfiveperks.AddBlood :
			return mPowerAddBlood;
		case ugcfiveperks.AddDamage :
			return mPowerAddDamage;
		case ugcfiveperks.AddSlowWeaponTime:
			return mPowerWeaponTime;
		case ugcfiveperks.defaults :
			 return 0;
		}
		return 0;
	}

	/// <summary>
	/// Takes an integer index: 0 is ammo, 1 doublelifves, 2 Invincible, 3 powerhand and 4
	/// powerkick. The number is added and may be negative. Any other index changes nothing, but
	/// Save still runs.
	/// </summary>
	public void SetFivePerks(int perksItem , int number)
	{
		switch(perksItem)
		{
		case 0 : mperks_ammon = mperks_ammon + number;
			break;
		case 1 : mperks_doublelifves = mperks_doublelifves + number;
			break;
		case 2 : mperks_Invincible = mperks_Invincible + number;
			break;
		case 3 : mperks_powerhand = mperks_powerhand + number;
			break;
		case 4 : mpreks_powerkick = mpreks_powerkick + number;
			break;
		}
		Save();
	}

	/// <summary>
	/// A nonzero counter is decremented, and the method reports whether it is still at least 0, so
	/// 1 becomes 0 and returns true. A zero counter returns false and is left unchanged. Only the
	/// five perk members are handled, and every other member returns false.
	/// </summary>
	public bool UseFivePerks(ugcfiveperks perksItem)
	{
		switch(perksItem)
		{
		case ugcfiveperks.Ammunition : if(mperks_ammon !=0){ 
					return (--mperks_ammon)>=0;
			}else{
				return false;
			}
			
		case ugcfiveperks.doublelifves : if( mperks_doublelifves !=0){
					return (--mperks_doublelifves)>=0;
			}else{
				return false;
			}
			
		case ugcfiveperks.Invincible : if( mperks_Invincible !=0){
					return (--mperks_Invincible)>=0;
			}else{
				return false;
			}
			
		case ugcfiveperks.powerhand : if( mperks_powerhand !=0){
					return (--mperks_powerhand)>=0;
			}else{
				return false;
			}
			
		case ugcfiveperks.powerkick : if( mpreks_powerkick !=0){
					return (--mpreks_powerkick)>=0;
			}else{
				return false;
			}
			
		}
		return false;
	}

	/// <summary>
	/// Gold is granted only after the server call reports no error (answered hears whether it did); on failure nothing
	/// is added and no analytics event is sent.
	/// </summary>
	public IEnumerator AddGoldEarned(int gold, Action<bool> answered = null)
	{
		// The method waits for the nested server coroutine to finish, then reads the outcome from
		// IFHaveErrorOnNet.
		yield return StartCoroutine(ConnectTheNetTOdelMoney(PlayerPrefs.GetString("fightbackuserid"),"chanel", "ADD","gold",gold));
		// The callback runs before the gold is added, so code inside it that reads GetCurrentGold
		// still sees the old balance.
		if (answered != null) answered(!IFHaveErrorOnNet);
		if(!IFHaveErrorOnNet)
		{
			AddGold(gold);
			if(FrontendRewardMediator.GetFromCustomisationCentral().ConnectSuccess != null)
			FrontendRewardMediator.GetFromCustomisationCentral().ConnectSuccess();
			// ifconnecting is cleared only on success, 1.5 seconds after the success callback. On
			// failure this method leaves it as it was.
			yield return new WaitForSeconds(1.5f);
			FrontendRewardMediator.GetFromCustomisationCentral().ifconnecting = false;
			
			DateTime currentLocalTime = DateTime.Now;
			// Campaign indices are shifted by 1 for reporting, so district index 0 is sent as 1.
			// TotalCurrentCurrency is read after AddGold, so it includes this award.
			AnalyticsSubmitter.Instance.Submit(
					new EarnedGoldAnalyticsEvent(
						new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
						new AnalyticsAttributes.GoldEarned(gold),
						new AnalyticsAttributes.PlayerLevel(this.GetCurrentLevel()),
						new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1,
								SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1,
								SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1),
						new AnalyticsAttributes.TimeOfDay(currentLocalTime.Hour, currentLocalTime.Minute),
						new AnalyticsAttributes.TotalCurrentCurrency(this.GetCurrentGold())
						)
					);
		}
	}

	/// <summary>
	/// Starts the coroutine and returns at once. Because it runs on this MonoBehaviour, Unity stops
	/// it if this object is deactivated or destroyed before the server replies.
	/// </summary>
	public void AddGoldearn(int gold, Action<bool> answered = null)
	{
		StartCoroutine(AddGoldEarned(gold, answered));
	}
	public void AddCoinearn(int gold, Action<bool> answered = null)
	{
		StartCoroutine(AddCoinEarned(gold, answered));
	}

	/// <summary>
	/// Bought gold skips the server call: it is added and saved right away, then reported as two
	/// events.
	/// </summary>
	public void AddGoldBought(int gold, float localCost, string goldID)
	{
		isSaveDirty = true;
		AddGold(gold);
		Save();
		string paymentprovider = "Google";
		
		// One increment serves both events. For example, an IAPPurchaseID of 4 becomes 5, both
		// events carry 5, and ConvertedGoldID is also set to 5, which links the two records.
		++AnalyticsSubmitter.IAPPurchaseID;
		AnalyticsSubmitter.ConvertedGoldID = AnalyticsSubmitter.IAPPurchaseID;
		
		DateTime currentLocalTime = DateTime.Now;
		
		AnalyticsSubmitter.Instance.Submit(
			// Step 1
			new PurchasedGoldAnyAnalyticsEvent(
				new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
				new AnalyticsAttributes.GoldPurchasedID(goldID),
				new AnalyticsAttributes.PlayerLevel(this.GetCurrentLevel()),
				new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1,
					SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1,
					SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1),
				new AnalyticsAttributes.TimeOfDay(currentLocalTime.Hour, currentLocalTime.Minute),
				AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime,
				new AnalyticsAttributes.IAPPurchaseID(AnalyticsSubmitter.IAPPurchaseID),
				new AnalyticsAttributes.ConvertedGUID(AnalyticsSubmitter.ConvertedGoldID),
				new AnalyticsAttributes.TotalCurrentCurrency(this.GetCurrentGold())
				)
			);
		
		AnalyticsSubmitter.Instance.Submit(
			// Step 2
			new PurchasedGoldAnalyticsEvent(
				goldID,
				new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
				new AnalyticsAttributes.GoldPurchased(gold),
				new AnalyticsAttributes.PlayerLevel(this.GetCurrentLevel()),
				new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1,
					SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1,
					SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1),
				new AnalyticsAttributes.TimeOfDay(currentLocalTime.Hour, currentLocalTime.Minute),
				AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime,
				new AnalyticsAttributes.IAPPurchaseID(AnalyticsSubmitter.IAPPurchaseID),
				new AnalyticsAttributes.PaymentProvider(paymentprovider),
				new AnalyticsAttributes.LocalCurrency(LocaleManager.CurrentRegion.CurrencySymbol),
				new AnalyticsAttributes.LocalCost(localCost)
				)
			);
	}
	
	public void AddTicketBought(int tickets, float localCost, string ticketID)
	{
		NTExtensions.LogErrorTime("Ticket purchasing not implemented yet.");
	}

	/// <summary>
	/// Adds gold without any bounds check, so a negative amount subtracts, and the save is only
	/// marked dirty.
	/// </summary>
	void AddGold(int gold)
	{
		mcurrentGold += gold; 
		isSaveDirty = true;
	}

	/// <summary>
	/// The stamina adders mark the save dirty and leave writing to a later Save call.
	/// </summary>
	public void AddStaminaBig(int staminabignum)
	{
		mStaminaBig += staminabignum;
		isSaveDirty = true;
	}

	public void AddStaminaSmall(int staminasmallnum)
	{
		mStaminaSmall += staminasmallnum;
		isSaveDirty = true;
	}

    public void AddStaminaInfinity(int staminainfinitynum)
	{
		mStaminaInfinity += staminainfinitynum;
		isSaveDirty = true;
	}


	public void ChangemPlayerSelfName(string selfname)
	{
		mPlayerSelfName = selfname;
		isSaveDirty = true;
	}

	/// <summary>
	/// Unlike most Change* methods, this one and ChangemLevelwarded save at once instead of only
	/// marking the save dirty.
	/// </summary>
	public void ChangemLevelresults(string levelresults)
	{
		mlevleresults = levelresults;
		isSaveDirty = true;
		Save();
	}

	public void ChangemLevelwarded(string levelwarded)
	{
		mlevelwarded = levelwarded;
		isSaveDirty = true;
		Save();
	}

	public void ChangemLockArcadeMode(string arcadevalue)
	{
		mLockArcadeMode =  arcadevalue;
		isSaveDirty = true;
	}

	public void ChangemSinaFirstGold(string goldbool)
	{
		mSinaFirstGold = goldbool;
		isSaveDirty = true;
	}

	public void ChangemQzoneFirstGold(string goldbool)
	{
		mQzoneFirstGold = goldbool;
		isSaveDirty = true;
	}

	public void ChangemWechatMomentFirstGold(string goldbool)
	{
		mWechatMomentFirstGold = goldbool;
		isSaveDirty = true;
	}

	public void ChangemAntiAddictionResult(string addicvalue)
	{
		mAntiAddictionResult = addicvalue;
		isSaveDirty= true;
	}

	public void ChangemFirstPurchase(string FirstPurValue)
	{
		mFirstPurchase = FirstPurValue;
		isSaveDirty = true;
	}

	public void ChangemFirstPurchaseCurrencyInfo(string FirstPurValue)
	{
		mFirstPurchaseCurrencyInfo = FirstPurValue;
		isSaveDirty = true;
	}

	public void ChangemFirstBeginTutorial(string firstbeginvalue)
	{
		mFirstBeginTutorial = firstbeginvalue;
		isSaveDirty = true;
	}

	public void ChangemFirstPassTutorial(string firstpassvalue)
	{
		mFirstPassTutorial = firstpassvalue;
		isSaveDirty = true;
	}

	public void ChangemisPlayMovie(string isplaymoivevalue)
	{
		misPlayMovie = isplaymoivevalue;
		isSaveDirty = true;
	}

	/// <summary>
	/// Returns the amount unchanged, and AddCoinEarned passes every award through it before the
	/// server call.
	/// </summary>
	int JudgeMinors(int coin)
	{
		return coin;
	}

	/// <summary>
	/// Unlike gold, the earned-cash event is submitted even when the server call failed and no
	/// coins were added (answered hears whether they were).
	/// </summary>
	public IEnumerator AddCoinEarned(int coin, Action<bool> answered = null)
	{
		// The amount sent to the server is the same one that is later added and reported.
		coin = JudgeMinors(coin);
		yield return StartCoroutine(ConnectTheNetTOdelMoney(PlayerPrefs.GetString("fightbackuserid"),"chanel", "ADD","coin",coin));
		if (answered != null) answered(!IFHaveErrorOnNet);
		if(!IFHaveErrorOnNet)
		{
			// The challenge-mode notice is sent before the balance changes, so anything reading
			// GetCurrentCoins from it sees the old balance.
			NotifyChallengeMode(coin);
			AddCoin(coin);
		}
			
		// CashEarned carries the requested amount whether or not it was granted, while
		// TotalCurrentCurrency shows the balance as it stands, so the two differ after a failure.
		DateTime currentLocalTime = DateTime.Now;
		AnalyticsSubmitter.Instance.Submit(
				new EarnedCashAnalyticsEvent(
					new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
					new AnalyticsAttributes.CashEarned(coin),
					new AnalyticsAttributes.PlayerLevel(this.GetCurrentLevel()),
					new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1,
							SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1,
							SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1),
					new AnalyticsAttributes.TimeOfDay(currentLocalTime.Hour, currentLocalTime.Minute),
					new AnalyticsAttributes.TotalCurrentCurrency(this.GetCurrentCoins())
					)
				);
	}

	/// <summary>
	/// Mirrors AddGoldBought for coins: the coins are added and saved at once, and the shared
	/// purchase ID is copied into ConvertedCashID instead of ConvertedGoldID.
	/// </summary>
	public void AddCoinBought(int coin, float localCost, string coinID)
	{
		AddCoin(coin);
		isSaveDirty = true;
		Save();
		string paymentprovider = "Google";

		// For example, an IAPPurchaseID of 7 becomes 8, and both cash events and ConvertedCashID
		// carry 8.
		++AnalyticsSubmitter.IAPPurchaseID;
		AnalyticsSubmitter.ConvertedCashID = AnalyticsSubmitter.IAPPurchaseID;

		DateTime currentLocalTime = DateTime.Now;
		
		AnalyticsSubmitter.Instance.Submit(
			// Step 1
			new PurchasedCashAnyAnalyticsEvent(
				new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
				new AnalyticsAttributes.CashPurchasedID(coinID),
				new AnalyticsAttributes.PlayerLevel(this.GetCurrentLevel()),
				new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1,
					SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1,
					SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1),
				new AnalyticsAttributes.TimeOfDay(currentLocalTime.Hour, currentLocalTime.Minute),
				AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime,
				new AnalyticsAttributes.IAPPurchaseID(AnalyticsSubmitter.IAPPurchaseID),
				new AnalyticsAttributes.ConvertedGUID(AnalyticsSubmitter.ConvertedCashID),
				new AnalyticsAttributes.TotalCurrentCurrency(this.GetCurrentCoins())
				)
			);

		AnalyticsSubmitter.Instance.Submit(
			// Step 2
			new PurchasedCashAnalyticsEvent(
				coinID,
				new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
				new AnalyticsAttributes.CashPurchased(coin),
				new AnalyticsAttributes.PlayerLevel(this.GetCurrentLevel()),
				new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1,
					SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1,
					SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1),
				new AnalyticsAttributes.TimeOfDay(currentLocalTime.Hour, currentLocalTime.Minute),
				AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime,
				new AnalyticsAttributes.IAPPurchaseID(AnalyticsSubmitter.IAPPurchaseID),
				new AnalyticsAttributes.PaymentProvider(paymentprovider),
				new AnalyticsAttributes.LocalCurrency(LocaleManager.CurrentRegion.CurrencySymbol),
				new AnalyticsAttributes.LocalCost(localCost)
				)
			);
	}

	/// <summary>
	/// Adds coins without a bounds check and only marks the save dirty, so a purchase path must
	/// call Save itself.
	/// </summary>
	void AddCoin(int coin)
	{
		mcurrentCoins += coin;
		isSaveDirty = true;
	}

	/// <summary>
	/// XP and level-up tracking live in playerXPState, and this wrapper only adds the dirty flag.
	/// </summary>
	public void AddXP(int xp)
	{
		playerXPState.AddXP( xp );
		isSaveDirty = true;
	}

	public void ApplyXPPurchaseBonus( float purchaseXPBonus )
	{
		playerXPState.ApplyXPPurchaseBonus( purchaseXPBonus );
		isSaveDirty = true;
	}

	public void SetHasCompletedFirstTwentyMinutes(bool completed)
	{
		hasCompletedFirstTwentyMinutes = true;
		isSaveDirty = true;
	}
	
	/// <summary>
	/// Each receipt counter rises by one per call and is persisted on the next Save.
	/// </summary>
	public void IncreaseInvalidReceipts()
	{
		invalidReceipts++;
		isSaveDirty = true;
	}
	
	public void IncreaseValidReceipts()
	{
		validReceipts++;
		isSaveDirty = true;
	}
	
	public void IncreaseFailedReceipts()
	{
		failedReceipts++;
		isSaveDirty = true;
	}
	
	
	public int GetCurrentLevel()
	{
		return playerXPState.GetCurrentLevel();
	}

	/// <summary>
	/// Read-and-clear: a true result resets the flag, so a second call returns false until the next
	/// level-up. Use ResetHasJustLeveled to clear the flag without reading it.
	/// </summary>
	public bool GetHasJustLeveled()
	{
		bool retVal = playerXPState.GetHasJustLeveled();
		if ( retVal )
		{
			playerXPState.ResetHasJustLeveled();
		}
		return retVal;
	}

	public void ResetHasJustLeveled()
	{
		playerXPState.ResetHasJustLeveled();
	}

	public float GetPropToNextLevel()
	{
		return playerXPState.GetPropToNextLevel();
	}

	public bool GetWouldLevelUp( int addedXP )
	{
		return playerXPState.WouldLevelUp( addedXP );
	}

	public bool GetCurrentSkill( out int skillLevel, out int skillPart, CustomisationMgr.DojoSkillData.SkillType skillType )
	{
		return dojoSkills.GetCurrent(out skillLevel, out skillPart, skillType);
	}

	public void GetCurrentSwrveIDs( out string attackSwrveID, out string defenseSwrveID )
	{
		dojoSkills.GetCurrentSwrveIDs( out attackSwrveID, out defenseSwrveID );
	}

	/// <summary>
	/// The skill state changes inside dojoSkills, so the save is marked dirty here, and swrveID is
	/// whatever UpgradeSkill reports.
	/// </summary>
	public void UpgradeDojoSkill( CustomisationMgr.DojoSkillData.SkillType skillType, out string swrveID )
	{
		dojoSkills.UpgradeSkill( skillType, out swrveID );
		isSaveDirty = true;
	}

	/// <summary>
	/// Weapon tags are compared without regard to case through ToUpper. The first level whose index
	/// matches returns its usesLeft, and if an owned weapon has no such level, the search moves on
	/// to later entries. No match gives 0.
	/// </summary>
	public int GetWeaponUses(string weaponType, int level)
	{
		string upperCase = weaponType.ToUpper();
		foreach (OwnedWeapon owned in ownedWeapons)
		{
			if (upperCase == owned.uniqueTag.ToUpper())
			{
				foreach (OwnedWeaponLevel weaponLevel in owned.levels)
				{
					if (weaponLevel.index == level)
						return weaponLevel.usesLeft;
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// This compares tags exactly, with case mattering, unlike GetWeaponUses. It stops after the
	/// first weapon whose tag matches, and usesLeft never drops below 0.
	/// </summary>
	public void DecrementWeaponUses(string weaponType, int level)
	{
		foreach (OwnedWeapon owned in ownedWeapons)
		{
			if (weaponType == owned.uniqueTag)
			{
				foreach (OwnedWeaponLevel weaponLevel in owned.levels)
				{
					if (weaponLevel.index == level && weaponLevel.usesLeft > 0)
					{
						--weaponLevel.usesLeft;
					}
				}
				
				break;
			}
		}
	}

	/// <summary>
	/// The stats start at zero and take the global cooldown modifier first, then the base stats and
	/// each equipped attachment's stats. The cooldown is clamped at 0. For example, a base of 5
	/// with a modifier of -2 and an attachment giving -4 sums to -1, which becomes 0. An unknown
	/// weapon type returns only the clamped modifier.
	/// </summary>
	public CustomisationMgr.WeaponStats GetWeaponStats(string weaponType, int weaponLevel)
	{
		CustomisationMgr.WeaponStats weaponStats = new CustomisationMgr.WeaponStats(0, 0, 0, 0);
		weaponStats.cooldownSeconds += GetWeaponCooldownModifier();
		
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationMgr.WeaponType weaponType_;
		if (customisationMgr.FindWeaponType(weaponType, out weaponType_))
		{
			weaponStats.AddStats(weaponType_.GetStats(weaponLevel));
			
		    List<OwnedWeaponAttachment> owenedAttachments = GetOwnedAttachments(weaponType, weaponLevel);
            
		    foreach (OwnedWeaponAttachment attachment in owenedAttachments)
            {
                if (attachment.IsEquipped())
                {
                    CustomisationMgr.WeaponStats attachmentStats = weaponType_.GetAttachmentStats(
			            attachment.GetUniqueTag(), weaponLevel);
                    weaponStats.AddStats(attachmentStats);
                }
            }
		}

		if (weaponStats.cooldownSeconds < 0)
		{
			weaponStats.cooldownSeconds = 0;
		}

		return weaponStats;
	}

	/// <summary>
	/// Damage is the base firePower plus each equipped attachment's firePower. No global modifier
	/// is applied, and an unknown weapon type gives 0.
	/// </summary>
	public int GetWeaponDamage(string weaponType, int weaponLevel)
	{
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationMgr.WeaponType weaponType_;
		if (customisationMgr.FindWeaponType(weaponType, out weaponType_))
		{
			CustomisationMgr.WeaponStats baseStats = weaponType_.GetStats(weaponLevel);
			int damage = baseStats.firePower;

			List<OwnedWeaponAttachment> owenedAttachments = GetOwnedAttachments(weaponType, weaponLevel);
			foreach (OwnedWeaponAttachment attachment in owenedAttachments)
			{
                if (attachment.IsEquipped())
                {
                    CustomisationMgr.WeaponStats attachmentStats = weaponType_.GetAttachmentStats(
						attachment.GetUniqueTag(), weaponLevel);
                    damage += attachmentStats.firePower;
                }
			}

			return damage;
		}
		return 0;
	}

	/// <summary>
	/// Sums the same cooldown terms as GetWeaponStats and clamps at 0, but an unknown weapon type
	/// returns 0 here rather than the clamped modifier.
	/// </summary>
	public int GetCooldownAmount(string weaponType, int weaponLevel)
	{
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationMgr.WeaponType weaponType_;
		if (customisationMgr.FindWeaponType(weaponType, out weaponType_))
		{
			CustomisationMgr.WeaponStats baseStats = weaponType_.GetStats(weaponLevel);
			int cooldown = baseStats.cooldownSeconds;

			cooldown += GetWeaponCooldownModifier();

			List<OwnedWeaponAttachment> owenedAttachments = GetOwnedAttachments(weaponType, weaponLevel);
			foreach (OwnedWeaponAttachment attachment in owenedAttachments)
            {
                if (attachment.IsEquipped())
                {
                    CustomisationMgr.WeaponStats attachmentStats = weaponType_.GetAttachmentStats(
						attachment.GetUniqueTag(), weaponLevel);
                    cooldown += attachmentStats.cooldownSeconds;
                }
			}

			if (cooldown < 0)
				cooldown = 0;

			return cooldown;
		}
		return 0;
	}

	/// <summary>
	/// Target count is the base tagCount plus that of each equipped attachment, with no clamp, so
	/// negative attachment values can bring it below the base.
	/// </summary>
	public int GetTargetCount(string weaponType, int weaponLevel)
	{
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationMgr.WeaponType weaponType_;
		if (customisationMgr.FindWeaponType(weaponType, out weaponType_))
		{
			CustomisationMgr.WeaponStats baseStats = weaponType_.GetStats(weaponLevel);
			int tagCount = baseStats.tagCount;

			List<OwnedWeaponAttachment> owenedAttachments = GetOwnedAttachments(weaponType, weaponLevel);
			foreach (OwnedWeaponAttachment attachment in owenedAttachments)
            {
                if (attachment.IsEquipped())
                {
                    CustomisationMgr.WeaponStats attachmentStats = weaponType_.GetAttachmentStats(
						attachment.GetUniqueTag(), weaponLevel);
				    tagCount += attachmentStats.tagCount;
                }
            }

			return tagCount;
		}
		return 0;
	}
}

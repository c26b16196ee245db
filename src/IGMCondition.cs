using UnityEngine;
using System;

/// <summary>
/// Base for tip rules: tracks streaks, downtime and firing state between trigger points.
/// </summary>
public abstract class IGMCondition
{
	public enum TriggerPoint
	{
		FloorComplete,
		TowerEntry,
		DistrictEntry,
		CityEntry,
		MainMenuEntry,
		GearsMenuEntry,
		WeaponsMenuEntry,
		DojoMenuEntry,
		SuppliesMenuEntry,
		ShopExit,
		PowerSkillPurchase,
		Invalid,
		EndlessComplete
	};

	/// <summary>
	/// Consecutive floor completes on which the condition was true; reset on any false floor.
	/// </summary>
	private int floorsItHasBeenTrue = 0;
	private bool hasFiredOnce = false;
	private bool conditionIsTrue = false;
	/// <summary>
	/// Floors still to wait after firing before the rule may fire again; zero or below means free.
	/// </summary>
	private int waitingDownTime = -1;	//Ignored if -1

	protected IGMCondition()
	{
	}

	public int EventPriority
	{
		get;
		protected set;
	}

	public int FloorFrequency
	{
		get;
		protected set;
	}

	public int FloorDowntime
	{
		get;
		protected set;
	}

	public bool FiresOnceOnly
	{
		get;
		protected set;
	}

	public TriggerPoint MyTriggerPoint
	{
		get;
		protected set;
	}

	public bool IsTrue()
	{
		// Fires only when true now, out of downtime, true for at least FloorFrequency floors, and
		// not already spent if it fires once. Example: frequency 3 needs three true floors in a
		// row; entry triggers never raise the streak, so a frequency above zero can block them.
		return (((conditionIsTrue) && (waitingDownTime <= 0) && (floorsItHasBeenTrue >= FloorFrequency)) && (!FiresOnceOnly || !hasFiredOnce));
	}

	public void OnFiring()
	{
		hasFiredOnce = true;
		// Downtime restarts on every firing; with downtime 2 the rule is blocked for the next two
		// floor completes.
		waitingDownTime = FloorDowntime;
	}

	/// <summary>
	/// Default updates report false, so a subclass only fires at the trigger points it overrides.
	/// </summary>
	public virtual void OnFloorComplete()
	{
		BaseDoFloorUpdate(false);
	}

	public virtual void OnTowerEntry(int districtID, int towerID)
	{
		BaseDoTowerEntryUpdate(false);
	}

	public virtual void OnDistrictEntry(int districtID)
	{
		BaseDoDistrictEntryUpdate(false);
	}

	public virtual void OnCityEntry()
	{
		BaseDoCityEntryUpdate(false);
	}

	public virtual void OnMainMenuEntry()
	{
		BaseDoMainMenuEntryUpdate(false);
	}

	public virtual void OnGearsMenuEntry()
	{
		BaseDoGearsMenuEntryUpdate(false);
	}

	public virtual void OnWeaponsMenuEntry()
	{
		BaseDoWeaponsMenuEntryUpdate(false);
	}

	public virtual void OnDojoMenuEntry()
	{
		BaseDoDojoMenuEntryUpdate(false);
	}

	public virtual void OnSuppliesMenuEntry()
	{
		BaseDoSuppliesMenuEntryUpdate(false);
	}

	public virtual void OnSkillPowerPurchase()
	{
		BaseDoSkillPowerPurchaseUpdate(false);
	}

	public virtual void OnEndlessComplete()
	{
		BaseDoEndlessCompleteUpdate(false);
	}

	public bool HasFired()
	{
		return hasFiredOnce;
	}

	public int GetRemainingDowntime()
	{
		return waitingDownTime;
	}

	public int GetFloorsSetTrue()
	{
		return floorsItHasBeenTrue;
	}

	/// <summary>
	/// Builds a condition from data; returns null when the name or trigger point is not recognised,
	/// after logging why.
	/// </summary>
	public static IGMCondition Factory(string conditionName, int priority, int frequency, int downtime, bool canFireMultiple, string triggerPoint)
	{
		IGMCondition t = null;
		// Names are matched case-insensitively, but trigger point names below are case-sensitive.
		switch (conditionName.ToUpper())
		{
			case "OUT_OF_AMMO":
				t = new IGMOutOfAmmo();
				break;
			case "OUT_OF_STAMINA":
				t = new IGMOutOfStamina();
				break;
			case "WEAPON_NOT_USED":
				t = new IGMWeaponNotUsed();
				break;
			case "WEAPON_USED":
				t = new IGMWeaponUsed();
				break;
			case "CAN_BUY_PISTOL":
				t = new IGMCanBuyPistol();
				break;
			case "CAN_BUY_SHOTGUN":
				t = new IGMCanBuyShotgun();
				break;
			case "CAN_BUY_TATTOO":
				t = new IGMCanBuyTattoo();
				break;
			case "CAN_BUY_GEAR":
				t = new IGMCanBuyGear();
				break;
			case "CAN_BUY_DOJO_ATTACK":
				t = new IGMCanBuyDojoAttack();
				break;
			case "CAN_BUY_DOJO_DEFENSE":
				t = new IGMCanBuyDojoDefense();
				break;
			case "CAN_BUY_PERK":
				t = new IGMCanBuyPerk();
				break;
			case "CAN_BUY_ATTACHMENTFORCURRENTWEAPON":
				t = new IGMCanBuyAttachmentForCurrentWeapon();
				break;
			case "WEAPON_PURCHASED":
				t = new IGMWeaponPurchased();
				break;
			case "UPGRADE_PURCHASED":
				t = new IGMUpgradePurchased();
				break;
			case "NO_RECENT_WEAPON_PURCHASE":
				t = new IGMNoRecentWeaponPurchase();
				break;
			case "NO_RECENT_UPGRADE_PURCHASE":
				t = new IGMNoRecentUpgradePurchase();
				break;
			case "NO_GEAR_OWNED":
				t = new IGMNoGearOwned();
				break;
			case "FAIL_OUT_OF_TIME":
				t = new IGMFailOutOfTime();
				break;
			case "FAIL_OUT_OF_HEALTH":
				t = new IGMFailOutOfHealth();
				break;
			case "ALWAYS_PASS":
				t = new IGMAlwaysPass();
				break;
			case "HAS_DISCOUNT_WEAPONS":
				t = new IGMHasDiscountWeapons();
				break;
			case "HAS_DISCOUNT_GEAR":
				t = new IGMHasDiscountGear();
				break;
			case "HAS_DISCOUNT_SUPPLIES":
				t = new IGMHasDiscountSupplies();
				break;
			case "HAS_DISCOUNT_DOJO":
				t = new IGMHasDiscountDojo();
				break;
			default:
				if (conditionName.ToUpper().StartsWith("FLOOR_COMPLETE_"))
				{
					// Fifteen is the length of the FLOOR_COMPLETE_ prefix; the rest reads like
					// D1_T2_F3_SUCCESS.
					string newConditionName = conditionName.ToUpper().Substring(15);
					string[] conditions = newConditionName.Split('_');

					if (conditions.Length < 4)
					{
						("Unable to parse In Game Messaging System Condition:" + conditionName).LogErrorTime();
					}
					else
					{
						int district = -1;
						// An empty part throws here, since the first character is read before any
						// length check.
						if ((conditions[0][0] != 'D') || !int.TryParse(conditions[0].Substring(1), out district))
						{
							("In Game Messaging System doesn't have a condition \"" + conditionName + "\"").LogErrorTime();
						}
						int tower = -1;
						if ((conditions[1][0] != 'T') || !int.TryParse(conditions[1].Substring(1), out tower))
						{
							("In Game Messaging System can't parse \"" + conditionName + "\"").LogErrorTime();
						}
						int floor = -1;
						if ((conditions[2][0] != 'F') || !int.TryParse(conditions[2].Substring(1), out floor))
						{
							("In Game Messaging System can't parse \"" + conditionName + "\"").LogErrorTime();
						}
						if (conditions[3] == "SUCCESS")
						{
							// A SUCCESS rule does not require the floor number, so an unparsed
							// floor is passed on as -1.
							if (district != -1 && tower != -1)
							{
								t = new IGMFloorComplete(district, tower, floor, true);
							}
						}
						else if (conditions[3] == "FAILURE")
						{
							if (district != -1 && tower != -1 && floor != -1)
							{
								t = new IGMFloorComplete(district, tower, floor, false);
							}
						}
						if (t == null)
						{
							("IGM: Couldn't parse the floor complete condition \"" + conditionName + "\"").LogErrorTime();
						}
					}
				}
				else if (conditionName.ToUpper().StartsWith("TOWER_ENTRY_"))
				{
					// Twelve is the length of the TOWER_ENTRY_ prefix; the rest reads like D1_T2.
					string newConditionName = conditionName.ToUpper().Substring(12);
					string[] conditions = newConditionName.Split('_');

					if (conditions.Length < 2)
					{
						("Unable to parse In Game Messaging System Condition:" + conditionName).LogErrorTime();
					}
					else
					{
						int district = -1;
						if ((conditions[0][0] != 'D') || !int.TryParse(conditions[0].Substring(1), out district))
						{
							("In Game Messaging System doesn't have a condition \"" + conditionName + "\"").LogErrorTime();
						}
						int tower = -1;
						if ((conditions[1][0] != 'T') || !int.TryParse(conditions[1].Substring(1), out tower))
						{
							("In Game Messaging System can't parse \"" + conditionName + "\"").LogErrorTime();
						}
						if (district != -1 && tower != -1)
						{
							t = new IGMTowerEntry(district, tower);
						}
						if (t == null)
						{
							("IGM: Couldn't parse the tower lock condition \"" + conditionName + "\"").LogErrorTime();
						}
					}
				}
				else if (conditionName.ToUpper().StartsWith("TOWER_LOCK_"))
				{
					// Eleven is the length of the TOWER_LOCK_ prefix; forms are D1_T2_HAS_PISTOL
					// or D1_T2_HAS_LVL3_ATTACK.
					string newConditionName = conditionName.ToUpper().Substring(11);
					string[] conditions = newConditionName.Split('_');

					if (conditions.Length < 4)
					{
						("Unable to parse In Game Messaging System Condition:" + conditionName).LogErrorTime();
					}
					else
					{
						int district = -1;
						if ((conditions[0][0] != 'D') || !int.TryParse(conditions[0].Substring(1), out district))
						{
							("In Game Messaging System doesn't have a condition \"" + conditionName + "\"").LogErrorTime();
						}
						int tower = -1;
						if ((conditions[1][0] != 'T') || !int.TryParse(conditions[1].Substring(1), out tower))
						{
							("In Game Messaging System can't parse \"" + conditionName + "\"").LogErrorTime();
						}
						if (conditions[2] == "HAS")
						{
							if (conditions[3] == "PISTOL" || conditions[3] == "SHOTGUN" || conditions[3] == "AUTO")
							{
								if (district != -1 && tower != -1)
								{
									t = new IGMTowerLockWeapon(district, tower, conditions[3]);
								}
							}
							else if (conditions[3].StartsWith("LVL"))
							{
								int level = -1;
								if (int.TryParse(conditions[3].Substring(3), out level))
								{
									// The skill form needs a fifth part, but only four are checked
									// above, so a missing one throws.
									if (conditions[4] == "ATTACK")
									{
										if (district != -1 && tower != -1)
										{
											t = new IGMTowerLockSkill(district, tower, level, CustomisationMgr.DojoSkillData.SkillType.Attack);
										}
									}
									else if (conditions[4] == "DEFENCE")
									{
										if (district != -1 && tower != -1)
										{
											t = new IGMTowerLockSkill(district, tower, level, CustomisationMgr.DojoSkillData.SkillType.Defense);
										}
									}
								}
							}
						}
						if (t == null)
						{
							("IGM: Couldn't parse the tower lock condition \"" + conditionName + "\"").LogErrorTime();
						}
					}
				}
				else
				{
					("In Game Messaging System doesn't have a condition \"" + conditionName + "\"").LogErrorTime();
				}
				break;
		}

		// Trigger points with no string here, such as EndlessComplete, cannot be set from data.
		TriggerPoint triggerPointToUse = TriggerPoint.Invalid;
		switch (triggerPoint)
		{
			case "FLOOR_COMPLETE":
				triggerPointToUse = TriggerPoint.FloorComplete;
				break;
			case "SHOP_EXIT":
				triggerPointToUse = TriggerPoint.ShopExit;
				break;
			case "TOWER_ENTRY":
				triggerPointToUse = TriggerPoint.TowerEntry;
				break;
			case "DISTRICT_ENTRY":
				triggerPointToUse = TriggerPoint.DistrictEntry;
				break;
			case "CITY_ENTRY":
				triggerPointToUse = TriggerPoint.CityEntry;
				break;
			case "MAINMENU_ENTRY":
				triggerPointToUse = TriggerPoint.MainMenuEntry;
				break;
			case "GEARS_ENTRY":
				triggerPointToUse = TriggerPoint.GearsMenuEntry;
				break;
			case "WEAPONS_ENTRY":
				triggerPointToUse = TriggerPoint.WeaponsMenuEntry;
				break;
			case "DOJO_ENTRY":
				triggerPointToUse = TriggerPoint.DojoMenuEntry;
				break;
			case "SUPPLIES_ENTRY":
				triggerPointToUse = TriggerPoint.SuppliesMenuEntry;
				break;
            case "PURCHASED_POWER":
                triggerPointToUse = TriggerPoint.PowerSkillPurchase;
                break;
			default:
				("In Game Messaging System doesn't have a trigger point \"" + triggerPoint + "\" on Condition (\"" + conditionName + "\")").LogErrorTime();
				break;
		}

		//Both condition and trigger point check out then setup the condition
		//and return it.
		if ((t != null) && (triggerPointToUse != TriggerPoint.Invalid))
		{
			t.EventPriority = priority;
			t.FloorFrequency = frequency;
			t.FloorDowntime = downtime;
			// Data says whether the rule may repeat; the class stores the opposite.
			t.FiresOnceOnly = !canFireMultiple;
			t.MyTriggerPoint = triggerPointToUse;
			return t;
		}
		return null;
	}


    #region Protection Methods for Inheritant Classes
    /// <summary>
    /// Downtime counts only on floor completes, and is decremented even on a false floor.
    /// </summary>
    protected void BaseDoFloorUpdate(bool isTrueThisFloor)
	{
		//Does a standard floor update
		if (waitingDownTime > 0)
		{
			waitingDownTime--;
		}

		if (isTrueThisFloor)
		{
			floorsItHasBeenTrue++;
		}
		else
		{
			floorsItHasBeenTrue = 0;
		}

		// Set last so that IsTrue reads this floor's value with the updated streak and downtime.
		conditionIsTrue = isTrueThisFloor;
	}

	/// <summary>
	/// Entry updates change only the current truth; streak and downtime stay as they were.
	/// </summary>
	protected void BaseDoTowerEntryUpdate(bool isTrueOnTowerEntry)
	{
		//Does a standard tower entry update

		//NOTE: the floorsItHasBeenTrue, has no meaning for Entry updates
		//NOTE: the Downtime on the entry update, has no meaning

		conditionIsTrue = isTrueOnTowerEntry;
	}

	protected void BaseDoDistrictEntryUpdate(bool isTrueOnDistrictEntry)
	{
		//Does a standard district entry update

		//NOTE: the floorsItHasBeenTrue, has no meaning for Entry updates
		//NOTE: the Downtime on the entry update, has no meaning

		conditionIsTrue = isTrueOnDistrictEntry;
	}

	protected void BaseDoCityEntryUpdate(bool isTrueOnCityEntry)
	{
		//Does a standard city entry update

		//NOTE: the floorsItHasBeenTrue, has no meaning for Entry updates
		//NOTE: the Downtime on the entry update, has no meaning

		conditionIsTrue = isTrueOnCityEntry;
	}

	protected void BaseDoMainMenuEntryUpdate(bool isTrueOnEntry)
	{
		//Does a standard entry update for MainMenu

		//NOTE: the floorsItHasBeenTrue, has no meaning for Entry updates
		//NOTE: the Downtime on the entry update, has no meaning

		conditionIsTrue = isTrueOnEntry;
	}

	protected void BaseDoGearsMenuEntryUpdate(bool isTrueOnEntry)
	{
		//Does a standard entry update for GearsMenu

		//NOTE: the floorsItHasBeenTrue, has no meaning for Entry updates
		//NOTE: the Downtime on the entry update, has no meaning

		conditionIsTrue = isTrueOnEntry;
	}

	protected void BaseDoWeaponsMenuEntryUpdate(bool isTrueOnEntry)
	{
		//Does a standard entry update for WeaponsMenu

		//NOTE: the floorsItHasBeenTrue, has no meaning for Entry updates
		//NOTE: the Downtime on the entry update, has no meaning

		conditionIsTrue = isTrueOnEntry;
	}

	protected void BaseDoDojoMenuEntryUpdate(bool isTrueOnEntry)
	{
		//Does a standard entry update for DojoMenu

		//NOTE: the floorsItHasBeenTrue, has no meaning for Entry updates
		//NOTE: the Downtime on the entry update, has no meaning

		conditionIsTrue = isTrueOnEntry;
	}

	protected void BaseDoSuppliesMenuEntryUpdate(bool isTrueOnEntry)
	{
		//Does a standard entry update for SuppliesMenu

		//NOTE: the floorsItHasBeenTrue, has no meaning for Entry updates
		//NOTE: the Downtime on the entry update, has no meaning

		conditionIsTrue = isTrueOnEntry;
	}

    protected void BaseDoSkillPowerPurchaseUpdate(bool isTrueOnEntry)
    {
        //Does a standard update for a skill power purchase

        //NOTE: the floorsItHasBeenTrue, has no meaning for Entry updates
        //NOTE: the Downtime on the entry update, has no meaning

        conditionIsTrue = isTrueOnEntry;
    }

	protected void BaseDoEndlessCompleteUpdate(bool isTrueOnEntry)
	{
		//Does a standard update for endless complete

		//NOTE: the floorsItHasBeenTrue, has no meaning for Entry updates
		//NOTE: the Downtime on the entry update, has no meaning

		conditionIsTrue = isTrueOnEntry;
	}
    #endregion


    #region Code Generic Save Interface

    /// <summary>
    /// Get the "FINAL" NAME to be used in the save file for this condition object
    /// </summary>
    public string GetSaveName()
    {
        string className = this.GetType().Name;
        return className;
    }

    /// <summary>
    /// For subcalsses to override and add extra data to the save key name on the customisation player.
    /// This is to be a string, so you can use alpha numberic, but it MUST be unique for each and every GetSaveName
    /// call on a given class object to be stored and unique from all other instances oy condition objects.
    /// e.g. GetSaveName:"IGMWeaponUpgadedPurchased";GetExtraID:"0001";KeyName:"IGMWeaponUpgadedPurchased0001"
    /// e.g. GetSaveName:"IGMWeaponUpgadedPurchased";GetExtraID:"0002";KeyName:"IGMWeaponUpgadedPurchased0002"
    /// </summary>
    public virtual string GetExtraID()
    {
        return String.Empty;
    }

    /// <summary>
    /// Restores counters from a save; current truth is not saved and comes from the next update.
    /// </summary>
    public void Load(Boolean hasFiredPreviously, int remainingDowntimePreviously, int floorsItHasBeenTruePreviously)
    {
        hasFiredOnce = hasFiredPreviously;
        waitingDownTime = remainingDowntimePreviously;
        floorsItHasBeenTrue = floorsItHasBeenTruePreviously;
    }
    #endregion
}

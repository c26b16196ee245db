using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

/// <summary>
/// The members no other piece holds: loading the current save version, resetting, the game
/// server's coin ledger, purchases, owned and equipped weapons and gear, cooldowns and upgrades.
/// </summary>
public partial class CustomisationPlayer : MonoBehaviour
{
#if !UNITY_ANDROID && !UNITY_IPHONE
	string[] ChannleType = { "1001", "2002", "2003", "2004", "2005", "2006", "2007", "4001" };
#endif

	/// <summary>Aliases for the catalogue's effects that callers name from here.</summary>
	public static class UpgradeBoughtEffect
	{
		public const CustomisationMgr.ConsumedEffect EquippedWeaponAmmo = CustomisationMgr.ConsumedEffect.Ammo;
	}

	public static class ConsumableEffect
	{
		public const CustomisationMgr.ConsumedEffect MaxLives = CustomisationMgr.ConsumedEffect.Health;
	}

	const string ServerSuccess = "10000";

#region Load and reset
	void Load_V13(string loadStr)
	{
		ClearState();
		var set = equipmentSetContainer.GetAuthoritativeEquipmentSet();
		DateTime timeStamp = DateTime.MinValue;
		List<string> heldPerks = new List<string>();
		List<ReimbursementSaveData.TattooUpgrade> heldTattooPerks = new List<ReimbursementSaveData.TattooUpgrade>();
		string[] t = loadStr.Split('|');
		for (int i = 0; i < t.Length; )
		{
			string v = i + 1 < t.Length ? t[i + 1] : string.Empty;
			switch (t[i])
			{
			case "Version": i += 2; break;
			case "UGC_PlayerSelfName": mPlayerSelfName = v; i += 2; break;
			case "UGC_Playerstar": mPlayerstar = v; i += 2; break;
			case "TimeStamp": timeStamp = DateTime.Parse(v, CultureInfo.InvariantCulture); i += 2; break;
			case "Coins": mcurrentCoins = int.Parse(v); i += 2; break;
			case "Gold": mcurrentGold = int.Parse(v); i += 2; break;
			case "XP": if (int.Parse(v) >= 0) playerXPState.SetXPRaw(int.Parse(v)); i += 2; break;
			case "RatedApp": playerAppRateState = (RateMyAppStatus)int.Parse(v); i += 2; break;
			case "UGC_ammon": mperks_ammon = int.Parse(v); i += 2; break;
			case "UGC_Doublelifves": mperks_doublelifves = int.Parse(v); i += 2; break;
			case "UGC_Powerhand": mperks_powerhand = int.Parse(v); i += 2; break;
			case "UGC_Powerkick": mpreks_powerkick = int.Parse(v); i += 2; break;
			case "UGC_Invincible": mperks_Invincible = int.Parse(v); i += 2; break;
			case "UGC_Powerblood": mPowerAddBlood = int.Parse(v); i += 2; break;
			case "UGC_PowerAddTime": mPowerAddTime = int.Parse(v); i += 2; break;
			case "UGC_PowerAddDamage": mPowerAddDamage = int.Parse(v); i += 2; break;
			case "UGC_PowerWeaponTime": mPowerWeaponTime = int.Parse(v); i += 2; break;
			case "UGC_StaminaBig": mStaminaBig = int.Parse(v); i += 2; break;
			case "UGC_StaminaSmall": mStaminaSmall = int.Parse(v); i += 2; break;
			case "UGC_StaminaInfinity": mStaminaInfinity = int.Parse(v); i += 2; break;
			case "UGC_LockArcadeMode": mLockArcadeMode = v; i += 2; break;
			case "UGC_SinaFirstGold": mSinaFirstGold = v; i += 2; break;
			case "UGC_QzoneFirstGold": mQzoneFirstGold = v; i += 2; break;
			case "UGC_WechatMomentFirstGold": mWechatMomentFirstGold = v; i += 2; break;
			case "UGC_AntiAddictionResult": mAntiAddictionResult = v; i += 2; break;
			case "UGC_FirstPurchase": mFirstPurchase = v; i += 2; break;
			case "UGC_FirstPurchaseCurrencyInfo": mFirstPurchaseCurrencyInfo = v; i += 2; break;
			case "UGC_FirstBeginTutorial": mFirstBeginTutorial = v; i += 2; break;
			case "UGC_FirstPassTutorial": mFirstPassTutorial = v; i += 2; break;
			case "UGC_isPlayMovie": misPlayMovie = v; i += 2; break;
			case "UGC_levleinfos": mlevleinfos = v; i += 2; break;
			case "UGC_levlefloorinfos": mlevlefloorinfos = v; i += 2; break;
			case "UGC_levleresults": mlevleresults = v; i += 2; break;
			case "UGC_levelwarded": mlevelwarded = v; i += 2; break;
			case "UGC_StoryModeStamina": mStoryModeStamina = int.Parse(v); i += 2; break;
			case "UGC_EndlessStamina": mEndlessStamina = int.Parse(v); i += 2; break;
			case "UGC_IfDownMapTutorial": ifHaveDoneMapTutroial = bool.Parse(v); i += 2; break;
			case "Weapon":
				set.ownedWeapons.Add(new OwnedWeapon(v, t[i + 2], int.Parse(t[i + 3]), t[i + 4], t[i + 5]));
				i += 6;
				break;
			case "Clothes":
			{
				string[] c = v.Split('^');
				OwnedGearItem item = new OwnedGearItem();
				item.uniqueTag = c[0];
				CustomisationMgr.GearItem gear;
				bool found = customisationMgr.FindGearItem(GearType.Clothing, c[0], out gear);
				item.charges = c.Length > 1 ? int.Parse(c[1]) : (found ? gear.durability : 0);
				item.shieldProtection = found ? gear.shieldProtection : 0;
				set.ownedClothing.Add(item);
				i += 2;
				break;
			}
			case "Accessory":
			{
				OwnedGearItem item = new OwnedGearItem();
				item.uniqueTag = v;
				set.ownedAccessories.Add(item);
				i += 2;
				break;
			}
			case "Tattoo":
			{
				OwnedTattooItem item = new OwnedTattooItem();
				item.uniqueTag = v;
				item.Slots = int.Parse(t[i + 2]);
				for (int s = 0; s < item.Slots; s++)
				{
					string[] f = t[i + 3 + s].Split(new char[] { '^' }, 3);
					if (f.Length == 3)
					{
						item.Upgrades[s] = MakeTimeBased(DateTime.Parse(f[0], CultureInfo.InvariantCulture), int.Parse(f[1]), UpgradeBase.ParseUpgradeWithUID(f[2]));
						heldTattooPerks.Add(new ReimbursementSaveData.TattooUpgrade(v, f[2]));
					}
				}
				set.ownedTattoos.Add(item);
				i += 3 + item.Slots;
				break;
			}
			case "PermanentBuff": case "PermanentBuffNotSaved":
			{
				IUpgrade u = ParseSaved(t[i], v);
				if (u != null) permanentUpgrades.Add(u);
				heldPerks.Add(v);
				i += 2;
				break;
			}
			case "TemporaryBuff": case "TemporaryBuffNotSaved":
			{
				TemporaryUpgrade u = new TemporaryUpgrade();
				u.howLimited = (TemporaryUpgrade.LimitedBy)Enum.Parse(typeof(TemporaryUpgrade.LimitedBy), v);
				u.numOfLimit = int.Parse(t[i + 2]);
				u.originalLimit = int.Parse(t[i + 3]);
				u.upgrade = ParseSaved(t[i], t[i + 4]) as BaseUpgrade;
				if (u.upgrade != null) temporaryUpgrades.Add(u);
				heldPerks.Add(t[i + 4]);
				i += 5;
				break;
			}
			case "TimeBasedBuff": case "TimeBasedBuffNotSaved":
			{
				TimeBasedUpgrade u = MakeTimeBased(DateTime.Parse(v, CultureInfo.InvariantCulture), int.Parse(t[i + 2]), ParseSaved(t[i], t[i + 3]));
				if (u != null) timeBasedUpgrades.Add(u);
				i += 4;
				break;
			}
			case "AccessoryWorn": set.equippedAccessories.Add(new EquippedThing(v, t[i + 2])); i += 3; break;
			case "TattooWorn": set.equippedTattoos.Add(new EquippedThing(v, t[i + 2])); i += 3; break;
			case "ClothesWorn": set.equippedClothing.Add(new EquippedThing(v, t[i + 2])); i += 3; break;
			case "WeaponEquipped":
				set.equippedWeapon.weaponTag = v;
				set.equippedWeapon.level = int.Parse(t[i + 2]);
				i += 3;
				break;
			case "WeaponCooldown":
			{
				WeaponCooldown c = new WeaponCooldown();
				c.weaponTag = v;
				c.level = int.Parse(t[i + 2]);
				float.TryParse(t[i + 3], out c.cooldownRemaining);
				set.weaponCooldowns.Add(c);
				i += 4;
				break;
			}
			case "DojoSkills": dojoSkills.Load(v.Split('^')); i += 2; break;
			case "LevelHealthLock": isLevelHealthLocked = bool.Parse(v); i += 2; break;
			case "FirstTwentyMinutes": hasCompletedFirstTwentyMinutes = bool.Parse(v); i += 2; break;
			case "EndlessHighestWave": EndlessHighestLevel = int.Parse(v); i += 2; break;
			case "EndlessData": endlessSaveData.Load(v); i += 2; break;
			case "FoundUpgrade": foundUpgrades.Add(v); i += 2; break;
			case "InvldRcpts": invalidReceipts = int.Parse(v); i += 2; break;
			case "VldRcpts": validReceipts = int.Parse(v); i += 2; break;
			case "FldRcpts": failedReceipts = int.Parse(v); i += 2; break;
			case "HasRecievedVestReimbursement": if (bool.Parse(v)) reimbursementSaveData.SetHasRecievedVestReimbursement(); i += 2; break;
			case "HasRecievedPermanentPerkReimbursement": if (bool.Parse(v)) reimbursementSaveData.SetHasRecievedPermanentPerkReimbursement(); i += 2; break;
			case "HasRecievedEndlessTattooPerkReimbursement": if (bool.Parse(v)) reimbursementSaveData.SetHasRecievedEndlessTattooPerkReimbursement(); i += 2; break;
			case "HasRecievedEndlessPerkReimbursement": if (bool.Parse(v)) reimbursementSaveData.SetHasRecievedEndlessPerkReimbursement(); i += 2; break;
			case "HasRecievedEndlessProgressReimbursement": if (bool.Parse(v)) reimbursementSaveData.SetHasRecievedEndlessProgressReimbursement(); i += 2; break;
			case "ValuePacksBought": SetValuePacksBought(v); i += 2; break;
			case "WithdrawnPerk": heldPerks.Add(v); i += 2; break;
			case "WithdrawnTattooPerk": heldTattooPerks.Add(new ReimbursementSaveData.TattooUpgrade(v, t[i + 2])); i += 3; break;
			default:
				("No idea what the \"" + t[i] + "\" in the string load is").LogErrorTime();
				++i;
				break;
			}
		}
		if (HasEquippedWeapon())
		{
			customisationMgr.FindWeaponType(set.equippedWeapon.weaponTag, out set.equippedWeapon.weaponType);
			set.equippedWeapon.weaponCooldown = GetOrAddWeaponCooldown(set.equippedWeapon.weaponTag, set.equippedWeapon.level);
		}
		KeepRefundsPaidAtOnce();
		RefundWithdrawnItems(heldPerks, heldTattooPerks);
		upgradesUpdated = true;
		("Loaded Player State. Saved At:" + timeStamp.ToString()).LogTime();
	}

	/// <summary>
	/// Refunds, once each, the held perks and endless progress that the refund tables name: permanent perks are paid at
	/// once; tattoo perks, endless perks and endless progress go to the outstanding totals, and their perks to the removal
	/// lists, until the reimbursement screen pays them (DoReimbursement). Those that no longer load are held in the save
	/// till then (the "Withdrawn…" records).
	/// </summary>
	void RefundWithdrawnItems(List<string> heldPerks, List<ReimbursementSaveData.TattooUpgrade> heldTattooPerks)
	{
		ReimbursementSaveData r = reimbursementSaveData;
		if (!r.HasRecievedPermanentPerkReimbursement)
		{
			foreach (string tag in heldPerks.FindAll(r.NamesPermanentPerk)) r.RefundPermanentPerk(this, tag);
			r.SetHasRecievedPermanentPerkReimbursement();
			isSaveDirty = true;
		}
		if (!r.HasRecievedEndlessTattooPerkReimbursement)
		{
			foreach (ReimbursementSaveData.TattooUpgrade perk in heldTattooPerks.FindAll(u => r.NamesTattooPerk(u.perkID)))
			{
				r.RefundTattooPerk(this, perk.perkID);
				r.tattooUpgradesToRemove.Add(perk);
				if (UpgradeBase.ParseUpgradeWithUID(perk.perkID) == null) r.withdrawnTattooPerksHeld.Add(perk);
			}
		}
		if (!r.HasRecievedEndlessPerkReimbursement)
		{
			foreach (string tag in heldPerks.FindAll(r.NamesEndlessPerk))
			{
				r.RefundEndlessPerk(this, tag);
				r.temporaryUpgradesToRemove.AddRange(temporaryUpgrades.FindAll(u => u.upgrade.GetUniqueTag() == tag));
				if (UpgradeBase.ParseUpgradeWithUID(tag) == null) r.withdrawnPerksHeld.Add(tag);
			}
			r.foundUpgradesToRemove.AddRange(foundUpgrades.FindAll(r.NamesEndlessPerk));
		}
		if (!r.HasRecievedEndlessProgressReimbursement)
		{
			r.RefundEndlessProgress(this);
		}
	}

	/// <summary>
	/// Adds back to the wallet that the copy just read set the refunds paid at once in this run that the copy predates
	/// (ReimbursementSaveData.RestorePaidAtOnce); the ledger heard of them when they were paid.
	/// </summary>
	void KeepRefundsPaidAtOnce()
	{
		int coins, gold;
		reimbursementSaveData.RestorePaidAtOnce(out coins, out gold);
		if (coins + gold > 0)
		{
			AddCoin(coins);
			AddGold(gold);
		}
	}

	/// <summary>Current records hold the perk's tag; "…NotSaved" ones its old-style string.</summary>
	static IUpgrade ParseSaved(string key, string str)
	{
		return key.EndsWith("NotSaved") ? UpgradeBase.ParseUpgrade(str) : UpgradeBase.ParseUpgradeWithUID(str);
	}

	static TimeBasedUpgrade MakeTimeBased(DateTime expire, int minutes, IUpgrade upgrade)
	{
		if (!(upgrade is BaseUpgrade))
		{
			return null;
		}
		TimeBasedUpgrade u = new TimeBasedUpgrade();
		u.expireTime = expire;
		u.originalMinutes = minutes;
		u.upgrade = (BaseUpgrade)upgrade;
		return u;
	}

	/// <summary>Forgets equipment, upgrades, dojo skills, value packs and the refunds an earlier load found owed.</summary>
	void ClearState()
	{
		reimbursementSaveData.ForgetUnpaid();
		equipmentSetContainer = new CharacterDataEquipmentSetContainer();
		temporaryUpgrades.Clear();
		timeBasedUpgrades.Clear();
		permanentUpgrades.Clear();
		temporaryUpgradeLoadout.Clear();
		foundUpgrades.Clear();
		dojoSkills.Clear();
		valuePacksBought.Clear();
	}

	/// <summary>Back to a new player's profile with the default loadout; the next save overwrites.</summary>
	public void ClearAll()
	{
		ClearState();
		mcurrentCoins = 0;
		mcurrentGold = 0;
		playerXPState.SetXPRaw(0);
		endlessSaveData = new EndlessSaveData();
		LoadAndEquipDefaultCustomisationSet();
	}

	/// <summary>On an account switch: also the counted perks, boosts and stamina.</summary>
	public void SwitchClearAll()
	{
		mperks_ammon = mperks_doublelifves = mperks_powerhand = mpreks_powerkick = mperks_Invincible = 0;
		mPowerAddBlood = mPowerAddTime = mPowerAddDamage = mPowerWeaponTime = 0;
		mStaminaBig = mStaminaSmall = mStaminaInfinity = 0;
		ClearAll();
		Save();
	}

	/// <summary>A switch to another account: the refunds paid to this one are not that account's.</summary>
	public void ForgetReimbursements()
	{
		reimbursementSaveData = new ReimbursementSaveData();
	}

	void LoadAndEquipDefaultCustomisationSet()
	{
		BuildCurrentEquipmentSet();
		// A new player (no save to load) held none of the withdrawn items: no refund is looked for.
		reimbursementSaveData.SetHasRecievedVestReimbursement();
		reimbursementSaveData.SetHasRecievedPermanentPerkReimbursement();
		reimbursementSaveData.SetHasRecievedEndlessTattooPerkReimbursement();
		reimbursementSaveData.SetHasRecievedEndlessPerkReimbursement();
		reimbursementSaveData.SetHasRecievedEndlessProgressReimbursement();
		isSaveDirty = true;
	}

	/// <summary>Saves before the ammo change kept no ammo: fill every owned level's clip.</summary>
	void DoAmmoChangeVersionChangeOver()
	{
		foreach (OwnedWeapon owned in ownedWeapons)
		{
			foreach (OwnedWeaponLevel level in owned.levels)
			{
				level.usesLeft = GetOwnedWeaponStats(level).maxClip;
			}
		}
	}
#endregion

#region Game server
	public bool IFHaveErrorOnNet { get { return ifHaveError; } }

	public string NETErrorMessage { get { return NetMessage; } }

	/// <summary>
	/// Asks the server's coin ledger to ADD (earn) or otherwise spend num coins or gold
	/// (money = "coin" / "gold"); IFHaveErrorOnNet tells the outcome.
	/// </summary>
	public IEnumerator ConnectTheNetTOdelMoney(string itemID, string channel, string style, string money, int num)
	{
		WWWForm form = LedgerForm(style, money, num);
		form.AddField("itemid", itemID);
		yield return StartCoroutine(PostToServer(Ugc_WwwHosturl, form));
	}

	/// <summary>
	/// Buys an item by its swrve ID at its catalogue price times priceFactor, on the server's ledger at url
	/// (a caller that gives no address, only the "url" placeholder, reaches the ledger at URLSwriveID).
	/// </summary>
	public IEnumerator GoNetToTestBuy(string url, string swrveID, string money, string channel, float priceFactor)
	{
		WWWForm form = LedgerForm("BUY", money, (int)(FindPrice(swrveID, money == "coin") * priceFactor));
		form.AddField("itemid", swrveID);
		yield return StartCoroutine(PostToServer(url.StartsWith("http") ? url : URLSwriveID, form));
	}

	WWWForm LedgerForm(string style, string money, int num)
	{
		WWWForm form = new WWWForm();
		form.AddField("playerid", GetUserId);
		form.AddField("channel", GetChanel);
		form.AddField("style", style);
		form.AddField("money", money);
		form.AddField("num", num.ToString());
		return form;
	}

	/// <summary>The server answers {"result":"10000",…} on success, else a result code and "msg".</summary>
	IEnumerator PostToServer(string url, WWWForm form)
	{
		ifConnecting = true;
		ifHaveError = true;
		WWW www = new WWW(url, form);
		yield return www;
		ifConnecting = false;
		if (www.error != null)
		{
			NetMessage = www.error;
			yield break;
		}
		try
		{
			JsonData reply = JsonMapper.ToObject(www.text);
			ifHaveError = reply["result"].ToString() != ServerSuccess;
			NetMessage = ifHaveError && ((IDictionary)reply).Contains("msg") ? reply["msg"].ToString() : string.Empty;
		}
		catch (Exception e)
		{
			NetMessage = e.Message;
		}
	}

	int FindPrice(string swrveID, bool isCoins)
	{
		List<CustomisationMgr.ShopItem> items = new List<CustomisationMgr.ShopItem>();
		foreach (CustomisationMgr.WeaponShopItem w in customisationMgr.GetAllWeaponsAndUpgrades())
		{
			items.Add(w);
			items.AddRange(w.attachments.ConvertAll(a => (CustomisationMgr.ShopItem)a));
			items.AddRange(w.patterns.ConvertAll(a => (CustomisationMgr.ShopItem)a));
		}
		items.AddRange(customisationMgr.allClothingItemTypes.ConvertAll(a => (CustomisationMgr.ShopItem)a));
		items.AddRange(customisationMgr.allAccessoryItemTypes.ConvertAll(a => (CustomisationMgr.ShopItem)a));
		items.AddRange(customisationMgr.allTattooItemTypes.ConvertAll(a => (CustomisationMgr.ShopItem)a));
		items.AddRange(customisationMgr.allAmmoItems.ConvertAll(a => (CustomisationMgr.ShopItem)a));
		items.AddRange(customisationMgr.UnityInGameBuyItems.ConvertAll(a => (CustomisationMgr.ShopItem)a));
		foreach (CustomisationMgr.ConsumableGroup g in customisationMgr.allConsumableGroups)
		{
			items.AddRange(g.consumables.ConvertAll(a => (CustomisationMgr.ShopItem)a));
		}
		CustomisationMgr.ShopItem item = items.Find(s => s.swrveID == swrveID);
		ValuePack pack = customisationMgr.allValuePacks.Find(p => p.SwrveID == swrveID);
		if (item == null && pack != null)
		{
			return (pack.currencyType == CurrencyType.Cash) == isCoins ? (int)pack.PriceFloat : 0;
		}
		return item == null ? 0 : (isCoins ? item.coinPrice : item.goldPrice);
	}

	/// <summary>Fills UnityDiscountHasTable (sku → price fraction) from the discount list, if it answers.</summary>
	IEnumerator ReadDiscountMessage()
	{
		WWW www = new WWW(DisCountUrl);
		yield return www;
		if (www.error != null)
		{
			yield break;
		}
		try
		{
			JsonData reply = JsonMapper.ToObject(www.text);
			foreach (string key in ((IDictionary)reply).Keys)
			{
				UnityDiscountHasTable[key] = reply[key].ToString();
			}
		}
		catch (Exception e)
		{
			("Discount list unreadable: " + e.Message).LogWarningTime();
		}
	}
#endregion

#region Purchases
	public bool CheckIfCanPurchase(int price, bool isCoins, bool isStars = false, string swrveID = "")
	{
		if (isStars)
		{
			return SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount() >= price;
		}
		return (isCoins ? mcurrentCoins : mcurrentGold) >= price;
	}

	/// <summary>Charges the price; stars are a requirement, not spent.</summary>
	public bool AttemptPurchase(int price, bool isCoins, bool isStars = false)
	{
		if (!CheckIfCanPurchase(price, isCoins, isStars))
		{
			return false;
		}
		if (!isStars)
		{
			if (isCoins) mcurrentCoins -= price; else mcurrentGold -= price;
		}
		isSaveDirty = true;
		return true;
	}

	public bool CanItemBeBought(CustomisationMgr.ConsumedEffect effect, CustomisationMgr.ConsumableType type)
	{
		IUpgrade u = Translate(effect, type);
		return u == null || !IsPermanent(type) || !permanentUpgrades.Exists(p => p.IsTheSameAs(u) || p.IsUpgradeTo(u));
	}

	static bool IsPermanent(CustomisationMgr.ConsumableType type)
	{
		return type.lifetimeMinutes <= 0 && type.lifetimeFloors <= 0 && type.lifetimeWaves <= 0;
	}

	/// <summary>
	/// Adds a bought perk: timed (minutes), limited (floors or waves, counts add up) or permanent;
	/// instant bonuses pay out at once. False when it can't be had (a permanent one already held).
	/// </summary>
	public bool AcceptBoughtConsumable(CustomisationMgr.ConsumedEffect effect, CustomisationMgr.ConsumableType type)
	{
		IUpgrade u = Translate(effect, type);
		if (u == null)
		{
			if (effect == CustomisationMgr.ConsumedEffect.Bonus_Cash01) AddCoinearn(type.modifierValue);
			else if (effect == CustomisationMgr.ConsumedEffect.Bonus_Gold01) AddGoldearn(type.modifierValue);
			else if (effect == CustomisationMgr.ConsumedEffect.Bonus_XP01) AddXP(type.modifierValue);
			else return false;
			return true;
		}
		// A triggered perk's minutes are how long it lasts once triggered: it is held for its floors.
		if (type.lifetimeMinutes > 0 && !(u is TriggerableUpgrade))
		{
			timeBasedUpgrades.RemoveAll(new IsTheUpgrade(u).PredicateTimeBased);
			TimeBasedUpgrade timed = new TimeBasedUpgrade();
			timed.upgrade = (BaseUpgrade)u;
			timed.originalMinutes = (int)type.lifetimeMinutes;
			timed.expireTime = DateTime.UtcNow.AddMinutes(type.lifetimeMinutes);
			timeBasedUpgrades.Add(timed);
		}
		else if (type.lifetimeFloors > 0 || type.lifetimeWaves > 0)
		{
			int limit = type.lifetimeFloors > 0 ? type.lifetimeFloors : type.lifetimeWaves;
			TemporaryUpgrade held = temporaryUpgrades.Find(new IsTheUpgrade(u).PredicateTemporary);
			if (held == null)
			{
				held = new TemporaryUpgrade();
				held.upgrade = (BaseUpgrade)u;
				held.howLimited = type.lifetimeFloors > 0 ? TemporaryUpgrade.LimitedBy.Floors : TemporaryUpgrade.LimitedBy.Waves;
				temporaryUpgrades.Add(held);
			}
			held.numOfLimit += limit;
			held.originalLimit += limit;
		}
		else if (u is StaminaUpgrade)
		{
			StaminaBridge.Instance.AddStamina(((StaminaUpgrade)u).staminaPoints);
		}
		else
		{
			if (!CanItemBeBought(effect, type))
			{
				return false;
			}
			permanentUpgrades.RemoveAll(p => u.IsUpgradeTo(p));
			permanentUpgrades.Add(u);
		}
		if (type.IsAvailableForShop(CustomisationMgr.ConsumableType.Shop.Endless))
		{
			endlessSaveData.RegisterEndlessPerkBought();
		}
		upgradePurchasedSinceLastLevel = true;
		upgradesUpdated = true;
		isSaveDirty = true;
		return true;
	}

	public void AcceptFoundConsumable(CustomisationMgr.ConsumableType type)
	{
		CustomisationMgr.ConsumableType ct;
		CustomisationMgr.ConsumableGroup group;
		if (customisationMgr.FindConsumableTypeAndGroup(type.uniqueTag, out ct, out group) && AcceptBoughtConsumable(group.effect, type))
		{
			foundUpgrades.Add(type.uniqueTag);
		}
	}

	public bool HasFoundUpgrade(CustomisationMgr.ConsumableType type) { return foundUpgrades.Contains(type.uniqueTag); }

	public void AcceptDailyGift(int whichGift)
	{
		CustomisationMgr.GiftItem gift = customisationMgr.GetGiftByIndex(whichGift);
		if (gift.category == CustomisationMgr.GiftCategory.Cash)
		{
			AddCoinearn(gift.amount);
		}
		else if (gift.category == CustomisationMgr.GiftCategory.Gold)
		{
			AddGoldearn(gift.amount);
		}
		else
		{
			CustomisationMgr.ConsumableType ct;
			CustomisationMgr.ConsumableGroup group;
			if (customisationMgr.FindConsumableTypeAndGroup(gift.specificID, out ct, out group))
			{
				for (int i = 0; i < gift.amount; i++) AcceptBoughtConsumable(group.effect, ct);
			}
		}
	}

	public FrontendPerkDiscountContainer GetPerkDiscountContainer() { return perkDiscountContainer; }

	public FrontendDiscountContainer GetDiscountContainer() { return boostDiscountContainer; }

	public bool HasMadeWeaponPurchase() { return weaponPurchasedSinceLastLevel; }

	public void SetHasMadeWeaponPurchase() { weaponPurchasedSinceLastLevel = true; }

	public bool HasMadeUpgradePurchase() { return upgradePurchasedSinceLastLevel; }

	public bool WasWeaponUsed() { return weaponUsedLastLevel; }

	/// <summary>A floor's in-game messages are done: the "since last level" flags start over.</summary>
	public void OnIGMFloorCompleteFinished()
	{
		weaponUsedLastLevel = m_WeaponUsesThisLevel > 0;
		m_WeaponUsesThisLevel = 0;
		weaponPurchasedSinceLastLevel = false;
		upgradePurchasedSinceLastLevel = false;
	}

	public void SetLevelHealthLock() { isLevelHealthLocked = true; isSaveDirty = true; }

	public void ClearLevelHealthLock() { isLevelHealthLocked = false; isSaveDirty = true; }
#endregion

#region Weapons
	OwnedWeaponLevel FindOwnedLevel(string weaponTag, int level)
	{
		OwnedWeapon owned = ownedWeapons.Find(w => w.uniqueTag == weaponTag);
		return owned == null ? null : owned.GetLevel(level);
	}

	public bool IsWeaponOwned(string weaponTag) { return ownedWeapons.Exists(w => w.uniqueTag == weaponTag); }

	public bool IsWeaponUpgradeOwned(string weaponTag, int level) { return FindOwnedLevel(weaponTag, level) != null; }

	public bool IsWeaponPatternOwned(string weaponTag, int level, string pattern)
	{
		OwnedWeaponLevel owned = FindOwnedLevel(weaponTag, level);
		return owned != null && owned.patterns.Contains(pattern);
	}

	public bool IsWeaponAttachmentOwned(string weaponTag, int level, string attachment)
	{
		return GetOwnedAttachments(weaponTag, level).Exists(a => a.GetUniqueTag() == attachment);
	}

	/// <summary>Level -1: any level of the weapon.</summary>
	public bool IsWeaponEquipped(string weaponTag, int level = -1)
	{
		return HasEquippedWeapon() && equippedWeapon.weaponTag == weaponTag && (level < 0 || equippedWeapon.level == level);
	}

	public bool IsWeaponPatternEquipped(string weaponTag, int level, string pattern)
	{
		return GetEquippedWeaponPattern(weaponTag, level) == pattern;
	}

	public bool IsWeaponAttachmentEquipped(string weaponTag, int level, string attachment)
	{
		return GetEquippedWeaponAttachments(weaponTag, level).Exists(a => a.GetUniqueTag() == attachment);
	}

	public List<OwnedWeaponAttachment> GetOwnedAttachments(string weaponTag, int level)
	{
		OwnedWeaponLevel owned = FindOwnedLevel(weaponTag, level);
		return owned == null ? new List<OwnedWeaponAttachment>() : owned.attachments;
	}

	public List<OwnedWeaponAttachment> GetEquippedWeaponAttachments(string weaponTag, int level)
	{
		return GetOwnedAttachments(weaponTag, level).FindAll(a => a.IsEquipped());
	}

	public int GetWeaponAttachmentsOwnedCount(string weaponTag, int level) { return GetOwnedAttachments(weaponTag, level).Count; }

	public string GetEquippedWeaponPattern(string weaponTag, int level)
	{
		OwnedWeaponLevel owned = FindOwnedLevel(weaponTag, level);
		return owned == null ? string.Empty : owned.equippedPattern;
	}

	public int GetInitialAmmo(string weaponTag, int level) { return GetWeaponStats(weaponTag, level).maxClip; }

	CustomisationMgr.WeaponStats GetOwnedWeaponStats(OwnedWeaponLevel level) { return GetWeaponStats(level.weaponTag, level.index); }

	/// <summary>Adds a weapon level with a full clip and equips it; false when already owned.</summary>
	public bool AcceptWeaponLevel(string weaponTag, int level, string pattern, bool isPurchase)
	{
		if (IsWeaponUpgradeOwned(weaponTag, level))
		{
			return false;
		}
		OwnedWeapon owned = ownedWeapons.Find(w => w.uniqueTag == weaponTag);
		if (owned == null)
		{
			owned = new OwnedWeapon(weaponTag);
			ownedWeapons.Add(owned);
		}
		owned.levels.Add(new OwnedWeaponLevel(weaponTag, level, GetInitialAmmo(weaponTag, level)));
		if (!string.IsNullOrEmpty(pattern))
		{
			AcceptWeaponPattern(weaponTag, level, pattern);
		}
		weaponPurchasedSinceLastLevel |= isPurchase;
		EquipWeapon(weaponTag, level);
		isSaveDirty = true;
		return true;
	}

	/// <summary>A new pattern is worn when the level wears none yet.</summary>
	public bool AcceptWeaponPattern(string weaponTag, int level, string pattern)
	{
		OwnedWeaponLevel owned = FindOwnedLevel(weaponTag, level);
		if (owned == null || owned.patterns.Contains(pattern))
		{
			return false;
		}
		owned.patterns.Add(pattern);
		if (string.IsNullOrEmpty(owned.equippedPattern))
		{
			owned.equippedPattern = pattern;
		}
		isSaveDirty = true;
		return true;
	}

	public bool AcceptWeaponAttachment(string weaponTag, int level, string attachment)
	{
		OwnedWeaponLevel owned = FindOwnedLevel(weaponTag, level);
		if (owned == null || IsWeaponAttachmentOwned(weaponTag, level, attachment))
		{
			return false;
		}
		owned.attachments.Add(new OwnedWeaponAttachment(attachment, false));
		isSaveDirty = true;
		return true;
	}

	/// <summary>Adds ammo up to the clip (plus the ammo-pool perk); false when not owned or full.</summary>
	public bool AcceptWeaponAmmo(string weaponTag, int level, int amount, int maxClip)
	{
		OwnedWeaponLevel owned = FindOwnedLevel(weaponTag, level);
		int max = maxClip + GetAmmoPoolModifier();
		if (owned == null || owned.usesLeft >= max)
		{
			return false;
		}
		owned.usesLeft = Mathf.Min(owned.usesLeft + amount, max);
		isSaveDirty = true;
		return true;
	}

	public void UnityRefillWeaponAmmo()
	{
		if (HasEquippedWeapon())
		{
			AcceptWeaponAmmo(GetEquippedWeaponTag(), GetEquippedWeaponLevel(), GetEquippedWeaponStats().maxClip, GetEquippedWeaponStats().maxClip);
		}
	}

	public bool EquipWeapon(string weaponTag, int level)
	{
		if (!IsWeaponUpgradeOwned(weaponTag, level))
		{
			return false;
		}
		equippedWeapon.weaponTag = weaponTag;
		equippedWeapon.level = level;
		ConfigureInGameWeapon();
		isCharacterModelDirty = true;
		isSaveDirty = true;
		return true;
	}

	public bool EquipWeaponPattern(string weaponTag, int level, string pattern)
	{
		if (!IsWeaponPatternOwned(weaponTag, level, pattern))
		{
			return false;
		}
		FindOwnedLevel(weaponTag, level).equippedPattern = pattern;
		isCharacterModelDirty = true;
		isSaveDirty = true;
		return true;
	}

	/// <summary>Fits an owned attachment.</summary>
	public bool EquipWeaponAttachment(string weaponTag, int level, string attachment)
	{
		OwnedWeaponAttachment owned = GetOwnedAttachments(weaponTag, level).Find(a => a.GetUniqueTag() == attachment);
		if (owned == null)
		{
			return false;
		}
		owned.SetEquipped(true);
		SanityCheckAmmo();
		isCharacterModelDirty = true;
		isSaveDirty = true;
		return true;
	}

	/// <summary>Looks up the equipped weapon's type and cooldown for play.</summary>
	public void ConfigureInGameWeapon()
	{
		if (HasEquippedWeapon())
		{
			customisationMgr.FindWeaponType(equippedWeapon.weaponTag, out equippedWeapon.weaponType);
			equippedWeapon.weaponCooldown = GetOrAddWeaponCooldown(equippedWeapon.weaponTag, equippedWeapon.level);
		}
	}

	public bool HasEquippedWeapon() { return !string.IsNullOrEmpty(equippedWeapon.weaponTag); }

	public string GetEquippedWeaponTag() { return equippedWeapon.weaponTag; }

	public int GetEquippedWeaponLevel() { return equippedWeapon.level; }

	/// <summary>The level counted from 1, as the catalogue's configuration names it.</summary>
	public int GetEquippedWeaponConfigLevel() { return equippedWeapon.level + 1; }

	public CustomisationMgr.WeaponStats GetEquippedWeaponStats() { return GetWeaponStats(equippedWeapon.weaponTag, equippedWeapon.level); }

	public int GetEquippedWeaponAmmo() { return GetWeaponUses(equippedWeapon.weaponTag, equippedWeapon.level); }

	public bool HasEquippedWeaponAmmo() { return HasEquippedWeapon() && GetEquippedWeaponAmmo() > 0; }

	public CustomisationMgr.WeaponType GetEquippedWeaponResource()
	{
		if (equippedWeapon.weaponType == null && HasEquippedWeapon())
		{
			customisationMgr.FindWeaponType(equippedWeapon.weaponTag, out equippedWeapon.weaponType);
		}
		return equippedWeapon.weaponType;
	}

	CustomisationMgr.WeaponShopItem GetEquippedWeaponShopItem()
	{
		CustomisationMgr.WeaponType type = GetEquippedWeaponResource();
		return type == null || equippedWeapon.level == 0 ? (CustomisationMgr.WeaponShopItem)type : type.upgrades[equippedWeapon.level - 1];
	}

	public string GetEquippedWeaponLocalisationKey() { return GetEquippedWeaponShopItem().localisationKey; }

	public string GetEquippedWeaponPurchseAudio(bool isAmmo)
	{
		CustomisationMgr.WeaponType type = GetEquippedWeaponResource();
		if (equippedWeapon.level == 0)
		{
			return isAmmo ? type.buyAmmoAudioName : type.purchaseAudioName;
		}
		CustomisationMgr.WeaponUpgrade upgrade = type.upgrades[equippedWeapon.level - 1];
		return isAmmo ? upgrade.buyAmmoAudioName : upgrade.purchaseAudioName;
	}

	public int GetEquippedInGameWeaponCount() { return GetEquippedWeaponResource().ingameWeaponCount; }

	public WeaponCooldown GetOrAddWeaponCooldown(string weaponTag, int level)
	{
		WeaponCooldown cooldown = weaponCooldowns.Find(c => c.weaponTag == weaponTag && c.level == level);
		if (cooldown == null)
		{
			cooldown = new WeaponCooldown();
			cooldown.weaponTag = weaponTag;
			cooldown.level = level;
			weaponCooldowns.Add(cooldown);
		}
		return cooldown;
	}

	public WeaponCooldown EquippedWeaponCooldown { get { return GetOrAddWeaponCooldown(equippedWeapon.weaponTag, equippedWeapon.level); } }

	public float EquippedWeaponCooldownLeft { get { return HasEquippedWeapon() ? EquippedWeaponCooldown.cooldownRemaining : 0f; } }

	public bool IsEquippedWeaponOnCooldown { get { return EquippedWeaponCooldownLeft > 0f; } }

	public bool CanEquippedWeaponBeUsed() { return HasEquippedWeaponAmmo() && !IsEquippedWeaponOnCooldown; }

	/// <summary>The weapon is ready again at once.</summary>
	public void ResetEquippedWeaponCoolDown() { EquippedWeaponCooldown.cooldownRemaining = 0f; }

	void ReduceCooldownOnAllWeapons()
	{
		foreach (WeaponCooldown c in weaponCooldowns)
		{
			c.cooldownRemaining = Mathf.Max(0f, c.cooldownRemaining - Time.deltaTime);
		}
	}
#endregion

#region Gear
	List<OwnedGearItem> OwnedGear(GearType type) { return type == GearType.Clothing ? ownedClothing : ownedAccessories; }

	List<EquippedThing> EquippedGear(GearType type)
	{
		return type == GearType.Clothing ? equippedClothing : type == GearType.Accessories ? equippedAccessories : equippedTattoos;
	}

	public bool IsGearOwned(string tag, GearType type)
	{
		return type == GearType.Tattoos ? ownedTattoos.Exists(t => t.uniqueTag == tag) : OwnedGear(type).Exists(g => g.uniqueTag == tag);
	}

	public bool IsGearEquipped(string tag, GearType type) { return EquippedGear(type).Exists(g => g.uniqueTag == tag); }

	public bool IsArmourOwned() { return ownedClothing.Count > 0; }

	public int GetNumOwnedClothes() { return ownedClothing.Count; }

	public int GetNumOwnedTattoos() { return ownedTattoos.Count; }

	public string[] GetEquippedGearTags(GearType type) { return EquippedGear(type).ConvertAll(g => g.uniqueTag).ToArray(); }

	public int GetSpecificVestDurability(string tag)
	{
		OwnedGearItem vest = ownedClothing.Find(g => g.uniqueTag == tag);
		return vest == null ? 0 : vest.charges;
	}

	public int GetEquippedVestDurability()
	{
		return equippedClothing.Count == 0 ? 0 : GetSpecificVestDurability(equippedClothing[0].uniqueTag);
	}

	/// <summary>Adds (or, for a vest already owned, recharges) a vest or accessory and wears it.</summary>
	public bool AcceptBoughtGear(string tag, GearType type, string partTag, int durability, int shieldProtection)
	{
		OwnedGearItem item = OwnedGear(type).Find(g => g.uniqueTag == tag);
		if (item == null)
		{
			item = new OwnedGearItem();
			item.uniqueTag = tag;
			OwnedGear(type).Add(item);
		}
		item.charges = durability;
		item.shieldProtection = shieldProtection;
		return EquipGear(tag, type, partTag);
	}

	/// <summary>Adds a tattoo with its slots, its default perks in them (for their catalogue minutes), and wears it.</summary>
	public bool AcceptBoughtTattoo(string partTag, string tag, int maxSlots, string[] perks)
	{
		if (!IsGearOwned(tag, GearType.Tattoos))
		{
			OwnedTattooItem tattoo = new OwnedTattooItem();
			tattoo.uniqueTag = tag;
			tattoo.Slots = maxSlots;
			for (int i = 0; perks != null && i < perks.Length && i < maxSlots; i++)
			{
				CustomisationMgr.ConsumableType ct;
				CustomisationMgr.ConsumableGroup group;
				if (customisationMgr.FindConsumableTypeAndGroup(perks[i], out ct, out group))
				{
					tattoo.Upgrades[i] = MakeTimeBased(DateTime.UtcNow.AddMinutes(ct.lifetimeMinutes), (int)ct.lifetimeMinutes, Translate(group.effect, ct));
				}
			}
			ownedTattoos.Add(tattoo);
		}
		return EquipGear(tag, GearType.Tattoos, partTag);
	}

	/// <summary>Wears an owned item in place of whatever is on that body part.</summary>
	public bool EquipGear(string tag, GearType type, string partTag)
	{
		if (!IsGearOwned(tag, type))
		{
			return false;
		}
		EquippedGear(type).RemoveAll(g => g.bodyPart == partTag || g.uniqueTag == tag);
		EquippedGear(type).Add(new EquippedThing(tag, partTag));
		isCharacterModelDirty = true;
		upgradesUpdated = true;
		isSaveDirty = true;
		return true;
	}

	void EquipDefaultGearItem(GearType type)
	{
		CustomisationMgr.GearItem gear;
		if (customisationMgr.FindGearItem(type, customisationMgr.GetDefaultGearItemName(type), out gear))
		{
			if (type == GearType.Tattoos)
				AcceptBoughtTattoo(gear.partTag, gear.uniqueTag, gear.maxSlots, gear.defaultPerks);
			else
				AcceptBoughtGear(gear.uniqueTag, type, gear.partTag, gear.durability, gear.shieldProtection);
		}
	}

	List<Upgrade> GetEquippedTattooBuffs()
	{
		List<Upgrade> buffs = new List<Upgrade>();
		foreach (OwnedTattooItem tattoo in ownedTattoos)
		{
			if (IsGearEquipped(tattoo.uniqueTag, GearType.Tattoos))
			{
				buffs.AddRange(Array.FindAll(tattoo.Upgrades, u => u != null));
			}
		}
		return buffs;
	}

	/// <summary>The frontend hero's name key: the default configuration's player name.</summary>
	public string GetFrontendCharacterName() { return characterNames.GetDefaultPlayerConfiguration().PlayerName; }

	public void UpdateFrontendCharacterDatabase(string tag, GearType type) { isCharacterModelDirty = true; }

	/// <summary>Sets the character's body parts to the worn gear's prefabs for the next assembly.</summary>
	public void ConfigCharacterEquippedGears(string characterName)
	{
		if (CustomCharacterManager.Instance == null)
		{
			return;
		}
		CustomCharacterManager.Instance.ClearAllConfigFor(characterName);
		foreach (GearType type in new[] { GearType.Clothing, GearType.Accessories, GearType.Tattoos })
		{
			foreach (EquippedThing worn in EquippedGear(type))
			{
				CustomisationMgr.GearItem gear;
				if (customisationMgr.FindGearItem(type, worn.uniqueTag, out gear))
				{
					CustomCharacterManager.Instance.ConfigureElementFor(characterName, worn.bodyPart, gear.prefabName);
				}
			}
		}
		isCharacterRegeneratedGearDirty = true;
	}

	public void AssembleFrontendCharacter()
	{
		if (frontendCharacter == null)
		{
			frontendCharacter = Array.Find(FindObjectsOfType<CustomCharacterAssembler>(), c => c.characterName == GetFrontendCharacterName());
		}
		if (frontendCharacter != null)
		{
			frontendCharacter.ExternalAssembleCharacter();
		}
		isCharacterModelDirty = false;
	}

	void LoadSavedCustomCharacter()
	{
		ConfigCharacterEquippedGears(GetFrontendCharacterName());
		AssembleFrontendCharacter();
	}

	/// <summary>After a vest broke during a level: the character is rebuilt once the level ends.</summary>
	void RefreshCharacterGear()
	{
		SingletonBehaviour<LevelManager>.Instance.LevelCleared -= RefreshCharacterGear;
		SingletonBehaviour<LevelManager>.Instance.LevelRestarting -= RefreshCharacterGear;
		SingletonBehaviour<LevelManager>.Instance.LevelQuit -= RefreshCharacterGear;
		SingletonBehaviour<LevelManager>.Instance.LevelFail -= RefreshCharacterGear;
		isCharacterModelDirty = true;
		isCharacterRegeneratedGearDirty = true;
	}
#endregion

#region Upgrades
	/// <summary>The upgrade a consumable gives; null for instant bonuses.</summary>
	public IUpgrade Translate(CustomisationMgr.ConsumedEffect effect, CustomisationMgr.ConsumableType type)
	{
		BaseUpgrade u;
		MultiplierToWhat mult;
		ModifierToWhat mod;
		if (MultiplierEffects.TryGetValue(effect, out mult))
		{
			MultiplierUpgrade m = new MultiplierUpgrade();
			m.toWhat = mult;
			m.multiplier = type.multiplierValue;
			u = m;
		}
		else if (ModifierEffects.TryGetValue(effect, out mod))
		{
			ModifierUpgrade m = new ModifierUpgrade();
			m.toWhat = mod;
			m.modifier = type.modifierValue;
			u = m;
		}
		else switch (effect)
		{
		case CustomisationMgr.ConsumedEffect.Ammo: AmmoBox a = new AmmoBox(); a.weaponName = type.weaponName; u = a; break;
		case CustomisationMgr.ConsumedEffect.Health: HealthUpgrade h = new HealthUpgrade(); h.healthPoints = type.modifierValue; u = h; break;
		case CustomisationMgr.ConsumedEffect.Stamina: StaminaUpgrade s = new StaminaUpgrade(); s.staminaPoints = type.modifierValue; u = s; break;
		case CustomisationMgr.ConsumedEffect.Modifier_Shield: ShieldRefillUpgrade r = new ShieldRefillUpgrade(); r.amount = type.modifierValue; u = r; break;
		case CustomisationMgr.ConsumedEffect.Modifier_Change_Weapon: u = new WeaponChangeUpgrade(); break;
		case CustomisationMgr.ConsumedEffect.Modifer_Cooldown:
			WeaponCooldownUpgrade c = new WeaponCooldownUpgrade();
			c.weaponName = type.weaponName;
			c.timeReduction = type.modifierValue;
			u = c;
			break;
		case CustomisationMgr.ConsumedEffect.Multiplier_Defense_Triggered:
			TriggerableUpgrade tr = new TriggerableUpgrade();
			MultiplierUpgrade d = new MultiplierUpgrade();
			d.toWhat = MultiplierToWhat.Defence;
			d.multiplier = type.multiplierValue;
			d.hudIconName = type.hudIconName;
			tr.upgradeToTrigger = d;
			tr.minuteTimeout = type.lifetimeMinutes;
			u = tr;
			break;
		default: return null;
		}
		u.uniqueID = type.uniqueTag;
		u.hudIconName = type.hudIconName;
		bool tower = type.IsAvailableForMode(CustomisationMgr.ConsumableType.Mode.Tower);
		bool endless = type.IsAvailableForMode(CustomisationMgr.ConsumableType.Mode.Endless);
		u.ModeAvailable = tower == endless ? UpgradeBase.Mode.Both : endless ? UpgradeBase.Mode.Endless : UpgradeBase.Mode.Tower;
		u.IsEndlessOnly = u.ModeAvailable == UpgradeBase.Mode.Endless;
		return u;
	}

	static readonly Dictionary<CustomisationMgr.ConsumedEffect, MultiplierToWhat> MultiplierEffects = new Dictionary<CustomisationMgr.ConsumedEffect, MultiplierToWhat>
	{
		{ CustomisationMgr.ConsumedEffect.Multipler_XP, MultiplierToWhat.XP },
		{ CustomisationMgr.ConsumedEffect.Multipler_Cash, MultiplierToWhat.Cash },
		{ CustomisationMgr.ConsumedEffect.Multipler_Attack, MultiplierToWhat.AttackPower },
		{ CustomisationMgr.ConsumedEffect.Multipler_Defense, MultiplierToWhat.Defence },
		{ CustomisationMgr.ConsumedEffect.Multipler_Tattoo, MultiplierToWhat.TattooCash },
		{ CustomisationMgr.ConsumedEffect.Multiplier_Combo_Score, MultiplierToWhat.ComboScore },
		{ CustomisationMgr.ConsumedEffect.Multiplier_Health, MultiplierToWhat.Health },
		{ CustomisationMgr.ConsumedEffect.Multiplier_Durability, MultiplierToWhat.Durability },
		{ CustomisationMgr.ConsumedEffect.Multiplier_Star_Requirement, MultiplierToWhat.StarRequirement },
		{ CustomisationMgr.ConsumedEffect.Multiplier_Punch_Power, MultiplierToWhat.PunchPower },
		{ CustomisationMgr.ConsumedEffect.Multiplier_Kick_Power, MultiplierToWhat.KickPower },
		{ CustomisationMgr.ConsumedEffect.Multiplier_Cash_Bag_Rate, MultiplierToWhat.CashBagDropRate },
		{ CustomisationMgr.ConsumedEffect.Multiplier_Cash_Bag_Contents, MultiplierToWhat.CashBagContents },
		{ CustomisationMgr.ConsumedEffect.Multiplier_Vending_Prices, MultiplierToWhat.VendingPrices },
		{ CustomisationMgr.ConsumedEffect.Multiplier_Thug_Power, MultiplierToWhat.ThugPower },
	};

	static readonly Dictionary<CustomisationMgr.ConsumedEffect, ModifierToWhat> ModifierEffects = new Dictionary<CustomisationMgr.ConsumedEffect, ModifierToWhat>
	{
		{ CustomisationMgr.ConsumedEffect.Modifer_Time, ModifierToWhat.ExtraLevelTime },
		{ CustomisationMgr.ConsumedEffect.Modifier_Target_Count, ModifierToWhat.WeaponTargetCount },
		{ CustomisationMgr.ConsumedEffect.Modifier_Multiplier, ModifierToWhat.Multiplier },
		{ CustomisationMgr.ConsumedEffect.Modifier_Revive_Price, ModifierToWhat.RevivePrice },
		{ CustomisationMgr.ConsumedEffect.Modifier_Endless_Start, ModifierToWhat.EndlessStart },
		{ CustomisationMgr.ConsumedEffect.Modifier_Cash, ModifierToWhat.Cash },
		{ CustomisationMgr.ConsumedEffect.Modifier_Ammo_Pool, ModifierToWhat.AmmoPool },
		{ CustomisationMgr.ConsumedEffect.Modifier_Reload_Weapon, ModifierToWhat.WeaponReload },
	};

	/// <summary>The consumable effect a multiplier or modifier upgrade came from.</summary>
	public CustomisationMgr.ConsumedEffect TranslateGroupFromEffect(IUpgrade upgrade)
	{
		MultiplierUpgrade m = upgrade as MultiplierUpgrade;
		ModifierUpgrade d = upgrade as ModifierUpgrade;
		foreach (var pair in MultiplierEffects) if (m != null && pair.Value == m.toWhat) return pair.Key;
		foreach (var pair in ModifierEffects) if (d != null && pair.Value == d.toWhat) return pair.Key;
		return CustomisationMgr.ConsumedEffect.Bonus_Cash01;
	}

	/// <summary>Upgrades in force: permanent ones, this level's loadout (perks and tattoo perks) and timed ones.</summary>
	IEnumerable<IUpgrade> ActiveUpgrades()
	{
		foreach (IUpgrade u in permanentUpgrades) yield return u;
		foreach (Upgrade u in temporaryUpgradeLoadout) yield return u.upgrade;
		foreach (TimeBasedUpgrade u in timeBasedUpgrades) yield return u.upgrade;
	}

	float Multiplier(MultiplierToWhat toWhat)
	{
		float result = 1f;
		foreach (IUpgrade u in ActiveUpgrades())
		{
			MultiplierUpgrade m = u as MultiplierUpgrade;
			if (m != null && m.toWhat == toWhat) result *= m.multiplier;
		}
		return result;
	}

	int Modifier(ModifierToWhat toWhat)
	{
		int result = 0;
		foreach (IUpgrade u in ActiveUpgrades())
		{
			ModifierUpgrade m = u as ModifierUpgrade;
			if (m != null && m.toWhat == toWhat) result += m.modifier;
		}
		return result;
	}

	public float GetComboScoreMultiplier() { return Multiplier(MultiplierToWhat.ComboScore); }

	public float GetEnemyStrengthModifier() { return Multiplier(MultiplierToWhat.ThugPower); }

	public float GetStarRequirementMultiplier() { return Multiplier(MultiplierToWhat.StarRequirement); }

	public int GetCashEndModifier() { return Modifier(ModifierToWhat.Cash); }

	public int GetEndlessStartModifier() { return Modifier(ModifierToWhat.EndlessStart); }

	public int GetRevivePriceModifier() { return Modifier(ModifierToWhat.RevivePrice); }

	public int GetAmmoPoolModifier() { return Modifier(ModifierToWhat.AmmoPool); }

	public int GetDisplayWeaponTargetCountModifier() { return Modifier(ModifierToWhat.WeaponTargetCount); }

	/// <summary>Seconds off weapon cooldowns: reload perks, and cooldown perks for the equipped weapon or any.</summary>
	int GetWeaponCooldownModifier()
	{
		int reduction = Modifier(ModifierToWhat.WeaponReload);
		foreach (IUpgrade u in ActiveUpgrades())
		{
			WeaponCooldownUpgrade c = u as WeaponCooldownUpgrade;
			if (c != null && (c.weaponName == AnyWeaponKey || c.weaponName == equippedWeapon.weaponTag)) reduction += c.timeReduction;
		}
		return -reduction;
	}

	public void FillPlayerInitializationData(PlayerInitializationData data)
	{
		// The in-match damage boost adds 3 while it runs (UnityIngameControl takes it off again when it ends).
		data.KickPowerMultiplier = Multiplier(MultiplierToWhat.KickPower) + (ifunityPowerAdd ? 3f : 0f);
		data.PunchPowerMultiplier = Multiplier(MultiplierToWhat.PunchPower) + (ifunityPowerAdd ? 3f : 0f);
		data.DamageTakenMultiplier = IsPlayerInvincible() ? 0f : 1f / Multiplier(MultiplierToWhat.Defence);
	}

	public bool HasTemporaryUpgrade(CustomisationMgr.ConsumedEffect effect, CustomisationMgr.ConsumableType type)
	{
		IUpgrade u = Translate(effect, type);
		return u != null && temporaryUpgrades.Exists(new IsTheUpgrade(u).PredicateTemporary);
	}

	public bool HasTemporaryPunchKickUpgrade()
	{
		return temporaryUpgrades.Exists(t => t.upgrade is MultiplierUpgrade
			&& (((MultiplierUpgrade)t.upgrade).toWhat == MultiplierToWhat.PunchPower || ((MultiplierUpgrade)t.upgrade).toWhat == MultiplierToWhat.KickPower));
	}

	/// <summary>The tags of the perks in this level's loadout, comma separated (for analytics).</summary>
	public string HasTemporaryTest()
	{
		return string.Join(",", temporaryUpgradeLoadout.ConvertAll(u => u.upgrade.GetUniqueTag()).ToArray());
	}

	public List<Upgrade> GetTemporaryBuffsLoadout() { return temporaryUpgradeLoadout; }

	public List<TimeBasedUpgrade> GetTimeBasedBuffs() { return timeBasedUpgrades; }

	public List<IUpgrade> GetPermanentBuffs() { return permanentUpgrades; }

	public bool ShouldBuffViewUpdate() { return upgradesUpdated; }

	public void BuffViewUpdated() { upgradesUpdated = false; }

	public bool HasTriggerableInvincibility()
	{
		return temporaryUpgradeLoadout.Exists(u => u.upgrade is TriggerableUpgrade && u is TemporaryUpgrade && ((TemporaryUpgrade)u).numOfLimit > 0);
	}

	/// <summary>Uses one triggerable perk: its upgrade runs as a countdown for its minutes.</summary>
	public void TriggerInvincibility()
	{
		TemporaryUpgrade held = (TemporaryUpgrade)temporaryUpgradeLoadout.Find(u => u.upgrade is TriggerableUpgrade && u is TemporaryUpgrade && ((TemporaryUpgrade)u).numOfLimit > 0);
		if (held == null)
		{
			return;
		}
		held.numOfLimit--;
		TriggerableUpgrade trigger = (TriggerableUpgrade)held.upgrade;
		CountdownUpgrade countdown = new CountdownUpgrade();
		countdown.upgrade = trigger.upgradeToTrigger;
		countdown.howLimited = TemporaryUpgrade.LimitedBy.Uses;
		countdown.secondsRemaining = trigger.minuteTimeout * 60f;
		temporaryUpgrades.Add(countdown);
		temporaryUpgradeLoadout.Add(countdown);
		upgradesUpdated = true;
		isSaveDirty = true;
	}

	CountdownUpgrade ActiveCountdown()
	{
		return (CountdownUpgrade)temporaryUpgradeLoadout.Find(u => u is CountdownUpgrade && ((CountdownUpgrade)u).secondsRemaining > 0f);
	}

	public bool IsPlayerInvincible() { return ActiveCountdown() != null; }

	public int GetInvincibilityTimeRemaining()
	{
		CountdownUpgrade countdown = ActiveCountdown();
		return countdown == null ? 0 : Mathf.CeilToInt(countdown.secondsRemaining);
	}

	void ReduceAllCountdownUpgrades()
	{
		foreach (TemporaryUpgrade t in temporaryUpgrades)
		{
			CountdownUpgrade c = t as CountdownUpgrade;
			if (c != null) c.secondsRemaining -= Time.deltaTime;
		}
		Predicate<Upgrade> over = u => u is CountdownUpgrade && ((CountdownUpgrade)u).secondsRemaining <= 0f;
		if (temporaryUpgrades.RemoveAll(u => over(u)) > 0)
		{
			temporaryUpgradeLoadout.RemoveAll(over);
			upgradesUpdated = true;
		}
	}
#endregion
}

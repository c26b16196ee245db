/*
 * Saves and loads the player's customisation state. Save builds a pipe-delimited record of
 * currency, perks, flags, owned and worn gear, upgrades, receipts and value packs. It encrypts the
 * record behind an "Encrypted|" prefix, writes it to PlayerPrefs and posts it to the server
 * through a coroutine that clears isSaveDirty only when the reply succeeds. Loading reads the
 * local string (Load) or fetches one from the server (NetLoad) and hands it to whatever
 * waitloadhandle holds. WaitLoadMethod decrypts the string, reads its "Version|n|" header and
 * dispatches to per-version loaders. Charge use and the defence multiplier work on the same
 * clothing lists that the record stores.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using LitJson;

public partial class CustomisationPlayer : MonoBehaviour {
    /// <summary>
    /// Spends one charge of each equipped clothing item and drops any item that runs out. The first
    /// pass only counts down charges and collects the tags of items that reached 0. The second pass
    /// removes them, so neither list changes while it is being indexed. Example: charges 2 becomes
    /// 1 and the item is kept; charges 1 becomes 0 and the item leaves both ownedClothing and
    /// equippedClothing.
    /// </summary>
    void RegisterVestUse()
    {
        List<string> brokenItems = new List<string>();
        for(int count = 0; count < equippedClothing.Count; count++) {
            for(int subCount = 0; subCount < ownedClothing.Count; subCount++) {
                if(ownedClothing[subCount].uniqueTag == equippedClothing[count].uniqueTag) {
                    // Owned items whose charges are already 0 or below are left untouched, so they
                    // never break here.
                    if(ownedClothing[subCount].charges > 0) {
                        ownedClothing[subCount].charges = ownedClothing[subCount].charges - 1;
                        if(ownedClothing[subCount].charges == 0) {
                            brokenItems.Add(ownedClothing[subCount].uniqueTag);
                            // Marking the save dirty is what lets the next Save actually write the
                            // shortened inventory.
                            isSaveDirty = true;
                            // These subscriptions run once per item that breaks in this call, so
                            // each event gets one more RefreshCharacterGear handler for every item
                            // broken.
                            SingletonBehaviour<LevelManager>.Instance.LevelCleared += RefreshCharacterGear;
                            SingletonBehaviour<LevelManager>.Instance.LevelRestarting += RefreshCharacterGear;
                            SingletonBehaviour<LevelManager>.Instance.LevelQuit += RefreshCharacterGear;
                            SingletonBehaviour<LevelManager>.Instance.LevelFail += RefreshCharacterGear;
                        }
                    }
                    // Only the first owned entry with a matching tag is charged; later entries
                    // with the same tag are not.
                    break;
                }
            }
        }
        for(int count = 0; count < brokenItems.Count; count++) {
            int subCount = 0;
            // The index advances only when nothing was removed, so back-to-back entries with the
            // same tag are all removed rather than every other one.
            while(subCount < ownedClothing.Count) {
                if(ownedClothing[subCount].uniqueTag == brokenItems[count]) {
                    ownedClothing.RemoveAt(subCount);
                } else {
                    subCount++;
                }
            }
            subCount = 0;
            while(subCount < equippedClothing.Count) {
                if(equippedClothing[subCount].uniqueTag == brokenItems[count]) {
                    equippedClothing.RemoveAt(subCount);
                } else {
                    subCount++;
                }
            }
        }
    }

    public void RegisterEndlessPlay() {
        endlessSaveData.RegisterEndlessPlay();
    }

    public void ConsumeLevelUsageCharges() {
        RegisterVestUse();
    }

    /// <summary>
    /// Starts at 1 and multiplies in the defence of each equipped clothing item that is also owned
    /// and found in the manager's gear table. Example: defences 0.9 and 0.8 give 0.72; with nothing
    /// equipped the result stays 1.
    /// </summary>
    public float GetEquippedItemsDefenseMultiplier() {
        float toReturn = 1f;
        // The manager is looked up lazily; if the lookup still yields null, the multiplier stays
        // 1.
        if(customisationMgr == null) {
            customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
        }
        if(customisationMgr != null) {
            foreach(EquippedThing equippedClothingItem in equippedClothing) {
                foreach(OwnedGearItem ownedClothingItem in ownedClothing) {
                    CustomisationMgr.GearItem gearItem;
                    if(equippedClothingItem.uniqueTag == ownedClothingItem.uniqueTag && customisationMgr.FindGearItem(GearType.Clothing, ownedClothingItem.uniqueTag, out gearItem)) {
                        toReturn = toReturn * gearItem.defence;
                    }
                }
            }
        }
        return toReturn;
    }

    /// <summary>
    /// The dojo getters below all forward straight to dojoSkills and keep no state of their own.
    /// </summary>
    public float GetDojoSkillsDefenseMultiplier() {
        return dojoSkills.GetDefenseMultiplier();
    }

    public float GetDojoSkillsAttackMultiplier() {
        return dojoSkills.GetAttackMultiplier();
    }

    public int GetDojoSkillsAttackDisplayValue() {
        return dojoSkills.GetAttackDisplayValue();
    }

    public int GetDojoSkillsDefenseDisplayValue() {
        return dojoSkills.GetDefenseDisplayValue();
    }

    public float GetDojoSkillsDisplayDefenseMultiplier() {
        return dojoSkills.GetDisplayDefenseMultiplier();
    }

    public float GetDojoSkillsDisplayAttackMultiplier() {
        return dojoSkills.GetDisplayAttackMultiplier();
    }

    public float GetDojoSkillsNextDefenseMultiplier() {
        return dojoSkills.GetNextDefenseMultiplier();
    }

    public float GetDojoSkillsNextAttackMultiplier() {
        return dojoSkills.GetNextAttackMultiplier();
    }

    public float GetDojoSkillsMaxDefenseMultiplier() {
        return dojoSkills.GetMaxDefenseMultiplierForLevel();
    }

    public float GetDojoSkillsMaxAttackMultiplier() {
        return dojoSkills.GetMaxAttackMultiplierForLevel();
    }

    /// <summary>
    /// Runs on both gaining and losing focus, but Save only writes when isSaveDirty is set.
    /// </summary>
    void OnApplicationFocus(bool focustate) {
        Save();
    }

    public void ForceSave() {
        Save();
    }

    /// <summary>
    /// Returns as soon as the upload coroutine is started; the upload finishes later.
    /// </summary>
    public void DoSaveDate(string data, string stringstyle) {//同步存檔到公網服務器上
        StartCoroutine(NetSave(data, stringstyle));
    }

    /// <summary>
    /// Reads the URL-unescaped user id and the channel index from PlayerPrefs. It signs the id, the
    /// data, the channel name and the id again with AndroidStaticMethod.MD5Encry, then posts a
    /// hand-built JSON body as UTF-8 bytes.
    /// </summary>
    IEnumerator NetSave(string data, string StringStyle)//做一個存檔看看
    {
        muserid = PlayerPrefs.GetString("fightbackuserid");
        muserid = WWW.UnEscapeURL(muserid);
        channelcode = PlayerPrefs.GetInt("fightbackpackagename");
        string useid = muserid;
        int channelid = channelcode;
        Hashtable headers = new Hashtable();
        headers.Add("Contend-Type", "application/x-www-form-urlencoded");
        // ChannleType is indexed by the stored channel number, so that number must be within the
        // array or this throws before any request is made.
        string keys = muserid + data + ChannleType[channelid] + muserid;
        keys = AndroidStaticMethod.MD5Encry(keys);
        string resultkey = "{\"playerid\":" + "\"" + muserid + "\"," + "\"data\":" + "\"" + data + "\"," + "\"style\":" + "\"" + StringStyle + "\"," + "\"channel\":" + "\"" + ChannleType[channelid] + "\"," + "\"key\":" + "\"" + keys + "\"" + "}";
        byte[] bs = Encoding.UTF8.GetBytes(resultkey);

        WWW www = new WWW(savelink, bs, headers);
        yield return www;
        // On error the failure is only logged. isSaveDirty stays true, so the next Save rebuilds
        // and resends the data.
        if (www.error != null) {
            Debug.Log(www.error);
        }
        else {
            if (www.isDone) {
                // The PlayerPrefs value written by Save is flushed here, and the dirty flag is
                // cleared only after the server reply succeeds.
                PlayerPrefs.Save();
                isSaveDirty = false;
            }
        }
    }
    /// <summary>
    /// Tracks minutes played per day only for channel 1. A stored date equal to today keeps the
    /// count; any other date resets the start time and counters; a missing date stores 0. Today's
    /// date is then written. Every other channel always stores 0.
    /// </summary>
    void PlayerTimeSave() {//存儲玩遊戲時間的方法
        channelcode = PlayerPrefs.GetInt("fightbackpackagename");
        if (channelcode == 1) {
            if (PlayerPrefs.GetString("playersavetimedata") != string.Empty) {
                // The date is written with DateTime.ToString and read back with DateTime.Parse,
                // both in the current culture, so the round trip assumes the culture has not
                // changed.
                if (DateTime.Now.Date == DateTime.Parse(PlayerPrefs.GetString("playersavetimedata"))) {
                    PlayerPrefs.SetInt("playerstayminutes", playerstayminutes);//如果是當天則正常存取時間
                }
                else {
                    playerstartime = DateTime.Now;
                    playerstayminutes = 0;
                    playerlastmin = 0;
                    PlayerPrefs.SetInt("playerstayminutes", playerstayminutes);//如果不是當天則清空存取狀態
                }
            }
            else {
                PlayerPrefs.SetInt("playerstayminutes", 0);//如果是第一次運行遊戲是為空則存儲開始為0
            }
            PlayerPrefs.SetString("playersavetimedata", DateTime.Now.Date.ToString());
        }
        else {
            PlayerPrefs.SetInt("playerstayminutes", 0);//其他渠道沒有防沉迷的玩家遊戲時間存儲
        }
    }

    // Actual save path
    void Save() {
        // The star count is refreshed on every call, even when nothing is dirty. Any exception
        // leaves the UGC_Playerstar field empty instead of stopping the save.
        try {
            mPlayerstar = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount().ToString(); //增加玩家星星資料存儲
        }
        catch {
            mPlayerstar = string.Empty;
        }
        if (isSaveDirty) {
            string saveStr = BuildSaveString();
            // WaitLoadMethod looks for the "Encrypted|" prefix to decide whether to decrypt; a
            // string without it is read as plain text.
            string encryptStr = "Encrypted|" + SaveLoadEncryption.Encrypt(saveStr, c_superSecretKey, true);
            PlayerPrefs.SetString(CustomisationPlayerPrefKey, encryptStr);
            // The server gets the same encrypted string under style "GAME", which is the style
            // NetLoad asks for.
            DoSaveDate(encryptStr, "GAME");

            ("**************** Encrypted and Saving CustomisationPlayer's Data ****************").LogTime();
        }
    }

    /// <summary>
    /// Joins entries as "key=value;" and drops the final semicolon. Example: {3:true, 7:false}
    /// becomes "3=True;7=False". An empty dictionary gives an empty string.
    /// </summary>
    string GetValuePacksBoughtSaveString() {
        string toReturn = string.Empty;
        foreach(KeyValuePair<int, bool> kvPair in valuePacksBought) {
            toReturn += (kvPair.Key.ToString() + "=" + kvPair.Value.ToString() + ";");
        }
        if(toReturn.Length > 0) {
            toReturn = toReturn.Remove(toReturn.Length - 1, 1);
        }
        return toReturn;
    }

    /// <summary>
    /// Reverses GetValuePacksBoughtSaveString. bool.Parse accepts the "True"/"False" text that
    /// bool.ToString wrote.
    /// </summary>
    void SetValuePacksBought(string saveString) {
        if(string.IsNullOrEmpty(saveString)) {
            return;
        }
        string[] pairs = saveString.Split(';');
        foreach(string pair in pairs) {
            string[] keyValue = pair.Split('=');
            // A pair with no "=", or with text that isn't a number or a bool, throws here, and the
            // catch below does not cover it.
            int key = int.Parse(keyValue[0]);
            bool value = bool.Parse(keyValue[1]);
            try {
                // A key already in the dictionary makes Add throw; the catch ignores it, so the
                // existing value wins.
                valuePacksBought.Add(key, value);
            } catch { }
        }
    }

    /// <summary>
    /// Header fields are written as "Name|value|". Every later record starts with "|", so all
    /// fields end up separated by single pipes. The version number written is
    /// c_currentHighestVersion.
    /// </summary>
    string BuildSaveString() {
        StringBuilder toReturn = new StringBuilder();
        toReturn.AppendFormat("Version|{0}|", c_currentHighestVersion);
        // Invariant culture keeps the timestamp format the same whatever the device locale.
        toReturn.AppendFormat("TimeStamp|{0}|", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
        toReturn.AppendFormat("Coins|{0}|", mcurrentCoins);
        toReturn.AppendFormat("UGC_ammon|{0}|", mperks_ammon);
        toReturn.AppendFormat("UGC_Doublelifves|{0}|", mperks_doublelifves);
        toReturn.AppendFormat("UGC_Powerhand|{0}|", mperks_powerhand);
        toReturn.AppendFormat("UGC_Powerkick|{0}|", mpreks_powerkick);
        toReturn.AppendFormat("UGC_Invincible|{0}|", mperks_Invincible);
        toReturn.AppendFormat("UGC_Powerblood|{0}|", mPowerAddBlood);
        toReturn.AppendFormat("UGC_PowerAddTime|{0}|", mPowerAddTime);
        toReturn.AppendFormat("UGC_PowerAddDamage|{0}|", mPowerAddDamage);
        toReturn.AppendFormat("UGC_PowerWeaponTime|{0}|", mPowerWeaponTime);
        toReturn.AppendFormat("UGC_StaminaBig|{0}|", mStaminaBig);
        toReturn.AppendFormat("UGC_StaminaSmall|{0}|", mStaminaSmall);
        toReturn.AppendFormat("UGC_StaminaInfinity|{0}|", mStaminaInfinity);
        toReturn.AppendFormat("UGC_PlayerSelfName|{0}|", mPlayerSelfName);
        toReturn.AppendFormat("UGC_LockArcadeMode|{0}|", mLockArcadeMode);
        toReturn.AppendFormat("UGC_SinaFirstGold|{0}|", mSinaFirstGold);
        toReturn.AppendFormat("UGC_QzoneFirstGold|{0}|", mQzoneFirstGold);
        toReturn.AppendFormat("UGC_WechatMomentFirstGold|{0}|", mWechatMomentFirstGold);
        toReturn.AppendFormat("UGC_Playerstar|{0}|", mPlayerstar);
        toReturn.AppendFormat("UGC_AntiAddictionResult|{0}|", mAntiAddictionResult);
        toReturn.AppendFormat("UGC_FirstPurchase|{0}|", mFirstPurchase);
        toReturn.AppendFormat("UGC_FirstPurchaseCurrencyInfo|{0}|", mFirstPurchaseCurrencyInfo);
        toReturn.AppendFormat("UGC_FirstBeginTutorial|{0}|", mFirstBeginTutorial);
        toReturn.AppendFormat("UGC_FirstPassTutorial|{0}|", mFirstPassTutorial);
        toReturn.AppendFormat("UGC_isPlayMovie|{0}|", misPlayMovie);
        toReturn.AppendFormat("UGC_levleinfos|{0}|", mlevleinfos);
        toReturn.AppendFormat("UGC_levlefloorinfos|{0}|", mlevlefloorinfos);
        toReturn.AppendFormat("UGC_levleresults|{0}|", mlevleresults);
        toReturn.AppendFormat("UGC_levelwarded|{0}|", mlevelwarded);
        toReturn.AppendFormat("UGC_StoryModeStamina|{0}|", mStoryModeStamina);
        toReturn.AppendFormat("UGC_EndlessStamina|{0}|", mEndlessStamina);
        toReturn.AppendFormat("UGC_IfDownMapTutorial|{0}|", ifHaveDoneMapTutroial);
        toReturn.AppendFormat("Gold|{0}|", mcurrentGold);
        toReturn.AppendFormat("XP|{0}|", playerXPState.GetXPRaw());
        // RatedApp has no trailing pipe because every following record begins with its own.
        toReturn.AppendFormat("RatedApp|{0}", (int)playerAppRateState);

        // Each weapon takes five fields: tag, unlocked levels, a fixed 0 in the formerWeaponSkins
        // slot, patterns and attachments.
        foreach(OwnedWeapon ownedWeapon in equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedWeapons) {
            toReturn.AppendFormat("|Weapon|{0}", ownedWeapon.uniqueTag);
            toReturn.AppendFormat("|{0}", ownedWeapon.GetOwnedLevelsStr()); // levelsUnlocked
            toReturn.Append("|0"); // formerWeaponSkins
            toReturn.AppendFormat("|{0}", ownedWeapon.GetPatternsSaveStr()); // weaponSkins
            toReturn.AppendFormat("|{0}", ownedWeapon.GetAttachmentsSaveStr()); // weaponAttachments (not designer-defined)
        }
        foreach(OwnedGearItem ownedClothingItem in equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedClothing) {
            // Tag and remaining charges share one field, joined by "^", so charge counts survive a
            // reload.
            toReturn.AppendFormat("|Clothes|{0}", ownedClothingItem.uniqueTag + "^" + ownedClothingItem.charges);
        }
        foreach(OwnedGearItem ownedAccessoryItem in equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedAccessories) {
            toReturn.AppendFormat("|Accessory|{0}", ownedAccessoryItem.uniqueTag);
        }
        foreach(OwnedTattooItem ownedTattooItem in equipmentSetContainer.GetAuthoritativeEquipmentSet().ownedTattoos) {
            // The trailing pipe here separates the tag from the tattoo's own save string, which is
            // appended as-is.
            toReturn.AppendFormat("|Tattoo|{0}|", ownedTattooItem.uniqueTag);
            toReturn.Append(ownedTattooItem.GetTattooSaveString());
        }
        
        // An upgrade with an empty new-style save string is held back and written at the end as a
        // "...NotSaved" entry from GetOldStyleSaveStr. Upgrades whose IsSaved is false are skipped
        // in both passes.
        List<IUpgrade> unsavablePermanentUpgrades = new List<IUpgrade>();
        foreach(IUpgrade permUpgrade in permanentUpgrades) {
            if(permUpgrade.GetSaveStr() == string.Empty) {
                unsavablePermanentUpgrades.Add(permUpgrade);
                continue;
            }
            if(permUpgrade.IsSaved()) {
                toReturn.AppendFormat("|PermanentBuff|{0}", permUpgrade.GetSaveStr());
            }
        }
        List<TemporaryUpgrade> unsavableTemporaryUpgrades = new List<TemporaryUpgrade>();
        foreach(TemporaryUpgrade tempUpgrade in temporaryUpgrades) {
            // CountdownUpgrade temporaries are never written, so they do not survive a reload.
            if(tempUpgrade is CountdownUpgrade) {
                continue;
            }
            if(tempUpgrade.upgrade.GetSaveStr() == string.Empty) {
                unsavableTemporaryUpgrades.Add(tempUpgrade);
                continue;
            }
            if(tempUpgrade.upgrade.IsSaved()) {
                // Each temporary buff takes four fields: limit kind, count left, original limit
                // and the upgrade's save string.
                toReturn.AppendFormat("|TemporaryBuff|{0}", tempUpgrade.howLimited);
                toReturn.AppendFormat("|{0}", tempUpgrade.numOfLimit);
                toReturn.AppendFormat("|{0}", tempUpgrade.originalLimit);
                toReturn.AppendFormat("|{0}", tempUpgrade.upgrade.GetSaveStr());
            }
        }
        List<TimeBasedUpgrade> unsavableTimedUpgrades = new List<TimeBasedUpgrade>();
        foreach(TimeBasedUpgrade timeUpgrade in timeBasedUpgrades) {
            if(timeUpgrade.upgrade.GetSaveStr() == string.Empty) {
                unsavableTimedUpgrades.Add(timeUpgrade);
                continue;
            }
            if(timeUpgrade.upgrade.IsSaved()) {
                toReturn.AppendFormat("|TimeBasedBuff|{0}", timeUpgrade.expireTime);
                toReturn.AppendFormat("|{0}", timeUpgrade.originalMinutes);
                toReturn.AppendFormat("|{0}", timeUpgrade.upgrade.GetSaveStr());
            }
        }

        foreach(EquippedThing wornAccessoryItem in equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedAccessories) {
            toReturn.AppendFormat("|AccessoryWorn|{0}", wornAccessoryItem.uniqueTag);
            toReturn.AppendFormat("|{0}", wornAccessoryItem.bodyPart);
        }
        foreach(EquippedThing wornTattooItem in equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedTattoos) {
            toReturn.AppendFormat("|TattooWorn|{0}", wornTattooItem.uniqueTag);
            toReturn.AppendFormat("|{0}", wornTattooItem.bodyPart);
        }
        foreach(EquippedThing wornClothingItem in equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedClothing) {
            toReturn.AppendFormat("|ClothesWorn|{0}", wornClothingItem.uniqueTag);
            toReturn.AppendFormat("|{0}", wornClothingItem.bodyPart);
        }
        // The equipped weapon is written only when its tag is non-empty; otherwise the record
        // leaves it out.
        if(!string.IsNullOrEmpty(equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag)) {
            toReturn.AppendFormat("|WeaponEquipped|{0}", equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag);
            toReturn.AppendFormat("|{0}", equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedWeapon.level);
        }
        foreach(WeaponCooldown weaponCooldown in equipmentSetContainer.GetAuthoritativeEquipmentSet().weaponCooldowns) {
            toReturn.AppendFormat("|WeaponCooldown|{0}", weaponCooldown.weaponTag);
            toReturn.AppendFormat("|{0}", weaponCooldown.level);
            toReturn.AppendFormat("|{0}", EquippedWeaponCooldownLeft);
        }
        toReturn.AppendFormat("|DojoSkills|{0}", dojoSkills.GetSaveStr());
        toReturn.AppendFormat("|LevelHealthLock|{0}", isLevelHealthLocked.ToString());
        toReturn.AppendFormat("|FirstTwentyMinutes|{0}", HasCompletedFirstTwentyMinutes);
        // The endless data's string is used as a format string, with EndlessHighestLevel filling
        // {0}, so any brace in it acts as a placeholder.
        toReturn.AppendFormat(endlessSaveData.TranslateToSaveString(), EndlessHighestLevel);
        foreach(string foundUpgrade in foundUpgrades) {
            toReturn.AppendFormat("|FoundUpgrade|{0}", foundUpgrade);
        }
        toReturn.AppendFormat("|InvldRcpts|{0}", InvalidReceipts);
        toReturn.AppendFormat("|VldRcpts|{0}", ValidReceipts);
        toReturn.AppendFormat("|FldRcpts|{0}", FailedReceipts);
        // Legacy entries for upgrades without a save string
        foreach(IUpgrade legacyPermUpgrade in unsavablePermanentUpgrades) {
            if(!legacyPermUpgrade.IsSaved()) {
                continue;
            }
            toReturn.AppendFormat("|PermanentBuffNotSaved|{0}", legacyPermUpgrade.GetOldStyleSaveStr());
        }
        foreach(TemporaryUpgrade legacyTempUpgrade in unsavableTemporaryUpgrades) {
            if(!legacyTempUpgrade.upgrade.IsSaved()) {
                continue;
            }
            toReturn.AppendFormat("|TemporaryBuffNotSaved|{0}", legacyTempUpgrade.howLimited);
            toReturn.AppendFormat("|{0}", legacyTempUpgrade.numOfLimit);
            toReturn.AppendFormat("|{0}", legacyTempUpgrade.originalLimit);
            toReturn.AppendFormat("|{0}", legacyTempUpgrade.upgrade.GetOldStyleSaveStr());
        }
        foreach(TimeBasedUpgrade legacyTimedUpgrade in unsavableTimedUpgrades) {
            if(!legacyTimedUpgrade.upgrade.IsSaved()) {
                continue;
            }
            toReturn.AppendFormat("|TimeBasedBuffNotSaved|{0}", legacyTimedUpgrade.expireTime);
            toReturn.AppendFormat("|{0}", legacyTimedUpgrade.originalMinutes);
            toReturn.AppendFormat("|{0}", legacyTimedUpgrade.upgrade.GetOldStyleSaveStr());
        }
        // Appended as-is, with no separator added here.
        toReturn.Append(reimbursementSaveData.TranslateToSaveString());
        toReturn.AppendFormat("|ValuePacksBought|{0}", GetValuePacksBoughtSaveString());
        return toReturn.ToString();
    }

    /// <summary>
    /// Posts the player id, channel name and style "GAME" as a form, then polls once per frame. On
    /// success it parses the JSON reply and passes its "data" field to the load handler. It gives
    /// up on an error or after 3 seconds of real time, which Time.timeScale does not affect.
    /// </summary>
    public IEnumerator NetLoad(string useid, int channelid)//操作读档
    {
        WWWForm form = new WWWForm();
        form.AddField("playerid", useid);
        form.AddField("channel", ChannleType[channelid]);
        form.AddField("style", "GAME");
        WWW www = new WWW(loadlink, form);

        float startTime = Time.realtimeSinceStartup;  //等待返回处理操作 设置3秒回复机制

        while (true) {
            // The condition comes down to "an error, or more than 3 seconds elapsed".
            if (www.error != null || ((Time.realtimeSinceStartup - startTime) > 3f && www.error == null))//等待反馈3秒，如果网络停顿超过3秒则返回
            {
                break;
            }

            if (www.isDone && www.error == null) {
                // The success flag is set before parsing, so it is already true if parsing throws.
                ifSuccessDownLoadMainString = true;
                JsonData jsondatatext = JsonMapper.ToObject(www.text);
                string playertempdata = jsondatatext["data"].ToString();
                string loadString = playertempdata;
                // The handler runs before the empty check, so an empty reply first goes through
                // the handler. The stamina values below are then set to 6.
                CallWaitLoadMethod(loadString);//减少一次串行的尺寸，减少一次网络等待的时间，提高代码执行效率
                if (string.IsNullOrEmpty(loadString)) {
                    // switchbool triggers a one-time full clear and is reset straight away, so a
                    // later empty reply does not clear again.
                    if (AndroidStaticMethod.switchbool) {
                        GetPersistentInstance().SwitchClearAll();
                        AndroidStaticMethod.switchbool = false;
                    }
                    mStoryModeStamina = 6;
                    mEndlessStamina = 6;
                }
                yield break;
            }
            yield return null;
        }
        // Only reached after a timeout or an error; the success path leaves through yield break.
        www.Dispose();
    }

    /// <summary>
    /// Stopping by name affects only coroutines started by name, which is why Load is started with
    /// the string overload. This makes sure only one Load runs at a time.
    /// </summary>
    public IEnumerator DoLoad() {
        StopCoroutine("Load");
        yield return StartCoroutine("Load");
    }

    /// <summary>
    /// Hands the local save string to the load handler in the same frame, then caches the user id
    /// and channel for later network calls.
    /// </summary>
    IEnumerator Load()//读档机制
    {
        string loadStr = PlayerPrefs.GetString(CustomisationPlayerPrefKey);
        CallWaitLoadMethod(loadStr);

        muserid = PlayerPrefs.GetString("fightbackuserid");
        muserid = WWW.UnEscapeURL(muserid);
        channelcode = PlayerPrefs.GetInt("fightbackpackagename");
        yield return null;
    }

    /// <summary>
    /// With no handler assigned, the data is dropped without any message.
    /// </summary>
    void CallWaitLoadMethod(string data) {
        if (waitloadhandle != null) {
            waitloadhandle(data);
        }
    }

    /// <summary>
    /// Null or empty input loads the default set. Otherwise the string is decrypted if prefixed and
    /// then sent to the loader that matches its version header.
    /// </summary>
    void WaitLoadMethod(string loadString) {
        if (string.IsNullOrEmpty(loadString)) {
            LoadAndEquipDefaultCustomisationSet();
            return;
        }

        // Only CryptographicException is caught; any other exception from Decrypt goes up to the
        // caller.
        if (loadString.StartsWith("Encrypted|")) {
            try {
                string encryptedStr = loadString.Substring("Encrypted|".Length);
                loadString = SaveLoadEncryption.Decrypt(encryptedStr, c_superSecretKey, true);
            } catch (CryptographicException cryptEx) {
                Debug.LogError("Unable to decrypt save data, reverting to defaults");
                Debug.LogException(cryptEx);
                LoadAndEquipDefaultCustomisationSet();
                return;
            }
        }

        // Each header ends in a pipe, so "Version|13|..." does not match "Version|1|". The order
        // of these checks therefore does not matter.
        if (loadString.StartsWith("Version|13|")) {
            Load_V13(loadString);
        }
        else if (loadString.StartsWith("Version|12|")) {
            Load_V12(loadString);
        }
        else if (loadString.StartsWith("Version|11|")) {
            Load_V11(loadString);
        }
        else if (loadString.StartsWith("Version|10|")) {
            Load_V10(loadString);
        }
        else if (loadString.StartsWith("Version|9|")) {
            Load_V9(loadString);
        }
        else if (loadString.StartsWith("Version|8|")) {
            Load_V8(loadString);
        }
        else if (loadString.StartsWith("Version|7|")) {
            Load_V7(loadString);
        }
        else if (loadString.StartsWith("Version|6|")) {
            Load_V6(loadString);
        }
        else if (loadString.StartsWith("Version|1|")) {
            Load_V1(loadString);
        }
        else if (loadString.StartsWith("Version|2|")) {
            Load_V2(loadString);
        }
        else if (loadString.StartsWith("Version|3|")) {
            "The Save Version 3 had a corruption in it's saving process. We won't be loading it. Your next save with overwrite".LogErrorTime();
            // Version 3 data is wiped instead of loaded.
            ClearAll();
        }
        else if (loadString.StartsWith("Version|4|")) {
            Load_V4(loadString);
        }
        else if (loadString.StartsWith("Version|5|")) {
            Load_V5(loadString);
        }
        else {
            ("Not going to load the CustomisationPlayer's saved string because it doesn't have a known header. loadStr: " + loadString).LogErrorTime();
        }
    }

    /// <summary>
    /// Versions 1, 2, 4, 5, 6 and 7 forward up the chain to Load_V8, which clears everything, so
    /// none of them restores data.
    /// </summary>
    void Load_V1(string loadStr) {
        Load_V2(loadStr);
    }

    void Load_V2(string loadStr) {
        Load_V4(loadStr);
    }

    void Load_V4(string loadStr) {
        Load_V5(loadStr);
    }

    void Load_V5(string loadStr) {
        Load_V6(loadStr);
    }

    void Load_V6(string loadStr) {
        Load_V7(loadStr);
    }

    void Load_V7(string loadStr)//添加衣服眼镜的使用状态改变统计
	{
        Load_V8(loadStr);
    }

    /// <summary>
    /// Ends the older forwarding chain by clearing all data instead of converting it.
    /// </summary>
    void Load_V8(string loadStr) {
        // There was a serious floating weapon bug that came along with switching everything out to purchasable weapon patterns
        // To transform the levels unlocked stuff I'd have to not only handle float precision problems but forecast the future for how many WeaponPatterns there'd end up being
        // Resulting in the many problems just not being worth the cost of mediocre save file translation to save what would only amount to a large handful of Coins - most likely none
        "This version didn't have skinable weapons and transforming the save to bring skinable weapons into existence is too complex. We won't load it and your next save will overwrite".LogErrorTime();
        ClearAll();
    }

    /// <summary>
    /// Version 9 forwards to Load_V10, which also clears everything.
    /// </summary>
    void Load_V9(string loadStr) {
        Load_V10(loadStr);
    }

    void Load_V10(string loadStr) {
        "This version used the old weapon levels system. No more and pretty hard to translate up. We won't load it and are clearing your data. Have a nice day.".LogErrorTime();
        ClearAll();
    }

    /// <summary>
    /// Version 11 is read by the version 12 loader.
    /// </summary>
    void Load_V11(string loadStr) {
        Load_V12(loadStr);
    }
}

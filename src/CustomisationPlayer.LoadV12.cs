/*
 * Rebuilds the player's saved state from one pipe-delimited string. It first empties the owned and
 * equipped gear lists, the upgrade lists, dojo skills, value packs and unpaid reimbursements, then
 * walks the tokens. Each token names a record and is followed by a fixed number of value tokens,
 * which the cursor steps over. After the loop it resolves the equipped weapon's type and cooldown,
 * runs version-gated migrations for ammo and vest refunds, and settles refunds. All results land
 * in fields of this partial class and in the container's authoritative equipment set.
 */
#define NT_NOT_GOLDMASTER

using UnityEngine;

public partial class CustomisationPlayer : MonoBehaviour
{
    /// <summary>
    /// Parsing is strict: a truncated record throws IndexOutOfRangeException and a malformed number
    /// or bool throws from Parse. Because the clearing runs first, a throw leaves state partly
    /// rebuilt.
    /// </summary>
    private void Load_V12(string loadStr)
	{
        CharacterDataEquipmentSetContainer equipmentContainer = equipmentSetContainer;

		// Clearing before parsing makes the load replace state rather than merge into it; every
		// record below appends with Add, so loading twice without this would duplicate entries.
		equipmentContainer.GetAuthoritativeEquipmentSet().ownedWeapons.Clear();
		equipmentContainer.GetAuthoritativeEquipmentSet().ownedClothing.Clear();
		equipmentContainer.GetAuthoritativeEquipmentSet().ownedAccessories.Clear();
		equipmentContainer.GetAuthoritativeEquipmentSet().ownedTattoos.Clear();
		// The equipped weapon is a single object with its own Clear, not a list; only a
		// WeaponEquipped record fills it again.
		equipmentContainer.GetAuthoritativeEquipmentSet().equippedWeapon.Clear();
		equipmentContainer.GetAuthoritativeEquipmentSet().equippedAccessories.Clear();
		equipmentContainer.GetAuthoritativeEquipmentSet().equippedTattoos.Clear();
		equipmentContainer.GetAuthoritativeEquipmentSet().equippedClothing.Clear();
		temporaryUpgrades.Clear();
		timeBasedUpgrades.Clear();
		permanentUpgrades.Clear();
        foundUpgrades.Clear();
		equipmentContainer.GetAuthoritativeEquipmentSet().weaponCooldowns.Clear();
		dojoSkills.Clear();
        valuePacksBought.Clear();
        // Only unpaid reimbursements are dropped here; the HasRecievedVestReimbursement key below
        // can only set the vest flag, never clear it.
        reimbursementSaveData.ForgetUnpaid();

		// If no Version key is present, version stays -1, so every "version < X" check below is
		// true and old-format handling applies: four-token worn records, the ammo changeover and
		// the vest refund.
		int version = -1;
		// The timestamp is parsed with the invariant culture and is used only in the final log
		// line.
		System.DateTime timeStamp = System.DateTime.MinValue;

		string[] tokens = loadStr.Split('|');
        // Each case advances i past its key and its values, so "Coins|50" moves i by 2; a case
        // that miscounts would desynchronise every later key.
        for (int i = 0, iEnd = tokens.Length; i < iEnd; /* NOP */)
        {
            string tok = tokens[i];
            switch (tok)
            {
                case "Version":
                    version = System.Int32.Parse(tokens[i + 1]);

                    // An out-of-range version is only logged; parsing continues and the value is
                    // still used in the version checks.
                    if (version < 1 || version > c_currentHighestVersion)
                    {
                        ("Version number mismatch expected max " + c_currentHighestVersion + " got " + version).LogErrorTime();
                    }

                    i += 2;
                    break;
                case "TimeStamp":
                    timeStamp = System.DateTime.Parse(tokens[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                    i += 2;
                    break;
                case "Coins":

                    // A negative coin count is logged but still stored, unlike XP below.
                    mcurrentCoins = System.Int32.Parse(tokens[i + 1]);                    
                if (mcurrentCoins < 0)
                {
                   "The coins somehow became negative, suspect save corruption".LogErrorTime();
                }
                    
                    i += 2;
                    break;
                case "Gold":
                   mcurrentGold = System.Int32.Parse(tokens[i + 1]);
                if (mcurrentGold < 0)
                {
                    "The gold somehow became negative, suspect save corruption".LogErrorTime();
                }
                    i += 2;
                    break;
                case "XP":
                    // A negative XP value is rejected and not applied; XP state is not cleared at
                    // the start, so the earlier value stays.
                    int retVal = int.Parse(tokens[i + 1]);
                    if (retVal < 0)
                    {
                        "The xp somehow became negative, suspect save corruption".LogErrorTime();
                    }
                    else
                    {
                        playerXPState.SetXPRaw(retVal);
                    }

                    i += 2;
                    break;
                case "RatedApp":
                    // Any integer is cast to the enum, including one with no named member.
                    playerAppRateState = (RateMyAppStatus)System.Int32.Parse(tokens[i + 1]);
                    i += 2;
                    break;

                case "Weapon":
                    {
                        // A weapon record carries five values (tag, improvement tag, level, ammo
                        // tag, overflow ammo tag), hence the step of 6.
                        string tag = tokens[i + 1];
						string improvementTag = tokens[i + 2];
                        int level = int.Parse(tokens[i + 3]);
                        string ammoTag = tokens[i + 4];
                        string overflowAmmoTag = tokens[i + 5];

						equipmentContainer.GetAuthoritativeEquipmentSet().ownedWeapons.Add(new OwnedWeapon(tag, improvementTag, level, ammoTag, overflowAmmoTag));
                        
                        i += 6;
                        break;
                    }
                case "Clothes":
                    {
                        OwnedGearItem newItem =  new OwnedGearItem();
                        string clothesEntry = tokens[i + 1];
                        int charge = 0;
                        int shielding = 0;
                        // The clothes value is one token with '^' subfields: "Vest^3" keeps charge
                        // 3 and takes shielding from data; "Vest" or "Vest^x" take both from data;
                        // a tag FindGearItem can't find leaves both at 0.
                        string[] clotheTokens = clothesEntry.Split('^');
                        // if we have more than one token we support the new format
                        if (clotheTokens.Length > 1)
                        {
                            // try parse the durability  
                            if (!int.TryParse(clotheTokens[1], out charge))
                            {
                                // find the durability probably from data
                                CustomisationMgr.GearItem armorInst;

                                if (customisationMgr.FindGearItem(GearType.Clothing, clotheTokens[0], out armorInst))
                                {
                                    charge = armorInst.durability;
                                    shielding = armorInst.shieldProtection;
                                }
                            }
                            else
                            {
                                CustomisationMgr.GearItem armorInst;

                                if (customisationMgr.FindGearItem(GearType.Clothing, clotheTokens[0], out armorInst))
                                {
                                    shielding = armorInst.shieldProtection;
                                 }
                            }
                        }
                        else // only size on so use the durability from data
                        {
                            CustomisationMgr.GearItem armorInst;
                            if (customisationMgr.FindGearItem(GearType.Clothing, clotheTokens[0], out armorInst))
                            {
                                charge = armorInst.durability;
                                shielding = armorInst.shieldProtection;
                            }
                        }
                                             
                        // Charge and shielding are set on every path, falling back to 0 when the
                        // gear lookup fails.
                        newItem.charges = charge;
                        newItem.shieldProtection = shielding;
                        newItem.uniqueTag = clotheTokens[0];
                        equipmentContainer.GetAuthoritativeEquipmentSet().ownedClothing.Add(newItem);                        
                        i += 2;
                        break;
                    }
                case "Accessory":
                    {
                        OwnedGearItem newItem = new OwnedGearItem();
                        newItem.uniqueTag = tokens[i + 1];
                        equipmentContainer.GetAuthoritativeEquipmentSet().ownedAccessories.Add(newItem);
                        i += 2;
                        break;
                    }
                case "Tattoo":
                    {
                        OwnedTattooItem newItem = new OwnedTattooItem();
                        newItem.uniqueTag = tokens[i + 1];
						equipmentContainer.GetAuthoritativeEquipmentSet().ownedTattoos.Add(newItem);
                        i += 2;
                        break;
                    }
                case "PermanentBuff":
                    {
                        // An upgrade that ParseUpgrade returns as null is dropped, but the cursor
                        // still skips its token.
                        IUpgrade newRecord = UpgradeBase.ParseUpgrade(tokens[i + 1]);
                        if (newRecord != null)
                        {
                            permanentUpgrades.Add(newRecord);
                        }
                        i += 2;
                        break;
                    }
                case "TemporaryBuff":
                    {
                        TemporaryUpgrade newRecord = new TemporaryUpgrade();
                        // Any limit value other than "Floors" is treated as Waves.
                        newRecord.howLimited = tokens[i + 1] == "Floors" ? TemporaryUpgrade.LimitedBy.Floors : TemporaryUpgrade.LimitedBy.Waves;
                        // numOfLimit holds the remaining count and originalLimit the starting
                        // count; the upgrade is kept only if its token parses to a BaseUpgrade.
                        newRecord.numOfLimit = int.Parse(tokens[i + 2]);
                        newRecord.originalLimit = int.Parse(tokens[i + 3]);
                        newRecord.upgrade = UpgradeBase.ParseUpgrade(tokens[i + 4]) as BaseUpgrade;
                        if (newRecord.upgrade != null)
                        {
                            temporaryUpgrades.Add(newRecord);
                        }

                        i += 5;
                        break;
                    }
                case "TimeBasedBuff":
                    {
                        TimeBasedUpgrade newRecord = new TimeBasedUpgrade();
                        // expireTime is an absolute moment parsed with the invariant culture, so a
                        // buff restored after it has passed has already expired.
                        newRecord.expireTime = System.DateTime.Parse(tokens[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                        newRecord.originalMinutes = int.Parse(tokens[i + 2]);
                        newRecord.upgrade = UpgradeBase.ParseUpgrade(tokens[i + 3]) as BaseUpgrade;
                        if (newRecord.upgrade != null)
                        {
                            timeBasedUpgrades.Add(newRecord);
                        }

                        i += 4;
                        break;
                    }
                case "AccessoryWorn":
					// The step size depends on version, so the Version key must come before any
					// worn record; if it comes later or is missing, version is -1 here and four
					// tokens are consumed.
					equipmentContainer.GetAuthoritativeEquipmentSet().equippedAccessories.Add(new EquippedThing(tokens[i + 1], tokens[i + 2]));

					// removed shield value, but kept around the values so older versions would
					// still parse. Removed so that older versions didn't get an unneeded
					// shield value.
					if (version < c_equippedItemDataNarrowVersion)
					{
                    	i += 4;
					}
					else
					{
                    	i += 3;
					}
                    break;
                case "TattooWorn":
					equipmentContainer.GetAuthoritativeEquipmentSet().equippedTattoos.Add(new EquippedThing(tokens[i + 1], tokens[i + 2]));

					// removed shield value, but kept around the values so older versions would
					// still parse. Removed so that older versions didn't get an unneeded
					// shield value.
					if (version < c_equippedItemDataNarrowVersion)
					{
                    	i += 4;
					}
					else
					{
                    	i += 3;
					}
                    break;
                case "ClothesWorn":
					equipmentContainer.GetAuthoritativeEquipmentSet().equippedClothing.Add(new EquippedThing(tokens[i + 1], tokens[i + 2]));

					// removed shield value, but kept around the values so older versions would
					// still parse. Removed so that older versions didn't get an unneeded
					// shield value.
					if (version < c_equippedItemDataNarrowVersion)
					{
                    	i += 4;
					}
					else
					{
                    	i += 3;
					}
                    break;
                case "WeaponEquipped":
					// Only tag and level are set here; weapon type and cooldown are resolved after
					// the loop.
					equipmentContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag = tokens[i + 1];
					equipmentContainer.GetAuthoritativeEquipmentSet().equippedWeapon.level = int.Parse(tokens[i + 2]);
                    i += 3;
                    break;
                case "WeaponCooldown":
					WeaponCooldown newCooldown = new WeaponCooldown();
					newCooldown.weaponTag = tokens[i + 1];
					newCooldown.level = int.Parse(tokens[i + 2]);
					// float.TryParse uses the current culture; a value that doesn't parse leaves a
					// cooldown of 0 rather than throwing.
					bool cooldownParsed = float.TryParse(tokens[i + 3], out newCooldown.cooldownRemaining);
					newCooldown.cooldownRemaining = cooldownParsed ? newCooldown.cooldownRemaining : 0.0f;
					equipmentContainer.GetAuthoritativeEquipmentSet().weaponCooldowns.Add(newCooldown);
                    i += 4;
                    break;
                case "DojoSkills":
                    // Dojo skills arrive as one token whose '^' subfields are handed to Load
                    // together.
                    dojoSkills.Load(tokens[i + 1].Split('^'));
                    i += 2;
                    break;
                case "LevelHealthLock":
                    isLevelHealthLocked = bool.Parse(tokens[i + 1]);
                    i += 2;
                    break;
                case "HasUsedVendingMachines":
                    hasUsedVendingMachines = bool.Parse(tokens[i + 1]);
                    i += 2;
                    break;
                case "FirstTwentyMinutes":
                    hasCompletedFirstTwentyMinutes = bool.Parse(tokens[i + 1]);
                    i += 2;
                    break;
                case "EndlessHighestWave":
                    EndlessHighestLevel = int.Parse(tokens[i + 1]);
                    i += 2;
                    break;
                case "FoundUpgrade":
					string weaponTagName = tokens [i + 1];
					foundUpgrades.Add (weaponTagName);
					i += 2;
                    break;
                case "InvldRcpts":
                    // The invalid, valid and failed receipt counters are plain integers
                    // overwritten by the last matching record.
                    invalidReceipts = int.Parse(tokens[i + 1]);
                    i += 2;
                    break;
                case "VldRcpts":
                    validReceipts = int.Parse(tokens[i + 1]);
                    i += 2;
                    break;
				case "FldRcpts":
					failedReceipts = int.Parse(tokens[i + 1]);
					i += 2;
					break;
                case "HasRecievedVestReimbursement":
                    bool hasRecievedVestReimbursement = bool.Parse(tokens[i + 1]);
                    // A false value leaves the flag untouched rather than clearing it.
                    if (hasRecievedVestReimbursement)
                    {
                        reimbursementSaveData.SetHasRecievedVestReimbursement();
                    }
                    i += 2;
                    break;
                default:
                    ("No idea what the \"" + tok + "\" in the string load is").LogErrorTime();
                    // An unknown key advances by one token only, so its values are read next as
                    // keys; each is logged as unknown until a known key resynchronises the cursor,
                    // and a value that equals a key name is misread as that record.
                    ++i;
                    break;
            }
        }

        // This runs after the loop so that every WeaponCooldown record is already loaded when the
        // equipped weapon's cooldown is fetched by tag and level, whichever order the records came
        // in.
        if (this.HasEquippedWeapon())
        {
			CustomisationMgr cm = CustomisationMgr.GetFromCustomisationCentral();
			cm.FindWeaponType(equipmentContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag, out equipmentContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponType);

			equipmentContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponCooldown = GetOrAddWeaponCooldown(equipmentContainer.GetAuthoritativeEquipmentSet().equippedWeapon.weaponTag, equipmentContainer.GetAuthoritativeEquipmentSet().equippedWeapon.level);       
        }

        // A missing Version key (-1) also counts as older than 7 and triggers the ammo changeover.
        if (version < 7)
        {
            DoAmmoChangeVersionChangeOver();
        }

        // Refunds are settled before the vest block below, which may queue more.
        KeepRefundsPaidAtOnce();

        // The vest reimbursement happens at most once per player: once the flag is set, later
        // loads skip this block.
        if (!reimbursementSaveData.HasRecievedVestReimbursement)
        {
            if (version < c_equippedItemDataNarrowVersion)
            {
                // A save older than the narrow version refunds each owned clothing item, so two
                // owned vests mean two RefundVest calls, and then the flag is set.
                foreach (OwnedGearItem currentvest in equipmentContainer.GetAuthoritativeEquipmentSet().ownedClothing)
                {
                    reimbursementSaveData.RefundVest(this, currentvest.uniqueTag);
                }

                reimbursementSaveData.SetHasRecievedVestReimbursement();
            }
            else
            {
                // Newer saves need no refund, but the flag is set and the save marked dirty so the
                // flag is written out.
                reimbursementSaveData.SetHasRecievedVestReimbursement();
                isSaveDirty = true;
            }
        }

		("Loaded Player State. Saved At:" + timeStamp.ToString()).LogTime();
	}
}

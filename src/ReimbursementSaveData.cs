/*
 * Works out refunds for owned items from four fixed price tables and records which kinds of refund
 * a profile has received. Vest and permanent perk refunds go to the wallet at once through
 * AddGoldearn or AddCoinearn, whose callbacks record what arrived; tattoo perk, endless perk and
 * endless progress refunds only grow CoinsOutstanding and GoldOutstanding until
 * ApplyOutstandingReimbursements pays them. Loading needs ForgetUnpaid, then reading the copy,
 * then RestorePaidAtOnce. Queued removals sit in public lists the two Apply...Remove methods
 * consume, and TranslateToSaveString writes the flags and held withdrawn perks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class ReimbursementSaveData
{
	/// <summary>
	/// An item's price in coins and in gold; -1 marks a currency it has no price in, and the refund
	/// methods read goldPrice first.
	/// </summary>
	private class PricePair
	{
		public int coinPrice;
		public int goldPrice;
		
		public PricePair(int _coinPrice, int _goldPrice)
		{
			coinPrice = _coinPrice;
			goldPrice = _goldPrice;
		}
	}
	
	/// <summary>
	/// Keyed by unique tag and filled once by the constructor; a tag missing from a table makes the
	/// refund methods' dictionary indexer throw KeyNotFoundException.
	/// </summary>
	private Dictionary<string, PricePair> vestPricesIn11;
	private Dictionary<string, PricePair> permanentPerkPricesIn13;
	private Dictionary<string, PricePair> tattooPerkPricesIn13;
	private Dictionary<string, PricePair> endlessPerkPricesIn13;
	
	// Set when a refund is paid (a vest or permanent perk one unset again if the ledger refuses it): its received flag
	// then stands through every later load (ForgetUnpaid, RestorePaidAtOnce), with what of the refunds paid at once has
	// reached the wallet.
	private bool vestPaid;
	private bool permanentPerkPaid;
	private bool endlessPaid;
	/// <summary>
	/// Amounts the ledger callbacks confirmed; RestorePaidAtOnce hands them back when the copy read
	/// lacks the matching flag.
	/// </summary>
	private int vestCoinsPaid;
	private int vestGoldPaid;
	private int permanentPerkGoldPaid;
	
	/// <summary>
	/// This class only reads and clears these lists; the Apply...Remove methods act on them.
	/// </summary>
	public List<CustomisationPlayer.TemporaryUpgrade> temporaryUpgradesToRemove = new List<CustomisationPlayer.TemporaryUpgrade>();
	public List<string> foundUpgradesToRemove = new List<string>();
	public List<TattooUpgrade> tattooUpgradesToRemove = new List<TattooUpgrade>();
	// Withdrawn perks owed a refund that no longer load (the catalogue lacks them): written back with the flags until
	// the award removes them, so a later load refunds them again.
	public List<string> withdrawnPerksHeld = new List<string>();
	public List<TattooUpgrade> withdrawnTattooPerksHeld = new List<TattooUpgrade>();
	
	/// <summary>
	/// A tattoo's tag paired with the tag of one perk slotted in it, matched against the player's
	/// owned tattoos by ApplyTattooPerkRemove.
	/// </summary>
	public class TattooUpgrade
	{
		public string tattooID;
		public string perkID;
		
		public TattooUpgrade(string inTattooID, string inPerkID)
		{
			tattooID = inTattooID;
			perkID = inPerkID;
		}
	}
	
	/// <summary>
	/// Builds all four tables, so the Names... and Refund... methods work straight after
	/// construction.
	/// </summary>
	public ReimbursementSaveData()
	{
		HardcodeVestPrices();
		HardcodePermanentPerkPrices();
		HardcodeTattooPerkPrices();
		HardcodeEndlessPerkPrices();
	}
	
	private void HardcodeVestPrices()
	{
		vestPricesIn11 = new Dictionary<string, PricePair>();
		// Gold wins whenever it is not -1: VEST_LVL_1 refunds 1500 coins, VEST_LVL_3 8 gold,
		// VEST_LVL_5 40 gold and VEST_LVL_0 a payment of 0 gold.
		vestPricesIn11.Add("VEST_LVL_0", new PricePair(0, 0));
		vestPricesIn11.Add("VEST_LVL_1", new PricePair(1500, -1));
		vestPricesIn11.Add("VEST_LVL_2", new PricePair(3000, 3));
		vestPricesIn11.Add("VEST_LVL_3", new PricePair(5000, 8));
		vestPricesIn11.Add("VEST_LVL_4", new PricePair(10000, 25));
		vestPricesIn11.Add("VEST_LVL_5", new PricePair(-1, 40));
	}
	
	private void HardcodePermanentPerkPrices()
	{
		permanentPerkPricesIn13 = new Dictionary<string, PricePair>();
		// Every entry has a gold price, so RefundPermanentPerk pays gold for each; the coin column
		// is not read.
		permanentPerkPricesIn13.Add("SU_WPN_DUR", new PricePair(0, 3));
		permanentPerkPricesIn13.Add("SU_XP_BONUS", new PricePair(0, 8));
		permanentPerkPricesIn13.Add("SU_WPN_COOLDOWN", new PricePair(0, 12));
		permanentPerkPricesIn13.Add("SU_CBO_CASH_BONUS", new PricePair(0, 12));
		permanentPerkPricesIn13.Add("SU_TAT_CASH_BONUS", new PricePair(0, 20));
		permanentPerkPricesIn13.Add("SU_FLR_CASH_BONUS", new PricePair(0, 25));
	}
	
	private void HardcodeTattooPerkPrices()
	{
		tattooPerkPricesIn13 = new Dictionary<string, PricePair>();
		// All three refund gold, added to GoldOutstanding rather than paid at once.
		tattooPerkPricesIn13.Add("TTO_BAG_RATE", new PricePair(-1, 3));
		tattooPerkPricesIn13.Add("TTO_VENDING_PRICES", new PricePair(-1, 4));
		tattooPerkPricesIn13.Add("TTO_THUG_POWER", new PricePair(-1, 4));
	}
	
	private void HardcodeEndlessPerkPrices()
	{
		endlessPerkPricesIn13 = new Dictionary<string, PricePair>();
		// Levelled tags end in _N so RefundEndlessPerk can also refund the lower levels;
		// PRK_SAVE_ME has no number and is refunded alone.
		endlessPerkPricesIn13.Add("PRK_HEAD_START_1", new PricePair(-1, 1));
		endlessPerkPricesIn13.Add("PRK_HEAD_START_2", new PricePair(-1, 2));
		endlessPerkPricesIn13.Add("PRK_HEAD_START_3", new PricePair(-1, 3));
		endlessPerkPricesIn13.Add("PRK_HEAD_START_4", new PricePair(-1, 4));
		endlessPerkPricesIn13.Add("PRK_BAG_CONTENTS_2", new PricePair(2000, -1));
		endlessPerkPricesIn13.Add("PRK_BAG_CONTENTS_3", new PricePair(3000, -1));
		endlessPerkPricesIn13.Add("PRK_BAG_CONTENTS_4", new PricePair(-1, 2));
		endlessPerkPricesIn13.Add("PRK_PUNCH_ENDLESS_2", new PricePair(2000, -1));
		endlessPerkPricesIn13.Add("PRK_PUNCH_ENDLESS_3", new PricePair(3000, -1));
		endlessPerkPricesIn13.Add("PRK_PUNCH_ENDLESS_4", new PricePair(-1, 1));
		endlessPerkPricesIn13.Add("PRK_KICK_ENDLESS_2", new PricePair(2000, -1));
		endlessPerkPricesIn13.Add("PRK_KICK_ENDLESS_3", new PricePair(3000, -1));
		endlessPerkPricesIn13.Add("PRK_KICK_ENDLESS_4", new PricePair(-1, 1));
		endlessPerkPricesIn13.Add("PRK_SAVE_ME", new PricePair(2500, -1));
	}
	
	public bool HasRecievedVestReimbursement
	{
		get;
		private set;
	}

	/// <summary>
	/// Flags are raised only by these setters and RestorePaidAtOnce, and cleared only by
	/// ForgetUnpaid.
	/// </summary>
	public void SetHasRecievedVestReimbursement()
	{
		HasRecievedVestReimbursement = true;
	}

	public bool HasRecievedPermanentPerkReimbursement
	{
		get;
		private set;
	}

	public void SetHasRecievedPermanentPerkReimbursement()
	{
		HasRecievedPermanentPerkReimbursement = true;
	}

	public bool HasRecievedEndlessTattooPerkReimbursement
	{
		get;
		private set;
	}

	public void SetHasRecievedEndlessTattooPerkReimbursement()
	{
		HasRecievedEndlessTattooPerkReimbursement = true;
	}
	
	public bool HasRecievedEndlessPerkReimbursement
	{
		get;
		private set;
	}

	public void SetHasRecievedEndlessPerkReimbursement()
	{
		HasRecievedEndlessPerkReimbursement = true;
	}

	public bool HasRecievedEndlessProgressReimbursement
	{
		get;
		private set;
	}

	public void SetHasRecievedEndlessProgressReimbursement()
	{
		HasRecievedEndlessProgressReimbursement = true;
	}

	/// <summary>
	/// Running totals of the deferred refunds; ApplyOutstandingReimbursements pays and zeroes them
	/// and ForgetUnpaid drops them.
	/// </summary>
	public int CoinsOutstanding
	{
		get;
		set;
	}
	
	public int GoldOutstanding
	{
		get;
		set;
	}
	
	/// <summary>
	/// At each load of a profile copy: forgets what an earlier load found (its flags, outstanding totals and removal
	/// lists), so the copy that stands gives the refunds owed; the flags of the reimbursement screen's refunds already
	/// paid stay set, those of the refunds paid at once are set again after the copy is read (RestorePaidAtOnce).
	/// </summary>
	public void ForgetUnpaid()
	{
		HasRecievedVestReimbursement = false;
		HasRecievedPermanentPerkReimbursement = false;
		// Endless flags stay set only once ApplyOutstandingReimbursements has run in this object;
		// vest and permanent perk flags are left for the copy and RestorePaidAtOnce.
		HasRecievedEndlessTattooPerkReimbursement = endlessPaid;
		HasRecievedEndlessPerkReimbursement = endlessPaid;
		HasRecievedEndlessProgressReimbursement = endlessPaid;
		CoinsOutstanding = 0;
		GoldOutstanding = 0;
		temporaryUpgradesToRemove.Clear();
		foundUpgradesToRemove.Clear();
		tattooUpgradesToRemove.Clear();
		withdrawnPerksHeld.Clear();
		withdrawnTattooPerksHeld.Clear();
	}
	
	/// <summary>
	/// After a copy is read: the vest and permanent perk refunds paid at once in this run stand as received. Gives the
	/// coins and gold of those the copy predates (its flag unset) that had reached the wallet, which the wallet the copy
	/// set lacks; one still on its way to the ledger lands on that wallet, and one the ledger refused is the copy's to pay.
	/// </summary>
	public void RestorePaidAtOnce(out int coins, out int gold)
	{
		// Example: this run paid a vest 40 gold and a permanent perk 8 gold; a copy with the vest
		// flag false and the permanent flag true gives gold 40 + 0 = 40 and coins 0.
		coins = vestPaid && !HasRecievedVestReimbursement ? vestCoinsPaid : 0;
		gold = (vestPaid && !HasRecievedVestReimbursement ? vestGoldPaid : 0) +
			(permanentPerkPaid && !HasRecievedPermanentPerkReimbursement ? permanentPerkGoldPaid : 0);
		// OR keeps a flag the copy set even when nothing was paid in this run.
		HasRecievedVestReimbursement |= vestPaid;
		HasRecievedPermanentPerkReimbursement |= permanentPerkPaid;
	}
	
	public bool NamesPermanentPerk(string uniqueTag)
	{
		// Lets callers check a tag before the matching Refund method, whose indexer throws on tags
		// outside the table.
		return permanentPerkPricesIn13.ContainsKey(uniqueTag);
	}
	
	public bool NamesTattooPerk(string uniqueTag)
	{
		return tattooPerkPricesIn13.ContainsKey(uniqueTag);
	}
	
	public bool NamesEndlessPerk(string uniqueTag)
	{
		return endlessPerkPricesIn13.ContainsKey(uniqueTag);
	}
	
	public void RefundVest(CustomisationPlayer player, string uniqueTag)
	{
		PricePair vestPrice = vestPricesIn11[uniqueTag];
		if (vestPrice != null)
		{
			// Set before the callback so the flag counts while the ledger has not answered; a
			// refusal unsets it, a success adds the amount to the matching paid sum.
			vestPaid = true;
			int valueInCoins = vestPrice.goldPrice;
			if (valueInCoins != -1)
			{
				player.AddGoldearn(valueInCoins, ok => { if (ok) vestGoldPaid += valueInCoins; else vestPaid = false; });
			}
			else
			{
				valueInCoins = vestPrice.coinPrice;
				player.AddCoinearn(valueInCoins, ok => { if (ok) vestCoinsPaid += valueInCoins; else vestPaid = false; });
			}
		}
		else
		{
			NTExtensions.LogErrorTime("Failed to add refund for vest type: " + uniqueTag);
		}
	}
	
	public void RefundPermanentPerk(CustomisationPlayer player, string uniqueTag)
	{
		PricePair vestPrice = permanentPerkPricesIn13[uniqueTag];
		if (vestPrice != null)
		{
			// A gold price of -1 pays nothing and leaves permanentPerkPaid untouched; the coin
			// price is not consulted.
			int valueInCoins = vestPrice.goldPrice;
			if (valueInCoins != -1)
			{
				permanentPerkPaid = true;
				player.AddGoldearn(valueInCoins, ok => { if (ok) permanentPerkGoldPaid += valueInCoins; else permanentPerkPaid = false; });
			}
		}
		else
		{
			NTExtensions.LogErrorTime("Failed to add refund for permanent perk type: " + uniqueTag);
		}
	}
	
	public void RefundTattooPerk(CustomisationPlayer player, string uniqueTag)
	{
		PricePair vestPrice = tattooPerkPricesIn13[uniqueTag];
		if (vestPrice != null)
		{
			int valueInCoins = vestPrice.goldPrice;
			if (valueInCoins != -1)
			{
				// Deferred: only the outstanding total grows until ApplyOutstandingReimbursements
				// pays it.
				GoldOutstanding += valueInCoins;
			}
			else
			{
				valueInCoins = vestPrice.coinPrice;
				CoinsOutstanding += valueInCoins;
			}
		}
		else
		{
			NTExtensions.LogErrorTime("Failed to add refund for tattoo perk type: " + uniqueTag);
		}
	}
	
	public void RefundEndlessPerk(CustomisationPlayer player, string uniqueTag)
	{
		// Example: PRK_PUNCH_ENDLESS_4 also refunds _3 and _2 for 3000 and 2000 coins, skips _1
		// which has no entry, then adds its own 1 gold: 5000 coins and 1 gold outstanding.
		string[] uniqueTagSplit = uniqueTag.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
		int currentLevel;
		// A last part that is not a whole number, as in PRK_SAVE_ME, or a level of 1 or less skips
		// the lower levels.
		if (int.TryParse(uniqueTagSplit[uniqueTagSplit.Length - 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out currentLevel))
		{
			for (int i = currentLevel - 1; i > 0; i--)
			{
				List<string> newUniqueTagSplit = new List<string>(uniqueTagSplit);
				newUniqueTagSplit.RemoveAt(uniqueTagSplit.Length - 1);
				newUniqueTagSplit.Add(i.ToString(CultureInfo.InvariantCulture));
				string newUniqueTag = string.Join("_", newUniqueTagSplit.ToArray());
				if (endlessPerkPricesIn13.ContainsKey(newUniqueTag))
				{
					RefundIndividualEndlessPerk(player, newUniqueTag);
				}
			}
		}
		// The tag itself comes last; if it is not in the table the indexer throws after the lower
		// levels were already added.
		RefundIndividualEndlessPerk(player, uniqueTag);
	}
	
	private void RefundIndividualEndlessPerk(CustomisationPlayer player, string uniqueTag)
	{
		PricePair vestPrice = endlessPerkPricesIn13[uniqueTag];
		if (vestPrice != null)
		{
			int valueInCoins = vestPrice.goldPrice;
			if (valueInCoins != -1)
			{
				GoldOutstanding += valueInCoins;
			}
			else
			{
				valueInCoins = vestPrice.coinPrice;
				CoinsOutstanding += valueInCoins;
			}
		}
		else
		{
			NTExtensions.LogErrorTime("Failed to add refund for endless perk type: " + uniqueTag);
		}
	}
	
	private bool HasDojoAtRefundableLevel(CustomisationPlayer player)
	{
		CustomisationMgr cms = CustomisationMgr.GetFromCustomisationCentral();
		// Either the attack or the defense multiplier reaching its dojo item's multiplier is
		// enough; both are not needed.
		float minAttackMultipler = cms.FindDojoItemMultiplier("DJAP_2_0");
		float minDefenseMultipler = cms.FindDojoItemMultiplier("DJDP_2_0");
		if (player.GetDojoSkillsAttackMultiplier() >= minAttackMultipler ||
			player.GetDojoSkillsDefenseMultiplier() >= minDefenseMultipler)
		{
			return true;
		}
		return false;
	}
	
	private bool HasWeaponAtRefundableLevel(CustomisationPlayer player)
	{
		CustomisationMgr cms = CustomisationMgr.GetFromCustomisationCentral();
		string[] uniqueWeaponTags = { "Shotgun", "ASSAULT_RIFLE", "MINIGUN", "RPG" };
		int numOwned = 0;
		
		foreach (string uniqueWeaponTag in uniqueWeaponTags)
		{
			CustomisationMgr.WeaponType weaponType;
			cms.FindWeaponType(uniqueWeaponTag, out weaponType);
			// Levels 0 through upgrades.Count are checked, one more than the list holds, and any
			// owned level of any of the four weapons makes the result true.
			int numUpgrades = weaponType.upgrades.Count + 1;
			for (int i = 0; i < numUpgrades; ++i)
			{
				if (player.IsWeaponUpgradeOwned(weaponType.uniqueTag, i))
				{
					++numOwned;
				}
			}
		}
		
		return numOwned > 0;
	}
	
	public void RefundEndlessProgress(CustomisationPlayer player)
	{
		int numReimbursements = 0;
		
		// Example: highest level 47 with both checks passing gives 10 + (47 - 20) / 10 = 12 gold;
		// level 29 gives 10, as the division truncates.
		if (player.EndlessHighestLevel >= 20 &&
			HasDojoAtRefundableLevel(player) &&
			HasWeaponAtRefundableLevel(player))
		{
			//First reimbursement gets 10G
			numReimbursements = 10;
			
			//Every 10 endless levels counts as another reimbursement worth 1G
			numReimbursements += (player.EndlessHighestLevel - 20) / 10;
		}
		else
		{
			// Nothing owed: looked for once, as the vest refund records its flag; an owed refund's is set when paid.
			SetHasRecievedEndlessProgressReimbursement();
		}
		
		GoldOutstanding += numReimbursements;
	}
	
	public void ApplyEndlessPerkRemove(CustomisationPlayer player)
	{
		// Removes the queued upgrades from the player, then clears the queues and the held
		// withdrawn perks so the next save no longer carries them.
		foreach (CustomisationPlayer.TemporaryUpgrade tempUpgrade in temporaryUpgradesToRemove)
		{
			player.RemoveTemporaryUpgrade(tempUpgrade);
		}
		foreach (string tag in foundUpgradesToRemove)
		{
			player.RemoveFoundUpgrade(tag);
		}
		temporaryUpgradesToRemove.Clear();
		foundUpgradesToRemove.Clear();
		withdrawnPerksHeld.Clear();
	}
	
	public void ApplyTattooPerkRemove(CustomisationPlayer player)
	{
		foreach (TattooUpgrade tattooUpgrade in tattooUpgradesToRemove)
		{
			// Every tattoo with the matching tag is searched and every slot holding the perk
			// emptied, with SanityCheckAmmo run after each removal.
			foreach (OwnedTattooItem ownedTattoo in player.ownedTattoos)
			{
				if (ownedTattoo.uniqueTag == tattooUpgrade.tattooID)
				{
					for (int i = 0; i < ownedTattoo.Upgrades.Length; ++i)
					{
						if (ownedTattoo.Upgrades[i] != null)
						{
							if (ownedTattoo.Upgrades[i].upgrade.GetUniqueTag() == tattooUpgrade.perkID)
							{
								ownedTattoo.Upgrades[i] = null;
								player.SanityCheckAmmo();
							}
						}
					}
				}
			}
		}
		tattooUpgradesToRemove.Clear();
		withdrawnTattooPerksHeld.Clear();
	}
	
	public void ApplyOutstandingReimbursements(CustomisationPlayer player)
	{
		// Pays without a callback and marks endless refunds paid, which ForgetUnpaid then keeps on
		// later loads; endlessPaid is set even when both totals are zero.
		player.AddCoinearn(CoinsOutstanding);
		player.AddGoldearn(GoldOutstanding);
		endlessPaid = true;
		CoinsOutstanding = 0;
		GoldOutstanding = 0;
	}
	
	public string TranslateToSaveString()
	{
		// Only the received flags and the withdrawn perks held are saved; the outstanding coin and gold totals are not
		// part of this string.
		string held = string.Empty;
		foreach (string tag in withdrawnPerksHeld) held += "|WithdrawnPerk|" + tag;
		foreach (TattooUpgrade perk in withdrawnTattooPerksHeld) held += "|WithdrawnTattooPerk|" + perk.tattooID + "|" + perk.perkID;
		// Example with one held perk:
		// "|WithdrawnPerk|PRK_SAVE_ME|HasRecievedVestReimbursement|True|..."; bools write as True
		// or False, and the string always starts with the separator.
		return held + "|" +
			"HasRecievedVestReimbursement" + "|" + HasRecievedVestReimbursement + "|" +
			"HasRecievedPermanentPerkReimbursement" + "|" + HasRecievedPermanentPerkReimbursement + "|" +
			"HasRecievedEndlessTattooPerkReimbursement" + "|" + HasRecievedEndlessTattooPerkReimbursement + "|" +
			"HasRecievedEndlessPerkReimbursement" + "|" + HasRecievedEndlessPerkReimbursement + "|" +
			"HasRecievedEndlessProgressReimbursement" + "|" + HasRecievedEndlessProgressReimbursement;
	}
}

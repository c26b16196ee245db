/*
 * Defines the upgrade and buff objects a player can hold, how each is written to and read back
 * from '^'-separated save strings, and the dojo attack and defense training levels. Old-style
 * strings start with a type name that UpgradeBase.Create maps to a concrete class, and that
 * class's Load reads the remaining fields by position. Multiplier and modifier upgrades then
 * resolve a uniqueID tag from the CustomisationMgr consumable tables, and that tag alone is their
 * new-style save string, resolved by ParseUpgradeWithUID. DojoSkills keeps a level and part per
 * skill and caches multipliers looked up in the dojo tables, so every change to a level or part
 * must be followed by UpdateSkillMultipliers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public partial class CustomisationPlayer : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Writes identical completion data into five progression slots (fourth argument 0 to 3 under
	/// third argument 0, then 0 under third argument 1) and only then sets the completed flag, so
	/// the flag is never set without those records.
	/// </summary>
	public void CompleteFirstTwentyMinutes()
	{
		SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, 0, 0, 0, new LevelProgressionData.FloorCompletionData(0L, 0, true, false, 0));
		SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, 0, 0, 1, new LevelProgressionData.FloorCompletionData(0L, 0, true, false, 0));
		SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, 0, 0, 2, new LevelProgressionData.FloorCompletionData(0L, 0, true, false, 0));
		SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, 0, 0, 3, new LevelProgressionData.FloorCompletionData(0L, 0, true, false, 0));
		SingletonBehaviour<LevelProgressionData>.Instance.SetFloorCompletionData(0, 0, 1, 0, new LevelProgressionData.FloorCompletionData(0L, 0, true, false, 0));
		this.SetHasCompletedFirstTwentyMinutes(true);
	}

	/// <summary>
	/// Sends a Collect event for Cash carrying coinEarned, and does nothing when no
	/// EventDistributor instance exists, so it is safe to call before that singleton is up.
	/// </summary>
	private void NotifyChallengeMode(int coinEarned)
	{
		if (SingletonBehaviour<EventDistributor>.Instance == null)
		{
			return;
		}
		SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Collect, GameplayEvent.PurchasedThing.Cash, coinEarned));
	}

	/// <summary>
	/// Shared data for every upgrade kind; concrete classes derive through BaseUpgrade, which adds
	/// the IUpgrade contract.
	/// </summary>
	public abstract class UpgradeBase
	{
		public enum Mode
		{
			Both,
			Tower,
			Endless
		}

		/// <summary>
		/// Not read anywhere in this file, unlike IsEndlessOnly, which is the flag Multiplier and
		/// Modifier loads fill from the optional fifth save field.
		/// </summary>
		public CustomisationPlayer.UpgradeBase.Mode ModeAvailable;

		public bool IsEndlessOnly;

		/// <summary>
		/// Tag of the matching consumable entry; Multiplier and Modifier upgrades return it as both
		/// their save string and unique tag, and it stays empty when no table entry matches.
		/// </summary>
		public string uniqueID = string.Empty;

		public string hudIconName = string.Empty;

		protected UpgradeBase()
		{
		}

		/// <summary>
		/// Matches the type name with exact, case-sensitive comparisons; any other name is logged
		/// and gives null, which ParseUpgrade passes on to its caller.
		/// </summary>
		private static CustomisationPlayer.IUpgrade Create(string buffName)
		{
			if (buffName == "Multiplier")
			{
				return new CustomisationPlayer.MultiplierUpgrade();
			}
			if (buffName == "AmmoBox")
			{
				return new CustomisationPlayer.AmmoBox();
			}
			if (buffName == "Health")
			{
				return new CustomisationPlayer.HealthUpgrade();
			}
			if (buffName == "Modifier")
			{
				return new CustomisationPlayer.ModifierUpgrade();
			}
			if (buffName == "WeaponCooldown")
			{
				return new CustomisationPlayer.WeaponCooldownUpgrade();
			}
			NTExtensions.LogErrorTime("Don't Recognise Buff Type:" + buffName);
			return null;
		}

		/// <summary>
		/// Parses an old-style string such as "Multiplier^Cash^1.5^icon^False". The whole split
		/// array, type name included, goes to Load, which is why every Load reads its own fields
		/// from index 1 upward; a string with too few fields makes Load index past the end and
		/// throw.
		/// </summary>
		public static CustomisationPlayer.IUpgrade ParseUpgrade(string saveStr)
		{
			string[] fields = saveStr.Split(new char[]
			{
				'^'
			});
			if (fields.Length < 1)
			{
				NTExtensions.LogErrorTime("Not possible to get this except through a corrupt save");
				return null;
			}
			CustomisationPlayer.IUpgrade upgrade = CustomisationPlayer.UpgradeBase.Create(fields[0]);
			if (upgrade != null)
			{
				upgrade.Load(fields);
				return upgrade;
			}
			return null;
		}

		/// <summary>
		/// Parses a new-style string whose first field is a consumable uniqueTag: the tag is looked
		/// up to get its consumable type and group, and the persistent player builds the upgrade
		/// from the group's effect and that type. Fields after the first are ignored, and an
		/// unknown tag gives null without logging.
		/// </summary>
		public static CustomisationPlayer.IUpgrade ParseUpgradeWithUID(string saveStr)
		{
			string[] fields = saveStr.Split(new char[]
			{
				'^'
			});
			if (fields.Length < 1)
			{
				NTExtensions.LogErrorTime("Not possible to get this except through a corrupt save");
				return null;
			}
			CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance();
			CustomisationMgr.ConsumableType ct;
			CustomisationMgr.ConsumableGroup cg;
			if (fromCustomisationCentral.FindConsumableTypeAndGroup(fields[0], out ct, out cg))
			{
				CustomisationPlayer.IUpgrade upgrade = customisationPlayer.Translate(cg.effect, ct);
				return upgrade;
			}
			return null;
		}
	}

	/// <summary>
	/// Declares every IUpgrade member abstract, so each concrete upgrade must supply the full
	/// contract itself.
	/// </summary>
	public abstract class BaseUpgrade : CustomisationPlayer.UpgradeBase, CustomisationPlayer.IUpgrade
	{
		public abstract bool IsTheSameAs(CustomisationPlayer.IUpgrade rhs);

		public abstract bool IsUpgradeTo(CustomisationPlayer.IUpgrade rhs);

		public abstract string GetHudIconName();

		public abstract string GetSaveStr();

		public abstract string GetOldStyleSaveStr();

		public abstract void Load(string[] saveData);

		public abstract bool IsDisplayedOnBuffView();

		public abstract bool IsSaved();

		public abstract string GetUniqueTag();
	}

	/// <summary>
	/// Scales one stat, named by toWhat, by a float factor.
	/// </summary>
	public class MultiplierUpgrade : CustomisationPlayer.BaseUpgrade
	{
		public CustomisationPlayer.MultiplierToWhat toWhat;

		public float multiplier = 1f;

		/// <summary>
		/// Same target and exactly equal factor; the float comparison is exact, so 1.5 read back
		/// from a save matches 1.5 set in code only when both give the same float.
		/// </summary>
		public override bool IsTheSameAs(CustomisationPlayer.IUpgrade rhs)
		{
			if (rhs == null)
			{
				return false;
			}
			CustomisationPlayer.MultiplierUpgrade multiplierUpgrade = rhs as CustomisationPlayer.MultiplierUpgrade;
			return multiplierUpgrade != null && this.toWhat == multiplierUpgrade.toWhat && this.multiplier == multiplierUpgrade.multiplier;
		}

		/// <summary>
		/// True only for the same target with a strictly larger factor: Cash 2.0 against Cash 1.5
		/// is an upgrade, Cash 1.5 against Cash 1.5 is not, and a ModifierUpgrade never is.
		/// </summary>
		public override bool IsUpgradeTo(CustomisationPlayer.IUpgrade rhs)
		{
			if (rhs == null)
			{
				return false;
			}
			CustomisationPlayer.MultiplierUpgrade multiplierUpgrade = rhs as CustomisationPlayer.MultiplierUpgrade;
			return multiplierUpgrade != null && this.toWhat == multiplierUpgrade.toWhat && this.multiplier > multiplierUpgrade.multiplier;
		}

		public override string GetHudIconName()
		{
			return this.hudIconName;
		}

		public override string GetSaveStr()
		{
			return this.uniqueID;
		}

		/// <summary>
		/// Field order here must match the indices Load reads: type, target name, factor, icon,
		/// endless flag. The factor uses the invariant culture so that "1.5" never becomes "1,5"
		/// and breaks float.Parse on reload.
		/// </summary>
		public override string GetOldStyleSaveStr()
		{
			return string.Concat(new object[]
			{
				"Multiplier^",
				this.toWhat,
				"^",
				this.multiplier.ToString(NumberFormatInfo.InvariantInfo),
				"^",
				this.hudIconName,
				"^",
				this.IsEndlessOnly
			});
		}

		/// <summary>
		/// Enum.Parse ignores case, so "cash" and "Cash" load alike; an unknown name is logged and
		/// toWhat keeps its prior value, while the remaining fields still load. Strings with four
		/// fields (no endless flag) leave IsEndlessOnly unchanged. uniqueID is resolved last
		/// because Translate reads both multiplier and toWhat through the effect lookup.
		/// </summary>
		public override void Load(string[] saveData)
		{
			try
			{
				this.toWhat = (CustomisationPlayer.MultiplierToWhat)Enum.Parse(typeof(CustomisationPlayer.MultiplierToWhat), saveData[1], true);
			}
			catch (ArgumentException)
			{
				NTExtensions.LogErrorTime("Don't recognise the multipler type: " + saveData[1]);
			}
			this.multiplier = float.Parse(saveData[2], NumberFormatInfo.InvariantInfo);
			this.hudIconName = saveData[3];
			if (saveData.Length >= 5)
			{
				this.IsEndlessOnly = bool.Parse(saveData[4]);
			}
			this.uniqueID = this.Translate();
		}

		/// <summary>
		/// Scans every consumable group for the first entry whose multiplierValue equals this
		/// factor inside a group whose effect matches this upgrade's effect; the first hit in list
		/// order wins, and no hit gives an empty tag.
		/// </summary>
		private string Translate()
		{
			CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
			CustomisationMgr.ConsumedEffect consumedEffect = persistentInstance.TranslateGroupFromEffect(this);
			List<CustomisationMgr.ConsumableGroup> allConsumableGroups = CustomisationMgr.GetFromCustomisationCentral().allConsumableGroups;
			foreach (CustomisationMgr.ConsumableGroup current in allConsumableGroups)
			{
				foreach (CustomisationMgr.ConsumableType current2 in current.consumables)
				{
					if (current2.multiplierValue == this.multiplier && consumedEffect == current.effect)
					{
						return current2.uniqueTag;
					}
				}
			}
			return string.Empty;
		}

		public override bool IsDisplayedOnBuffView()
		{
			return true;
		}

		public override bool IsSaved()
		{
			return true;
		}

		public override string GetUniqueTag()
		{
			return this.uniqueID;
		}
	}

	/// <summary>
	/// Adds or sets an integer amount on the stat named by toWhat.
	/// </summary>
	public class ModifierUpgrade : CustomisationPlayer.BaseUpgrade
	{
		public CustomisationPlayer.ModifierToWhat toWhat;

		public int modifier = 1;

		/// <summary>
		/// Same target and equal integer amount; a MultiplierUpgrade never matches.
		/// </summary>
		public override bool IsTheSameAs(CustomisationPlayer.IUpgrade rhs)
		{
			if (rhs == null)
			{
				return false;
			}
			CustomisationPlayer.ModifierUpgrade modifierUpgrade = rhs as CustomisationPlayer.ModifierUpgrade;
			return modifierUpgrade != null && this.toWhat == modifierUpgrade.toWhat && this.modifier == modifierUpgrade.modifier;
		}

		/// <summary>
		/// True only for the same target with a strictly larger amount, such as 3 against 2.
		/// </summary>
		public override bool IsUpgradeTo(CustomisationPlayer.IUpgrade rhs)
		{
			if (rhs == null)
			{
				return false;
			}
			CustomisationPlayer.ModifierUpgrade modifierUpgrade = rhs as CustomisationPlayer.ModifierUpgrade;
			return modifierUpgrade != null && this.toWhat == modifierUpgrade.toWhat && this.modifier > modifierUpgrade.modifier;
		}

		public override string GetHudIconName()
		{
			return this.hudIconName;
		}

		public override string GetSaveStr()
		{
			return this.uniqueID;
		}

		/// <summary>
		/// Same field order as the multiplier format, with the amount written by the default
		/// int-to-string conversion; Load reads it back with int.Parse.
		/// </summary>
		public override string GetOldStyleSaveStr()
		{
			return string.Concat(new object[]
			{
				"Modifier^",
				this.toWhat,
				"^",
				this.modifier,
				"^",
				this.hudIconName,
				"^",
				this.IsEndlessOnly
			});
		}

		/// <summary>
		/// Mirrors MultiplierUpgrade.Load: an unknown target name is logged and leaves toWhat as it
		/// was, the amount is read as an int, and the fifth field is optional.
		/// </summary>
		public override void Load(string[] saveData)
		{
			try
			{
				this.toWhat = (CustomisationPlayer.ModifierToWhat)Enum.Parse(typeof(CustomisationPlayer.ModifierToWhat), saveData[1], true);
			}
			catch (ArgumentException)
			{
				NTExtensions.LogErrorTime("Don't recognise the modifier type: " + saveData[1]);
			}
			this.modifier = int.Parse(saveData[2]);
			this.hudIconName = saveData[3];
			if (saveData.Length >= 5)
			{
				this.IsEndlessOnly = bool.Parse(saveData[4]);
			}
			this.uniqueID = this.Translate();
		}

		/// <summary>
		/// Same first-match search as MultiplierUpgrade.Translate, but matches modifierValue
		/// against the integer amount.
		/// </summary>
		private string Translate()
		{
			CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
			CustomisationMgr.ConsumedEffect consumedEffect = persistentInstance.TranslateGroupFromEffect(this);
			List<CustomisationMgr.ConsumableGroup> allConsumableGroups = CustomisationMgr.GetFromCustomisationCentral().allConsumableGroups;
			foreach (CustomisationMgr.ConsumableGroup current in allConsumableGroups)
			{
				foreach (CustomisationMgr.ConsumableType current2 in current.consumables)
				{
					if (current2.modifierValue == this.modifier && consumedEffect == current.effect)
					{
						return current2.uniqueTag;
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Hidden from the buff view only for EndlessStart; every other target is displayed.
		/// </summary>
		public override bool IsDisplayedOnBuffView()
		{
			CustomisationPlayer.ModifierToWhat modifierToWhat = this.toWhat;
			return modifierToWhat != CustomisationPlayer.ModifierToWhat.EndlessStart;
		}

		public override bool IsSaved()
		{
			return true;
		}

		public override string GetUniqueTag()
		{
			return this.uniqueID;
		}
	}

	/// <summary>
	/// Wraps another upgrade plus a timeout value; it writes no old-style string and its Load reads
	/// nothing.
	/// </summary>
	private class TriggerableUpgrade : CustomisationPlayer.BaseUpgrade
	{
		public CustomisationPlayer.BaseUpgrade upgradeToTrigger;

		public float minuteTimeout;

		/// <summary>
		/// Defers to the wrapped upgrade, so upgradeToTrigger must be set on this instance or the
		/// call throws; two wrappers with the same wrapped upgrade compare equal whatever their
		/// timeouts.
		/// </summary>
		public override bool IsTheSameAs(CustomisationPlayer.IUpgrade rhs)
		{
			if (rhs == null)
			{
				return false;
			}
			CustomisationPlayer.TriggerableUpgrade triggerableUpgrade = rhs as CustomisationPlayer.TriggerableUpgrade;
			return triggerableUpgrade != null && this.upgradeToTrigger.IsTheSameAs(triggerableUpgrade.upgradeToTrigger);
		}

		public override bool IsUpgradeTo(CustomisationPlayer.IUpgrade rhs)
		{
			return false;
		}

		public override string GetHudIconName()
		{
			return this.hudIconName;
		}

		public override string GetSaveStr()
		{
			return this.uniqueID;
		}

		public override string GetOldStyleSaveStr()
		{
			return string.Empty;
		}

		public override void Load(string[] saveData)
		{
		}

		private string Translate()
		{
			return string.Empty;
		}

		public override bool IsDisplayedOnBuffView()
		{
			return false;
		}

		public override bool IsSaved()
		{
			return true;
		}

		public override string GetUniqueTag()
		{
			return this.uniqueID;
		}
	}

	/// <summary>
	/// Holds a weapon name and an integer time reduction; saved in full rather than by tag.
	/// </summary>
	private class WeaponCooldownUpgrade : CustomisationPlayer.BaseUpgrade
	{
		public string weaponName;

		public int timeReduction;

		/// <summary>
		/// Both the reduction and the weapon name must match; the name comparison is ordinal string
		/// equality.
		/// </summary>
		public override bool IsTheSameAs(CustomisationPlayer.IUpgrade rhs)
		{
			if (rhs == null)
			{
				return false;
			}
			CustomisationPlayer.WeaponCooldownUpgrade weaponCooldownUpgrade = rhs as CustomisationPlayer.WeaponCooldownUpgrade;
			return weaponCooldownUpgrade != null && this.timeReduction == weaponCooldownUpgrade.timeReduction && this.weaponName == weaponCooldownUpgrade.weaponName;
		}

		public override bool IsUpgradeTo(CustomisationPlayer.IUpgrade rhs)
		{
			return false;
		}

		public override string GetHudIconName()
		{
			return this.hudIconName;
		}

		/// <summary>
		/// Writes "WeaponCooldown^name^reduction^icon", matching Load's indices 1 to 3;
		/// IsEndlessOnly and uniqueID are not written, so they do not survive a save round trip.
		/// </summary>
		public override string GetSaveStr()
		{
			return "WeaponCooldown^" + this.weaponName + "^" + this.timeReduction.ToString() + "^" + this.hudIconName;
		}

		public override string GetOldStyleSaveStr()
		{
			return this.GetSaveStr();
		}

		/// <summary>
		/// Needs at least four fields; Load leaves uniqueID untouched, so GetUniqueTag returns
		/// whatever was set elsewhere, empty by default.
		/// </summary>
		public override void Load(string[] saveData)
		{
			this.weaponName = saveData[1];
			this.timeReduction = int.Parse(saveData[2]);
			this.hudIconName = saveData[3];
		}

		public override bool IsDisplayedOnBuffView()
		{
			return true;
		}

		public override bool IsSaved()
		{
			return true;
		}

		public override string GetUniqueTag()
		{
			return this.uniqueID;
		}
	}

	/// <summary>
	/// Keyed only by weapon name; not saved, not shown on the buff view, and with no unique tag.
	/// </summary>
	private class AmmoBox : CustomisationPlayer.BaseUpgrade
	{
		public string weaponName = string.Empty;

		/// <summary>
		/// Only the weapon name is compared, so two boxes with different icons still count as the
		/// same.
		/// </summary>
		public override bool IsTheSameAs(CustomisationPlayer.IUpgrade rhs)
		{
			if (rhs == null)
			{
				return false;
			}
			CustomisationPlayer.AmmoBox ammoBox = rhs as CustomisationPlayer.AmmoBox;
			return ammoBox != null && ammoBox.weaponName == this.weaponName;
		}

		public override bool IsUpgradeTo(CustomisationPlayer.IUpgrade rhs)
		{
			return false;
		}

		public override string GetHudIconName()
		{
			return this.hudIconName;
		}

		/// <summary>
		/// Writes "AmmoBox^weapon^icon", the three fields Load expects.
		/// </summary>
		public override string GetSaveStr()
		{
			return "AmmoBox^" + this.weaponName + "^" + this.hudIconName;
		}

		public override string GetOldStyleSaveStr()
		{
			return this.GetSaveStr();
		}

		public override void Load(string[] saveData)
		{
			this.weaponName = saveData[1];
			this.hudIconName = saveData[2];
		}

		public override bool IsDisplayedOnBuffView()
		{
			return false;
		}

		public override bool IsSaved()
		{
			return false;
		}

		public override string GetUniqueTag()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Carries an integer health amount; not saved, hidden from the buff view, with an empty unique
	/// tag.
	/// </summary>
	private class HealthUpgrade : CustomisationPlayer.BaseUpgrade
	{
		public int healthPoints;

		public override bool IsTheSameAs(CustomisationPlayer.IUpgrade rhs)
		{
			if (rhs == null)
			{
				return false;
			}
			CustomisationPlayer.HealthUpgrade healthUpgrade = rhs as CustomisationPlayer.HealthUpgrade;
			return healthUpgrade != null && this.healthPoints == healthUpgrade.healthPoints;
		}

		public override bool IsUpgradeTo(CustomisationPlayer.IUpgrade rhs)
		{
			return false;
		}

		public override string GetHudIconName()
		{
			return this.hudIconName;
		}

		/// <summary>
		/// Writes "Health^points^icon"; Load reads points from index 1 and the icon from index 2.
		/// </summary>
		public override string GetSaveStr()
		{
			return "Health^" + this.healthPoints.ToString() + "^" + this.hudIconName;
		}

		public override string GetOldStyleSaveStr()
		{
			return this.GetSaveStr();
		}

		public override void Load(string[] saveData)
		{
			this.healthPoints = int.Parse(saveData[1]);
			this.hudIconName = saveData[2];
		}

		public override bool IsDisplayedOnBuffView()
		{
			return false;
		}

		public override bool IsSaved()
		{
			return false;
		}

		public override string GetUniqueTag()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Carries an integer refill amount; same save shape and flags as HealthUpgrade.
	/// </summary>
	private class ShieldRefillUpgrade : CustomisationPlayer.BaseUpgrade
	{
		public int amount;

		public override bool IsTheSameAs(CustomisationPlayer.IUpgrade rhs)
		{
			if (rhs == null)
			{
				return false;
			}
			CustomisationPlayer.ShieldRefillUpgrade shieldRefillUpgrade = rhs as CustomisationPlayer.ShieldRefillUpgrade;
			return shieldRefillUpgrade != null && this.amount == shieldRefillUpgrade.amount;
		}

		public override bool IsUpgradeTo(CustomisationPlayer.IUpgrade rhs)
		{
			return false;
		}

		public override string GetHudIconName()
		{
			return this.hudIconName;
		}

		/// <summary>
		/// Writes "ShieldRefill^amount^icon", the layout Load reads back.
		/// </summary>
		public override string GetSaveStr()
		{
			return "ShieldRefill^" + this.amount.ToString() + "^" + this.hudIconName;
		}

		public override string GetOldStyleSaveStr()
		{
			return this.GetSaveStr();
		}

		public override void Load(string[] saveData)
		{
			this.amount = int.Parse(saveData[1]);
			this.hudIconName = saveData[2];
		}

		public override bool IsDisplayedOnBuffView()
		{
			return false;
		}

		public override bool IsSaved()
		{
			return false;
		}

		public override string GetUniqueTag()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Carries integer stamina points; same save shape and flags as HealthUpgrade.
	/// </summary>
	private class StaminaUpgrade : CustomisationPlayer.BaseUpgrade
	{
		public int staminaPoints;

		public override bool IsTheSameAs(CustomisationPlayer.IUpgrade rhs)
		{
			if (rhs == null)
			{
				return false;
			}
			CustomisationPlayer.StaminaUpgrade staminaUpgrade = rhs as CustomisationPlayer.StaminaUpgrade;
			return staminaUpgrade != null && this.staminaPoints == staminaUpgrade.staminaPoints;
		}

		public override bool IsUpgradeTo(CustomisationPlayer.IUpgrade rhs)
		{
			return false;
		}

		public override string GetHudIconName()
		{
			return this.hudIconName;
		}

		public override string GetSaveStr()
		{
			return "Stamina^" + this.staminaPoints.ToString() + "^" + this.hudIconName;
		}

		public override string GetOldStyleSaveStr()
		{
			return this.GetSaveStr();
		}

		public override void Load(string[] saveData)
		{
			this.staminaPoints = int.Parse(saveData[1]);
			this.hudIconName = saveData[2];
		}

		public override bool IsDisplayedOnBuffView()
		{
			return false;
		}

		public override bool IsSaved()
		{
			return false;
		}

		public override string GetUniqueTag()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Has no data besides the icon name.
	/// </summary>
	private class WeaponChangeUpgrade : CustomisationPlayer.BaseUpgrade
	{
		/// <summary>
		/// Any two instances compare equal, since there is no field to tell them apart.
		/// </summary>
		public override bool IsTheSameAs(CustomisationPlayer.IUpgrade rhs)
		{
			if (rhs == null)
			{
				return false;
			}
			CustomisationPlayer.WeaponChangeUpgrade weaponChangeUpgrade = rhs as CustomisationPlayer.WeaponChangeUpgrade;
			return weaponChangeUpgrade != null;
		}

		public override bool IsUpgradeTo(CustomisationPlayer.IUpgrade rhs)
		{
			return false;
		}

		public override string GetHudIconName()
		{
			return this.hudIconName;
		}

		/// <summary>
		/// Writes "WeaponChange^icon"; Load reads only index 1.
		/// </summary>
		public override string GetSaveStr()
		{
			return "WeaponChange^" + this.hudIconName;
		}

		public override string GetOldStyleSaveStr()
		{
			return this.GetSaveStr();
		}

		public override void Load(string[] saveData)
		{
			this.hudIconName = saveData[1];
		}

		public override bool IsDisplayedOnBuffView()
		{
			return false;
		}

		public override bool IsSaved()
		{
			return false;
		}

		public override string GetUniqueTag()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Plain holder for one upgrade instance.
	/// </summary>
	public class Upgrade
	{
		public CustomisationPlayer.BaseUpgrade upgrade;
	}

	/// <summary>
	/// An upgrade paired with a limit kind and two counts; nothing in this file reads or changes
	/// them.
	/// </summary>
	public class TemporaryUpgrade : CustomisationPlayer.Upgrade
	{
		public enum LimitedBy
		{
			Floors,
			Uses,
			Waves
		}

		public CustomisationPlayer.TemporaryUpgrade.LimitedBy howLimited;

		public int numOfLimit;

		public int originalLimit;
	}

	/// <summary>
	/// Per-skill training progress: a level starting at 1 and a part index starting at 0 within
	/// that level, each matched against DojoSkillProp.skillPart in the dojo tables. The two
	/// multiplier fields are a cache, valid only after UpdateSkillMultipliers runs.
	/// </summary>
	private class DojoSkills
	{
		private int attackPart;

		private int defensePart;

		private int attackLevel = 1;

		private float attackMultiplier = 1f;

		private int defenseLevel = 1;

		private float defenseMultiplier = 1f;

		public DojoSkills()
		{
		}

		/// <summary>
		/// Writes "attackLevel^attackPart^defenseLevel^defensePart" with no type prefix, so Load
		/// reads from index 0, unlike the upgrade loads.
		/// </summary>
		public string GetSaveStr()
		{
			return string.Concat(new object[]
			{
				this.attackLevel,
				"^",
				this.attackPart,
				"^",
				this.defenseLevel,
				"^",
				this.defensePart
			});
		}

		/// <summary>
		/// Needs at least four integer fields and recomputes the cached multipliers, so the getters
		/// match the loaded levels straight away.
		/// </summary>
		public void Load(string[] saveData)
		{
			this.attackLevel = int.Parse(saveData[0]);
			this.attackPart = int.Parse(saveData[1]);
			this.defenseLevel = int.Parse(saveData[2]);
			this.defensePart = int.Parse(saveData[3]);
			this.UpdateSkillMultipliers();
		}

		/// <summary>
		/// Back to level 1 part 0 for both skills, with multipliers refreshed to match.
		/// </summary>
		public void Clear()
		{
			this.attackLevel = 1;
			this.attackPart = 0;
			this.defenseLevel = 1;
			this.defensePart = 0;
			this.UpdateSkillMultipliers();
		}

		/// <summary>
		/// Other skill types are logged and report level 1 part 0 with a false result, so callers
		/// can still use the outputs.
		/// </summary>
		public bool GetCurrent(out int skillLevel, out int skillPart, CustomisationMgr.DojoSkillData.SkillType skillType)
		{
			if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
			{
				skillLevel = this.attackLevel;
				skillPart = this.attackPart;
				return true;
			}
			if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
			{
				skillLevel = this.defenseLevel;
				skillPart = this.defensePart;
				return true;
			}
			NTExtensions.LogErrorTime("Unknown skill type:" + skillType.ToString());
			skillLevel = 1;
			skillPart = 0;
			return false;
		}

		/// <summary>
		/// Each ID stays "-1" when the manager is missing, the level has no table entry, or no part
		/// of that level matches the current part.
		/// </summary>
		public void GetCurrentSwrveIDs(out string attackSwrveID, out string defenseSwrveID)
		{
			attackSwrveID = "-1";
			defenseSwrveID = "-1";
			CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			if (!fromCustomisationCentral)
			{
				return;
			}
			CustomisationMgr.DojoSkillData dojoSkillData;
			if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.attackLevel, CustomisationMgr.DojoSkillData.SkillType.Attack))
			{
				foreach (CustomisationMgr.DojoSkillProp current in dojoSkillData.proportions)
				{
					if (current.skillPart == this.attackPart)
					{
						attackSwrveID = current.swrveID;
						break;
					}
				}
			}
			if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.defenseLevel, CustomisationMgr.DojoSkillData.SkillType.Defense))
			{
				foreach (CustomisationMgr.DojoSkillProp current2 in dojoSkillData.proportions)
				{
					if (current2.skillPart == this.defensePart)
					{
						defenseSwrveID = current2.swrveID;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Moves one step forward: to the next part if the current level lists it, otherwise to
		/// part 0 of the next level if that level exists. Example: at level 2 with parts 0 to 3,
		/// part 3 steps to level 3 part 0 and the ID comes from the level entry rather than a part.
		/// At the last part of the last level nothing changes and swrveID stays "-1".
		/// </summary>
		public void UpgradeSkill(CustomisationMgr.DojoSkillData.SkillType skillType, out string swrveID)
		{
			swrveID = "-1";
			CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			if (!fromCustomisationCentral)
			{
				return;
			}
			if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
			{
				int nextPart = this.attackPart + 1;
				CustomisationMgr.DojoSkillData dojoSkillData;
				if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.attackLevel, skillType))
				{
					foreach (CustomisationMgr.DojoSkillProp current in dojoSkillData.proportions)
					{
						if (current.skillPart == nextPart)
						{
							this.attackPart = nextPart;
							this.UpdateSkillMultipliers();
							swrveID = current.swrveID;
							return;
						}
					}
					// Reached only when no next part exists in the current level.
					if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.attackLevel + 1, skillType))
					{
						this.attackLevel++;
						this.attackPart = 0;
						this.UpdateSkillMultipliers();
						swrveID = dojoSkillData.swrveID;
						return;
					}
				}
			}
			else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
			{
				// Same stepping rule as the attack branch, applied to the defense fields.
				int nextPart = this.defensePart + 1;
				CustomisationMgr.DojoSkillData dojoSkillData;
				if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.defenseLevel, skillType))
				{
					foreach (CustomisationMgr.DojoSkillProp current in dojoSkillData.proportions)
					{
						if (current.skillPart == nextPart)
						{
							this.defensePart = nextPart;
							this.UpdateSkillMultipliers();
							swrveID = current.swrveID;
							return;
						}
					}
					if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.defenseLevel + 1, skillType))
					{
						this.defenseLevel++;
						this.defensePart = 0;
						this.UpdateSkillMultipliers();
						swrveID = dojoSkillData.swrveID;
						return;
					}
				}
			}
			else
			{
				NTExtensions.LogErrorTime("Unknown skill type:" + skillType.ToString());
			}
		}

		/// <summary>
		/// Cached value; it reflects the tables as they were at the last Load, Clear or
		/// UpgradeSkill.
		/// </summary>
		public float GetAttackMultiplier()
		{
			return this.attackMultiplier;
		}

		public float GetDefenseMultiplier()
		{
			return this.defenseMultiplier;
		}

		/// <summary>
		/// Returns the current part's display value, or 100 when the manager, level entry or part
		/// is missing.
		/// </summary>
		public int GetAttackDisplayValue()
		{
			CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			CustomisationMgr.DojoSkillData dojoSkillData;
			if (fromCustomisationCentral != null && fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.attackLevel, CustomisationMgr.DojoSkillData.SkillType.Attack))
			{
				foreach (CustomisationMgr.DojoSkillProp current in dojoSkillData.proportions)
				{
					if (current.skillPart == this.attackPart)
					{
						return current.mdisplayValue;
					}
				}
			}
			return 100;
		}

		/// <summary>
		/// Defense counterpart of GetAttackDisplayValue, with the same fallback of 100.
		/// </summary>
		public int GetDefenseDisplayValue()
		{
			CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			CustomisationMgr.DojoSkillData dojoSkillData;
			if (fromCustomisationCentral != null && fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.defenseLevel, CustomisationMgr.DojoSkillData.SkillType.Defense))
			{
				foreach (CustomisationMgr.DojoSkillProp current in dojoSkillData.proportions)
				{
					if (current.skillPart == this.defensePart)
					{
						return current.mdisplayValue;
					}
				}
			}
			return 100;
		}

		/// <summary>
		/// Shown value for the current part relative to the last part of the previous level. At
		/// level 1 there is no level 0 entry, so previousLevelEndValue stays 0 and the full display value is
		/// returned. Example: previous level's last value is 120 and the current part shows 150, so
		/// this returns 30.
		/// </summary>
		public float GetDisplayAttackMultiplier()
		{
			CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			if (!fromCustomisationCentral)
			{
				return 0f;
			}
			float currentValue = 0f;
			float previousLevelEndValue = 0f;
			CustomisationMgr.DojoSkillData dojoSkillData;
			if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.attackLevel - 1, CustomisationMgr.DojoSkillData.SkillType.Attack))
			{
				previousLevelEndValue = NTExtensions.Last<CustomisationMgr.DojoSkillProp>(dojoSkillData.proportions).mdisplayValue;
			}
			currentValue = this.GetAttackDisplayValue();
			return currentValue - previousLevelEndValue;
		}

		/// <summary>
		/// Defense counterpart of GetDisplayAttackMultiplier, with the same previous-level
		/// subtraction and level-1 rule.
		/// </summary>
		public float GetDisplayDefenseMultiplier()
		{
			CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			if (!fromCustomisationCentral)
			{
				return 0f;
			}
			float currentValue = 0f;
			float previousLevelEndValue = 0f;
			CustomisationMgr.DojoSkillData dojoSkillData;
			if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.defenseLevel - 1, CustomisationMgr.DojoSkillData.SkillType.Defense))
			{
				previousLevelEndValue = NTExtensions.Last<CustomisationMgr.DojoSkillProp>(dojoSkillData.proportions).mdisplayValue;
			}
			currentValue = this.GetDefenseDisplayValue();
			return currentValue - previousLevelEndValue;
		}

		/// <summary>
		/// Preview of the next training step, as a display-value delta from the end of the previous
		/// level. At level 1 it reads proportions[attackPart] and not attackPart + 1, so the first
		/// step can be previewed from part 0. If the current part is the last one in the level, nextValue
		/// stays 0 and the result is 0 minus the previous level's last value. Example: previous
		/// level ends at 120 and the next part shows 135, so this returns 15.
		/// </summary>
		public float GetNextAttackMultiplier()
		{
			CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			if (!fromCustomisationCentral)
			{
				return 0f;
			}
			float nextValue = 0f;
			float previousLevelEndValue = 0f;
			CustomisationMgr.DojoSkillData dojoSkillData;
			if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.attackLevel - 1, CustomisationMgr.DojoSkillData.SkillType.Attack))
			{
				previousLevelEndValue = NTExtensions.Last<CustomisationMgr.DojoSkillProp>(dojoSkillData.proportions).mdisplayValue;
			}
			if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.attackLevel, CustomisationMgr.DojoSkillData.SkillType.Attack))
			{
				if (this.attackLevel == 1 && this.attackPart < dojoSkillData.proportions.Count)
				{
					nextValue = dojoSkillData.proportions[this.attackPart].mdisplayValue;
				}
				else if (this.attackPart + 1 < dojoSkillData.proportions.Count)
				{
					nextValue = dojoSkillData.proportions[this.attackPart + 1].mdisplayValue;
				}
			}
			return nextValue - previousLevelEndValue;
		}

		/// <summary>
		/// Defense counterpart of GetNextAttackMultiplier, including the level-1 case that previews
		/// the current part index.
		/// </summary>
		public float GetNextDefenseMultiplier()
		{
			CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			if (!fromCustomisationCentral)
			{
				return 0f;
			}
			float nextValue = 0f;
			float previousLevelEndValue = 0f;
			CustomisationMgr.DojoSkillData dojoSkillData;
			if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.defenseLevel - 1, CustomisationMgr.DojoSkillData.SkillType.Defense))
			{
				previousLevelEndValue = NTExtensions.Last<CustomisationMgr.DojoSkillProp>(dojoSkillData.proportions).mdisplayValue;
			}
			if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.defenseLevel, CustomisationMgr.DojoSkillData.SkillType.Defense))
			{
				if (this.defenseLevel == 1 && this.defensePart < dojoSkillData.proportions.Count)
				{
					nextValue = dojoSkillData.proportions[this.defensePart].mdisplayValue;
				}
				else if (this.defensePart + 1 < dojoSkillData.proportions.Count)
				{
					nextValue = dojoSkillData.proportions[this.defensePart + 1].mdisplayValue;
				}
			}
			return nextValue - previousLevelEndValue;
		}

		/// <summary>
		/// Range of display values the current level spans: its last part's value minus the
		/// previous level's last value. Example: previous level ends at 120 and this level ends at
		/// 180, giving 60; at level 1 nothing is subtracted, so 180. If the current level has no
		/// entry, the result is minus the previous end.
		/// </summary>
		public float GetMaxAttackMultiplierForLevel()
		{
			CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			if (!fromCustomisationCentral)
			{
				return 0f;
			}
			float levelEndValue = 0f;
			float previousLevelEndValue = 0f;
			CustomisationMgr.DojoSkillData dojoSkillData;
			if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.attackLevel - 1, CustomisationMgr.DojoSkillData.SkillType.Attack))
			{
				previousLevelEndValue = NTExtensions.Last<CustomisationMgr.DojoSkillProp>(dojoSkillData.proportions).mdisplayValue;
			}
			if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.attackLevel, CustomisationMgr.DojoSkillData.SkillType.Attack))
			{
				levelEndValue = NTExtensions.Last<CustomisationMgr.DojoSkillProp>(dojoSkillData.proportions).mdisplayValue;
			}
			return levelEndValue - previousLevelEndValue;
		}

		/// <summary>
		/// Defense counterpart of GetMaxAttackMultiplierForLevel, using the same
		/// end-minus-previous-end rule.
		/// </summary>
		public float GetMaxDefenseMultiplierForLevel()
		{
			CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			if (!fromCustomisationCentral)
			{
				return 0f;
			}
			float levelEndValue = 0f;
			float previousLevelEndValue = 0f;
			CustomisationMgr.DojoSkillData dojoSkillData;
			if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.defenseLevel - 1, CustomisationMgr.DojoSkillData.SkillType.Defense))
			{
				previousLevelEndValue = NTExtensions.Last<CustomisationMgr.DojoSkillProp>(dojoSkillData.proportions).mdisplayValue;
			}
			if (fromCustomisationCentral.FindDojoItem(out dojoSkillData, this.defenseLevel, CustomisationMgr.DojoSkillData.SkillType.Defense))
			{
				levelEndValue = NTExtensions.Last<CustomisationMgr.DojoSkillProp>(dojoSkillData.proportions).mdisplayValue;
			}
			return levelEndValue - previousLevelEndValue;
		}

		/// <summary>
		/// Must run after every change to a level or part; Load, Clear and UpgradeSkill each call
		/// it.
		/// </summary>
		private void UpdateSkillMultipliers()
		{
			this.attackMultiplier = CustomisationPlayer.DojoSkills.GetSkillMultiplier(this.attackLevel, this.attackPart, CustomisationMgr.DojoSkillData.SkillType.Attack);
			this.defenseMultiplier = CustomisationPlayer.DojoSkills.GetSkillMultiplier(this.defenseLevel, this.defensePart, CustomisationMgr.DojoSkillData.SkillType.Defense);
		}

		/// <summary>
		/// Returns the multiplier of the part matching skillPart, or 1 when the manager, level
		/// entry or part is missing, so an unknown state scales nothing.
		/// </summary>
		private static float GetSkillMultiplier(int skillLevel, int skillPart, CustomisationMgr.DojoSkillData.SkillType skillType)
		{
			CustomisationMgr fromCustomisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			CustomisationMgr.DojoSkillData dojoSkillData;
			if (fromCustomisationCentral != null && fromCustomisationCentral.FindDojoItem(out dojoSkillData, skillLevel, skillType))
			{
				foreach (CustomisationMgr.DojoSkillProp current in dojoSkillData.proportions)
				{
					if (current.skillPart == skillPart)
					{
						return current.multiplier;
					}
				}
			}
			return 1f;
		}
	}

	/// <summary>
	/// Captures one upgrade so its IsTheSameAs check can be passed as a one-argument predicate over
	/// time-based or temporary upgrade lists; theUpgrade must not be null.
	/// </summary>
	private class IsTheUpgrade
	{
		private CustomisationPlayer.IUpgrade theUpgrade;

		public IsTheUpgrade(CustomisationPlayer.IUpgrade anUpgrade)
		{
			this.theUpgrade = anUpgrade;
		}

		public bool PredicateTimeBased(TimeBasedUpgrade rhs)
		{
			return this.theUpgrade.IsTheSameAs(rhs.upgrade);
		}

		public bool PredicateTemporary(CustomisationPlayer.TemporaryUpgrade rhs)
		{
			return this.theUpgrade.IsTheSameAs(rhs.upgrade);
		}
	}

	public enum GearType
	{
		Clothing,
		Accessories,
		Tattoos
	}

	/// <summary>
	/// Contract for every upgrade: comparison, icon, both save formats, loading from a split save
	/// string, and the display, save and tag flags.
	/// </summary>
	public interface IUpgrade
	{
		bool IsTheSameAs(CustomisationPlayer.IUpgrade rhs);

		bool IsUpgradeTo(CustomisationPlayer.IUpgrade rhs);

		string GetHudIconName();

		string GetSaveStr();

		string GetOldStyleSaveStr();

		void Load(string[] saveData);

		bool IsDisplayedOnBuffView();

		bool IsSaved();

		string GetUniqueTag();
	}

	/// <summary>
	/// Old-style save strings store these by name and Load parses them by name, so renaming a
	/// member makes older saves log an unknown-type error.
	/// </summary>
	public enum ModifierToWhat
	{
		ExtraLevelTime,
		WeaponTargetCount,
		Multiplier,
		RevivePrice,
		EndlessStart,
		Cash,
		AmmoPool,
		WeaponReload
	}

	/// <summary>
	/// Stored and parsed by name in multiplier save strings, so renaming a member breaks loading of
	/// saves that use the old name.
	/// </summary>
	public enum MultiplierToWhat
	{
		AttackPower,
		Defence,
		XP,
		Cash,
		TattooCash,
		ComboScore,
		Health,
		Durability,
		StarRequirement,
		PunchPower,
		KickPower,
		CashBagDropRate,
		CashBagContents,
		VendingPrices,
		ThugPower
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

public class CustomisationMgr : MonoBehaviour
{
	public const string LocalisationSuffixName = "Name";
	public const string LocalisationSuffixDescription = "Description";

	public const string unityChaozhiyouhuiPackageUniqueID = "chaozhiyouhui";
    public const string unityfirstPurchaseUniqueID = "firestpurchasePackage";
    public const string unitySmallPackageUniqueid = "smallPackage";
    public const string unitySmallPackageM16 = "M16package";
    /// <summary>
    /// Returns the persistent manager. If the named object or its component is missing, it logs an
    /// error and returns null, so callers must handle null.
    /// </summary>
    public static CustomisationMgr GetFromCustomisationCentral()
	{
		// ensure we've got the customisation central object in the scene - it should be an object persisting across menu scenes
		const string CustomisationInCentral = "CustomisationCentralStandalone";
		GameObject customisationObj = GameObject.Find( CustomisationInCentral );
		if( customisationObj != null )
		{
			CustomisationMgr mgr = customisationObj.GetComponent<CustomisationMgr>();
			if( mgr == null )
			{
				NTExtensions.LogErrorTime( "Found the \""
											+ CustomisationInCentral
											+ "\" game object but it does not have a CustomisationMgr component on it" );
			}
			else
			{
				return mgr;
			}
		}
		else
		{
			NTExtensions.LogErrorTime( "Could not find the \""
										+ CustomisationInCentral
										+ "\" game object. It is created as part of the main menu" );
		}
		return null;
	}

	/// <summary>
	/// Static event, so listeners can register before any instance exists. It is fired from the
	/// surviving instance's Awake.
	/// </summary>
	private static event Action CustomisationLoaded;

	public static void AddCustomisationLoadedListener( Action loaded )
	{
		CustomisationLoaded += loaded;
	}

	public static void RemoveCustomisationLoadedListener( Action loaded )
	{
		CustomisationLoaded -= loaded;
	}

	#region weapon stats

	[Serializable]
	public class WeaponStats
	{
		public int firePower;			// projectile damage
		public int tagCount;			// number of things you can shoot - i.e. number of lock ons
		public int cooldownSeconds;
		public int maxClip;

		public WeaponStats( int inFirePower, int inTagCount, int inCooldownSeconds, int inMaxClip )
		{
			firePower = inFirePower;
			tagCount = inTagCount;
			cooldownSeconds = inCooldownSeconds;
			maxClip = inMaxClip;
		}

		public WeaponStats( WeaponStats rhs )
		{
			firePower = rhs.firePower;
			tagCount = rhs.tagCount;
			cooldownSeconds = rhs.cooldownSeconds;
			maxClip = rhs.maxClip;
		}

		/// <summary>
		/// Keeps the larger firepower, tag count and clip, but the smaller cooldown, because a
		/// shorter cooldown is the better value.
		/// </summary>
		public void MaxAgainst( WeaponStats rhs )
		{
			firePower = Mathf.Max( firePower, rhs.firePower );
			tagCount = Mathf.Max( tagCount, rhs.tagCount );
			cooldownSeconds = Mathf.Min( cooldownSeconds, rhs.cooldownSeconds );
			maxClip = Mathf.Max( maxClip, rhs.maxClip );
		}

		/// <summary>
		/// Adds every field, including cooldown, so an attachment with a negative cooldownSeconds
		/// shortens the total cooldown.
		/// </summary>
		public void AddStats( WeaponStats rhs )
		{
			firePower += rhs.firePower;
			tagCount += rhs.tagCount;
			cooldownSeconds += rhs.cooldownSeconds;
			maxClip += rhs.maxClip;
		}
	}

	#endregion

	public float lowScoreThresholdPercent;

	#region Shop item types

	[Serializable]
	public abstract class ShopItem
	{
		public int coinPrice;
		public int goldPrice;
		public int starPrice;
		public float purchaseXPBonus;
        public string swrveID;

        public string localisationKey;

		protected ShopItem()
		{
		}
	}

	public abstract class WeaponShopItem : ShopItem
	{
		public WeaponStats stats;
		public bool hiddenInShop;

		// a list of the attachments that can be applied to this weapon
		public List< WeaponAttachment > attachments = new List< WeaponAttachment >();

		public List<WeaponPattern> patterns = new List<WeaponPattern>();

		protected WeaponShopItem()
		{
		}
	}

	[Serializable]
	public class WeaponUpgrade : WeaponShopItem
	{
		public int level;
		public string rowIconName;
		public string upgradePrefab;
		public string ingameUpgradePrefab;
		public bool comingSoon;
		public string purchaseAudioName;
		public string equipAudioName;
		public string buyAmmoAudioName;
		public string effectTableName;
		public string idleAnimName;
		public string recommendedGearIcon;
		public string UnityAddUpgradeIconName;
		public WeaponFrontendTransform frontendWeaponTransform;
    }

    [Serializable]
	public class WeaponAttachment : ShopItem
	{
		public string uniqueTag;
		public string iconName;
		public string attachmentPrefab;
		public bool comingSoon;
		public bool hidden;
		public string effectTableName;
		public WeaponStats stats;
		public string recommendedGearIcon;
		public bool hiddenInShop;

		public WeaponAttachment( string inUniqueTag, string inLocalisationKey, int inCoinPrice, int inGoldPrice, int inStarPrice, string inIconName, string inAttachmentPrefab, float inPurchaseXPBonus, bool inComingSoon, bool inHidden, string inEffectTableName, WeaponStats inStats, string inSwrveID, string inRecommendedGearIcon, bool inHiddenInShop )
		{
			uniqueTag = inUniqueTag;
			localisationKey = inLocalisationKey;
			coinPrice = inCoinPrice;
			goldPrice = inGoldPrice;
			starPrice = inStarPrice;
			iconName = inIconName;
			attachmentPrefab = inAttachmentPrefab;
			purchaseXPBonus = inPurchaseXPBonus;
			comingSoon = inComingSoon;
			hidden = inHidden;
			effectTableName = inEffectTableName;
			stats = inStats;
			swrveID = inSwrveID;
			recommendedGearIcon = inRecommendedGearIcon;
			hiddenInShop = inHiddenInShop;
		}
    }

	[Serializable]
	public class WeaponPattern : ShopItem
    {

		public string uniqueTag;
        public string buttonName;
        public string buttonSprite;
        public string skinNameInGame;
        public string skinNameFrontend;
        public bool comingSoon;
        public bool hidden;

		public WeaponPattern(string inUniqueTag, string inLocalisationKey, string inButtonName,string inButtonSprite, string inSkinNameInGame, string inSkinNameFrontend, int inCoinPrice, int inGoldPrice, int inStarPrice, float inPurchaseXPBonus, bool inComingSoon, bool inHidden, string inSwrveID)
		{
			uniqueTag = inUniqueTag;
			localisationKey = inLocalisationKey;
            buttonName = inButtonName;
            buttonSprite = inButtonSprite;
            skinNameInGame = inSkinNameInGame;
            skinNameFrontend = inSkinNameFrontend;
			coinPrice = inCoinPrice;
			goldPrice = inGoldPrice;
			starPrice = inStarPrice;
			purchaseXPBonus = inPurchaseXPBonus;
			comingSoon = inComingSoon;
            hidden = inHidden;
			swrveID = inSwrveID;
		}

	}

    [Serializable]
    public class WeaponType : WeaponShopItem
    {
        public string uniqueTag;
        public string buttonLocalisationKey;

        public string iconName; // the frontend menu creates its own picture
        public string UnityIconName;
        public string UnityPacksText;
        public string rowIconName;
        public string weaponPrefab;
        public string ingameWeaponPrefab;
        public int ingameWeaponCount;
        public WeaponFrontendTransform frontendWeaponTransform;
        public string purchaseAudioName;
        public string equipAudioName;
        public string buyAmmoAudioName;
        public string effectTableName;
        public string idleAnimName;

		[SerializeField]
		bool isBundleValid = false;				// GetWeaponBundle will crash if the system isn't initialised with a bundle
		[SerializeField]
		WeaponBundle bundle;

		public WeaponStats maxStats = null; // The maximum possible stats that a weapon can offer

        public bool comingSoon;
        public bool hidden;

		public string recommendedGearIcon;

        public List<WeaponUpgrade> upgrades = new List<WeaponUpgrade>();

        /// <summary>
        /// Level 0 is the base weapon. Level n reads upgrades[n - 1], so a valid level runs from 0
        /// to the upgrade count, and anything outside that range throws.
        /// </summary>
        public TimeSpan GetCooldown( int level )
        {
			return new TimeSpan( 0, 0, level == 0 ? stats.cooldownSeconds : upgrades[ level - 1 ].stats.cooldownSeconds );
        }

        public WeaponStats GetStats( int level )
        {
            return level == 0 ? stats : upgrades[level - 1].stats;
        }

		/// <summary>
		/// Level 0 searches the base weapon's attachments. Any other level searches only that
		/// upgrade's own list, not the base list. If nothing is found, it logs an error and returns
		/// zeroed stats rather than null.
		/// </summary>
		public WeaponStats GetAttachmentStats( string attachmentUniqueTag, int weaponLevel )
		{
			if( weaponLevel == 0 )
			{
				foreach( WeaponAttachment attachment in attachments )
				{
					if( attachment.uniqueTag == attachmentUniqueTag )
					{
						return attachment.stats;
					}
				}
			}
			else
			{
				int upgradeLevel = weaponLevel - 1;
				WeaponUpgrade upgrade = upgrades[ upgradeLevel ];
				foreach( WeaponAttachment attachment in upgrade.attachments )
				{
					if( attachment.uniqueTag == attachmentUniqueTag )
					{
						return attachment.stats;
					}
				}
			}
			NTExtensions.LogErrorTime( "Could not find the stats for an attachment" );
			return new WeaponStats( 0, 0, 0, 0 );
		}

        public string GetEffectsTableName( int level )
        {
            return level == 0 ? effectTableName : upgrades[level - 1].effectTableName;
        }

		public string GetIdleAnimName( int level )
		{
			return level == 0 ? idleAnimName : upgrades[level - 1].idleAnimName;
		}

        /// <summary>
        /// If nothing is found, it logs an error and returns an empty string instead of null.
        /// </summary>
        public string GetAttachmentEffectsTableName( string attachmentUniqueTag, int weaponLevel )
        {
            if (weaponLevel == 0)
            {
                foreach (WeaponAttachment attachment in attachments)
                {
                    if (attachment.uniqueTag == attachmentUniqueTag)
                    {
                        return attachment.effectTableName;
                    }
                }
            }
            else
            {
                int upgradeLevel = weaponLevel - 1;
                WeaponUpgrade upgrade = upgrades[upgradeLevel];
                foreach (WeaponAttachment attachment in upgrade.attachments)
                {
                    if (attachment.uniqueTag == attachmentUniqueTag)
                    {
                        return attachment.effectTableName;
                    }
                }
            }
            NTExtensions.LogErrorTime("Could not find the effect table name for an attachment");
            return string.Empty;
        }

		/// <summary>
		/// Returns null if nothing is found, without logging, unlike the stats and effect-table
		/// lookups.
		/// </summary>
		public WeaponAttachment GetAttachment( string attachmentUniqueTag, int weaponLevel )
		{
			if( weaponLevel == 0 )
			{
				foreach( WeaponAttachment attachment in attachments )
				{
					if( attachment.uniqueTag == attachmentUniqueTag )
					{
						return attachment;
					}
				}
			}
			else
			{
				int upgradeLevel = weaponLevel - 1;
				WeaponUpgrade upgrade = upgrades[ upgradeLevel ];
				foreach( WeaponAttachment attachment in upgrade.attachments )
				{
					if( attachment.uniqueTag == attachmentUniqueTag )
					{
						return attachment;
					}
				}
			}
			return null;
		}

        public WeaponPattern GetPattern( string patternUniqueTag, int weaponLevel )
        {
            if (weaponLevel == 0)
            {
                foreach (WeaponPattern pattern in patterns)
                {
                    if (pattern.uniqueTag == patternUniqueTag)
                    {
                        return pattern;
                    }
                }
            }
            else
            {
                int upgradeLevel = weaponLevel - 1;
                WeaponUpgrade upgrade = upgrades[upgradeLevel];
                foreach (WeaponPattern pattern in upgrade.patterns)
                {
                    if (pattern.uniqueTag == patternUniqueTag)
                    {
                        return pattern;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// The uniqueTag parameter is not read here. The result depends only on the level.
        /// </summary>
        public string GetFrontendName( string uniqueTag, int weaponLevel )
        {
            if (weaponLevel == 0)
            {
				return weaponPrefab;
            }
            return upgrades[weaponLevel - 1].upgradePrefab;
        }

        public string GetInGameName( string uniqueTag, int weaponLevel )
        {
            if (weaponLevel == 0)
            {
				return ingameWeaponPrefab;
            }
            return upgrades[weaponLevel - 1].ingameUpgradePrefab;
        }

        public string GetLocalisationKey( string uniqueTag, int weaponLevel )
        {
            if (weaponLevel == 0)
            {
                return localisationKey;
            }
            return upgrades[weaponLevel - 1].localisationKey;
        }

        public string GetSwrveID( string uniqueTag, int weaponLevel )
        {
            if (weaponLevel == 0)
            {
                return swrveID;
            }
            return upgrades[weaponLevel - 1].swrveID;
        }

		/// <summary>
		/// The flag records that a bundle was set. Before this is called, GetWeaponBundle returns
		/// null even though a serialized bundle field exists.
		/// </summary>
		public void SetWeaponBundle( WeaponBundle inBundle )
		{
			isBundleValid = true;
			bundle = inBundle;
		}

		public WeaponBundle GetWeaponBundle()
		{
			return isBundleValid ? bundle : null;
		}
    }

	[Serializable]
	public class WeaponBundle : ShopItem
	{
		public string weaponTag;
		public string buttonLocalisationKey;
		public string iconName;
		public string rowIconName;
		public string weaponPrefab;
		public string purchaseAudioName;
		public bool comingSoon;
		public bool hidden;
	}

    [Serializable]
    public class WeaponFrontendTransform
    {
        public Vector3 MenuOffset;
        public Vector3 CustomisationOffset;
        public float MenuScale;
        public float CustomisationScale;

        public WeaponFrontendTransform( Vector3 inMenuOffset, Vector3 inCustomisationOffset, float inMenuScale, float inCustomsationScale )
        {
            MenuOffset = inMenuOffset;
            CustomisationOffset = inCustomisationOffset;
            MenuScale = inMenuScale;
            CustomisationScale = inCustomsationScale;
        }
    }

	public enum VanityType
	{
		Tattoo,
		Accessory,
	}

	[Serializable]
	public class GearItem : ShopItem
	{
		public string uniqueTag;
		public string partTag;

		public string name { get { return GetLocalisedName( localisationKey ); } }
		public string description { get { return GetLocalisedDescription( localisationKey ); } }

		public string iconName;	// sprite name to be used for ui
		public string prefabName;	// the prefab to be instantiated on the appropriate player (whether it be the fe or ge -> fe reads it here, ge looks it up from this)
		public string inGameMeshName;
		public float attackPower;
		public float defence;
		public int vanityTier;
		public int durability;
		public int shieldProtection;
		public bool comingSoon;
		public bool hidden;
		public string equipAnimName;

		public CustomisationPlayer.GearType gearType;
		public int maxSlots;
		public string[] defaultPerks;

		public string recommendedGearIcon;
    }

    [Serializable]
    public class ConsumableGroup
    {
        public ConsumedEffect effect;
        public string buttonIconName;
        public string buttonLocalisationKey;

        public List<ConsumableType> consumables;

        public ConsumableGroup(ConsumedEffect inEffect, string inButtonIconName, string inButtonLocalisationKey)
        {
            effect = inEffect;
            buttonIconName = inButtonIconName;
            buttonLocalisationKey = inButtonLocalisationKey;
            consumables = new List<ConsumableType>();
        }

        /// <summary>
        /// Despite the name, this returns false as soon as any consumable is neither in the
        /// one-shot or endless shop nor one of the three bonus slots. A group holding only shop
        /// items or bonus slots counts as empty.
        /// </summary>
        public bool IsEmpty()
        {
            bool isEmpty = true;

            foreach (ConsumableType consumable in consumables)
            {
                if (consumable.IsAvailableForShop(ConsumableType.Shop.OneShot) == false &&
                    consumable.IsAvailableForShop(ConsumableType.Shop.Endless) == false &&
                    consumable.slot != "Bonus_Cash01" &&
                    consumable.slot != "Bonus_XP01" &&
                    consumable.slot != "Bonus_Gold01")
                {
                    isEmpty = false;
                    break;
                    
                }
            }

            return isEmpty;
        }

        /// <summary>
        /// Maps a slot name from the data to an effect. "Ammo_" and "Modifier_Cooldown_" are
        /// prefixes: the rest of the name is returned as the weapon name. For example, "Ammo_M16"
        /// gives Ammo with the weapon name "M16". All other names must match exactly.
        /// </summary>
        public static ConsumedEffect GetEffectFromSlot(string slotName, out string possibleWeaponName)
        {
            string ammoPrefix = "Ammo_";
            string cooldownPrefix = "Modifier_Cooldown_";
            possibleWeaponName = string.Empty;
            if (slotName.StartsWith(ammoPrefix))
            {
                possibleWeaponName = slotName.Substring(ammoPrefix.Length);
                return ConsumedEffect.Ammo;
            }
            else if (slotName == "Multiplier_XP")
            {
                return ConsumedEffect.Multipler_XP;
            }
            else if (slotName == "Multiplier_Cash")
            {
                return ConsumedEffect.Multipler_Cash;
            }
            else if (slotName == "Multiplier_Attack")
            {
                return ConsumedEffect.Multipler_Attack;
            }
            else if (slotName == "Multiplier_Defense")
            {
                return ConsumedEffect.Multipler_Defense;
            }
            else if (slotName == "Modifier_Health")
            {
                return ConsumedEffect.Health;
            }
            else if (slotName == "Modifier_Stamina")
            {
                return ConsumedEffect.Stamina;
            }
            else if (slotName == "Multiplier_Tattoo")
            {
                return ConsumedEffect.Multipler_Tattoo;
            }
            else if (slotName == "Modifier_Time")
            {
                return ConsumedEffect.Modifer_Time;
            }
            else if (slotName == "Modifier_Multiplier")
            {
                return ConsumedEffect.Modifier_Multiplier;
            }
            else if (slotName == "Modifier_Target_Count")
            {
                return ConsumedEffect.Modifier_Target_Count;
            }
            else if (slotName == "Multiplier_Combo_Score")
            {
                return ConsumedEffect.Multiplier_Combo_Score;
            }
            else if (slotName == "Health")
            {
                return ConsumedEffect.Health;
            }
            else if (slotName == "Multiplier_Health")
            {
                return ConsumedEffect.Multiplier_Health;
            }
            else if (slotName == "Multiplier_Durability")
            {
                return ConsumedEffect.Multiplier_Durability;
            }
            else if (slotName == "Multiplier_Star_Requirement")
            {
                return ConsumedEffect.Multiplier_Star_Requirement;
            }
            else if (slotName == "Multiplier_Punch_Power")
            {
                return ConsumedEffect.Multiplier_Punch_Power;
            }
            else if (slotName == "Multiplier_Kick_Power")
            {
                return ConsumedEffect.Multiplier_Kick_Power;
            }
            else if (slotName.StartsWith(cooldownPrefix))
            {
                possibleWeaponName = slotName.Substring(cooldownPrefix.Length);
                return ConsumedEffect.Modifer_Cooldown;
            }
			else if( slotName == "Bonus_Cash01" )
			{
                return ConsumedEffect.Bonus_Cash01;
			}
			else if (slotName == "Bonus_XP01")
			{
                return ConsumedEffect.Bonus_XP01;
			}
			else if (slotName == "Bonus_Gold01")
			{
                return ConsumedEffect.Bonus_Gold01;
			}
            else if (slotName == "Modifier_Endless_Start")
            {
                return ConsumedEffect.Modifier_Endless_Start;
            }
            else if (slotName == "Multiplier_Cash_Bag_Rate")
            {
                return ConsumedEffect.Multiplier_Cash_Bag_Rate;
            }
            else if (slotName == "Modifier_Revive_Price")
            {
                return ConsumedEffect.Modifier_Revive_Price;
            }
            else if (slotName == "Multiplier_Cash_Bag_Contents")
            {
                return ConsumedEffect.Multiplier_Cash_Bag_Contents;
            }
            else if (slotName == "Modifier_Change_Weapon")
            {
                return ConsumedEffect.Modifier_Change_Weapon;
            }
			else if (slotName == "Modifier_Shield")
            {
                return ConsumedEffect.Modifier_Shield;
            }
            else if (slotName == "Modifier_Cash")
            {
                return ConsumedEffect.Modifier_Cash;
            }
            else if (slotName == "Modifier_Ammo_Pool")
            {
                return ConsumedEffect.Modifier_Ammo_Pool;
            }
            else if (slotName == "Multiplier_Vending_Prices")
            {
                return ConsumedEffect.Multiplier_Vending_Prices;
            }
            else if (slotName == "Multiplier_Thug_Power")
            {
                return ConsumedEffect.Multiplier_Thug_Power;
            }
            else if (slotName == "Modifier_Reload_Weapon")
            {
                return ConsumedEffect.Modifier_Reload_Weapon;
            }
            else if (slotName == "Multiplier_Defense_Triggered")
            {
                return ConsumedEffect.Multiplier_Defense_Triggered;
            }
            else
			{
				// An unknown slot is logged and falls back to Bonus_Cash01 rather than failing, so
				// bad data turns into a cash bonus.
				Debug.LogError( "No idea what a consumable item with slot  \"" + slotName + "\" means" );
				return ConsumedEffect.Bonus_Cash01;
			}
        }

        public bool IsTriggered()
        {
            return this.effect == ConsumedEffect.Multiplier_Defense_Triggered;
        }
    }

    [Serializable]
    public class ConsumableType : ShopItem
    {
        public string uniqueTag;
        public string slot;

        public string name { get { return GetLocalisedName(localisationKey); } }
        public string description { get { return GetLocalisedDescription(localisationKey); } }

        public string hudIconName; // this is the icon on the HUD and gamble screen

        public float multiplierValue;
        public string weaponName;
        public int extraAmmo;
		public int modifierValue;
		public int lifetimeFloors;
		public float lifetimeMinutes;
		public TimeSpan lifetimeTimespan;

        public string purchaseAudio;
        public bool comingSoon;

        public enum Shop
        {
            None,
            Tattoo,
            OneShot,
            Endless,
            Refundable,
        }
		public string[] shopTags;

        public enum Mode
        {
            Tower,
            Endless,
            Both
        }
        public string[] modeTags;
        public bool fromVendingMachine;
        public int lifetimeWaves;

		public float itemBagChance_Tier1;
		public float itemBagChance_Tier2;
		public float itemBagChance_Tier3;
        
        private bool FindTag( string[] tags, string tagToFind )
        {
            foreach (string t in tags)
            {
                if (t == tagToFind)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null tag list means the item is in no shop. The Tattoo shop is tagged "Tattoos",
        /// plural. The None and Refundable values always return false here; use IsRefundable for
        /// the latter.
        /// </summary>
        public bool IsAvailableForShop( Shop shop )
        {
            if (shopTags == null)
            {
                return false;
            }
            if( shop == Shop.Endless )
            {
                return FindTag( shopTags, "Endless" );
            }
            else if( shop == Shop.OneShot )
            {
                return FindTag( shopTags, "OneShot" );
            }
            else if( shop == Shop.Tattoo )
            {
                return FindTag( shopTags, "Tattoos" );
            }
            return false;
        }

        /// <summary>
        /// Both requires both tags to be present, not either one. A null tag list matches no mode.
        /// </summary>
        public bool IsAvailableForMode( Mode mode )
        {
            if (modeTags == null)
            {
                return false;
            }
            if (mode == Mode.Tower)
            {
                return FindTag(modeTags, "Tower");
            }
            else if (mode == Mode.Endless)
            {
                return FindTag(modeTags, "Endless");
            }
            else if (mode == Mode.Both)
            {
                return FindTag(modeTags, "Tower") && FindTag(modeTags, "Endless");
            }
            return false;
        }

        public bool IsRefundable()
        {
            if( shopTags == null )
            {
                return false;
            }
            return FindTag( shopTags, "Refundable" );
        }
    }

    [Serializable]
    public class ItemRewardData
    {
        public VanityType vanity;
        public int tierNumber;
        public int bonusCoin;
    }

    [Serializable]
    public class FloorRatingData
    {
        public int floorNumber;

        public int greatScoreCutoff;
        public int mediumScoreCutoff;
        public int lowScoreCutoff;

        public float greatTimeCutoff;

        public int floorCompleteXP;

        // The following are depricated and can be removed -- pending testing of deletion
        public int legacyGreatScoreCutoff;
        public int legacyAverageScoreCutoff;
        public int legacyBadScoreCutoff;
    }

    [Serializable]
    public class TowerRatingData
    {
        public int towerNumber;

        public List<FloorRatingData> floorRatingDatas = new List<FloorRatingData>();
    }

    [Serializable]
    public class DistrictRatingData
    {
        public int districtNumber;

        public List<TowerRatingData> towerRatingDatas = new List<TowerRatingData>();
    }

    [Serializable]
    public class DojoSkillData
    {
        public enum SkillType
        {
            Attack,
            Defense,
            NONE,
        }

        public SkillType skillType;
        public int skillLevel;
        public string swrveID = string.Empty;

        public List<DojoSkillProp> proportions = new List<DojoSkillProp>();
    }

    [Serializable]
    public class DojoSkillProp : ShopItem
    {
        public string uniqueID;

        public int skillPart;

        public float multiplier;

        public float ratioUIBar;

        public int displayValue;

        private int mEncryptKey = 2661;

        public int mdisplayValue
        {
            get
            {
                return displayValue;
            }
            set
            {
                displayValue = value;
            }
        }
    }

    [Serializable]
    public class ChallengeItem
    {
        public string swriveID;

        public string Name;
        public string Reference;
        public bool Used;
        public int Order;
        public string DescriptionLocalisationKey;
        public string Category;

        public ChallengeReward reward;
        public ChallengeDefinition definition;
    }

    [Serializable]
    public class ChallengeReward
    {
        public enum RewardType
        {
            Cash,
            Gold,
            Equipment,
            Ammo,
            XP,
            TimeBonus,
            Perk,
            BonusMultiplier,
            Points,
        }

        public RewardType type;
        public int rewardValue;
        public string perkName;
    }

    [Serializable]
    public class ChallengeDefinition
    {
        public int successesRequired;
        public int timeLimit;

        // Killing Accept Types
        public string acceptTypes;
        public string negateTypes;
        public string specificTags;

        // Attack Accept Types
        public string acceptAttacks;
        public string negateAttacks;

        // Combo Accept Types: combo ids
        public string acceptCombos;
    }

    [Serializable]
    public class ComboDefinition
    {
        public int id;

        public string name;
        public string fancyNameLocalisationKey;

        public string follows;

        public string rewardType;
        public int rewardAmount;

        public string[] attackTags;
        public string[] attackFacings;

        public bool hidden;
    }

    [Serializable]
    public class LevelObjectiveItem
    {
        public int district;
        public int tower;
        public int floor;

        public string[] objectiveReferences;
    }

    [Serializable]
    public class StarUnlockData
    {
        public int district;
        public int tower;
        public int starsRequired;
    }

    [Serializable]
    public class RevivePriceItem
    {
        public int numPurchased;
        public int price;
        public string swrveID;
    }

    [Serializable]
    public class AmmoItem : ShopItem
    {
        public string weaponName;
        public int level;
        public int extraAmmo;
    }

    [Serializable]
    public class EnemyIntroItem
    {
        public string nameLocalisationKey;
        public string descriptionLocalisationKey;
        public string portraitPath;
        public string outlinePath;

        public int district;
        public int tower;
        public int floor;
        public bool endless;

        public string enemyParamsToMatch;
    }

    [Serializable]
    public class EnemyLoot
    {
        public string enemyType;
        public int dropRate; // chance of dropping anything
        public int cashChance; // chance of dropping cash, potentially
        public int itemChance; // chance of dropping items
        public int baseCashAmount;
        public bool itemEndlessModeOnly;
    }

    [Serializable]
    public class RecommendedGear
    {
        public int floor;

        // Gear that makes it easier to beat this floor
        public string attackPowerID;
        public float attackPower;
        public float attackDisplayValue;
        public string defensePowerID;
        public float defensePower;
        public float defenseDisplayValue;

        public string weaponID;
        public int weaponLevel;
        public string weaponIconName;
        public string weaponLocalizationKey;
        public int weaponFirepower;
        public string weaponSwrveID;

        public string[] attachmentIDs;
        public string[] attachmentIconNames;
        public string[] attachmentLocalizationKeys;
        public string[] attachmentSwrveIDs;

        public string vestID;
        public string vestIconName;
        public string vestLocalizationKey;
        public string vestSwrveID;
    }

    [Serializable]
    public class TowerRecommendedGear
    {
        public int tower;

        public List<RecommendedGear> floorGears = new List<RecommendedGear>();
    }

    [Serializable]
    public class DistrictRecommendedGear
    {
        public int district;

        public List<TowerRecommendedGear> towerGears = new List<TowerRecommendedGear>();
    }

    [Serializable]
    public class SlotMachineProbabilitySet
    {
        public SlotReelDistribution[] distributions;
    }

    [Serializable]
    public class SlotMachineWinSet
    {
        /// <summary>
        /// A reel value of 0 acts as a wildcard, so real symbols must be numbered from 1.
        /// </summary>
        public int reelA; // Zero is a special value that represents any entry
        public int reelB; // Zero is a special value that represents any entry
        public int reelC; // Zero is a special value that represents any entry
        public int winAmount;
        public CurrencyType currencyType;
        public string localisationKey;
    }

    [Serializable]
    public class GiftItem
    {
        public string swrveID;
        public GiftCategory category;
        public string specificID;
        public int amount;
        public string icon;
    }

    public enum GiftCategory
    {
        Cash,
        Gold,
        Perk,
    }

    public enum ConsumedEffect
    {
        Ammo,
        Health,
        Stamina,
        Multipler_XP,
        Multipler_Cash,
        Multipler_Attack,
        Multipler_Defense,
        Multipler_Tattoo, // multiplies the attack or defence of a tattoo
        Modifer_Time,
        Modifer_Cooldown,
        Modifier_Multiplier,
        Modifier_Target_Count,
        Multiplier_Combo_Score,

        Multiplier_Health,
        Multiplier_Durability,
        Multiplier_Star_Requirement,
        Multiplier_Punch_Power,
        Multiplier_Kick_Power,

        Bonus_Cash01,
        Bonus_XP01,
        Bonus_Gold01,

        Modifier_Endless_Start,
        Multiplier_Cash_Bag_Rate,
        Modifier_Revive_Price,
        Multiplier_Cash_Bag_Contents,
        Modifier_Change_Weapon,

        Modifier_Shield,
        Modifier_Cash,
        Modifier_Ammo_Pool,
        Multiplier_Vending_Prices,
        Multiplier_Thug_Power,
        Modifier_Reload_Weapon,

        Multiplier_Defense_Triggered,

        None
    }
    #endregion

    public List< WeaponType > allWeaponTypes = new List< WeaponType >();
	public List< GearItem > allClothingItemTypes = new List< GearItem >();
	public List< GearItem > allAccessoryItemTypes = new List< GearItem >();
	public List< GearItem > allTattooItemTypes = new List< GearItem >();
    public List< ConsumableGroup > allConsumableGroups = new List< ConsumableGroup >();
    public List<ValuePack> allValuePacks = new List<ValuePack>();
    public List<MainMenuShopItem> UnityInGameBuyItems = new List<MainMenuShopItem>();
    public List<ValuePack> UnityAddPropsValues = new List<ValuePack>();
    public List< ItemRewardData > allItemRewardDatas = new List< ItemRewardData >();
    public List< unityaddperkpower > unity_AllPerkPowers;
    public List< DistrictRatingData > allDistrictRatingDatas = new List< DistrictRatingData >();
	public int[] xpToLevelTable = new int[0];
    public List< DojoSkillData > allDojoSkillDatas = new List< DojoSkillData >();
    public List< ChallengeItem > allChallengeItems = new List< ChallengeItem >();
    public List< ComboDefinition > allComboDefinitions = new List< ComboDefinition >();
    [SerializeField]
    private List<ChallengeItem> allObjectiveItems = new List<ChallengeItem>();
    [NonSerialized]
    public Dictionary<string,ChallengeItem> allObjectiveItemsDict = new Dictionary<string,ChallengeItem>();
    public List<LevelObjectiveItem> allLevelObjectiveItems = new List<LevelObjectiveItem>();
    public List<StarUnlockData> allStarUnlockDatas = new List<StarUnlockData>();
    public List<RevivePriceItem> allRevivePriceItems = new List<RevivePriceItem>();
    public List<AmmoItem> allAmmoItems = new List<AmmoItem>();
    public List<ChallengeItem> allAchievementItems = new List<ChallengeItem>();
    public List<EnemyIntroItem> allEnemyIntroItems = new List<EnemyIntroItem>();
    public List<EnemyLoot> allEnemyLootTypes = new List<EnemyLoot>();
    public List<DistrictRecommendedGear> allRecommendedGearTypes = new List<DistrictRecommendedGear>();
    public List<SlotMachineProbabilitySet> allSlotMachineProbabilitySets = new List<SlotMachineProbabilitySet>();
    public List<SlotMachineWinSet> allSlotMachineWinSets = new List<SlotMachineWinSet>();
    public List<GiftItem> allGiftItems = new List<GiftItem>();
    public List<unityReawedPackage> Unity_ALLRewardPacksges = new List<unityReawedPackage>();
    public FloorRewards FloorRewardsData;
    [HideInInspector]
    public int ConsumableInt = 0;
	public float mediumScoreThresholdPercent = 25.0f;

	private float maxGearDefence = 1.0f;

    /// <summary>
    /// Returns a new list in the order base weapon, then its upgrades, then the next weapon. The
    /// items themselves are shared, not copied.
    /// </summary>
    public List<WeaponShopItem> GetAllWeaponsAndUpgrades()
    {
        List<WeaponShopItem> all = new List<WeaponShopItem>();
        foreach (WeaponType weaponType in allWeaponTypes)
        {
            all.Add(weaponType);
            foreach (WeaponUpgrade upgradeType in weaponType.upgrades)
            {
                all.Add(upgradeType);
            }
        }
        return all;
    }

	/// <summary>
	/// Returns the live list, not a copy, so callers that add to it change the catalogue. An
	/// unknown type is logged and returns null.
	/// </summary>
	public List< GearItem > GetAllGearOfType( CustomisationPlayer.GearType gearType )
	{
		if( gearType == CustomisationPlayer.GearType.Accessories )
		{
			return allAccessoryItemTypes;
		}
		else if( gearType == CustomisationPlayer.GearType.Clothing )
		{
			return allClothingItemTypes;
		}
		else if( gearType == CustomisationPlayer.GearType.Tattoos )
		{
			return allTattooItemTypes;
		}
		NTExtensions.LogErrorTime( "Unknown GearType asked for" );
		return null;
	}

    /// <summary>
    /// Clears loaded data so it can be loaded again. The A/B revive adjustment, the objective
    /// dictionary, the consumable counter and the max defence are not reset here.
    /// </summary>
    public void Clear()
    {
        allWeaponTypes.Clear();
		allClothingItemTypes.Clear();
		allAccessoryItemTypes.Clear();
		allTattooItemTypes.Clear();
        allConsumableGroups.Clear();

        FloorRewardsData.AllFloorRewardDatas.Clear();
        allItemRewardDatas.Clear();
        allDistrictRatingDatas.Clear();
        allDojoSkillDatas.Clear();
        allChallengeItems.Clear();
        allComboDefinitions.Clear();
        allObjectiveItems.Clear();
        allLevelObjectiveItems.Clear();
        allStarUnlockDatas.Clear();
        allRevivePriceItems.Clear();
        allAmmoItems.Clear();
        allAchievementItems.Clear();
        allEnemyIntroItems.Clear();
        allEnemyLootTypes.Clear();
        allValuePacks.Clear();

		allRecommendedGearTypes.Clear();

        allSlotMachineProbabilitySets.Clear();
        allSlotMachineWinSets.Clear();
        allGiftItems.Clear();

		xpToLevelTable = new int[0];
    }

	/// <summary>
	/// A duplicate tag is logged but still added. Tag lookups return the first match, so a later
	/// duplicate cannot be reached by tag.
	/// </summary>
	public void AddWeapon( string tag, string localisationKey, string buttonLocalisationKey, int coinPrice, int goldPrice, int starPrice, string iconName, string rowIconName, string weaponPrefab, string ingameWeaponName, int ingameWeaponCount, WeaponFrontendTransform inFrontendWeaponTransform, float purchaseXPBonus, WeaponStats stats, bool comingSoon, bool hidden, string purchaseAudioName, string equipAudioName, string buyAmmoAudioName, string effectTableName, string idleAnimName, string swrveID, string recommendedGearIcon, bool hiddenInShop )
    {
        EnsureWeaponTagUniqueness(tag);

		WeaponType weaponType = new WeaponType();
		weaponType.uniqueTag = tag;
		weaponType.localisationKey = localisationKey;
		weaponType.buttonLocalisationKey = buttonLocalisationKey;
		weaponType.coinPrice = coinPrice;
		weaponType.goldPrice = goldPrice;
		weaponType.starPrice = starPrice;
		weaponType.iconName = iconName;
		weaponType.rowIconName = rowIconName;
		weaponType.weaponPrefab = weaponPrefab;
		weaponType.ingameWeaponPrefab = ingameWeaponName;
		weaponType.ingameWeaponCount = ingameWeaponCount;
		weaponType.frontendWeaponTransform = inFrontendWeaponTransform;
		weaponType.purchaseXPBonus = purchaseXPBonus;
		weaponType.stats = stats;
		weaponType.comingSoon = comingSoon;
        weaponType.hidden = hidden;
		weaponType.upgrades = new List<WeaponUpgrade>();
		weaponType.purchaseAudioName = purchaseAudioName;
		weaponType.equipAudioName = equipAudioName;
        weaponType.buyAmmoAudioName = buyAmmoAudioName;
        weaponType.effectTableName = effectTableName;
		weaponType.idleAnimName = idleAnimName;
        weaponType.swrveID = swrveID;
		weaponType.recommendedGearIcon = recommendedGearIcon;
		weaponType.hiddenInShop = hiddenInShop;

		allWeaponTypes.Add( weaponType );
	}

	/// <summary>
	/// The upgrade is appended to the first weapon whose tag matches exactly. Level lookups
	/// elsewhere use upgrades[level - 1], so upgrades must be added in ascending level order,
	/// starting with level 1, for each weapon.
	/// </summary>
	public void AddWeaponUpgrade( string weaponTag, int level, string localisationKey, int coinPrice, int goldPrice, int starPrice, string rowIconName, string upgradePrefab, string ingameUpgradePrefab, WeaponFrontendTransform inFrontendWeaponTransform, float purchaseXPBonus, WeaponStats stats, bool comingSoon, string purchaseAudioName, string equipAudioName, string buyAmmoAudioName, string effectTableName, string idleAnimName, string swrveID, string recommendedGearIcon, bool hiddenInShop )
	{
		foreach( var weaponType in allWeaponTypes )
		{
			if( weaponType.uniqueTag == weaponTag )
			{
                WeaponUpgrade weaponUpgradeType = new WeaponUpgrade();
                weaponUpgradeType.level = level;
                weaponUpgradeType.localisationKey = localisationKey;
                weaponUpgradeType.coinPrice = coinPrice;
                weaponUpgradeType.goldPrice = goldPrice;
                weaponUpgradeType.starPrice = starPrice;
                weaponUpgradeType.rowIconName = rowIconName;
				weaponUpgradeType.upgradePrefab = upgradePrefab;
        		weaponUpgradeType.ingameUpgradePrefab = ingameUpgradePrefab;
				weaponUpgradeType.frontendWeaponTransform = inFrontendWeaponTransform;
                weaponUpgradeType.purchaseXPBonus = purchaseXPBonus;
                weaponUpgradeType.stats = stats;
                weaponUpgradeType.comingSoon = comingSoon;
                weaponUpgradeType.purchaseAudioName = purchaseAudioName;
                weaponUpgradeType.equipAudioName = equipAudioName;
                weaponUpgradeType.buyAmmoAudioName = buyAmmoAudioName;
                weaponUpgradeType.effectTableName = effectTableName;
				weaponUpgradeType.idleAnimName = idleAnimName;
                weaponUpgradeType.swrveID = swrveID;
				weaponUpgradeType.recommendedGearIcon = recommendedGearIcon;
				weaponUpgradeType.hiddenInShop = hiddenInShop;

				weaponType.upgrades.Add( weaponUpgradeType );
				return;
			}
		}
		NTExtensions.LogErrorTime( "Could not add upgrade \"" + localisationKey + "\" to any weapon type" );
	}

	/// <summary>
	/// Hidden attachments are dropped before the uniqueness check and before storage. A duplicate
	/// tag is only logged; the attachment is still added.
	/// </summary>
	public void AddWeaponAttachment( string uniqueTag, string weaponTag, int level, string localisationKey, int coinPrice, int goldPrice, int starPrice, string iconName, string attachmentPrefab, float purchaseXPBonus, WeaponStats stats, bool comingSoon, bool hidden, string effectTableName, string swrveID, string recommendedGearIcon, bool hiddenInShop )
	{
        // If the item is hidden then don't add it as no-one will know about it
        if (hidden == true)
        {
            return;
        }

        EnsureWeaponAttachmentTagUniqueness(uniqueTag);

		WeaponAttachment weaponAttachment = new WeaponAttachment( uniqueTag, localisationKey, coinPrice, goldPrice, starPrice, iconName, attachmentPrefab, purchaseXPBonus, comingSoon, hidden, effectTableName, stats, swrveID, recommendedGearIcon, hiddenInShop );

		foreach( var weaponType in allWeaponTypes )
		{
			if( weaponType.uniqueTag == weaponTag )
			{
				// Levels 0 and 1 both attach to the base weapon. Levels above 1 go to the upgrade
				// whose level field equals the value, not to an index position. If no upgrade has
				// that level, the loop falls through to the outer loop and then to the error log.
				if( level > 1 )
				{
					foreach( var weaponUpgradeType in weaponType.upgrades )
					{
						if( weaponUpgradeType.level == level )
						{
							weaponUpgradeType.attachments.Add( weaponAttachment );
							return;
						}
					}
				}
				else
				{
					weaponType.attachments.Add( weaponAttachment );
					return;
				}
			}
		}
		NTExtensions.LogErrorTime( "Count not add attachment \"" + localisationKey + "\" to any weapon." );
    }

    public void AddValuePack(ValuePack pack)
    {
        allValuePacks.Add(pack);
    }
    /// <summary>
    /// Patterns follow the same level rule as attachments. Unlike attachments, the weapon tag here
    /// is matched without regard to case, and pattern tags are not checked for uniqueness.
    /// </summary>
    public void AddWeaponPattern(string uniqueTag, string weaponTag, int level, string localisationKey, string buttonName, string buttonSprite, string skinNameInGame, string skinNameFrontend, int coinPrice, int goldPrice, int starPrice, float purchaseXPBonus, bool comingSoon, bool hidden, string swrveID)
    {
        // If the item is hidden then don't add it as no-one will know about it
        if (hidden == true)
        {
            return;
        }

        WeaponPattern pattern = new WeaponPattern(uniqueTag, localisationKey, buttonName, buttonSprite, skinNameInGame, skinNameFrontend, coinPrice, goldPrice, starPrice, purchaseXPBonus, comingSoon, hidden, swrveID);
        string weaponTagUpper = weaponTag.ToUpper();
        foreach (var weaponType in allWeaponTypes)
        {
            if (weaponType.uniqueTag.ToUpper() == weaponTagUpper)
            {
                if (level > 1)
                {
                    foreach (var weaponUpgradeType in weaponType.upgrades)
                    {
                        if (weaponUpgradeType.level == level)
                        {
                            weaponUpgradeType.patterns.Add(pattern);
                            return;
                        }
                    }
                }
                else
                {
                    weaponType.patterns.Add(pattern);
                    return;
                }
            }
        }
        NTExtensions.LogErrorTime("Could not add pattern \"" + localisationKey + "\" to any weapon with tag " + weaponTag + ".");
    }

	/// <summary>
	/// Run this after all weapons and upgrades are loaded. For each weapon it takes the best value
	/// of each stat over the base and all upgrades, where a lower cooldown counts as better. For
	/// example, a base of (5 power, cooldown 10) and an upgrade of (8 power, cooldown 6) give max
	/// stats of (8, 6).
	/// </summary>
	public void GenerateMaxWeaponStats()
	{
		foreach( WeaponType weapon in allWeaponTypes )
		{
			// It starts from a copy, so MaxAgainst does not change the base weapon's own stats
			// object.
			var maxStats = new WeaponStats( weapon.stats );
			foreach( WeaponUpgrade upgrade in weapon.upgrades )
			{
				maxStats.MaxAgainst( upgrade.stats );
			}
			weapon.maxStats = maxStats;
		}
	}

	/// <summary>
	/// Requires the weapon to be added first. A second bundle for the same weapon is logged but
	/// still replaces the first one.
	/// </summary>
	public void AddWeaponBundle( string weaponTag, string localisationKey, string buttonLocalisationKey, int coinPrice, int goldPrice, int starPrice, string iconName, string rowIconName, string weaponPrefab, float purchaseXPBonus, bool comingSoon, bool hidden, string purchaseAudioName )
	{
		WeaponType weaponType;
		bool hasFoundWeaponType = FindWeaponType( weaponTag, out weaponType );
		if( hasFoundWeaponType == true )
		{
			if( weaponType.GetWeaponBundle() != null )
			{
				NTExtensions.LogErrorTime( "The weapon type \"" + weaponTag + "\" has already had a bundle parsed for it." );
			}
			WeaponBundle bundle = new WeaponBundle();
			bundle.weaponTag = weaponTag;
			bundle.localisationKey = localisationKey;
			bundle.buttonLocalisationKey = buttonLocalisationKey;
			bundle.coinPrice = coinPrice;
			bundle.goldPrice = goldPrice;
			bundle.starPrice = starPrice;
			bundle.iconName = iconName;
			bundle.rowIconName = rowIconName;
			bundle.weaponPrefab = weaponPrefab;
			bundle.purchaseXPBonus = purchaseXPBonus;
			bundle.comingSoon = comingSoon;
			bundle.hidden = hidden;
			bundle.purchaseAudioName = purchaseAudioName;

			weaponType.SetWeaponBundle( bundle );
		}
		else
		{
			NTExtensions.LogErrorTime( "The weapon type \"" + weaponTag + "\" hasn't been parsed and we are attempting to parse the bundle for it" );
		}
	}

	/// <summary>
	/// A duplicate tag within the same gear type is only logged. The item is still stored in the
	/// list for its type, and an unknown type stores nothing.
	/// </summary>
	public void AddGearItem( string itemTag, string partTag, string localisationKey, string iconName, string prefabName, string inGameMeshName, int coinPrice, int goldPrice, int starPrice, float attackPower, float defence, CustomisationPlayer.GearType gearType, int vanityTier, float purchaseXPBonus, bool comingSoon, bool hidden, string equipAnimName, string swrveID, int durability, int shieldProtection, int maxSlots, string[] defaultPerks, string recommendedGearIcon )
	{
		this.EnsureGearTagUniqueness( itemTag, gearType );

		var gearItem = new GearItem();
		gearItem.uniqueTag = itemTag;
		gearItem.partTag = partTag;
		gearItem.localisationKey = localisationKey;
		gearItem.iconName = iconName;
		gearItem.prefabName = prefabName;
		gearItem.inGameMeshName = inGameMeshName;
		gearItem.coinPrice = coinPrice;
		gearItem.goldPrice = goldPrice;
		gearItem.starPrice = starPrice;
		gearItem.attackPower = attackPower;
		gearItem.defence = defence;
		gearItem.vanityTier = vanityTier;
		gearItem.purchaseXPBonus = purchaseXPBonus;
		gearItem.comingSoon = comingSoon;
		gearItem.hidden = hidden;
		gearItem.equipAnimName = equipAnimName;
		gearItem.swrveID = swrveID;
        gearItem.durability = durability;
        gearItem.shieldProtection = shieldProtection;
        gearItem.gearType = gearType;
		gearItem.maxSlots = maxSlots;
		gearItem.defaultPerks = defaultPerks;
		gearItem.recommendedGearIcon = recommendedGearIcon;

		if( gearType == CustomisationPlayer.GearType.Clothing )
		{
			allClothingItemTypes.Add( gearItem );
		}
		else if( gearType == CustomisationPlayer.GearType.Accessories )
		{
			allAccessoryItemTypes.Add( gearItem );
		}
		else if( gearType == CustomisationPlayer.GearType.Tattoos )
		{
			allTattooItemTypes.Add( gearItem );
		}
		else
		{
			NTExtensions.LogErrorTime( "Unknown gear time asked for" );
			return;
		}
	}

    private ConsumableGroup FindCreateConsumableGroup( ConsumedEffect effect, string buttonIconName, string buttonLocalisationKey )
    {
        foreach( var consumableGroup in allConsumableGroups )
        {
            if( consumableGroup.effect == effect )
            {
                return consumableGroup;
            }
        }

        var newGroup = new ConsumableGroup( effect, buttonIconName, buttonLocalisationKey );
        allConsumableGroups.Add( newGroup );
        return newGroup;
    }

    /// <summary>
    /// Hidden consumables are never stored, so no lookup can find them. A consumable joins the
    /// group for its effect. The group is created on first use, and the icon and key from that
    /// first call become the group's button data; later calls cannot change them.
    /// </summary>
    public void AddConsumable( ConsumedEffect effect, string localisationKey, string buttonLocalisationKey, string slot, string iconName, string hudIconName, string weaponName, int coinPrice, int goldPrice, int starPrice, float multiplierValue, int extraAmmo, int modifierValue, int lifetimeFloors, float lifetimeMinutes, float purchaseXPBonus, bool comingSoon, bool hidden, string[] shopTags, string[] modeTags, bool fromVendingMachine, int lifetimeWaves, float itemBagChance_Tier1, float itemBagChance_Tier2, float itemBagChance_Tier3, string purchaseAudio, string swrveID )
    {
        if (!hidden)
        {
            var consumableGroup = FindCreateConsumableGroup(effect, iconName, buttonLocalisationKey);

            var newConsumable = new ConsumableType();
            // The counter increases for every visible consumable, even those that have a swrveID.
            // So a consumable without an ID gets its position among all visible consumables as its
            // tag. For example, if the third visible consumable has an empty ID, its tag is "3".
            // The counter is not reset by Clear.
            ConsumableInt = ConsumableInt + 1;
            newConsumable.uniqueTag = swrveID;

            // Only an exactly empty ID is replaced by the counter. A null swrveID stays null as
            // the tag.
            if (newConsumable.uniqueTag == string.Empty)
            {
                newConsumable.uniqueTag = ConsumableInt.ToString();
            }

            newConsumable.localisationKey = localisationKey;
            newConsumable.slot = slot;
            newConsumable.hudIconName = hudIconName;
            newConsumable.coinPrice = coinPrice;
            newConsumable.goldPrice = goldPrice;
            newConsumable.starPrice = starPrice;
            newConsumable.multiplierValue = multiplierValue;
            newConsumable.extraAmmo = extraAmmo;
            newConsumable.weaponName = weaponName;
            newConsumable.modifierValue = modifierValue;
            newConsumable.lifetimeFloors = lifetimeFloors;
            newConsumable.lifetimeMinutes = lifetimeMinutes;
            newConsumable.purchaseXPBonus = purchaseXPBonus;
            newConsumable.purchaseAudio = purchaseAudio;
            newConsumable.comingSoon = comingSoon;
            newConsumable.shopTags = shopTags;
            newConsumable.modeTags = modeTags;
            newConsumable.fromVendingMachine = fromVendingMachine;
            newConsumable.lifetimeWaves = lifetimeWaves;
            newConsumable.itemBagChance_Tier1 = itemBagChance_Tier1;
            newConsumable.itemBagChance_Tier2 = itemBagChance_Tier2;
            newConsumable.itemBagChance_Tier3 = itemBagChance_Tier3;

            newConsumable.swrveID = swrveID;

            consumableGroup.consumables.Add(newConsumable);
        }
    }

    public void AddRewardsBase(int bountyBase, int zeroStarBase, int oneStarBase, int twoStarBase, int threeStarBase)
    {
        FloorRewardsData.RewardsBaseDatas.Bounty = bountyBase;
        FloorRewardsData.RewardsBaseDatas.ZeroStar = zeroStarBase;
        FloorRewardsData.RewardsBaseDatas.OneStar = oneStarBase;
        FloorRewardsData.RewardsBaseDatas.TwoStar = twoStarBase;
        FloorRewardsData.RewardsBaseDatas.ThreeStar = threeStarBase;
    }

    /// <summary>
    /// Finds or creates the district and then the tower before adding the floor. A non-zero
    /// completion gold on any row overwrites the stored value, while 0 keeps the existing one, so
    /// only one row per district or tower needs to carry it. Floors are appended in call order, and
    /// duplicate floor numbers are not rejected.
    /// </summary>
    public bool AddFloorReward(int districtNumber, int towerNumber, int floorNumber, float cashMultiplier, float zeroStarMultiplier, float oneStarMultiplier, float twoStarMultiplier, float threeStarMultiplier, int districtCompleteGold, int towerCompleteGold, int bossCompleteGold, int failureDivisor, int replayDivisor)
    {
        foreach (FloorRewards.TowerLookupData data in FloorRewardsData.AllFloorRewardDatas)
        {
            if (data.DistrictNumber == districtNumber)
            {
                if (districtCompleteGold > 0)
                {
                    data.CompleteGold = districtCompleteGold;
                }

                foreach (FloorRewards.FloorLookupData innerData in data.TowerData)
                {
                    if (innerData.TowerNumber == towerNumber)
                    {
                        if (towerCompleteGold > 0)
                        {
                            innerData.CompleteGold = towerCompleteGold;
                        }

                        FloorRewards.FloorRewardData newFloorReward;
                        // The helper always returns true, so a matching tower always gets the
                        // floor and the method returns true.
                        if (AddFloorRewardData(floorNumber, cashMultiplier, zeroStarMultiplier, oneStarMultiplier, twoStarMultiplier, threeStarMultiplier, bossCompleteGold, failureDivisor, replayDivisor, out newFloorReward))
                        {
                            innerData.FloorData.Add(newFloorReward);
                            return true;
                        }
                    }
                }

                FloorRewards.FloorLookupData newTowerData;
                // This is reached only when the district exists but has no tower with this number,
                // so a new tower is created under it.
                if (AddTowerRewardData(towerNumber, floorNumber, cashMultiplier, zeroStarMultiplier, oneStarMultiplier, twoStarMultiplier, threeStarMultiplier, towerCompleteGold, bossCompleteGold, failureDivisor, replayDivisor, out newTowerData))
                {
                    data.TowerData.Add(newTowerData);
                    return true;
                }
            }
        }

        FloorRewards.TowerLookupData newDistrictData;
        if (AddDistrictRewardData(districtNumber, towerNumber, floorNumber, cashMultiplier, zeroStarMultiplier, oneStarMultiplier, twoStarMultiplier, threeStarMultiplier, districtCompleteGold, towerCompleteGold, bossCompleteGold, failureDivisor, replayDivisor, out newDistrictData))
        {
            FloorRewardsData.AllFloorRewardDatas.Add(newDistrictData);
            return true;
        }

        return false;
    }

    private bool AddDistrictRewardData(int districtNumber, int towerNumber, int floorNumber, float cashMultiplier, float zeroStarMultiplier, float oneStarMultiplier, float twoStarMultiplier, float threeStarMultiplier, int districtCompleteGold, int towerCompleteGold, int bossCompleteGold, int failureDivisor, int replayDivisor, out FloorRewards.TowerLookupData districtData)
    {
        FloorRewards.FloorLookupData newTowerData;
        if (AddTowerRewardData(towerNumber, floorNumber, cashMultiplier, zeroStarMultiplier, oneStarMultiplier, twoStarMultiplier, threeStarMultiplier, towerCompleteGold, bossCompleteGold, failureDivisor, replayDivisor, out newTowerData))
        {
            districtData = new FloorRewards.TowerLookupData();
            // The new district starts with this tower as its only one, holding the single floor
            // built below.
            districtData.DistrictNumber = districtNumber;
            districtData.CompleteGold = districtCompleteGold;
            districtData.TowerData = new List<FloorRewards.FloorLookupData>();
            districtData.TowerData.Add(newTowerData);

            // The null test here always passes because districtData was just created.
            return (districtData != null ? true : false);
        }

        districtData = null;
        return false;
    }

    private bool AddTowerRewardData(int towerNumber, int floorNumber, float cashMultiplier, float zeroStarMultiplier, float oneStarMultiplier, float twoStarMultiplier, float threeStarMultiplier, int towerCompleteGold, int bossCompleteGold, int failureDivisor, int replayDivisor, out FloorRewards.FloorLookupData towerData)
    {
        FloorRewards.FloorRewardData newFloorReward;
        if (AddFloorRewardData(floorNumber, cashMultiplier, zeroStarMultiplier, oneStarMultiplier, twoStarMultiplier, threeStarMultiplier, bossCompleteGold, failureDivisor, replayDivisor, out newFloorReward))
        {
            towerData = new FloorRewards.FloorLookupData();
            towerData.TowerNumber = towerNumber;
            towerData.CompleteGold = towerCompleteGold;
            towerData.FloorData = new List<FloorRewards.FloorRewardData>();
            towerData.FloorData.Add(newFloorReward);

            return (towerData != null ? true : false);
        }

        towerData = null;
        return false;
    }

    private bool AddFloorRewardData(int floorNumber, float cashMultiplier, float zeroStarMultiplier, float oneStarMultiplier, float twoStarMultiplier, float threeStarMultiplier, int bossCompleteGold, int failureDivisor, int replayDivisor, out FloorRewards.FloorRewardData floorRewardData)
    {
        floorRewardData = new FloorRewards.FloorRewardData();
        floorRewardData.FloorNumber = floorNumber;
        floorRewardData.CashMultiplier = cashMultiplier;
        floorRewardData.ZeroStarCashMultiplier = zeroStarMultiplier;
        floorRewardData.OneStarCashMultiplier = oneStarMultiplier;
        floorRewardData.TwoStarCashMultiplier = twoStarMultiplier;
        floorRewardData.ThreeStarCashMultiplier = threeStarMultiplier;
        floorRewardData.BossCompleteGold = bossCompleteGold;
        floorRewardData.FailureDivisor = failureDivisor;
        floorRewardData.ReplayDivisor = replayDivisor;

        return (floorRewardData != null ? true : false);
    }

	public void AddItemReward( VanityType vanity, int tierNumber, int bonusCoin )
    {
        ItemRewardData itemReward = new ItemRewardData();
        itemReward.vanity = vanity;
        itemReward.tierNumber = tierNumber;
        itemReward.bonusCoin = bonusCoin;

        allItemRewardDatas.Add(itemReward);
    }

    /// <summary>
    /// Score cutoffs are derived from the great cutoff using the threshold percentages set on this
    /// component. For example, a great cutoff of 1000 at 25% gives a medium cutoff of 250. The int
    /// cast truncates, so 999 at 25% gives 249. A repeated floor is logged and the first entry is
    /// kept.
    /// </summary>
    public void AddFloorRating(int districtNum, int towerNum, int floorNum, int greatScoreCutoff, float greatTimeCutoff, int floorCompleteXP, int legacyGreatScoreCutoff, int legacyAverageScoreCutoff, int legacyBadScoreCutoff)
    {
        DistrictRatingData cDistrict = null;
        foreach (DistrictRatingData data in allDistrictRatingDatas)
        {
            if (data.districtNumber == districtNum)
            {
                cDistrict = data;
                break;
            }
        }
        if (cDistrict == null)
        {
            cDistrict = new DistrictRatingData();
            cDistrict.districtNumber = districtNum;
            allDistrictRatingDatas.Add(cDistrict);
        }

        TowerRatingData cTower = null;
        foreach (TowerRatingData data in cDistrict.towerRatingDatas)
        {
            if (data.towerNumber == towerNum)
            {
                cTower = data;
                break;
            }
        }
        if (cTower == null)
        {
            cTower = new TowerRatingData();
            cTower.towerNumber = towerNum;
            cDistrict.towerRatingDatas.Add(cTower);
        }

        foreach (FloorRatingData data in cTower.floorRatingDatas)
        {
            if (data.floorNumber == floorNum)
            {
                NTExtensions.LogErrorTime("Two entries found Floor:" + floorNum + " in Tower:" + towerNum + " in District:" + districtNum);
                return;
            }
        }

        // This uses whatever percentages are set when the call is made, so changing them later
        // does not update ratings already stored.
        int mediumScoreCutoff = (int)(greatScoreCutoff * (mediumScoreThresholdPercent / 100.0f ) );
        int lowScoreCutoff = (int)(greatScoreCutoff * (lowScoreThresholdPercent / 100.0f ) );

        FloorRatingData floorData = new FloorRatingData();
        floorData.floorNumber = floorNum;
        floorData.greatScoreCutoff = greatScoreCutoff;
        floorData.mediumScoreCutoff = mediumScoreCutoff;
        floorData.lowScoreCutoff = lowScoreCutoff;
        floorData.greatTimeCutoff = greatTimeCutoff;
        floorData.floorCompleteXP = floorCompleteXP;
        floorData.legacyGreatScoreCutoff = legacyGreatScoreCutoff;
        floorData.legacyAverageScoreCutoff = legacyAverageScoreCutoff;
        floorData.legacyBadScoreCutoff = legacyBadScoreCutoff;
        cTower.floorRatingDatas.Add(floorData);
    }

    public void AddLevelXPConversion(int[] table)
    {
        xpToLevelTable = table;
    }

    /// <summary>
    /// Groups items by skill level and type. The swrveID of the first item for a group becomes the
    /// group's ID. A repeated part number within a group is logged and dropped.
    /// </summary>
    public void AddDojoItem(bool isAttack, int skillLevel, int skillProportion, int coinPrice, int goldPrice, float propMultiplier, float ratioUIBar, string swrveID, int displayValue)
    {
        DojoSkillData.SkillType skillType = (isAttack ? DojoSkillData.SkillType.Attack : DojoSkillData.SkillType.Defense);

        DojoSkillData cSkillData = null;
        foreach (DojoSkillData cData in allDojoSkillDatas)
        {
            if ((cData.skillLevel == skillLevel) &&
                (cData.skillType == skillType))
            {
                cSkillData = cData;
            }
        }

        if (cSkillData == null)
        {
            cSkillData = new DojoSkillData();
            cSkillData.skillLevel = skillLevel;
            cSkillData.skillType = skillType;
            cSkillData.swrveID = swrveID;
            allDojoSkillDatas.Add(cSkillData);
        }

        foreach (DojoSkillProp cProp in cSkillData.proportions)
        {
            if (cProp.skillPart == skillProportion)
            {
                NTExtensions.LogErrorTime("There are at least two elements of Skill Type:" + skillType.ToString() + " Level:" + cSkillData.skillLevel + " Part:" + skillProportion);
                return;
            }
        }

        DojoSkillProp dojoProp = new DojoSkillProp();
        dojoProp.skillPart = skillProportion;
        dojoProp.coinPrice = coinPrice;
        dojoProp.goldPrice = goldPrice;
        dojoProp.multiplier = propMultiplier;
        dojoProp.ratioUIBar = ratioUIBar;
        dojoProp.swrveID = swrveID;
        // The swrveID doubles as the lookup ID that FindDojoItemMultiplier and
        // FindDojoItemDisplayValue use.
        dojoProp.uniqueID = swrveID;
        dojoProp.mdisplayValue = displayValue;

        cSkillData.proportions.Add(dojoProp);
    }

    /// <summary>
    /// Run this after all dojo items are added. It sorts parts within each level, then sorts levels
    /// by type and then level. It then checks that each type's levels run 1, 2, 3 and so on without
    /// gaps. Level 1 parts must start at 1, while higher levels must start at 0. The first gap is
    /// logged and the check stops there.
    /// </summary>
    public void FinaliseDojoItems()
    {
        foreach (DojoSkillData cData in allDojoSkillDatas)
        {
            cData.proportions.Sort(delegate(DojoSkillProp x, DojoSkillProp y)
            {
                return x.skillPart.CompareTo(y.skillPart);
            });
        }

        allDojoSkillDatas.Sort(delegate(DojoSkillData x, DojoSkillData y)
        {
            return (x.skillType.CompareTo(y.skillType) == 0) 
                    ? x.skillLevel.CompareTo(y.skillLevel)
                    : x.skillType.CompareTo(y.skillType);
        });

        if (allDojoSkillDatas.Count > 0)
        {
            DojoSkillData.SkillType cType = allDojoSkillDatas[0].skillType;
            int levelCount = 0;
            foreach (DojoSkillData cData in allDojoSkillDatas)
            {
                if (cData.skillType != cType)
                {
                    cType = cData.skillType;
                    levelCount = 0;
                }

                if (levelCount + 1 == cData.skillLevel)
                {
                    levelCount = cData.skillLevel;

                    // propCount starts at 0 for level 1, so the first part expected there is 1. It
                    // starts at -1 for other levels, so the first part expected there is 0.
                    int propCount = (( levelCount == 1) ? 0 : -1 );
                    foreach (DojoSkillProp cProp in cData.proportions)
                    {
                        if (cProp.skillPart == propCount + 1)
                        {
                            propCount = cProp.skillPart;
                        }
                        else
                        {
                            NTExtensions.LogErrorTime("Dojo Skill Data isn't consistent. Skill Type:" + cType.ToString() + " Level:" + levelCount.ToString() + " is missing Skill Part:" + (propCount + 1).ToString());
                            return;
                        }
                    }
                }
                else
                {
                    NTExtensions.LogErrorTime("Dojo Skill Data isn't consistent. Skill Type:" + cType.ToString() + " Level:" + (levelCount + 1).ToString() + " is missing");
                    return;
                }
            }
        }
    }

    /// <summary>
    /// An entry with an empty description key is discarded, even though its name fields were
    /// already set. Only one reward is kept, chosen by priority: bonus multiplier, then cash, then
    /// gold, then item. If all of them are zero or empty, the default reward is kept, which has
    /// type Cash and value 0.
    /// </summary>
    public void AddChallengeItem(string name, string reference, string descriptionLocalisationKey, bool used, int order, string category, int successesRequired, int timeLimit, string acceptTypes, string negateTypes, string specificTags, string allowedAttacks, string negateAttacks, int bonusMultiplier, int cash, int gold, string item)
    {
        ChallengeItem achievement = new ChallengeItem();
        ChallengeReward reward = new ChallengeReward();
        ChallengeDefinition definition = new ChallengeDefinition();

        achievement.Name = name;
        achievement.Reference = reference;
        achievement.DescriptionLocalisationKey = descriptionLocalisationKey;
        achievement.Used = used;
        achievement.Order = order;
        achievement.Category = category;

        if (descriptionLocalisationKey == string.Empty)
        {
            return;
        }

        definition.successesRequired = successesRequired;
        definition.timeLimit = timeLimit;
        definition.acceptTypes = acceptTypes;
        definition.acceptAttacks = allowedAttacks;
        definition.specificTags = specificTags;
        definition.negateTypes = negateTypes;
        definition.negateAttacks = negateAttacks;

        if (bonusMultiplier != 0)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.BonusMultiplier;
            reward.rewardValue = bonusMultiplier;
        }
        else if (cash != 0)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.Cash;
            reward.rewardValue = cash;
        }
        else if (gold != 0)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.Gold;
            reward.rewardValue = gold;
        }
        else if (item != string.Empty)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.Equipment;
            reward.perkName = item;
        }

        achievement.reward = reward;
        achievement.definition = definition;
        allChallengeItems.Add(achievement);
    }

    /// <summary>
    /// Same rules as for challenges, with points as the lowest-priority reward. Entries are keyed
    /// by Reference in Start, so each Reference must be unique.
    /// </summary>
    public void AddObjectiveItem(string name, string reference, string descriptionLocalisationKey, bool used, int order, string category, int successesRequired, int timeLimit, string acceptTypes, string negateTypes, string specificTags, string allowedAttacks, string negateAttacks, int bonusMultiplier, int cash, int gold, string item, int points, string acceptCombos)
    {
        ChallengeItem achievement = new ChallengeItem();
        ChallengeReward reward = new ChallengeReward();
        ChallengeDefinition definition = new ChallengeDefinition();

        achievement.Name = name;
        achievement.Reference = reference;
        achievement.DescriptionLocalisationKey = descriptionLocalisationKey;
        achievement.Used = used;
        achievement.Order = order;
        achievement.Category = category;

        if (descriptionLocalisationKey == string.Empty)
        {
            return;
        }

        definition.successesRequired = successesRequired;
        definition.timeLimit = timeLimit;
        definition.acceptTypes = acceptTypes;
        definition.acceptAttacks = allowedAttacks;
        definition.specificTags = specificTags;
        definition.negateTypes = negateTypes;
        definition.negateAttacks = negateAttacks;
        definition.acceptCombos = acceptCombos;

        if (bonusMultiplier != 0)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.BonusMultiplier;
            reward.rewardValue = bonusMultiplier;
        }
        else if (cash != 0)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.Cash;
            reward.rewardValue = cash;
        }
        else if (gold != 0)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.Gold;
            reward.rewardValue = gold;
        }
        else if (item != string.Empty)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.Equipment;
            reward.perkName = item;
        }
        else if (points != 0)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.Points;
            reward.rewardValue = points;
        }

        achievement.reward = reward;
        achievement.definition = definition;
        allObjectiveItems.Add(achievement);
    }

    /// <summary>
    /// Same reward priority as for objectives. The result goes to the achievement list.
    /// </summary>
    public void AddAchievementItem(string name, string reference, string descriptionLocalisationKey, bool used, int order, string category, int successesRequired, int timeLimit, string acceptTypes, string negateTypes, string specificTags, string allowedAttacks, string negateAttacks, int bonusMultiplier, int cash, int gold, string item, int points)
    {
        ChallengeItem achievement = new ChallengeItem();
        ChallengeReward reward = new ChallengeReward();
        ChallengeDefinition definition = new ChallengeDefinition();

        achievement.Name = name;
        achievement.Reference = reference;
        achievement.DescriptionLocalisationKey = descriptionLocalisationKey;
        achievement.Used = used;
        achievement.Order = order;
        achievement.Category = category;

        if (descriptionLocalisationKey == string.Empty)
        {
            return;
        }

        definition.successesRequired = successesRequired;
        definition.timeLimit = timeLimit;
        definition.acceptTypes = acceptTypes;
        definition.acceptAttacks = allowedAttacks;
        definition.specificTags = specificTags;
        definition.negateTypes = negateTypes;
        definition.negateAttacks = negateAttacks;

        if (bonusMultiplier != 0)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.BonusMultiplier;
            reward.rewardValue = bonusMultiplier;
        }
        else if (cash != 0)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.Cash;
            reward.rewardValue = cash;
        }
        else if (gold != 0)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.Gold;
            reward.rewardValue = gold;
        }
        else if (item != string.Empty)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.Equipment;
            reward.perkName = item;
        }
        else if (points != 0)
        {
            reward = new ChallengeReward();
            reward.type = ChallengeReward.RewardType.Points;
            reward.rewardValue = points;
        }

        achievement.reward = reward;
        achievement.definition = definition;
        allAchievementItems.Add(achievement);
    }

    public void AddComboDefinition( int id, string name, string fancyNameLocalisationKey, string follows, string rewardType, int rewardAmount, string[] attackTags, string[] attackFacings, bool hidden )
    {
        ComboDefinition combo = new ComboDefinition();
        combo.id = id;
        combo.name = name;
        combo.fancyNameLocalisationKey = fancyNameLocalisationKey;
        combo.follows = follows;
        combo.rewardType = rewardType;
        combo.rewardAmount = rewardAmount;
        combo.attackTags = attackTags;
        combo.attackFacings = attackFacings;
        combo.hidden = hidden;
        allComboDefinitions.Add(combo);
    }

    public void AddLevelObjectiveItem(int district, int tower, int floor, string[] objectiveReferences)
    {
        LevelObjectiveItem objItem = new LevelObjectiveItem();
        objItem.district = district;
        objItem.tower = tower;
        objItem.floor = floor;
        objItem.objectiveReferences = objectiveReferences;
        allLevelObjectiveItems.Add(objItem);
    }

    public void AddStarUnlockData(int district, int tower, int starsRequired)
    {
        StarUnlockData data = new StarUnlockData();
        data.district = district;
        data.tower = tower;
        data.starsRequired = starsRequired;

        allStarUnlockDatas.Add(data);
    }

    public void AddRevivePriceItem(int numPurchased, int price, string swrveID)
    {
        RevivePriceItem priceItem = new RevivePriceItem();
        priceItem.numPurchased = numPurchased;
        priceItem.price = price;
        priceItem.swrveID = swrveID;
        allRevivePriceItems.Add(priceItem);
    }

    public void AddAmmoItem(string weaponName, int level, int coinPrice, int extraAmmo, string swrveID)
    {
        AmmoItem cItem = new AmmoItem();
        cItem.weaponName = weaponName;
        cItem.level = level;
        cItem.coinPrice = coinPrice;
        cItem.extraAmmo = extraAmmo;
        cItem.swrveID = swrveID;
        allAmmoItems.Add(cItem);
    }

    public void AddEnemyIntroItem(string nameLocalisationKey, string descriptionLocalisationKey, string portraitPath, string outlinePath, int district, int tower, int floor, bool endless, string enemyParamsToMatch)
    {
        EnemyIntroItem cItem = new EnemyIntroItem();
        cItem.nameLocalisationKey = nameLocalisationKey;
        cItem.descriptionLocalisationKey = descriptionLocalisationKey;
        cItem.portraitPath = portraitPath;
        cItem.outlinePath = outlinePath;
        cItem.district = district;
        cItem.tower = tower;
        cItem.floor = floor;
        cItem.endless = endless;
        cItem.enemyParamsToMatch = enemyParamsToMatch;
        allEnemyIntroItems.Add(cItem);
    }

    public void AddEnemyLoot(string enemyType, int dropRate, int cashChance, int itemChance, int baseCashAmount, bool itemEndlessModeOnly)
    {
        EnemyLoot cLoot = new EnemyLoot();
        cLoot.enemyType = enemyType;
        cLoot.dropRate = dropRate;
        cLoot.cashChance = cashChance;
        cLoot.itemChance = itemChance;
        cLoot.baseCashAmount = baseCashAmount;
        cLoot.itemEndlessModeOnly = itemEndlessModeOnly;
        allEnemyLootTypes.Add(cLoot);
    }

    public void AddSlotMachineProbabilitySet(SlotReelDistribution[] distributions)
    {
        var setEntry = new SlotMachineProbabilitySet();
        setEntry.distributions = distributions;
        allSlotMachineProbabilitySets.Add(setEntry);
    }

    /// <summary>
    /// Only the first entry for a floor is kept; later rows for the same district, tower and floor
    /// are ignored silently. Dojo IDs that do not match give a power and display value of 0.
    /// </summary>
    public void AddRecommendedGear(int districtIndex, int towerIndex, int floorIndex, string attackPowerID, string defensePowerID, string weaponID, int weaponLevel, string[] attachmentIDs, string vestID)
    {
        DistrictRecommendedGear district = null;
        foreach (DistrictRecommendedGear index in allRecommendedGearTypes)
        {
            if (index.district == districtIndex)
            {
                district = index;
                break;
            }
        }
        if (district == null)
        {
            district = new DistrictRecommendedGear();
            district.district = districtIndex;
            allRecommendedGearTypes.Add(district);
        }

        TowerRecommendedGear tower = null;
        foreach (TowerRecommendedGear index in district.towerGears)
        {
            if (index.tower == towerIndex)
            {
                tower = index;
                break;
            }
        }
        if (tower == null)
        {
            tower = new TowerRecommendedGear();
            tower.tower = towerIndex;
            district.towerGears.Add(tower);
        }

        foreach (RecommendedGear gear in tower.floorGears)
        {
            if (gear.floor == floorIndex)
            {
                return;
            }
        }

        RecommendedGear floorGear = new RecommendedGear();

        // Attack Power
        floorGear.attackPowerID = attackPowerID;
        floorGear.attackPower = FindDojoItemMultiplier(attackPowerID);
        floorGear.attackDisplayValue = FindDojoItemDisplayValue(attackPowerID);

        //Defense Power
        floorGear.defensePowerID = defensePowerID;
        floorGear.defensePower = FindDojoItemMultiplier(defensePowerID);
        floorGear.defenseDisplayValue = FindDojoItemDisplayValue(defensePowerID);

        // Weapon
        floorGear.weaponID = weaponID;
        floorGear.weaponLevel = weaponLevel;

        WeaponType weaponType;
        if (FindWeaponType(weaponID, out weaponType))
        {
            // The recommended-gear weapon level is shifted down by one before the weapon and
            // attachment lookups. A level of 1 therefore reads the base weapon, because GetStats
            // treats 0 as the base.
            floorGear.weaponFirepower = weaponType.GetStats(weaponLevel - 1).firePower;
            floorGear.weaponIconName = weaponType.recommendedGearIcon;
            floorGear.weaponLocalizationKey = weaponType.GetLocalisationKey(weaponID, weaponLevel - 1);
            floorGear.weaponSwrveID = weaponType.GetSwrveID(weaponID, weaponLevel - 1);
        }

        //Attachment
        floorGear.attachmentIDs = attachmentIDs;
        if (attachmentIDs != null)
        {
            floorGear.attachmentIconNames = new string[floorGear.attachmentIDs.Length];
            floorGear.attachmentLocalizationKeys = new string[floorGear.attachmentIDs.Length];
            floorGear.attachmentSwrveIDs = new string[floorGear.attachmentIDs.Length];
            for (int i = 0; i < attachmentIDs.Length; ++i)
            {
                // With no weapon or a level of 0, the attachment arrays stay allocated but filled
                // with nulls.
                if (weaponID == string.Empty || weaponLevel == 0)
                {
                    break;
                }

                WeaponAttachment attachmentType;
                FindAttachment(weaponID, weaponLevel - 1, attachmentIDs[i], out attachmentType);
                if (attachmentType != null)
                {
                    floorGear.attachmentIconNames[i] = attachmentType.recommendedGearIcon;
                    floorGear.attachmentLocalizationKeys[i] = attachmentType.localisationKey;
                    floorGear.attachmentSwrveIDs[i] = attachmentType.swrveID;
                }
            }
        }

        //Vest
        floorGear.vestID = vestID;

        GearItem vestType;
        if (FindGearItem(CustomisationPlayer.GearType.Clothing, vestID, out vestType))
        {
            floorGear.vestIconName = vestType.recommendedGearIcon;
            floorGear.vestLocalizationKey = vestType.localisationKey;
            floorGear.vestSwrveID = vestType.swrveID;
        }


        floorGear.floor = floorIndex;
        tower.floorGears.Add(floorGear);
    }

    /// <summary>
    /// An unknown category stays at the enum default, Cash, with an amount of 0. Only Gold and Cash
    /// store the amount, and only Perk stores the specific ID.
    /// </summary>
    public void AddGiftItem(string swrveID, string category, string specificID, int amount, string iconName)
	{
		GiftItem giftItem = new GiftItem();
        giftItem.swrveID = swrveID;
        if (category == "Perk")
        {
            giftItem.category = GiftCategory.Perk;
			giftItem.specificID = specificID;
        }
        else if (category == "Gold")
        {
            giftItem.category = GiftCategory.Gold;
			giftItem.amount = amount;
        }
        else if (category == "Cash")
        {
            giftItem.category = GiftCategory.Cash;
			giftItem.amount = amount;
		}
		giftItem.icon = iconName;
        allGiftItems.Add(giftItem);
    }

	/**** Lookup functions *****/

    public string GetDefaultWeaponTypeName()
    {
        if (allWeaponTypes.Count > 0)
        {
            return allWeaponTypes[0].uniqueTag;
        }
        return string.Empty;
    }

    public bool FindWeaponType( string uniqueTag, out WeaponType weaponType )
    {
        var upperTag = uniqueTag.ToUpper();
        foreach ( WeaponType type in allWeaponTypes )
        {
            if (type.uniqueTag.ToUpper() == upperTag)
            {
                weaponType = type;
                return true;
            }
        }

        weaponType = null;
        return false;
    }

    /// <summary>
    /// A level of 0 means the base attachments, and n means upgrades[n - 1]. The weapon name is
    /// matched without regard to case, but the attachment ID is matched exactly.
    /// </summary>
    public bool FindAttachment(string weaponName, int level, string attachmentID, out WeaponAttachment attachment)
    {
        WeaponType weaponType;
        List<WeaponAttachment> attachments = null;

        attachment = null;

        FindWeaponType(weaponName, out weaponType);
        if (weaponType == null)
        {
            return false;
        }

        if (level == 0)
        {
            attachments = weaponType.attachments;
        }
        else
        {
            attachments = weaponType.upgrades[level - 1].attachments;
        }

        if (attachments != null)
        {
            foreach (WeaponAttachment possibleAttachment in attachments)
            {
                if (possibleAttachment.uniqueTag == attachmentID)
                {
                    attachment = possibleAttachment;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Only the search tag is upper-cased, so stored ammo weapon names must already be upper case
    /// to match.
    /// </summary>
    public bool FindAmmoType(string uniqueTag, int level, out AmmoItem ammoItem)
    {
        var upperTag = uniqueTag.ToUpper();
        foreach (AmmoItem type in allAmmoItems)
        {
            if (type.weaponName == upperTag && type.level == level)
            {
                ammoItem = type;
                return true;
            }
        }

        ammoItem = null;
        return false;
    }

	/// <summary>
	/// Unlike FindWeaponType, this match is case-sensitive. It returns true for a known weapon even
	/// when that weapon has no bundle, in which case the out value is null.
	/// </summary>
	public bool FindWeaponBundle( string weaponName, out WeaponBundle bundleType )
	{
		foreach( WeaponType type in allWeaponTypes )
		{
			if( type.uniqueTag == weaponName )
			{
				bundleType = type.GetWeaponBundle();
				return true;
			}
		}
		bundleType = null;
		return false;
	}

	/// <summary>
	/// With no groups, it returns false and reports Stamina as a placeholder effect.
	/// </summary>
	public bool GetDefaultConsumables( out ConsumedEffect consumableEffect )
	{
		if( allConsumableGroups.Count > 0 )
		{
			consumableEffect = allConsumableGroups[ 0 ].effect;
			return true;
		}
		consumableEffect = ConsumedEffect.Stamina;
		return false;
	}

    public bool FindConsumableGroup(out ConsumableGroup consumableGroup, ConsumedEffect consumedEffect)
    {
        foreach(ConsumableGroup cGroup in allConsumableGroups)
        {
            if (cGroup.effect == consumedEffect)
            {
                consumableGroup = cGroup;
                return true;
            }
        }
        consumableGroup = null;
        return false;
    }

	/// <summary>
	/// Each group returned is a new group holding only the matching items, so adding to it does not
	/// change the stored group. The items themselves are shared. Ammo groups are left out here and
	/// are served by FindOneShotAmmoPerk.
	/// </summary>
	public List< ConsumableGroup > FindAllOneShotConsumables()
	{
		var allConsumables = new List< ConsumableGroup >();
        foreach (ConsumableGroup cGroup in allConsumableGroups)
        {
            if( cGroup.effect == ConsumedEffect.Ammo )
            {
                continue;
            }
			var consumableGroup = new ConsumableGroup( cGroup.effect, cGroup.buttonIconName, cGroup.buttonLocalisationKey );

            foreach (ConsumableType cType in cGroup.consumables)
            {
                if (cType.IsAvailableForShop(ConsumableType.Shop.OneShot))
                {
                    consumableGroup.consumables.Add(cType);
                }
            }

            if (consumableGroup.consumables.Count > 0)
            {
                allConsumables.Add(consumableGroup);
            }
        }
        return allConsumables;
    }

	/// <summary>
	/// Includes every effect, Ammo among them. Groups with no matching items are left out.
	/// </summary>
	public List< ConsumableGroup > FindAllEndlessConsumables()
	{
		var allConsumables = new List< ConsumableGroup >();
        foreach (ConsumableGroup cGroup in allConsumableGroups)
        {
			var consumableGroup = new ConsumableGroup( cGroup.effect, cGroup.buttonIconName, cGroup.buttonLocalisationKey );

            foreach (ConsumableType cType in cGroup.consumables)
            {
                if (cType.IsAvailableForShop(ConsumableType.Shop.Endless))
                {
                    consumableGroup.consumables.Add(cType);
                }
            }

            if (consumableGroup.consumables.Count > 0)
            {
                allConsumables.Add(consumableGroup);
            }
        }
        return allConsumables;
    }

    /// <summary>
    /// Returns the first Ammo group that contains at least one one-shot item, as a filtered copy,
    /// or null if there is none.
    /// </summary>
    public ConsumableGroup FindOneShotAmmoPerk()
    {
        var allConsumables = new List<ConsumableGroup>();
        foreach (ConsumableGroup cGroup in allConsumableGroups)
        {
            if (cGroup.effect != ConsumedEffect.Ammo)
            {
                continue;
            }
            var consumableGroup = new ConsumableGroup(cGroup.effect, cGroup.buttonIconName, cGroup.buttonLocalisationKey);

            foreach (ConsumableType cType in cGroup.consumables)
            {
                if (cType.IsAvailableForShop(ConsumableType.Shop.OneShot))
                {
                    consumableGroup.consumables.Add(cType);
                }
            }

            if (consumableGroup.consumables.Count > 0)
            {
                return consumableGroup;
            }
        }
        return null;
    }

	/// <summary>
	/// Permanent means not sold in the one-shot shop. Ammo groups always end up empty and so are
	/// left out.
	/// </summary>
	public List< ConsumableGroup > FindAllPermanentConsumables()
	{
		var allConsumables = new List< ConsumableGroup >();
		foreach( ConsumableGroup cGroup in allConsumableGroups )
		{
			var consumableGroup = new ConsumableGroup( cGroup.effect, cGroup.buttonIconName, cGroup.buttonLocalisationKey );

			foreach( ConsumableType cType in cGroup.consumables )
			{
				if( cType.IsAvailableForShop( ConsumableType.Shop.OneShot ) == false && consumableGroup.effect != ConsumedEffect.Ammo )
				{
					consumableGroup.consumables.Add( cType );
				}
			}

			if( consumableGroup.consumables.Count > 0 )
			{
				allConsumables.Add( consumableGroup );
			}
		}
		return allConsumables;
	}

    public List<ConsumableGroup> FindAllTattooConsumables()
    {
        var allConsumables = new List<ConsumableGroup>();
        foreach (ConsumableGroup cGroup in allConsumableGroups)
        {
            var consumableGroup = new ConsumableGroup(cGroup.effect, cGroup.buttonIconName, cGroup.buttonLocalisationKey);

            foreach (ConsumableType cType in cGroup.consumables)
            {
                if (cType.IsAvailableForShop(ConsumableType.Shop.Tattoo))
                {
                    consumableGroup.consumables.Add(cType);
                }
            }

            if (consumableGroup.consumables.Count > 0)
            {
                allConsumables.Add(consumableGroup);
            }
        }
        return allConsumables;
    }

    public int GetConsumableCount(List<ConsumableGroup> listToCount)
    {
        int count = 0;
        foreach (ConsumableGroup cGroup in listToCount)
        {
            foreach (ConsumableType type in cGroup.consumables)
            {
                ++count;
            }
        }
        return count;
    }


    /// <summary>
    /// Tags from a swrveID are not checked for uniqueness, so the first match in group order wins.
    /// </summary>
    public bool FindConsumableType(string uniqueTag, out ConsumableType consumableType)
    {
        foreach (ConsumableGroup cGroup in allConsumableGroups)
        {
            foreach (ConsumableType cType in cGroup.consumables)
            {
                if (cType.uniqueTag == uniqueTag)
                {
                    consumableType = cType;
                    return true;
                }
            }
        }
        consumableType = null;
        return false;
    }

    /// <summary>
    /// "WeaponCooldown" is mapped to the current tag "SU_WPN_COOLDOWN" before searching, so saved
    /// or triggered references that still use the old name keep resolving.
    /// </summary>
    public bool FindConsumableTypeAndGroup(string uniqueTag, out ConsumableType consumableType, out ConsumableGroup cGroup)
    {
		if( uniqueTag == "WeaponCooldown" ) // special case since when it was renamed it broke triggered upgrades
		{
			uniqueTag = "SU_WPN_COOLDOWN";
		}

        foreach (ConsumableGroup _cGroup in allConsumableGroups)
        {
            foreach (ConsumableType cType in _cGroup.consumables)
            {
                if (cType.uniqueTag == uniqueTag)
                {
                    cGroup = _cGroup;
                    consumableType = cType;
                    return true;
                }
            }
        }
        cGroup = null;
        consumableType = null;
        return false;
    }

	public bool FindConsumableTypeBySlot( string uniqueTag, out ConsumableType consumableType )
	{
		foreach( ConsumableGroup cGroup in allConsumableGroups )
		{
			foreach( ConsumableType cType in cGroup.consumables )
			{
				if( cType.slot == uniqueTag )
				{
					consumableType = cType;
					return true;
				}
			}
		}
		consumableType = null;
		return false;
	}

	/// <summary>
	/// When nothing is found, the index is -1 and the effect is a placeholder that must not be
	/// used.
	/// </summary>
	public bool FindConsumableTypePos( out ConsumedEffect outEffect, out int outItemIndex, string uniqueTag )
	{
		foreach( ConsumableGroup cGroup in allConsumableGroups )
		{
			int numTypes = cGroup.consumables.Count;
			for( int i = 0; i < numTypes; ++i )
			{
				ConsumableType cType = cGroup.consumables[ i ];
				if( cType.uniqueTag == uniqueTag )
				{
					outEffect = cGroup.effect;
					outItemIndex = i;
					return true;
				}
			}
		}
		outEffect = ConsumedEffect.Multipler_XP;
		outItemIndex = -1;
		return false;
	}

    /// <summary>
    /// The upper bound is checked, but a negative index is not.
    /// </summary>
    public GiftItem GetGiftByIndex(int index)
    {
        if (index >= allGiftItems.Count)
        {
            return null;
        }
        return allGiftItems[index];
    }

	public string GetDefaultGearItemName( CustomisationPlayer.GearType gearType )
	{
		if( gearType == CustomisationPlayer.GearType.Clothing )
		{
			return GetDefaultGearItemName( allClothingItemTypes );
		}
		else if( gearType == CustomisationPlayer.GearType.Accessories )
		{
			return GetDefaultGearItemName( allAccessoryItemTypes );
		}
		else if( gearType == CustomisationPlayer.GearType.Tattoos )
		{
			return GetDefaultGearItemName( allTattooItemTypes );
		}
		NTExtensions.LogErrorTime( "Unknown gear time asked for" );
		return string.Empty;
	}

	static string GetDefaultGearItemName( List< CustomisationMgr.GearItem > myList )
	{
		if( myList.Count > 0 )
		{
			return myList[ 0 ].uniqueTag;
		}
		return string.Empty;
	}

	/// <summary>
	/// Search order is accessories, then clothing, then tattoos, so a tag shared across types
	/// resolves to the first. A miss is logged and reports Clothing as a placeholder type.
	/// </summary>
	public bool FindGearItemAndType( string uniqueTag, out CustomisationPlayer.GearType gearType, out GearItem gearItem )
	{
		if( FindGearItem( CustomisationPlayer.GearType.Accessories, uniqueTag, out gearItem ) == true )
		{
			gearType = CustomisationPlayer.GearType.Accessories;
			return true;
		}
        if (FindGearItem(CustomisationPlayer.GearType.Clothing, uniqueTag, out gearItem) == true)
        {
            gearType = CustomisationPlayer.GearType.Clothing;
            return true;
        }
        if (FindGearItem(CustomisationPlayer.GearType.Tattoos, uniqueTag, out gearItem) == true)
        {
            gearType = CustomisationPlayer.GearType.Tattoos;
            return true;
        }
        NTExtensions.LogErrorTime("Unknown gear item asked for");
        gearItem = null;
		gearType = CustomisationPlayer.GearType.Clothing;
		return false;
	}

	public bool FindGearItem( CustomisationPlayer.GearType gearType, string uniqueTag, out GearItem gearItem )
	{
		if( gearType == CustomisationPlayer.GearType.Clothing )
		{
			return FindGearItem( allClothingItemTypes, uniqueTag, out gearItem );
		}
		else if( gearType == CustomisationPlayer.GearType.Accessories )
		{
			return FindGearItem( allAccessoryItemTypes, uniqueTag, out gearItem );
		}
		else if( gearType == CustomisationPlayer.GearType.Tattoos )
		{
			return FindGearItem( allTattooItemTypes, uniqueTag, out gearItem );
		}
		NTExtensions.LogErrorTime( "Unknown gear time asked for" );
		gearItem = null;
		return false;
	}

	static bool FindGearItem( List< GearItem > myList, string uniqueTag, out GearItem gearItem )
	{
		foreach( var item in myList )
		{
			if( item.uniqueTag == uniqueTag )
			{
				gearItem = item;
				return true;
			}
		}

		gearItem = null;
		return false;
	}

	public class TestConsumable
	{
		public ConsumedEffect effect;
		public ConsumableType inner = new ConsumableType();
		public string weaponName;
	}

	/// <summary>
	/// Searches groups in order and returns the first consumable that passes every enabled test. A
	/// test whose flag is false is skipped, so with all flags false the first consumable of the
	/// first group matches. The effect test filters whole groups. The other tests apply per item,
	/// and isAllTestSuccess is reset for each item.
	/// </summary>
	public bool ReverseLookUpUniqueTag( out string uniqueTag, TestConsumable testConsumable, bool isEffectSet, bool isWeaponSet, bool isLifetimeFloorsSet, bool isModifierValueSet )
	{
		foreach( var consumableGroup in allConsumableGroups ) //each category has its own Group
		{
			bool isAllTestSuccess = true;
			if( isEffectSet == true ) // is type specified?
			{
				isAllTestSuccess = isAllTestSuccess && consumableGroup.effect == testConsumable.effect; // do the consumable group have the same type?
			}

			if( isAllTestSuccess == true ) // if success to save time
			{ 
				foreach( var consumableType in consumableGroup.consumables ) // goto the inner list in the group
				{
					isAllTestSuccess = true;

					if( isLifetimeFloorsSet == true ) // is lifetime specofied
					{
                        // Lifetime matches either on equal values, or when both sides count as
                        // having no floor limit. Any value of zero or below means no limit, so a
                        // stored -1 matches a requested 0.
                        isAllTestSuccess = isAllTestSuccess && (consumableType.lifetimeFloors == testConsumable.inner.lifetimeFloors || (consumableType.lifetimeFloors <= 0 && !(testConsumable.inner.lifetimeFloors > 0) ) ); // does the lifetime type match
					}

					if( isModifierValueSet == true ) // is modifier specified?
					{
						isAllTestSuccess = isAllTestSuccess && consumableType.modifierValue == testConsumable.inner.modifierValue; // check if the modifiers match
					}

					if( isWeaponSet == true ) // if weapon type is specified
					{
						// Weapon names are compared without regard to case. Both weaponName values
						// must be non-null when this test is enabled.
						isAllTestSuccess = isAllTestSuccess && consumableType.weaponName.ToUpper() == testConsumable.weaponName.ToUpper(); // check if the two wepon are the same
					}

					if( isAllTestSuccess == true ) // if all tests are success
					{
						uniqueTag = consumableType.uniqueTag; // return consumableType
						return true;
					}
				}
			}
		}

		uniqueTag = string.Empty;
		return false; // incase its not found
	}

    /// <summary>
    /// Returns 0 for an unknown ID, which makes a recommended power of 0.
    /// </summary>
    public float FindDojoItemMultiplier(string dojoID)
    {
        foreach ( DojoSkillData sd in allDojoSkillDatas )
        {
            foreach ( DojoSkillProp sp in sd.proportions )
            {
                if (sp.uniqueID == dojoID)
                {
                    return sp.multiplier;
                }
            }
        }
        return 0.0f;
    }

    public float FindDojoItemDisplayValue(string dojoID)
    {
        foreach (DojoSkillData sd in allDojoSkillDatas)
        {
            foreach (DojoSkillProp sp in sd.proportions)
            {
                if (sp.uniqueID == dojoID)
                {
                    return sp.mdisplayValue;
                }
            }
        }
        return 0.0f;
    }

    public bool FindDojoItem(out DojoSkillData dojoItem, int skillLevel, DojoSkillData.SkillType skillType)
    {
        foreach (DojoSkillData cItem in allDojoSkillDatas)
        {
            if ((cItem.skillLevel == skillLevel) &&
                (cItem.skillType == skillType))
            {
                dojoItem = cItem;
                return true;
            }
        }
        dojoItem = null;
        return false;
    }

    public int FindMaxLevelForDojoSkill(DojoSkillData.SkillType skillType)
    {
        int level = 0;
        foreach(DojoSkillData item in allDojoSkillDatas)
        {
            if (item.skillType == skillType && item.skillLevel > level)
            {
                level = item.skillLevel;
            }
        }
        return level;
    }

    /// <summary>
    /// Takes the largest multiplier across every level and part of the type, starting from 0.
    /// Negative multipliers are therefore never returned.
    /// </summary>
    public float GetMaxDojoMultiplier(DojoSkillData.SkillType skillType)
    {
        float multiplier = 0;
        foreach (DojoSkillData item in allDojoSkillDatas)
        {
            if (item.skillType == skillType)
            {
                foreach (DojoSkillProp prop in item.proportions)
                {
                    if (prop.multiplier > multiplier)
                    {
                        multiplier = prop.multiplier;
                    }
                }
            }
        }
        return multiplier;
    }

    /// <summary>
    /// A missing entry is logged by the helper and treated as needing 0 stars, which leaves the
    /// tower unlocked.
    /// </summary>
    public int GetStarRequirementForTower(int district, int tower)
    {
        StarUnlockData data = GetStarUnlockData(district, tower);
        if (data != null)
        {
            return data.starsRequired;
        }
        return 0;
    }

    private StarUnlockData GetStarUnlockData(int district, int tower)
    {
        foreach (StarUnlockData cData in allStarUnlockDatas)
        {
            if (cData.district == district &&
                cData.tower == tower)
            {
                return cData;
            }
        }

        NTExtensions.LogErrorTime("Missing Star Unlock data for District: " + district + " Tower: " + tower);
        return null;
    }   

    private FloorRatingData GetFloorRatingData(int district, int tower, int floor)
    {
        foreach (DistrictRatingData districtData in allDistrictRatingDatas)
        {
            if (districtData.districtNumber == district)
            {
                foreach (TowerRatingData towerData in districtData.towerRatingDatas)
                {
                    if (towerData.towerNumber == tower)
                    {
                        foreach (FloorRatingData floorData in towerData.floorRatingDatas)
                        {
                            if (floorData.floorNumber == floor)
                            {
                                return floorData;
                            }
                        }
                    }
                }
            }
        }
        NTExtensions.LogErrorTime("Missing Floor Rating information for District:" + district.ToString() + " Tower:" + tower.ToString() + " Floor:" + floor.ToString());
        return null;
    }

    public List<DistrictRatingData> GetAllFloorRatingData()
    {
        return allDistrictRatingDatas;
    }

    public int GetFloorCompleteXP(int district, int tower, int floor)
    {
        FloorRatingData floorRating = GetFloorRatingData(district, tower, floor);
        if (floorRating != null)
        {
            return floorRating.floorCompleteXP;
        }
        return 0;
    }

    /// <summary>
    /// Floors are read from index floorNumber - 1 first, which matches when floors were added in
    /// order starting at 1. The scan afterwards covers out-of-order data. floorNumber must be
    /// between 1 and the tower's floor count, because the direct index is read before the scan.
    /// </summary>
    public int GetFloorBounty(int districtNumber, int towerNumber, int floorNumber, bool success, bool isRepeatPlay)
    {
        foreach (FloorRewards.TowerLookupData data in FloorRewardsData.AllFloorRewardDatas)
        {
            if (data.DistrictNumber == districtNumber)
            {
                foreach (FloorRewards.FloorLookupData innerData in data.TowerData)
                {
                    if (innerData.TowerNumber == towerNumber)
                    {
                        if (floorNumber <= innerData.FloorData.Count && innerData.FloorData[floorNumber - 1].FloorNumber == floorNumber)
                        {
                            return CalculateFloorBounty(innerData.FloorData[floorNumber - 1], success, isRepeatPlay);
                        }

                        foreach (FloorRewards.FloorRewardData specifiedFloorData in innerData.FloorData)
                        {
                            if (specifiedFloorData.FloorNumber == floorNumber)
                            {
                                return CalculateFloorBounty(specifiedFloorData, success, isRepeatPlay);
                            }
                        }
                    }
                }
            }
        }

        NTExtensions.LogWarningTime("No entry found for Floor Bonus for District " + districtNumber.ToString() + " Tower " + towerNumber.ToString() + " Floor " + floorNumber.ToString());

        return 0;
    }

    /// <summary>
    /// Divides the base bounty by the failure and replay divisors only when those apply. For
    /// example, a base of 100 with a multiplier of 1.5, on a failed replay with divisors 2 and 3,
    /// gives floor(150 / 2 / 3) = 25.
    /// </summary>
    private int CalculateFloorBounty(FloorRewards.FloorRewardData floorReward, bool success, bool isRepeatPlay)
    {
        float replayMultiplier = isRepeatPlay ? (float)floorReward.ReplayDivisor : 1.0f;
        float failureMultiplier = success ? 1.0f : (float)floorReward.FailureDivisor;

        return Mathf.FloorToInt((FloorRewardsData.RewardsBaseDatas.Bounty * floorReward.CashMultiplier) / failureMultiplier / replayMultiplier);
    }

    public int[] GetStarBounty(int districtNumber, int towerNumber, int floorNumber)
    {
        foreach (FloorRewards.TowerLookupData data in FloorRewardsData.AllFloorRewardDatas)
        {
            if (data.DistrictNumber == districtNumber)
            {
                foreach (FloorRewards.FloorLookupData innerData in data.TowerData)
                {
                    if (innerData.TowerNumber == towerNumber)
                    {
                        if (floorNumber <= innerData.FloorData.Count && innerData.FloorData[floorNumber - 1].FloorNumber == floorNumber)
                        {
                            return CalculateStarBounty(innerData.FloorData[floorNumber - 1]);
                        }

                        foreach (FloorRewards.FloorRewardData specifiedFloorData in innerData.FloorData)
                        {
                            if (specifiedFloorData.FloorNumber == floorNumber)
                            {
                                return CalculateStarBounty(specifiedFloorData);
                            }
                        }
                    }
                }
            }
        }

        NTExtensions.LogWarningTime("No entry found for Star Bonus for District " + districtNumber.ToString() + " Tower " + towerNumber.ToString() + " Floor " + floorNumber.ToString());

        return null;
    }

    /// <summary>
    /// The array is indexed by star count, 0 to 3. Each value is the matching base multiplied by
    /// the floor's multiplier, rounded down.
    /// </summary>
    private int[] CalculateStarBounty(FloorRewards.FloorRewardData floorReward)
    {
        int[] returnValues = new int[4];

        returnValues[0] = Mathf.FloorToInt((FloorRewardsData.RewardsBaseDatas.ZeroStar * floorReward.ZeroStarCashMultiplier));
        returnValues[1] = Mathf.FloorToInt((FloorRewardsData.RewardsBaseDatas.OneStar * floorReward.OneStarCashMultiplier));
        returnValues[2] = Mathf.FloorToInt((FloorRewardsData.RewardsBaseDatas.TwoStar * floorReward.TwoStarCashMultiplier));
        returnValues[3] = Mathf.FloorToInt((FloorRewardsData.RewardsBaseDatas.ThreeStar * floorReward.ThreeStarCashMultiplier));

        return returnValues;
    }

    /// <summary>
    /// The reciprocal of the divisor; a divisor of 4 gives 0.25. Unknown floors give 1, which means
    /// no reduction.
    /// </summary>
    public float GetReplayModifier(int districtNumber, int towerNumber, int floorNumber)
    {
        foreach (FloorRewards.TowerLookupData data in FloorRewardsData.AllFloorRewardDatas)
        {
            if (data.DistrictNumber == districtNumber)
            {
                foreach (FloorRewards.FloorLookupData innerData in data.TowerData)
                {
                    if (innerData.TowerNumber == towerNumber)
                    {
                        if (floorNumber <= innerData.FloorData.Count && innerData.FloorData[floorNumber - 1].FloorNumber == floorNumber)
                        {
                            return (1.0f / (float)innerData.FloorData[floorNumber - 1].ReplayDivisor);
                        }

                        foreach (FloorRewards.FloorRewardData specifiedFloorData in innerData.FloorData)
                        {
                            if (specifiedFloorData.FloorNumber == floorNumber)
                            {
                                return (1.0f / (float)specifiedFloorData.ReplayDivisor);
                            }
                        }
                    }
                }
            }
        }

        return 1.0f;
    }

    public float GetFailureModifier(int districtNumber, int towerNumber, int floorNumber)
    {
        foreach (FloorRewards.TowerLookupData data in FloorRewardsData.AllFloorRewardDatas)
        {
            if (data.DistrictNumber == districtNumber)
            {
                foreach (FloorRewards.FloorLookupData innerData in data.TowerData)
                {
                    if (innerData.TowerNumber == towerNumber)
                    {
                        if (floorNumber <= innerData.FloorData.Count && innerData.FloorData[floorNumber - 1].FloorNumber == floorNumber)
                        {
                            return (1.0f / (float)innerData.FloorData[floorNumber - 1].FailureDivisor);
                        }

                        foreach (FloorRewards.FloorRewardData specifiedFloorData in innerData.FloorData)
                        {
                            if (specifiedFloorData.FloorNumber == floorNumber)
                            {
                                return (1.0f / (float)specifiedFloorData.FailureDivisor);
                            }
                        }
                    }
                }
            }
        }

        return 1.0f;
    }

    public RecommendedGear GetRecommendedGear(int districtNumber, int towerNumber, int floorNumber)
    {
        foreach (DistrictRecommendedGear districtData in allRecommendedGearTypes)
        {
            if (districtData.district == districtNumber)
            {
                foreach (TowerRecommendedGear towerData in districtData.towerGears)
                {
                    if (towerData.tower == towerNumber)
                    {
                        foreach (RecommendedGear gearData in towerData.floorGears)
                        {
                            if (gearData.floor == floorNumber)
                            {
                                return gearData;
                            }
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// An empty tag gives 0 without logging. A known tattoo with no reward row for its tier also
    /// gives 0.
    /// </summary>
    public int GetTattooMoneyBonus(string tattooTag)
    {
        if (tattooTag == string.Empty)
        {
            return 0;
        }

        GearItem tattoo;
        if (FindGearItem(CustomisationPlayer.GearType.Tattoos, tattooTag, out tattoo))
        {
            foreach (ItemRewardData item in allItemRewardDatas)
            {
                if (item.vanity == VanityType.Tattoo && item.tierNumber == tattoo.vanityTier)
                {
                    return item.bonusCoin;
                }
            }
            return 0;
        }
        else
        {
            NTExtensions.LogErrorTime("Couldn't find tattoo: " + tattooTag);
            return 0;
        }
    }

	public float GetMaxGearDefence()
    {
        return maxGearDefence;
    }

    /// <summary>
    /// The floor of 1 means the maximum is at least 1 even when every clothing defence is lower, so
    /// dividing by it stays safe and ratios stay at or below their raw values.
    /// </summary>
    private void CalculateMaxGearDefence()
    {
        maxGearDefence = 1.0f;
        foreach (GearItem item in allClothingItemTypes)
        {
            maxGearDefence = Mathf.Max(item.defence, maxGearDefence);
        }
    }

	/// <summary>
	/// Only the first CustomisationMgr to wake survives: it sets the static flag, persists across
	/// scene loads, applies A/B test data and then tells listeners. Any later copy, such as one
	/// placed in a scene that is reloaded, destroys its whole game object. The flag is never reset,
	/// so a destroyed original is never replaced.
	/// </summary>
	void Awake()
	{
		if( ifone == true )
		{
			// destroy any customisation mgr that isn't the one created in the launcher scene (which persists across the main menu scenes)
			Destroy( this.gameObject );
		}
		else
		{
			ifone = true;
			DontDestroyOnLoad( this.gameObject );

			// NOTE: We could replace this with a listener per item, but it would generate a lot of custom event arguments...
			UpdateWithAbTestData();
			if( SwrveAnalyticsProvider.AbTestContainer != null )
			{
				SwrveAnalyticsProvider.AbTestContainer.AbTestDataChanged += UpdateWithAbTestData;
			}

			// Revive prices are adjusted once, here, by adding the A/B offset to each price. They
			// are not re-applied when A/B data changes, so calling this loop again would stack the
			// offset. For example, a price of 10 with an offset of -2 gives 8, and a second pass
			// would give 6.
			foreach( RevivePriceItem item in allRevivePriceItems )
			{
				int revivePrice = item.price;
                UpdateABTestItem_RevivePriceModifier(ref revivePrice);
				item.price = revivePrice;
			}

			// Listeners registered before this point are called once. Anything that subscribes
			// after Awake has run will not be called for this load.
			if( CustomisationLoaded != null )
			{
				CustomisationLoaded();
			}
		}
	}

	/// <summary>
	/// Only the persistent central instance forwards the scene-load event to its PlayMaker FSM. A
	/// duplicate that is about to be destroyed does not.
	/// </summary>
	void OnLevelWasLoaded()
	{
		if( GetFromCustomisationCentral() == this.GetComponent< CustomisationMgr >() )
		{
			this.GetComponent<PlayMakerFSM>().Fsm.Event( "waitrefursh" );
		}
	}

	void OnDestroy()
	{
		if( SwrveAnalyticsProvider.AbTestContainer != null )
		{
			SwrveAnalyticsProvider.AbTestContainer.AbTestDataChanged -= UpdateWithAbTestData;
		}
	}

	/// <summary>
	/// This flag is shared across scenes and marks that the persistent instance already exists.
	/// Awake depends on it being false only for the very first instance.
	/// </summary>
	static bool ifone = false;
	/// <summary>
	/// The steps in Start rely on data that loading has already added. Max defence must be computed
	/// from the loaded clothing list. Objective references must be unique, because Dictionary.Add
	/// throws on a duplicate key. ScoreManager receives the live lists rather than copies, so later
	/// Clear or Add calls are visible to it.
	/// </summary>
	void Start()
    {
        CalculateMaxGearDefence();
        foreach (ChallengeItem item in allObjectiveItems)
        {
            allObjectiveItemsDict.Add(item.Reference, item);
        }
        ScoreManager.Instance.KnownLootDrops = allEnemyLootTypes;
        ScoreManager.Instance.KnownFreeItems = allConsumableGroups;
	}

    /*** Localisation Functions ***/
    public static string GetLocalisedName( string key )
    {
		// The key and suffix are joined directly, so a key "Knife" looks up "KnifeName".
		return Localization.instance.Get( key + LocalisationSuffixName );
    }

    public static string GetLocalisedDescription( string key )
    {
		return Localization.instance.Get( key + LocalisationSuffixDescription );
    }

	/// <summary>
	/// This check only logs. It does not stop the duplicate from being added.
	/// </summary>
	void EnsureWeaponTagUniqueness( string newTag )
    {
        foreach (var weapon in allWeaponTypes)
        {
            if (weapon.uniqueTag == newTag)
            {
                NTExtensions.LogErrorTime( "The tag " + newTag + " already exists in the Weapon Types");
            }
        }
    }

	void EnsureGearTagUniqueness( string newTag, CustomisationPlayer.GearType gearType )
	{
		if( gearType == CustomisationPlayer.GearType.Clothing )
		{
			EnsureGearTagUniqueness( allClothingItemTypes, newTag );
		}
		else if( gearType == CustomisationPlayer.GearType.Accessories )
		{
			EnsureGearTagUniqueness( allAccessoryItemTypes, newTag );
		}
		else if( gearType == CustomisationPlayer.GearType.Tattoos )
		{
			EnsureGearTagUniqueness( allTattooItemTypes, newTag );
		}
		else
		{
			NTExtensions.LogErrorTime( "Unknown gear time asked for" );
			return;
		}
	}

	static void EnsureGearTagUniqueness( List< GearItem > myList, string newTag )
	{
		foreach( var gear in myList )
		{
			if( gear.uniqueTag == newTag )
			{
				NTExtensions.LogErrorTime( "The uniqueID " + newTag + " already exists in the Gear Types" );
			}
		}
	}

    /// <summary>
    /// Checks the base and every upgrade of every weapon, so attachment tags must be unique across
    /// the whole catalogue, not just per weapon.
    /// </summary>
    void EnsureWeaponAttachmentTagUniqueness( string newTag )
	{
		foreach( var weapon in allWeaponTypes )
		{
			foreach( var attachment in weapon.attachments )
			{
				if( attachment.uniqueTag == newTag )
				{
					NTExtensions.LogErrorTime( "The weapon attachment unique tag \"" + newTag + "\" exists already." );
				}
			}

			foreach( var upgrade in weapon.upgrades )
			{
				foreach( var attachment in upgrade.attachments )
				{
					if( attachment.uniqueTag == newTag )
					{
						NTExtensions.LogErrorTime( "The weapon attachment unique tag \"" + newTag + "\" exists already." );
					}
				}
			}
		}
	}

    /// <summary>
    /// Passes each shop item to the A/B container, which may change it in place. Accessories,
    /// attachments, patterns and bundles are not included. This runs in Awake and again whenever
    /// the A/B data changes.
    /// </summary>
    public void UpdateWithAbTestData()
    {
        if (SwrveAnalyticsProvider.AbTestContainer == null)
        {
            return;
        }
        foreach (var weapon in allWeaponTypes)
        {
            SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues( weapon );
            foreach (var upgrade in weapon.upgrades)
            {
                SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues( upgrade );
            }
        }
        var clothing = GetAllGearOfType( CustomisationPlayer.GearType.Clothing );
        foreach( var gearItem in clothing )
        {
            SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues( gearItem );
        }
        var tattoos = GetAllGearOfType( CustomisationPlayer.GearType.Tattoos );
        foreach( var gearItem in tattoos )
        {
            SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues( gearItem );
        }
        foreach (var dojo in allDojoSkillDatas)
        {
            foreach (var prop in dojo.proportions)
            {
                SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues( prop );
            }
        }
        foreach (var ammo in allAmmoItems)
        {
            SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues( ammo );
        }
        foreach (var group in allConsumableGroups)
        {
            foreach (var perk in group.consumables)
            {
                SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues( perk );
            }
        }
    }

    /// <summary>
    /// Adds the offset only when the test defines one. It returns whether the price changed.
    /// </summary>
    private bool UpdateABTestItem_RevivePriceModifier(ref int revivePrice)
    {
        if (SwrveAnalyticsProvider.AbTestContainer == null)
        {
            return false;
        }

        if (SwrveAnalyticsProvider.AbTestContainer.RevivePriceModifier.HasValue)
        {
            // add the price difference
            revivePrice += SwrveAnalyticsProvider.AbTestContainer.RevivePriceModifier.Value;
            return true;
        }
        else
        {
            // do not modify the price
            return false;
        }
    }
}

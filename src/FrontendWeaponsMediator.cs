/*
 * Runs the weapons shop screen. It tracks the weapon centred in the selection ribbon and which of
 * its levels is selected, prices that selection with any discounts, and turns purchase and equip
 * requests into calls on the persistent CustomisationPlayer state. Static weapon data comes from
 * CustomisationMgr through the nested ActiveShopItem, which maps a selection index to the base
 * weapon (0), an upgrade (1 to the upgrade count) or the bundle slot (one past that). UI pieces
 * register through the Register overloads and are then told about selection, price and ownership
 * changes. A pattern or attachment options mode changes what pricing, purchase and equip act on,
 * and the pedestal preview is rebuilt through CustomWeaponManager whenever the shown skin or
 * attachments change. Awake must run before any selection call, because it hands the manager and
 * player state to the active item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Frontend/Weapons Mediator")]
public class FrontendWeaponsMediator : MonoBehaviour, IFrontendShopMediator {
	/// <summary>
	/// Cached result of GetFromCustomisationCentral. It is reset to null on level load and on
	/// destroy, so a lookup after a scene change searches the scene again instead of returning a
	/// dead object.
	/// </summary>
	private static FrontendWeaponsMediator cachedStaticReference = null;

	public enum PurchaseResult {
		Success,
		Fail_NotEnoughCash,
		Fail_AmmoForUnownedWeapon,
		Fail_ErrorRefund,
	};

	/// <summary>
	/// GetInteractionStatus yields Locked, Soldout, Buyable, InsufficientStars, Equipped or
	/// Equippable. The pattern and attachment status checks yield Inactive, Equipped, Equippable or
	/// Buyable.
	/// </summary>
	public enum InteractionStatus {
		Locked,
		Equipped,
		Equippable,
		Soldout,
		Buyable,
		Inactive,
		InsufficientStars,
		Unlockable,
	};

	/// <summary>
	/// Worked out from two flags by GetOptionsActiveStatus. It decides whether prices, purchases
	/// and equips act on the weapon level, the selected pattern or the selected attachment.
	/// </summary>
	public enum OptionsActive {
		None,
		Attachments,
		Patterns,
	};

	public enum WeaponStatEnum {
		FirePower,
		AmmoClip,
		Range,
		RateOfFire,
	};
	
	public const int maxWeaponAmmo = 10;
	
	private CustomisationMgr customisationMgr;
	/// <summary>
	/// Fetched once in Awake and used for every ownership, equip, delivery and currency call in
	/// this class.
	/// </summary>
	private CustomisationPlayer playerInstanceState;

	public UIAtlas iconAtlas;
	public Transform weaponPedastal;
	/// <summary>
	/// The reference_ prices are refreshed by UpdatePriceValues each time the centred element is
	/// updated, so they follow the current selection, discounts and options mode.
	/// </summary>
	public int reference_GoldPrice { get; set; }
	public int reference_CoinPrice { get; set; }
	public int reference_StarPrice { get; set; }
	public int reference_PlayerStars { get; set; }
	/// <summary>
	/// Start of the current viewing stretch. TimeOnCurrentWeaponAnalytics subtracts it from the
	/// realtime clock, and it is reset whenever the weapon or level changes.
	/// </summary>
	private float currentWeaponSelectTime = 0f; // Time.realtimeSinceStartup

	public UIPanel priceDialogue;
	private UILabel upgradeLabel;
	public UIPanel statsPanelAmmo;
	public UIPanel levelPanel;
	public UIPanel statsPanelWeapon;
	public ParticleSystem purchaseSuccessFX;

	public UITweener starUnlockTween;
	public ParticleSystem starUnlockFX;

	/// <summary>
	/// Turned on while the ribbon is still scrolling so purchase input is blocked. It is turned off
	/// again only once the ribbon has settled and the item grid is populated.
	/// </summary>
	public GameObject purchaseBlockCollider;
	/// <summary>
	/// Passed to TriggerWeaponPurchaseTutorial each time the item grid finishes populating.
	/// </summary>
	public GameObject tutorialCompleteObject = null;

	/// <summary>
	/// Set by the prompt methods. OnWeaponMenuActivate centres the prompted weapon instead of the
	/// equipped one and then clears it, so a prompt lasts for one activation.
	/// </summary>
	public string promptedItem = string.Empty;
	public int promptedItemLevel = -1;
	public string promptedAttachment = string.Empty;
	/// <summary>
	/// Set by every prompt method. Other code reads it here and clears it with UnsuppressIGM.
	/// </summary>
	public bool DoesSuppressIGM() { return suppressIGM; }
	public void UnsuppressIGM() { suppressIGM = false; }
	
	/// <summary>
	/// Selection index within the active weapon: 0 is the base weapon, 1 to the upgrade count are
	/// upgrades, and one past that is the bundle. -1 means nothing is selected, which also stops
	/// time-on-item analytics from being sent.
	/// </summary>
	private int currentSelectedItemIndex = -1;
	private bool suppressIGM = false;
    private GameObject pedastalObject = null;
    private bool isMenuActive = false;
    /// <summary>
    /// Set on menu activation so Update keeps re-centring the active weapon until the ribbon's
    /// centred element matches it.
    /// </summary>
    private bool isUpdatingChildrenAfterActivation = false;
	
	/// <summary>
	/// Filled by ApplyDiscount. GetMoneyPrice uses the first entry that matches the weapon name and
	/// level, so a later duplicate has no effect on price.
	/// </summary>
	private List<Discount> discounts = new List<Discount>();
	private List<AttachmentDiscount> attachmentDiscounts = new List<AttachmentDiscount>();

    /// <summary>
    /// One weapon discount. goldDiscount and coinDiscount are fractions of the price, so 0.25 takes
    /// a quarter off.
    /// </summary>
    private class Discount
    {
        public string weaponName;
        public int weaponLevel;
        public bool isAmmo;
        public float goldDiscount;
        public float coinDiscount;

        /// <summary>
        /// The name is compared case-insensitively, while level and ammo flag must match exactly.
        /// ClearDiscount uses this to remove discounts after a delivery.
        /// </summary>
        public bool IsTheSame(string rhsWeaponName, int rhsWeaponLevel, bool rhsIsAmmo)
        {
            string tmp = this.weaponName.ToUpper();
            return
                rhsWeaponName.ToUpper() == tmp &&
                this.weaponLevel == rhsWeaponLevel &&
                this.isAmmo == rhsIsAmmo;
        }
    };

    /// <summary>
    /// Discount keyed by an attachment's unique tag. GetAttachmentPrice and IsAttachmentDiscounted
    /// compare it to the attachment's uniqueTag exactly.
    /// </summary>
    private class AttachmentDiscount
    {
        public string attachmentID;
        public float goldDiscount;
        public float coinDiscount;
    };

    /// <summary>
    /// View of one weapon type from CustomisationMgr plus the player's state for it. Index-taking
    /// accessors share one mapping: 0 reads the weapon type itself, i reads upgrades[i - 1], and
    /// upgrades.Count + 1 is the bundle slot. With 3 upgrades, indices 0 to 3 are the base and
    /// upgrades and 4 is the bundle. Most accessors use weaponType without a null check, so
    /// SetWeaponIfDifferent must have found the type first.
    /// </summary>
    private class ActiveShopItem
    {
		private CustomisationMgr.WeaponType weaponType = null;
		private CustomisationMgr.AmmoItem ammoItem = null;
		private CustomisationMgr daCMgr = null;
		private CustomisationPlayer daCPlayer = null;
        private string weaponName = string.Empty;

        /// <summary>
        /// Must be called before any lookup; the mediator does this in Awake.
        /// </summary>
        public void OnStart(CustomisationMgr customisationMgr, CustomisationPlayer playerState)
        {
            daCMgr = customisationMgr;
            daCPlayer = playerState;
        }

        /// <summary>
        /// True once SetWeaponIfDifferent has stored a weapon name, and false again after Clear.
        /// </summary>
        public bool IsSet()
        {
            return weaponName != string.Empty;
        }

		public void Clear()
		{
			weaponName = string.Empty;
			weaponType = null;
            ammoItem = null;
		}

        /// <summary>
        /// For ammo, the index is first remapped to an ammo level: 0 becomes level 1, an upgrade
        /// index becomes that upgrade's level, and the bundle index passes through unchanged. For
        /// weapons, the bundle index and a missing weapon type fall through to the empty string. So
        /// does an ammo level that has no ammo entry.
        /// </summary>
        public string GetSwrveID(int itemIndex, bool isAmmo) {
            if (isAmmo) {
                if (itemIndex > 0) {
                    int upgradeIndex = itemIndex - 1;
                    if (upgradeIndex < weaponType.upgrades.Count) {
                        itemIndex = weaponType.upgrades[upgradeIndex].level;
                    }
                } else {
                    itemIndex = 1;
                }

				CustomisationMgr.AmmoItem ammoItem;
                if (daCMgr.FindAmmoType(weaponName, itemIndex, out ammoItem)) {
						return ammoItem.swrveID;
                }
            } else {
				if (weaponType != null) {
					if (itemIndex == 0) {
						return weaponType.swrveID;
					} else {
						int upgradeIndex = itemIndex - 1;

						if (upgradeIndex == weaponType.upgrades.Count) { // For "Bundles"
						} else {
							CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgradeIndex];
							return upgrade.swrveID;
						}
					}
				}
            }

            return string.Empty;
        }

		/// <summary>
		/// Reloads the weapon type only when the name changes, and returns true only then, so
		/// callers can reset the selection and restart analytics timing. If the type is not found,
		/// the name is still stored, so IsSet is true while weaponType is null.
		/// </summary>
		public bool SetWeaponIfDifferent(string currentWeapon, int itemIndex)
		{
            if (currentWeapon != weaponName) {
                Clear();
                weaponName = currentWeapon;
                itemIndex += 1; // the DB assumes a weapon has an "existing" upgrade, but in the FMediator we allude to the base weapon being visible in the shopping menu as an equipable as well

                if (!daCMgr.FindWeaponType(currentWeapon, out weaponType)) {
                    NTExtensions.LogErrorTime("Could not find the source data structure for the weapon type \"" + currentWeapon + "\"");
                }

                return true;
            }

            return false;
		}

		public string GetPrefabName(int itemIndex)
		{
			if (itemIndex == 0) {
				return weaponType.weaponPrefab;
			}
			else {
				int upgradeIndex = itemIndex - 1;
				if (upgradeIndex == weaponType.upgrades.Count) { // For "Bundles" and extra items appearing in the weapons shopping menu
				} else {
					CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgradeIndex];
					return upgrade.upgradePrefab;
				}
			}
            return weaponType.GetWeaponBundle().weaponPrefab; // this was done because the prefab can be reused for most-all bundles
		}

		/// <summary>
		/// The bundle slot gets a transform built from two zero vectors and two scales of 1.
		/// </summary>
		public CustomisationMgr.WeaponFrontendTransform GetFrontendTransform(int itemIndex)
		{
			if (itemIndex == 0) {
				return weaponType.frontendWeaponTransform;
			}
			else {
				int upgradeIndex = itemIndex - 1;
				if (upgradeIndex == weaponType.upgrades.Count) { // For "Bundles"
				} else {
					CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgradeIndex];
					return upgrade.frontendWeaponTransform;
				}
			}
			return new CustomisationMgr.WeaponFrontendTransform(Vector3.zero, Vector3.zero, 1f, 1f);
		}

		/// <summary>
		/// The index is ignored, because every slot of the active item shares one weapon name.
		/// </summary>
		public string GetWeaponName(int itemIndex)
		{
			return weaponName;
		}

		/// <summary>
		/// True only for upgrades.Count + 1; with 3 upgrades that is index 4. A missing weapon type
		/// gives false, which keeps callers such as IsWeaponEquipped from dereferencing null.
		/// </summary>
		public bool IsBundle(int itemIndex)
		{
            if (weaponType == null) return false;

			int upgradeIndex = itemIndex - 1;
			return upgradeIndex == weaponType.upgrades.Count;
		}

		/// <summary>
		/// Counts the base weapon and the upgrades not marked hiddenInShop, plus one if the type
		/// has a bundle. Example: a visible base, three upgrades with one hidden, and a bundle give
		/// 1 + 2 + 1 = 4. Returns zero when no weapon type is loaded.
		/// </summary>
		public int GetNumSelectionItems()
		{
			if (weaponType != null) {
				int numOptions = 0;
				if (!weaponType.hiddenInShop)
					++numOptions;

				foreach (CustomisationMgr.WeaponUpgrade upgrade in weaponType.upgrades) {
					if (!upgrade.hiddenInShop)
						++numOptions;
				}

                return numOptions + ((weaponType.GetWeaponBundle() != null) ? 1 : 0);
			}
			return 0;
		}

		/// <summary>
		/// Checks coins, then stars, then gold, so isCoins wins if both flags are set. The bundle
		/// slot reads the bundle's prices. A negative price is returned as it is, and GetMoneyPrice
		/// then skips discounting it.
		/// </summary>
		public int GetPrice(bool isCoins, int itemIndex, bool isStars)
		{
			if (itemIndex == 0) {
				if (isCoins)
					return weaponType.coinPrice;
				else if (isStars)
					return weaponType.starPrice;
				else
                    return weaponType.goldPrice;
			}
			else {
				int upgradeIndex = itemIndex - 1;
                if (upgradeIndex == weaponType.upgrades.Count) { // For "Bundles" and extra items appearing in the weapons shopping menu
                    CustomisationMgr.WeaponBundle bundle = weaponType.GetWeaponBundle();
                    if (isCoins)
                        return bundle.coinPrice;
                    else if (isStars)
                        return bundle.starPrice;
                    else
                        return bundle.goldPrice;
                }

				CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgradeIndex];
				if (isCoins)
					return upgrade.coinPrice;
				else if (isStars)
					return upgrade.starPrice;
				else
					return upgrade.goldPrice;
			}
		}

        /// <summary>
        /// XP granted on purchase, read from the base, upgrade or bundle entry using the shared
        /// index mapping.
        /// </summary>
        public float GetPurchaseXPBonus(int itemIndex)
        {
            if (itemIndex == 0) {
				return weaponType.purchaseXPBonus;
            }
            else {
				int upgradeIndex = itemIndex - 1;
                if (upgradeIndex == weaponType.upgrades.Count) { // For "Bundles" and extra items appearing in the weapons shopping menu
                    return weaponType.GetWeaponBundle().purchaseXPBonus;
                }

				CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgradeIndex];
                return upgrade.purchaseXPBonus;
            }
        }

		public bool IsComingSoon(int itemIndex)
		{
			if (itemIndex == 0) {
				return weaponType.comingSoon;
			}
			else {
				int upgradeIndex = itemIndex - 1;
				if (upgradeIndex == weaponType.upgrades.Count) { // For "Bundles" and extra items appearing in the weapons shopping menu
					return weaponType.GetWeaponBundle().comingSoon;
				} else {
					CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgradeIndex];
					return upgrade.comingSoon;
				}
			}
		}

        /// <summary>
        /// Unlike most accessors, this one range-checks the upgrade index. The bundle slot or a
        /// negative index logs a warning and gets a new empty list instead of throwing.
        /// </summary>
        public List<CustomisationMgr.WeaponPattern> GetWeaponPatterns(int itemIndex)
        {
            if (itemIndex == 0) {
				return weaponType.patterns;
            }
            else {
				int upgradeIndex = itemIndex - 1;
                if (upgradeIndex >= 0 && upgradeIndex < weaponType.upgrades.Count) {
					CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgradeIndex];
                    return upgrade.patterns;
                }
            }

            NTExtensions.LogWarningTime("Someone asked for Weapon Patterns when it didn't make sense to do so.");
            return new List<CustomisationMgr.WeaponPattern>();
        }

		/// <summary>
		/// Only the upper bound is checked, so the bundle slot gets an empty list with a warning.
		/// </summary>
		public List<CustomisationMgr.WeaponAttachment> GetWeaponAttachments(int itemIndex)
		{
			if (itemIndex == 0) {
				return weaponType.attachments;
			} else {
				int upgradeIndex = itemIndex - 1;
				if (upgradeIndex < weaponType.upgrades.Count) {
					CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgradeIndex];
					return upgrade.attachments;
				}
			}

			NTExtensions.LogWarningTime("Someone asked for Weapon Attachments when it didn't make sense to do so");
			return new List<CustomisationMgr.WeaponAttachment>();
		}

        /// <summary>
        /// The first pattern's uniqueTag is treated as the default. The result is empty when the
        /// slot has no patterns.
        /// </summary>
        public string GetDefaultWeaponPattern(int itemIndex)
        {
            List<CustomisationMgr.WeaponPattern> patterns = GetWeaponPatterns(itemIndex);
            if (patterns.Count > 0)
                return patterns[0].uniqueTag;
            return string.Empty;
        }

		/// <summary>
		/// Rejects negative indices with an error log before it asks the player state by weapon
		/// uniqueTag and level. The three methods that follow use the same guard.
		/// </summary>
		public bool IsWeaponPatternEquipped(int itemIndex, string patternUniqueTag)
		{
			if (itemIndex < 0) {
				NTExtensions.LogErrorTime("ASSERT FAILURE ");
				return false;
			}
			return daCPlayer.IsWeaponPatternEquipped(weaponType.uniqueTag, itemIndex, patternUniqueTag);
		}

		public bool IsWeaponAttachmentEquipped(int itemIndex, string attachmentUniqueTag)
		{
			if (itemIndex < 0) {
				NTExtensions.LogErrorTime("ASSERT FAILURE");
				return false;
			}
			return daCPlayer.IsWeaponAttachmentEquipped(weaponType.uniqueTag, itemIndex, attachmentUniqueTag);
		}

		public bool IsWeaponPatternOwned(int itemIndex, string patternUniqueTag)
		{
			if (itemIndex < 0) {
				NTExtensions.LogErrorTime("ASSERT FAILURE");
				return false;
			}
			return daCPlayer.IsWeaponPatternOwned(weaponType.uniqueTag, itemIndex, patternUniqueTag);
		}

		public bool IsWeaponAttachmentOwned(int itemIndex, string attachmentUniqueTag)
		{
			if (itemIndex < 0) {
				NTExtensions.LogErrorTime("ASSERT FAILURE");
				return false;
			}
			return daCPlayer.IsWeaponAttachmentOwned(weaponType.uniqueTag, itemIndex, attachmentUniqueTag);
		}

		/// <summary>
		/// Ammo held for the active weapon at the given level, as counted by the player state.
		/// </summary>
		public int GetOwnedAmmo(int itemIndex)
		{
			return daCPlayer.GetWeaponUses(weaponName, itemIndex);
		}

		public int GetWeaponAmmo(string inWeaponName, int level){
			
			return daCPlayer.GetWeaponUses(inWeaponName, level);
		}
		/// <summary>
		/// Max clip from the player's weapon stats plus the player's ammo pool modifier. A stats
		/// maxClip of 6 with a modifier of 2 gives 8.
		/// </summary>
		public int GetWeaponMaxAmmo(string inWeaponName,int level)
		{
            CustomisationMgr.WeaponStats stats = daCPlayer.GetWeaponStats(inWeaponName, level);
            int maxClip = stats.maxClip;
            maxClip += daCPlayer.GetAmmoPoolModifier();
            return maxClip;
		}
		
		public int GetWeaponInitialAmmo(string inWeaponName, int level){
			return daCPlayer.GetInitialAmmo(inWeaponName, level);
		}

		/// <summary>
		/// Uses the same ammo-level remapping as GetSwrveID. With index 2 and upgrades[1].level
		/// equal to 3, the ammo entry for level 3 is read. Returns 0 when no ammo entry exists.
		/// </summary>
		public int GetExtraAmmo(int itemIndex)
		{

            if (itemIndex > 0) { // Adjust for the non-existant bundle items (ammo bundles)
                int upgradeIndex = itemIndex - 1;
				if (upgradeIndex < weaponType.upgrades.Count) {
					itemIndex = weaponType.upgrades[upgradeIndex].level;
                }
            }
            else {
                itemIndex = 1;
            }

			CustomisationMgr.AmmoItem ammoItem;
			if (daCMgr.FindAmmoType(weaponName, itemIndex, out ammoItem)) {
				return ammoItem.extraAmmo;
			}

			return 0;
		}

		/// <summary>
		/// A bundle purchase always uses the bundle's purchase sound and ignores isAmmo.
		/// </summary>
		public string GetPurchaseAudioName(int itemIndex, bool isAmmo)
		{
            if (itemIndex == 0) {
				return isAmmo ? weaponType.buyAmmoAudioName : weaponType.purchaseAudioName;
            } else {
				int upgradeIndex = itemIndex - 1;
                if (upgradeIndex == weaponType.upgrades.Count) { // For "Bundles" and extra items appearing in the weapons shopping menu
                    return weaponType.GetWeaponBundle().purchaseAudioName;
                }

				CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgradeIndex];
                return isAmmo ? upgrade.buyAmmoAudioName : upgrade.purchaseAudioName;
            }
        }

		/// <summary>
		/// Returns null for the bundle slot, which has no equip sound.
		/// </summary>
		public string GetEquipAudioName(int itemIndex)
		{
			if (itemIndex == 0) {
				return weaponType.equipAudioName;
			} else {
				int upgradeIndex = itemIndex - 1;
				if (upgradeIndex == weaponType.upgrades.Count) { // For "Bundles" and extra items appearing in the weapons shopping menu
					return null;
				}
				
				CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgradeIndex];
				return upgrade.equipAudioName;
			}
		}

        /// <summary>
        /// Static, so the missing-type error in IsABundleOwned is logged only once per program run.
        /// </summary>
        private static bool isABundleOwned_Error_Once = true;
        /// <summary>
        /// A bundle counts as owned once the weapon's highest level, the index equal to the upgrade
        /// count, is owned. An unknown weapon name gives false.
        /// </summary>
        public static bool IsABundleOwned(string bundleWeaponName, CustomisationMgr daCMgr, CustomisationPlayer daCPlayer) 
        {
            CustomisationMgr.WeaponType daType;
            if (daCMgr.FindWeaponType(bundleWeaponName, out daType)) {
                return daCPlayer.IsWeaponUpgradeOwned(daType.uniqueTag, daType.upgrades.Count);
            } else {
                // Should never happen, so put out an error
                if (isABundleOwned_Error_Once) {
                    NTExtensions.LogErrorTime("Asked for a weapon bundle (\"" + bundleWeaponName + "\") that doesn't match a weapon type");
                    isABundleOwned_Error_Once = false;
                }
				return false;
            }
        }

		/// <summary>
		/// Remaps the index to an ammo level like GetExtraAmmo, then takes only the coin price and
		/// the ID from the ammo entry; the gold and star outputs are set to zero. Returns false,
		/// with every price zero and an empty ID, when no ammo entry matches.
		/// </summary>
		public bool GetAmmoPrice(int itemIndex, out int coinPrice, out int goldPrice, out int starPrice, out string AmmoSwriveID)
		{
		
            if (itemIndex > 0) { // Adjust for the non-existant bundle items (ammo bundles)
                int upgradeIndex = itemIndex - 1;
				if (upgradeIndex < weaponType.upgrades.Count) {
					itemIndex = weaponType.upgrades[upgradeIndex].level;
                }
            } else {
                itemIndex = 1;
            }

            goldPrice = 0;
			starPrice = 0;
			
            AmmoSwriveID = string.Empty;
			CustomisationMgr.AmmoItem ammoItem;
			if (daCMgr.FindAmmoType (weaponName, itemIndex, out ammoItem)) {
				AmmoSwriveID = ammoItem.swrveID;
				coinPrice = ammoItem.coinPrice;
				return true;
			}
			
			coinPrice = 0;

			// Error
			return false;
		}
		public string getAmmonSwriveID(int itemIndex)
		{
			if (itemIndex > 0) { // Adjust for the non-existant bundle items (ammo bundles)
				int upgradeIndex = itemIndex - 1;
				if (upgradeIndex < weaponType.upgrades.Count) {
					itemIndex = weaponType.upgrades[upgradeIndex].level;
				}
			} else {
				itemIndex = 1;
			}
			
			CustomisationMgr.AmmoItem ammoItem;
			if (daCMgr.FindAmmoType (weaponName, itemIndex, out ammoItem)) {

			}

			return string.Empty;
		}
	};
	/// <summary>
	/// Holds the weapon currently in view. It is cleared on menu deactivation, so the next
	/// SetWeaponIfDifferent call reloads it.
	/// </summary>
	private ActiveShopItem activeItem = new ActiveShopItem();
	
	/// <summary>
	/// Rows register and unregister themselves. TriggerWeaponPurchaseTutorial walks this list.
	/// </summary>
	private List<FrontendWeaponsRow> weaponRowElements = new List<FrontendWeaponsRow>();
    private FrontendWeaponsSelectionPopulator populator = null;
	private FrontendWeaponsAmmoForUnownedWeaponPanel ammoForUnownedWeaponPanel = null;
	private FrontendWeaponsItemPopulator itemPopulator = null;
	private FrontendWeaponsPatternsPopulator patternPopulator = null;
	private FrontendWeaponsAttachmentsPopulator attachmentPopulator = null;
    private FrontendWeaponsCustomisationInformationPanel customisationInfo = null;
    private FrontendWeaponsDiscreteScrollPips selectScrollPips = null;
    private FrontendWeaponsItemArrows upperSelectionArrow = null;
    private FrontendWeaponsItemArrows lowerSelectionArrow = null;
    private AudioClip purchaseAudioClip = null;
    private AudioClip equipAudioClip = null;
    /// <summary>
    /// Set only by SetUsingInfiniteRibbon, together with populator. Update relies on that pairing
    /// when it reads the centred element.
    /// </summary>
    private bool isInfiniteRibbon = false;
	
	/// <summary>
	/// -1 means no pattern or attachment is picked. In that case GetMoneyPrice returns -1 and the
	/// status methods return Inactive. Each index is reset to -1 when its option panel is switched
	/// off.
	/// </summary>
	private int selectedPatternIndex = -1;
	private int selectedAttachmentIndex = -1;	
	private bool isOptionPatternsActive = false;
	private bool isOptionAttachmentsActive = false;
	
    private FrontendStarRewardMediator starMediator;


    /// <summary>
    /// Finds the mediator on the CustomisationCentral object once and caches it. If the object or
    /// component is missing, it logs an error, returns null and searches again on the next call.
    /// </summary>
    public static FrontendWeaponsMediator GetFromCustomisationCentral()
    {
        if (cachedStaticReference == null) {
            string CustomisationCentralName = "CustomisationCentral";
            GameObject customisationCentral = GameObject.Find(CustomisationCentralName);
            if (customisationCentral) {
                FrontendWeaponsMediator daMediator = customisationCentral.GetComponent<FrontendWeaponsMediator>();
                if (daMediator == null) {
                    NTExtensions.LogErrorTime("Found the \"" + CustomisationCentralName + "\" game object but it does not have a FrontendWeaponsMediator component on it");
                } else {
                    cachedStaticReference = daMediator;
                    return daMediator;
                }
            } else {
                NTExtensions.LogErrorTime("Could not find the \"" + CustomisationCentralName + "\" game object. It is created as part of the main menu");
            }
            return null;
        }

        return cachedStaticReference;
    }

    /// <summary>
    /// Called on level load and on destroy, so the cache never outlives the object it points to.
    /// </summary>
    private static void ClearLookupCache()
    {
        cachedStaticReference = null;
    }

    // PUBLIC
	void Awake()
	{
		// The active item needs the manager and player state before any menu callback queries it,
		// so they are wired here in Awake. The star mediator is fetched in Start, after other
		// objects' Awake has run.
		playerInstanceState = CustomisationPlayer.GetPersistentInstance();
		customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		activeItem.OnStart(customisationMgr, playerInstanceState);
    }
    void Start() {
        starMediator = FrontendStarRewardMediator.GetFromCustomisationCentral();
    }
	void Update()
	{
        // While centring after activation, the active weapon is pushed to the ribbon every frame
        // until the ribbon reports that same tag, compared case-insensitively, as centred. If the
        // ribbon reports nothing, the loop keeps going. Otherwise, with an infinite ribbon,
        // whatever the ribbon has centred becomes the active weapon.
        if (isMenuActive) {
            if (isUpdatingChildrenAfterActivation && activeItem.IsSet()) {
                this.UpdateChangingWeaponScreens(0);
                if (populator != null && activeItem.IsSet()) {
                    this.MoveToCenter(activeItem.GetWeaponName(0));

                    string centered;
                    if (populator.GetCenteredElementTag(out centered)) {
                        isUpdatingChildrenAfterActivation = activeItem.GetWeaponName(0)
                            .ToUpper() != centered.ToUpper();
                    } else {
                        isUpdatingChildrenAfterActivation = true;
                    }
                }
            } else {
                string centered;
                if (isInfiniteRibbon && populator.GetCenteredElementTag(out centered)) {
                    UpdateCenterElement(centered);
                }
            }
        }
    }

    void OnLevelWasLoaded() {   ClearLookupCache();    }
    void OnDestroy() {          ClearLookupCache();    }

    /// <summary>
    /// Switches Update into following the ribbon's centred element.
    /// </summary>
    public void SetUsingInfiniteRibbon(FrontendWeaponsSelectionPopulator whatPopulator) {
        populator = whatPopulator;
        isInfiniteRibbon = true;
    }
	
	public CustomisationMgr GetCustomisationMgr() { return customisationMgr; }
	
	/// <summary>
	/// Centres the prompted weapon if there is one, else the equipped one, and resets the selection
	/// to the base level. It then hands over to the re-centring loop in Update.
	/// </summary>
	public void OnWeaponMenuActivate()
	{
        // A fresh grid regenerate is flagged only on a normal open; a prompted open skips it.
        if (itemPopulator != null && promptedItem == string.Empty) {
            itemPopulator.isInitialRegenerate = true;
        }

        CustomisationPlayer playerState = CustomisationPlayer.GetPersistentInstance();
        string weaponTag = (promptedItem != string.Empty ? promptedItem : playerState.GetEquippedWeaponTag());
        if (weaponTag != string.Empty) {
            this.MoveToCenter(weaponTag);
        }

        this.UpdateChangingWeaponScreens(0);
		promptedItem = string.Empty;
        isUpdatingChildrenAfterActivation = true;
        isMenuActive = true;
	}
	
	/// <summary>
	/// Sends time-on-item analytics for the last selection and tears down the pedestal. It then
	/// sets the selection to -1, after which no time-on-item analytics are sent until something is
	/// selected again.
	/// </summary>
	public void OnWeaponMenuDeactivate()
	{
        isMenuActive = false;
		
		TimeOnCurrentWeaponAnalytics(activeItem.GetSwrveID(currentSelectedItemIndex, false));
        DestroyPedastalObject();
		currentSelectedItemIndex = -1;
        if (selectScrollPips != null) {
            selectScrollPips.OnSelectionChange(currentSelectedItemIndex);
        }

        // Always make sure we clean up after ourselves and re-equip the player's weapon in the game
        playerInstanceState.ConfigureInGameWeapon();

        // Clearing makes the next opening reload the weapon type, even if it is the same weapon.
        activeItem.Clear();
	}
	
	/// <summary>
	/// Only empties the lists; prices already shown are not recomputed here.
	/// </summary>
	public void ClearDiscounts()
	{
        discounts.Clear(); 
		attachmentDiscounts.Clear();
	}
	
	public void OnSelectorButtonClick(string weaponTag)
	{
        this.MoveToCenter(weaponTag);
    }

    private void MoveToCenter(string weaponTag)
    {
        if (populator != null) {
            populator.MoveElementToCenter(weaponTag);
        }

        this.UpdateCenterElement(weaponTag);
    }

    /// <summary>
    /// While the ribbon is still moving, the purchase blocker is enabled and nothing else happens.
    /// The call takes effect only once the populator reports it has settled, and Update keeps
    /// retrying until then.
    /// </summary>
    private void UpdateCenterElement(string weaponTag) {
        if (weaponTag == string.Empty) {
            NTExtensions.LogErrorTime("ASSERT: No unique tag should ever been an empty string");
        }

        if (populator != null && !populator.IsSettled()) {
            if (purchaseBlockCollider != null && !purchaseBlockCollider.activeSelf) {
                purchaseBlockCollider.SetActive(true);
            }
            return;
        }

        string oldID = activeItem.GetSwrveID(currentSelectedItemIndex, false);
        // A weapon change resets the selection to the base level and restarts the analytics clock.
        // The previous weapon's ID is read before the switch so its viewing time is credited to
        // it.
        if (activeItem.SetWeaponIfDifferent(weaponTag, currentSelectedItemIndex)) {
            if (currentSelectedItemIndex >= 0) {
				TimeOnCurrentWeaponAnalytics(oldID);
                currentSelectedItemIndex = 0;
            }
            
            currentWeaponSelectTime = Time.realtimeSinceStartup;
            UpdateChangingWeaponScreens(0);
        }

		// Runs even without a weapon change, so the reference prices pick up discount or mode
		// changes.
		UpdatePriceValues(currentSelectedItemIndex);

        // The blocker comes off only when the grid is populated as well as the ribbon settled.
        if (purchaseBlockCollider != null && purchaseBlockCollider.activeSelf && itemPopulator.IsGridPopulated == true) {
			purchaseBlockCollider.SetActive(false);
		}
    }

	/// <summary>
	/// All three prices are taken for currentSelectedItemIndex through GetMoneyPrice, so they
	/// include discounts and follow the active options mode. The player's star total is stored
	/// beside them.
	/// </summary>
	private void UpdatePriceValues(int currentItemIndex)
	{
        reference_GoldPrice = GetMoneyPrice(false, currentSelectedItemIndex, false);
        reference_CoinPrice = GetMoneyPrice(true, currentSelectedItemIndex, false);
        reference_StarPrice = GetMoneyPrice(false, currentSelectedItemIndex, true);
        reference_PlayerStars = SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount();
	}

    /// <summary>
    /// Reports time on the old selection and moves to itemIndex. It then re-registers the scroll
    /// pips with the new item count, because a different weapon can have a different number of
    /// slots.
    /// </summary>
    private void UpdateChangingWeaponScreens(int itemIndex)
    {
        if (currentSelectedItemIndex >= 0) {
			TimeOnCurrentWeaponAnalytics(activeItem.GetSwrveID(currentSelectedItemIndex, false));
        }

        currentWeaponSelectTime = Time.realtimeSinceStartup;

        currentSelectedItemIndex = itemIndex;

        int numItems = activeItem.GetNumSelectionItems();

        if (selectScrollPips != null) {
            selectScrollPips.OnRegister(numItems, currentSelectedItemIndex);
        }
        UpdateSelectionArrows(itemIndex, numItems);
	}

    /// <summary>
    /// Changes only the level within the same weapon. A repeat of the current index returns at
    /// once, so analytics and the star animation fire only on real changes.
    /// </summary>
    public void UpdateCenterSelectionItem(int itemIndex)
    {
        if (currentSelectedItemIndex == itemIndex) return;

        if (currentSelectedItemIndex >= 0) {
			TimeOnCurrentWeaponAnalytics(activeItem.GetSwrveID(currentSelectedItemIndex, false));
        }

        currentWeaponSelectTime = Time.realtimeSinceStartup;

        // Check if we should play the star animation
        if (activeItem != null) {
            // The star animation plays once per new star threshold. With 10 stars last animated
            // and 25 owned, a level costing 15 stars animates and raises the mark to 15, so a
            // 12-star level viewed later does not animate.
            int starPrice = activeItem.GetPrice(false, itemIndex, true);
            if (ShouldPlayStarAnimation(starPrice) && itemPopulator != null) {
                PlayStarAnimation(itemIndex);
                SetLastAnimatedStars(starPrice);
            }
        }

        currentSelectedItemIndex = itemIndex;
        if (selectScrollPips != null) {
            selectScrollPips.OnSelectionChange(currentSelectedItemIndex);
        }
        UpdateSelectionArrows(itemIndex, activeItem.GetNumSelectionItems());
    }

	/// <summary>
	/// Only stays longer than two seconds are reported. The district, tower and floor indices are
	/// sent as 1-based numbers.
	/// </summary>
	private void TimeOnCurrentWeaponAnalytics(string swrveID)
	{
		float timing = Time.realtimeSinceStartup - currentWeaponSelectTime;
        if (timing > 2.0f) {
			System.TimeSpan timeSpent = System.TimeSpan.FromSeconds(timing);
			AnalyticsSubmitter.Instance.Submit(new MenuItemAnalyticsEvent(swrveID, new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), new AnalyticsAttributes.TimeSpentInMenu(timeSpent), new AnalyticsAttributes.PlayerLevel(playerInstanceState.GetCurrentLevel()), new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1, SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1)));
        }
	}
	
    /// <summary>
    /// The lower arrow shows when there is a previous slot and the upper arrow when there is a next
    /// one. With 4 items at index 3, only the lower arrow shows.
    /// </summary>
    private void UpdateSelectionArrows(int itemIndex, int numItems)
    {
        if (lowerSelectionArrow != null) {
            NGUITools.SetActiveSelf(lowerSelectionArrow.gameObject, (itemIndex > 0));
        }
        if (upperSelectionArrow != null) {
            NGUITools.SetActiveSelf(upperSelectionArrow.gameObject, (itemIndex < numItems - 1));
        }
    }

    public string GetActiveItemPrefabName(int itemIndex)
    {
        return activeItem.GetPrefabName(itemIndex);
    }

    /// <summary>
    /// Always returns true; the name is empty if no weapon is active.
    /// </summary>
    public bool GetActiveItemGroup(out string activeWeapon)
    {
        activeWeapon = activeItem.GetWeaponName(0);
        return true;
    }

    public int GetCurrentWeaponAmmo()
    {
        return activeItem.GetOwnedAmmo(0);
    }

    
	public int GetWeaponAmmo(string weaponName, int level){
		return activeItem.GetWeaponAmmo(weaponName,level);
	}

	public int GetInitialWeaponAmmo(string weaponName, int index){
		return activeItem.GetWeaponInitialAmmo (weaponName, index);
	}

    public CustomisationMgr.WeaponStats GetCurrentSelectedWeaponStats()
    {
        // The selection index doubles as the level passed to the player's weapon stats.
        return playerInstanceState.GetWeaponStats(activeItem.GetWeaponName(currentSelectedItemIndex), currentSelectedItemIndex);
    }

    /// <summary>
    /// Matches the name case-insensitively and the level exactly. The discount's isAmmo flag plays
    /// no part in this match.
    /// </summary>
    private static bool DoesDiscountApply(Discount discount, ActiveShopItem item, int itemIndex)
    {
        return item.GetWeaponName(itemIndex).ToUpper() == discount.weaponName.ToUpper() && itemIndex == discount.weaponLevel;
    }

    /// <summary>
    /// With ifammon set, it returns the ammo price: coins when the ammo's coin price is positive,
    /// otherwise the gold value from GetAmmoPrice. Otherwise the result follows the options mode:
    /// the discounted level price, the selected pattern's raw price, or the selected attachment's
    /// discounted price. It returns -1 when no pattern or attachment is selected in that mode.
    /// </summary>
    public int GetMoneyPrice(bool isCoins, int itemIndex, bool isStars, bool ifammon = false) {
        if (ifammon) {
			int coinPrice, goldPrice, starPrice;
			string	AmmodSwriveID;
            GetAmmoPrice(itemIndex, out coinPrice, out goldPrice, out starPrice, out AmmodSwriveID);
			bool usesCoins = coinPrice > 0;
			return usesCoins ? coinPrice : goldPrice;
        }
		
        OptionsActive activeState = GetOptionsActiveStatus();
        if (activeState == OptionsActive.None) {
			for (int d=0; d<discounts.Count; ++d) {
                Discount discount = discounts[d];
				if (DoesDiscountApply(discount, activeItem, itemIndex)) {
					int price = activeItem.GetPrice(isCoins, itemIndex, isStars);
					// Star prices are never discounted.
					if (isStars) {
						return price;
					} else if (price >= 0) {
                        // The discount is rounded up and the result floored at 1. Price 150 with
                        // 0.25 gives CeilToInt(37.5) = 38 and a price of 112; a full discount on
                        // 50 gives 1, not 0.
                        int discountAmount = Mathf.CeilToInt(price * (isCoins ? discount.coinDiscount : discount.goldDiscount));
						return Mathf.Max(1, price - discountAmount);
					}
				}
			}

			// No discount (or error)
			return activeItem.GetPrice(isCoins, itemIndex, isStars);
        } else if (activeState == OptionsActive.Patterns) {
            if (selectedPatternIndex == -1) {
                return -1;
            }

            List<CustomisationMgr.WeaponPattern> patternList = GetCurrentSelectedPatterns();
			CustomisationMgr.WeaponPattern currentPattern = patternList[selectedPatternIndex];

			return isCoins ? currentPattern.coinPrice : currentPattern.goldPrice;
		} else if (activeState == OptionsActive.Attachments) {
			if (selectedAttachmentIndex == -1) {
				return -1;
			}
			
			List<CustomisationMgr.WeaponAttachment> attachmentList = GetCurrentSelectedAttachments();
			CustomisationMgr.WeaponAttachment currentAttachment = attachmentList[selectedAttachmentIndex];
			
			return GetAttachmentPrice(isCoins, currentAttachment);
        } else { // Shouldn't happen
            NTExtensions.LogErrorTime("Unknown enum: " + activeState.ToString());
            return 0;
        }
    }

	/// <summary>
	/// Uses the first attachment discount whose ID equals the attachment's uniqueTag, with the same
	/// round-up and floor-at-1 rule as weapon discounts. Negative prices are returned without
	/// discount.
	/// </summary>
	private int GetAttachmentPrice(bool isCoins, CustomisationMgr.WeaponAttachment currentAttachment)
	{
		int price = (isCoins ? currentAttachment.coinPrice : currentAttachment.goldPrice);
		for (int i=0; i<attachmentDiscounts.Count; ++i) {
			AttachmentDiscount discount = attachmentDiscounts[i];

			if (discount.attachmentID == currentAttachment.uniqueTag && price >= 0) {
				int discountAmount = Mathf.CeilToInt(price * (isCoins ? discount.coinDiscount : discount.goldDiscount));
				return Mathf.Max(1, price - discountAmount);
			}
		}
		
		// No discount (or error)
		return price;
	}

    /// <summary>
    /// Coroutine that reports a purchase through the player's GoNetToTestBuy. The price multiplier
    /// is (100 - discount percent) / 100, so a 25% coin discount sends 0.75 and no discount sends
    /// 1. The attachment discount is consulted only when the weapon figure came out as 0. The ID
    /// sent is the ammo ID, the selected pattern or attachment ID, or the level's weapon ID,
    /// depending on isAmmo and the options mode.
    /// </summary>
    public IEnumerator WaitGetWWWmessage(bool isCoins, int itemIndex, float purchaseAudioDelay, bool isStars = false, bool isAmmo = false)
    {
		int coinDiscount = 0, goldDiscount = 0;
		IsDiscounted(itemIndex, out coinDiscount, out goldDiscount);

		float discountPercent = 0f;
		if (isCoins) {
			discountPercent = 100 - coinDiscount;
		} else {
			discountPercent = 100 - goldDiscount;
		}

		if (discountPercent == 0f && IsAttachmentDiscounted(out coinDiscount, out goldDiscount)) {
			if (isCoins) {
				discountPercent = 100 - coinDiscount;
			} else {
				discountPercent = 100 - goldDiscount;
			}
		}

		string ThisBuyItemSwriveID = null;
		if(isAmmo){
			int coinPrice, goldPrice, starPrice;
			string Ammon_SwriveID;
			GetAmmoPrice (itemIndex, out coinPrice, out goldPrice, out starPrice, out Ammon_SwriveID);
			Debug.Log("这里是武器子弹的"+Ammon_SwriveID);
			ThisBuyItemSwriveID = Ammon_SwriveID;
		}
		OptionsActive currentPurchaseModes = GetOptionsActiveStatus();

		if (isAmmo) {
		} else if (currentPurchaseModes == OptionsActive.Patterns) {
			CustomisationMgr.WeaponPattern thePattern = activeItem.GetWeaponPatterns(currentSelectedItemIndex)[selectedPatternIndex];
			ThisBuyItemSwriveID = thePattern.swrveID;
			Debug.Log(thePattern.swrveID);
		} else if (currentPurchaseModes == OptionsActive.Attachments) {
			CustomisationMgr.WeaponAttachment theAttachment = activeItem.GetWeaponAttachments(currentSelectedItemIndex)[selectedAttachmentIndex];
			ThisBuyItemSwriveID = theAttachment.swrveID;
		} else { 
            ThisBuyItemSwriveID =  activeItem.GetSwrveID(itemIndex, false);
		}

		yield return StartCoroutine(playerInstanceState.GoNetToTestBuy("http://203.0.113.10/FightBack_server/count_coin/game_main.php", ThisBuyItemSwriveID, (isCoins ? "coin":"gold" ), "360", discountPercent / 100f));
    }

    // Private
    #region purchase
    public PurchaseResult RequestPurchase(bool isCoins, int itemIndex, float purchaseAudioDelay, bool isStars = false, bool isAmmo = false)
    {
        // Takes the price from GetMoneyPrice, replaced by the ammo price for ammo, and charges it
        // through AttemptPurchase; a false result is reported as Fail_NotEnoughCash. On success,
        // delivery follows the options mode. In None mode a bundle, ammo or weapon level is
        // delivered; otherwise the selected pattern or attachment of the current level is
        // delivered.
        int price = GetMoneyPrice(isCoins, itemIndex, isStars);
        
			string ThisBuyItemSwriveID = null;
		if(isAmmo){
			int coinPrice, goldPrice, starPrice;
			string Ammon_SwriveID;
			GetAmmoPrice (itemIndex, out coinPrice, out goldPrice, out starPrice, out Ammon_SwriveID);
			Debug.Log("这里是武器子弹的"+Ammon_SwriveID);
			ThisBuyItemSwriveID = Ammon_SwriveID;
			bool usesCoins = coinPrice > 0;
			price = usesCoins ? coinPrice : goldPrice;
		}


        OptionsActive currentPurchaseModes = GetOptionsActiveStatus();

		if (isAmmo) {
		} else if (currentPurchaseModes == OptionsActive.Patterns) {
			CustomisationMgr.WeaponPattern thePattern = activeItem.GetWeaponPatterns(currentSelectedItemIndex)[selectedPatternIndex];
			ThisBuyItemSwriveID = thePattern.swrveID;
		} else if (currentPurchaseModes == OptionsActive.Attachments) {
			CustomisationMgr.WeaponAttachment theAttachment = activeItem.GetWeaponAttachments(currentSelectedItemIndex)[selectedAttachmentIndex];
			ThisBuyItemSwriveID = theAttachment.swrveID;
		} else { 
            ThisBuyItemSwriveID =  activeItem.GetSwrveID(itemIndex, false);
		}

        // Money is taken before delivery. The final else branch gives it back through a coroutine
        // when the mode is none of the handled ones.
        bool purchaseCompleted = playerInstanceState.AttemptPurchase(price, isCoins, isStars);
        if (purchaseCompleted) {
            // First off, always play the purchase FX
            PlayPurchaseEffect();

            OptionsActive currentMode = GetOptionsActiveStatus();
            if (currentMode == OptionsActive.None) {
                // Attempt to play the audio file for purchase
                string purchaseAudioName = activeItem.GetPurchaseAudioName(itemIndex, isAmmo);
                // The sound is loaded by resource name and played after purchaseAudioDelay through
                // Invoke. The clip waits in purchaseAudioClip until then.
                Object purchaseAudioObj = Resources.Load(purchaseAudioName);
                if (purchaseAudioObj != null) {
                    purchaseAudioClip = purchaseAudioObj as AudioClip;
                    Invoke("PlayPurchaseItemSound", purchaseAudioDelay);
                }

                // Then deliver the goods
                if (activeItem.IsBundle(itemIndex)) {
                    NotifyEventDistributorBundle();
                    DeliverWeaponBundle(activeItem.GetWeaponName(itemIndex));
                    playerInstanceState.ApplyXPPurchaseBonus(activeItem.GetPurchaseXPBonus(itemIndex));
                    return PurchaseResult.Success;
                } else if (isAmmo) {
                    // Ammo delivery adds the remapped ammo entry's extraAmmo, and analytics report
                    // that count with the price charged.
                    int extraAmmo = activeItem.GetExtraAmmo(itemIndex);
                    DeliverWeaponAmmo(activeItem.GetWeaponName(itemIndex), itemIndex, extraAmmo);
                    playerInstanceState.ApplyXPPurchaseBonus(activeItem.GetPurchaseXPBonus(itemIndex));
                    string ammoSwriveID = activeItem.GetSwrveID(itemIndex, isAmmo);
                    AnalyticsSubmitter.Instance.SubmitAnyPurchase(AnalyticsSubmitter.PurchaseStatType.Gun_Ammo_Any, ammoSwriveID,
                        extraAmmo , isCoins , price, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop);
                    return PurchaseResult.Success;
                } else {
                    // A weapon purchase raises a purchase event carrying the level and delivers
                    // the level with the slot's first pattern as default. Analytics then get one
                    // unit at the charged price.
                    SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Weapon, itemIndex));
                    DeliverWeapon(activeItem.GetWeaponName(itemIndex), itemIndex, activeItem.GetPurchaseXPBonus(itemIndex), activeItem.GetDefaultWeaponPattern(itemIndex));
                    string purchasedItemSwriveID = activeItem.GetSwrveID(itemIndex, isAmmo);
                    AnalyticsSubmitter.Instance.SubmitAnyPurchase(AnalyticsSubmitter.PurchaseStatType.Gun_Any, purchasedItemSwriveID, 1, isCoins, price, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop); // send off analytics
                    if (FacebookProxy.Instance.IsLoggedIn) {
                        OpenGraphShopItem shopItem = new OpenGraphShopItem(purchasedItemSwriveID, OpenGraphShopItemType.Weapon);
                        shopItem.Buy();
                    }
                    return PurchaseResult.Success;
                }
            } else if (currentMode == OptionsActive.Patterns) {
                // Patterns and attachments are delivered for currentSelectedItemIndex, not for
                // itemIndex.
                CustomisationMgr.WeaponPattern purchasedPattern = activeItem.GetWeaponPatterns(currentSelectedItemIndex)[selectedPatternIndex];
                DeliverWeaponPattern(activeItem.GetWeaponName(currentSelectedItemIndex),
                    currentSelectedItemIndex, purchasedPattern.purchaseXPBonus, purchasedPattern.uniqueTag);
                AnalyticsSubmitter.Instance.SubmitGunUpgradePurchase(activeItem.GetSwrveID(currentSelectedItemIndex, false),
                    AnalyticsSubmitter.PurchaseStatType.Gun_Pattern_Any, purchasedPattern.swrveID, 1, isCoins, price, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop);
                return PurchaseResult.Success;
            } else if (currentMode == OptionsActive.Attachments) {
                CustomisationMgr.WeaponAttachment purchasedAttachment = activeItem.GetWeaponAttachments(currentSelectedItemIndex)[selectedAttachmentIndex];
                // The upgrade event carries the number of attachments owned before this one is
                // delivered.
                int attachCount = playerInstanceState.GetWeaponAttachmentsOwnedCount(activeItem.GetWeaponName(currentSelectedItemIndex), currentSelectedItemIndex);
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Upgrade, GameplayEvent.PurchasedThing.Weapon, attachCount));
                DeliverWeaponAttachment(activeItem.GetWeaponName(currentSelectedItemIndex),
                    currentSelectedItemIndex, purchasedAttachment.purchaseXPBonus, purchasedAttachment.uniqueTag);
                AnalyticsSubmitter.Instance.SubmitGunUpgradePurchase(activeItem.GetSwrveID(currentSelectedItemIndex, false),
                    AnalyticsSubmitter.PurchaseStatType.Gun_Attachment_Any, purchasedAttachment.swrveID, 1, isCoins, price, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop);
                return PurchaseResult.Success;
            } else {
                NTExtensions.LogErrorTime("Something unexpected happened and your money is refunded");
                // Refund the player, this shouldn't happen
                if (isCoins) {
                    StartCoroutine(playerInstanceState.AddCoinEarned(price));
                } else {
                    StartCoroutine(playerInstanceState.AddGoldEarned(price));
                }
                return PurchaseResult.Fail_ErrorRefund;
            }
        } else {
            return PurchaseResult.Fail_NotEnoughCash;
        }
    }

    /// <summary>
    /// Invoked by name from RequestPurchase. It clears the clip after playing it.
    /// </summary>
    private void PlayPurchaseItemSound() {
        NGUITools.PlaySound(purchaseAudioClip);
        purchaseAudioClip = null;
    }

    /// <summary>
    /// Bundle delivery raises one purchase event and two upgrade events.
    /// </summary>
    private void NotifyEventDistributorBundle() {
        SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Weapon, 0));
        SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Upgrade, GameplayEvent.PurchasedThing.Weapon, 1));
        SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Upgrade, GameplayEvent.PurchasedThing.Weapon, 4));
    }
    #endregion

    /// <summary>
    /// Equips the given level and plays its equip sound after the delay if the resource loads. It
    /// then tells the item populator so prices and states redraw. An equip failure is only logged;
    /// the sound and the refresh still happen.
    /// </summary>
    public void OnEquipCurrent(int itemIndex, float equipAudioDelay)
    {
        // NOTE - WIll need to pass down a higher level to equip weapon pattern as well
        if (!playerInstanceState.EquipWeapon(activeItem.GetWeaponName(itemIndex), itemIndex)) {
            NTExtensions.LogErrorTime("Was unable to equiped the weapon " + activeItem.GetWeaponName(itemIndex) + " level " + itemIndex);
        }

        string equipAudioName = activeItem.GetEquipAudioName(itemIndex);
        Object equipAudioObj = Resources.Load(equipAudioName);
        if (equipAudioObj != null) {
            equipAudioClip = equipAudioObj as AudioClip;
            Invoke("PlayEquipWeaponSound", equipAudioDelay);
        }

        itemPopulator.OnPriceStatusChange();
    }

	/// <summary>
	/// Equips the previewed pattern or attachment on the current level. Only a successful pattern
	/// equip refreshes the pattern populator, and in None mode nothing happens.
	/// </summary>
	public void OnEquipCurrentCustomisation()
	{
		OptionsActive currentMode = GetOptionsActiveStatus();
		if (currentMode == OptionsActive.Patterns) {
            CustomisationMgr.WeaponPattern thePattern = activeItem.GetWeaponPatterns(currentSelectedItemIndex)[selectedPatternIndex];
			if (!playerInstanceState.EquipWeaponPattern(activeItem.GetWeaponName(currentSelectedItemIndex), currentSelectedItemIndex, thePattern.uniqueTag)) {
				NTExtensions.LogErrorTime("Was unable to equip the weapon pattern: " + thePattern.localisationKey);
			} else {
				patternPopulator.OnEquippedStatusChange();
			}
		} else if (currentMode == OptionsActive.Attachments) {
			CustomisationMgr.WeaponAttachment theAttachment = activeItem.GetWeaponAttachments(currentSelectedItemIndex)[selectedAttachmentIndex];		
			if (!playerInstanceState.EquipWeaponAttachment(activeItem.GetWeaponName(currentSelectedItemIndex), currentSelectedItemIndex, theAttachment.uniqueTag)) {
				NTExtensions.LogErrorTime("Was upable to equip the weapon attachment: " + theAttachment.localisationKey);
			}
		}
    }

    private void PlayEquipWeaponSound() {
        NGUITools.PlaySound(equipAudioClip);
        equipAudioClip = null;
    }

    public bool IsWeaponEquipped(string uniqueTag)
    {
        return IsWeaponEquipped(uniqueTag, -1);
    }

	/// <summary>
	/// The bundle slot never counts as equipped. A negative level uses the player state's
	/// level-less check.
	/// </summary>
	public bool IsWeaponEquipped(string uniqueTag, int level)
    {
        // This is usually a bundle
        if (activeItem.IsBundle(level)) {
            return false;
        }

        if (level < 0) {
            return playerInstanceState.IsWeaponEquipped(uniqueTag);
        }
        return playerInstanceState.IsWeaponEquipped(uniqueTag, level);
    }

	public bool IsWeaponOwned(string uniqueTag)
    {
		return playerInstanceState.IsWeaponOwned(uniqueTag);
    }

    /// <summary>
    /// Delegates to the static bundle check, using this mediator's manager and player state.
    /// </summary>
    public bool IsBundleOwned(string weaponTag)
    {
        return ActiveShopItem.IsABundleOwned(weaponTag, customisationMgr, playerInstanceState);
    }

    /// <summary>
    /// The XP bonus and the purchase flag apply only when the player state accepts the level. The
    /// matching discount is cleared and the populator refreshed either way.
    /// </summary>
    public void DeliverWeapon(string weaponTag, int newLevel, float purchaseXPBonus, string defaultPatternTag) {
        if (playerInstanceState.AcceptWeaponLevel(weaponTag, newLevel, defaultPatternTag, true)) {
            playerInstanceState.ApplyXPPurchaseBonus(purchaseXPBonus);
            playerInstanceState.SetHasMadeWeaponPurchase(); // semi-kids feature
        }
        ClearDiscount(weaponTag, newLevel, false);
        if (itemPopulator != null) {
            itemPopulator.OnPriceStatusChange();
        }
    }
    /// <summary>
    /// Needs patternPopulator to be registered. Both effects run only if the player accepts the
    /// pattern.
    /// </summary>
    public void DeliverWeaponPattern(string weaponTag, int weaponLevel, float purchaseXPBonus, string weaponPatternTag) {
        if (playerInstanceState.AcceptWeaponPattern(weaponTag, weaponLevel, weaponPatternTag)) {
            playerInstanceState.ApplyXPPurchaseBonus(purchaseXPBonus);
            patternPopulator.OnOwnedStatusChange();
        }
    }
    public void DeliverWeaponAttachment(string weaponTag, int weaponLevel, float purchaseXPBonus, string weaponAttachmentTag) {
        if (playerInstanceState.AcceptWeaponAttachment(weaponTag, weaponLevel, weaponAttachmentTag)) {
            playerInstanceState.ApplyXPPurchaseBonus(purchaseXPBonus);
            if (customisationInfo != null) {
                customisationInfo.OnWeaponAttachmentInfoChange();
            }
            attachmentPopulator.OnOwnedStatusChange();
        }
    }

    /// <summary>
    /// Grants every level from the base (0) to the highest upgrade (the upgrade count) that the
    /// player does not own yet, each with that level's first pattern. With 3 upgrades, levels 0 to
    /// 3 are checked. The level-0 weapon discount is cleared and the populator refreshed only if
    /// something was granted.
    /// </summary>
    private void DeliverWeaponBundle(string weaponTag)
    {
        CustomisationMgr.WeaponType daType;
        if (customisationMgr.FindWeaponType(weaponTag, out daType)) {
            int bundleIndex = daType.upgrades.Count;
            bool hasDeliveredUnownedPattern = false;
            for (int i = 0; i < bundleIndex + 1; ++i) { // Go through all the upgrade levels including the base level ( + 1)
                if (!playerInstanceState.IsWeaponUpgradeOwned(weaponTag, i)) {
                    // Default patterns come from the active item, which is the bundle's weapon
                    // when the bundle is bought through RequestPurchase.
                    playerInstanceState.AcceptWeaponLevel(weaponTag, i, activeItem.GetDefaultWeaponPattern(i), true);
                    hasDeliveredUnownedPattern = true;
                }
            }
            if (hasDeliveredUnownedPattern) {
                ClearDiscount(weaponTag, 0, false);
                itemPopulator.OnPriceStatusChange();
            }
        } else {
            NTExtensions.LogErrorTime("Couldn't find a weapon \"" + weaponTag + "\" that is supposed to be in a bundle");
        }
    }

    /// <summary>
    /// The clip limit passed to the player state is computed for currentSelectedItemIndex, and the
    /// discount cleared is the level-0 ammo discount.
    /// </summary>
    private void DeliverWeaponAmmo(string weaponTag, int weaponLevel, int numAmmo)
    {
        CustomisationMgr.WeaponType weaponType;
        if (customisationMgr.FindWeaponType(weaponTag, out weaponType)) {
            playerInstanceState.AcceptWeaponAmmo(weaponTag, weaponLevel, numAmmo, GetAmmoMaxClip(weaponTag, currentSelectedItemIndex));
            ClearDiscount(weaponTag, 0, true);
            itemPopulator.OnPriceStatusChange();
        } else {
            // Should never happen, so put out an error
            NTExtensions.LogErrorTime("The weapon " + weaponTag + " can't be found.");
        }

    }

    private void RefreshPedastalObject(int itemIndex)
    {
    }

    /// <summary>
    /// Callback for CustomWeaponManager.LoadElementFor. It replaces the pedestal child with a fresh
    /// object named after the loaded weapon, sized and offset by the current level's frontend
    /// transform and turned 90 degrees about Y. The manager then applies the configured skin and
    /// attachments to it.
    /// </summary>
    private void AssembleWeapon(string weaponName, bool succeded)
    {
        if (pedastalObject != null) {
            NGUITools.Destroy(pedastalObject);
        }
                
        GameObject tmpChildObj = NGUITools.AddChild(weaponPedastal.gameObject);
		pedastalObject = tmpChildObj;
		pedastalObject.name = weaponName;

        CustomisationMgr.WeaponFrontendTransform weaponTransform = activeItem.GetFrontendTransform(currentSelectedItemIndex);
		pedastalObject.transform.localScale = new Vector3(weaponTransform.CustomisationScale, weaponTransform.CustomisationScale, weaponTransform.CustomisationScale);
		pedastalObject.transform.localPosition = weaponTransform.CustomisationOffset;
	    pedastalObject.transform.localRotation = Quaternion.AngleAxis(90.0f, Vector3.up);
        CustomWeaponManager.Instance.ApplyChangesTo(pedastalObject, weaponName);

		NGUITools.SetActive(pedastalObject, true);
    }

	/// <summary>
	/// Removes the displayed model and hides the PADLOCK child. It also unloads the manager's
	/// elements for the prefab at each selection index, so the next display loads them again.
	/// </summary>
	public void DestroyPedastalObject()
	{
		if (pedastalObject != null) {
			NGUITools.Destroy(pedastalObject);
			Transform padLock = weaponPedastal.FindChild("PADLOCK");
			if (padLock != null) {
				NGUITools.SetActive(padLock.gameObject, false);
			}
        }

        for (int i = 0; i < activeItem.GetNumSelectionItems(); ++i) {
            CustomWeaponManager.Instance.UnloadAllElementFor(activeItem.GetPrefabName(i));
        }
	}

	/// <summary>
	/// Customisation is offered only for levels the player owns, meaning Equipped or Equippable.
	/// </summary>
	public bool IsCurrentSelectedItemCustomisable()
	{
		int coinPrice, goldPrice, starPrice;
		InteractionStatus status = GetInteractionStatus(currentSelectedItemIndex, out coinPrice, out goldPrice, out starPrice);
		return status == InteractionStatus.Equipped || status == InteractionStatus.Equippable;
	}

	/// <summary>
	/// Patterns and attachments always come from the current level, so changing the level changes
	/// what the selection indices point into.
	/// </summary>
	public List<CustomisationMgr.WeaponPattern> GetCurrentSelectedPatterns()
    {
		return activeItem.GetWeaponPatterns(currentSelectedItemIndex);
    }

    public List<CustomisationMgr.WeaponAttachment> GetCurrentSelectedAttachments()
    {
		return activeItem.GetWeaponAttachments(currentSelectedItemIndex);
    }
	/// <summary>
	/// Finds the pattern by tag in the current level's list, and rebuilds the preview only when the
	/// index actually changes. An unknown tag sets the index to -1 without a rebuild.
	/// </summary>
	public void SetSelectedWeaponPattern(string patternUniqueTag)
	{
		List<CustomisationMgr.WeaponPattern> patternList = GetCurrentSelectedPatterns();

		int index = 0;
		foreach (CustomisationMgr.WeaponPattern pattern in patternList) {
			if (pattern.uniqueTag == patternUniqueTag) {
				bool isUnatachedPattern = (selectedPatternIndex != index);
				if (isUnatachedPattern) {
					selectedPatternIndex = index;
					OnDisplayWeaponSkinChange();
				}
				return;
			}
			++index;
		}
		selectedPatternIndex = -1;
	}

	/// <summary>
	/// Like SetSelectedWeaponPattern, except that the info panel is told about both a match and a
	/// miss, and a match rebuilds the preview with attachments.
	/// </summary>
	public void SetSelectedWeaponAttachment(string attachmentUniqueTag)
	{
		List<CustomisationMgr.WeaponAttachment> attachmentList = GetCurrentSelectedAttachments();

		int index = 0;
		foreach (CustomisationMgr.WeaponAttachment attachment in attachmentList) {
			if (attachment.uniqueTag == attachmentUniqueTag) {
				bool isUnatachedAttachment = (selectedPatternIndex != currentSelectedItemIndex);
				if (isUnatachedAttachment) {
					selectedAttachmentIndex = index;
					if (customisationInfo != null) {
						customisationInfo.OnWeaponAttachmentInfoChange ();
					}
					OnDisplayWeaponAttachmentChange();
				}
				return;
			}
			++index;
		}
		selectedAttachmentIndex = -1;
		if (customisationInfo != null) {
			customisationInfo.OnWeaponAttachmentInfoChange ();
		}
    }

	/// <summary>
	/// These four forward the current level to the active item, so they need a selection of 0 or
	/// more to return anything but false.
	/// </summary>
	public bool IsWeaponPatternEquipped(string patternUniqueTag)
	{
		return activeItem.IsWeaponPatternEquipped(currentSelectedItemIndex, patternUniqueTag);
	}

	public bool IsWeaponAttachmentEquipped(string attachmentUniqueTag)
	{
		return activeItem.IsWeaponAttachmentEquipped(currentSelectedItemIndex, attachmentUniqueTag);
	}

	public bool IsWeaponPatternOwned(string patternUniqueTag)
	{
		return activeItem.IsWeaponPatternOwned(currentSelectedItemIndex, patternUniqueTag);
	}

	public bool IsWeaponAttachmentOwned(string attachmentUniqueTag)
	{
		return activeItem.IsWeaponAttachmentOwned(currentSelectedItemIndex, attachmentUniqueTag);
	}

	/// <summary>
	/// With a pattern selected, it checks Equipped, then Equippable, then Buyable. Only Buyable
	/// fills in the prices, and these are the raw pattern prices without discount.
	/// </summary>
	public InteractionStatus GetCurrentPatternStatus(out int coinPrice, out int goldPrice)
	{
		coinPrice = 0;
		goldPrice = 0;
		bool isNoPatternUnequipped = selectedPatternIndex < 0;
		if (isNoPatternUnequipped) {
			return InteractionStatus.Inactive;
		}
		
		List<CustomisationMgr.WeaponPattern> patternList = GetCurrentSelectedPatterns();
		CustomisationMgr.WeaponPattern currentPattern = patternList[selectedPatternIndex];
		if (IsWeaponPatternEquipped(currentPattern.uniqueTag)) {
			return InteractionStatus.Equipped;
		} else if (IsWeaponPatternOwned(currentPattern.uniqueTag)) {
			return InteractionStatus.Equippable;
		} else {
			coinPrice = currentPattern.coinPrice;
			goldPrice = currentPattern.goldPrice;
			return InteractionStatus.Buyable;
		}
	}

	/// <summary>
	/// Same shape as the pattern status, but Buyable prices go through GetAttachmentPrice and so
	/// include attachment discounts.
	/// </summary>
	public InteractionStatus GetCurrentAttachmentStatus(out int coinPrice, out int goldPrice)
	{
		coinPrice = 0;
		goldPrice = 0;
		bool isNoAttachmentUnequipped = selectedAttachmentIndex < 0;
		if (isNoAttachmentUnequipped) {
			return InteractionStatus.Inactive;
		}
		
		List<CustomisationMgr.WeaponAttachment> attachmentList = GetCurrentSelectedAttachments();
		CustomisationMgr.WeaponAttachment currentAttachment = attachmentList[selectedAttachmentIndex];
		if (IsWeaponAttachmentEquipped(currentAttachment.uniqueTag)) {
			return InteractionStatus.Equipped;
		} else if (IsWeaponAttachmentOwned(currentAttachment.uniqueTag)) {
			return InteractionStatus.Equippable;
		} else {
			coinPrice = GetAttachmentPrice(true, currentAttachment);
			goldPrice = GetAttachmentPrice(false, currentAttachment);
			return InteractionStatus.Buyable;
		}
	}

	/// <summary>
	/// Returns false with null stats when nothing is selected or the selection is already equipped.
	/// Otherwise it gives out that attachment's stats.
	/// </summary>
	public bool DoesWeaponAttachmentModifyBaseStats(out CustomisationMgr.WeaponStats stats)
	{
        stats = null;
		bool isNoAttachmentUnequipped = selectedAttachmentIndex < 0;
		if (isNoAttachmentUnequipped) {
			return false;
		}

		List<CustomisationMgr.WeaponAttachment> attachmentList = GetCurrentSelectedAttachments();
		CustomisationMgr.WeaponAttachment currentAttachment = attachmentList[selectedAttachmentIndex];
		if (IsWeaponAttachmentEquipped(currentAttachment.uniqueTag)) { // Don't display the description of what currently equipped truly is
			return false;
		} else {
			stats = currentAttachment.stats;
			return true;
		}
	}

    /// <summary>
    /// Both flags set, or neither, counts as None, so prices and purchases fall back to the weapon
    /// level.
    /// </summary>
    public OptionsActive GetOptionsActiveStatus()
    {
        if (isOptionPatternsActive && !isOptionAttachmentsActive) {
            return OptionsActive.Patterns;
        }
        else if (!isOptionPatternsActive && isOptionAttachmentsActive) {
            return OptionsActive.Attachments;
        }
        else {
            return OptionsActive.None;
        }
    }

	public void SetOptionPatternsActive(bool isActive)
	{
		isOptionPatternsActive = isActive;
        if (!isActive) {
            selectedPatternIndex = -1;
        }
    }

	/// <summary>
	/// The preview is rebuilt on both enable and disable, so switching the panel off drops any
	/// previewed attachment.
	/// </summary>
	public void SetOptionAttachmentsActive(bool isActive)
	{
		isOptionAttachmentsActive = isActive;
		if (!isActive) {
			selectedAttachmentIndex = -1;
			if (customisationInfo != null) {
				customisationInfo.OnWeaponAttachmentInfoChange();
			}
		}
        OnDisplayWeaponAttachmentChange();
	}

    /// <summary>
    /// Public wrapper; the returned bool of the active item's version is discarded.
    /// </summary>
    public void GetAmmoPrice(int itemIndex, out int coinPrice, out int goldPrice, out int starPrice, out string AmmonSwriveID) {
        activeItem.GetAmmoPrice(itemIndex, out coinPrice, out goldPrice, out starPrice, out AmmonSwriveID);
    }
	
	/// <summary>
	/// Returns the max clip including the player's ammo pool modifier.
	/// </summary>
	public int GetAmmoMaxClip(string weaponName, int index)
	{
        return activeItem.GetWeaponMaxAmmo(weaponName, index); // This function uses the extra ammo bonus
    }

    /// <summary>
    /// Prices are filled in first and follow the options mode. Checks run in order: coming soon
    /// gives Locked; the bundle slot gives Soldout or Buyable; an unowned level whose star price
    /// exceeds the player's total gives InsufficientStars; an unowned level is Buyable only if the
    /// previous level is owned, else Locked; an owned level is Equipped or Equippable. Example:
    /// level 2 unowned with level 1 owned, at 5 stars with 10 held, gives Buyable.
    /// </summary>
    public InteractionStatus GetInteractionStatus(int itemIndex, out int coinPrice, out int goldPrice, out int starPrice)
    {
        coinPrice = GetMoneyPrice(true, itemIndex, false);
        goldPrice = GetMoneyPrice(false, itemIndex, false);
        starPrice = GetMoneyPrice(false, itemIndex, true);
        string weaponName = activeItem.GetWeaponName(itemIndex);

        if (activeItem.IsComingSoon(itemIndex)) {
            return InteractionStatus.Locked;
        }

        if (activeItem.IsBundle(itemIndex)) {
            bool owned = IsBundleOwned(activeItem.GetWeaponName(itemIndex));
            return (owned) ? InteractionStatus.Soldout : InteractionStatus.Buyable;
        }

        if (starPrice > SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount() && !playerInstanceState.IsWeaponUpgradeOwned(weaponName, itemIndex)) {
            return InteractionStatus.InsufficientStars;
        }

        if (!playerInstanceState.IsWeaponUpgradeOwned(weaponName, itemIndex)) {
            bool previousOwned = (itemIndex <= 0) || playerInstanceState.IsWeaponUpgradeOwned(weaponName, itemIndex - 1);
            return (previousOwned) ? InteractionStatus.Buyable : InteractionStatus.Locked;
        }

        bool isEquipped = playerInstanceState.IsWeaponEquipped(weaponName, itemIndex);
        return (isEquipped) ? InteractionStatus.Equipped : InteractionStatus.Equippable;
    }

    /// <summary>
    /// Reports whole percentages, truncated, so 0.257 becomes 25. Names are compared exactly here,
    /// unlike the case-insensitive match in GetMoneyPrice.
    /// </summary>
    public bool IsDiscounted(int itemIndex, out int coinDiscount, out int goldDiscount)
    {
        coinDiscount = 0;
        goldDiscount = 0;
        foreach (Discount discount in discounts) {
            if (discount.weaponName == activeItem.GetWeaponName(itemIndex) && discount.weaponLevel == itemIndex) {
                coinDiscount = (int)(discount.coinDiscount * 100.0f);
                goldDiscount = (int)(discount.goldDiscount * 100.0f);
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// Looks only at the selected attachment; returns false with zeros when none is selected.
	/// </summary>
	public bool IsAttachmentDiscounted(out int coinDiscount, out int goldDiscount)
	{
        coinDiscount = 0;
        goldDiscount = 0;
		if (selectedAttachmentIndex == -1) {
			return false;
		}

		List<CustomisationMgr.WeaponAttachment> attachmentList = GetCurrentSelectedAttachments();
		CustomisationMgr.WeaponAttachment currentAttachment = attachmentList[selectedAttachmentIndex];
        foreach (AttachmentDiscount discount in attachmentDiscounts) {
			if (discount.attachmentID == currentAttachment.uniqueTag) {
                coinDiscount = (int)(discount.coinDiscount * 100.0f);
                goldDiscount = (int)(discount.goldDiscount * 100.0f);
                return true;
			}
        }
		
		return false;
	}

    public bool ShouldPlayStarAnimation(int starPrice)
    {
        if (starPrice > starMediator.LastStarTotalAnimated &&
            starPrice <= SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount()) {
            return true;
        }
        return false;
    }

    public void SetLastAnimatedStars(int starPrice)
    {
        starMediator.SetLastStarTotal(starPrice);
    }
	
	// UIInfoRibbon Registration Methods

	public void Register(FrontendWeaponsAmmoForUnownedWeaponPanel inAmmoForUnownedWeaponPanel)
	{
        // Each Register overload logs a second registration but still replaces the stored
        // reference.
        if (ammoForUnownedWeaponPanel != null) {
            NTExtensions.LogErrorTime("The Ammo For Unowned Weapon panel was registered more than once. Unusual?");
		}
		ammoForUnownedWeaponPanel = inAmmoForUnownedWeaponPanel;
	}
	
	public void Register(FrontendWeaponsItemPopulator inItemPopulator)
	{
        if (itemPopulator != null) {
            NTExtensions.LogErrorTime("The item populator is registering twice");
        }
		itemPopulator = inItemPopulator;
        // Hooks grid completion to RefreshTutorialReference, replacing any earlier delegate.
        itemPopulator.gridPopulated = new FrontendWeaponsItemPopulator.OnGridPopulated(RefreshTutorialReference);
    }

	public void Register(FrontendWeaponsPatternsPopulator inPatternPopulator)
	{
        if (patternPopulator != null) {
            NTExtensions.LogErrorTime("The pattern populator is registering twice");
        }
		patternPopulator = inPatternPopulator;
	}

    public void Register(FrontendWeaponsAttachmentsPopulator inAttachmentPopulator)
    {
        if (attachmentPopulator != null) {
            NTExtensions.LogErrorTime("The attachment populator is registering twice");
        }
        attachmentPopulator = inAttachmentPopulator;
    }

    public void Register(FrontendWeaponsCustomisationInformationPanel inCustomisationInfo)
	{
        if (customisationInfo != null) {
            NTExtensions.LogErrorTime("The customisation info panel is registering twice");
        }
        customisationInfo = inCustomisationInfo;
	}

    public void Register(FrontendWeaponsDiscreteScrollPips inSelectScrollPips)
    {
        if (selectScrollPips != null) {
            NTExtensions.LogErrorTime("The weapon pips are registering twice");
        }
        selectScrollPips = inSelectScrollPips;
        // Newly registered pips get the current item count and selection straight away.
        if (selectScrollPips != null) {
            selectScrollPips.OnRegister(activeItem.GetNumSelectionItems(), currentSelectedItemIndex);
        }
    }
	
	public void Register(FrontendWeaponsItemArrows inItemArrow)
	{
        if (inItemArrow.isUpper) {
            if (upperSelectionArrow != null) {
                NTExtensions.LogErrorTime("The upper arrow is registering twice");
            }
            upperSelectionArrow = inItemArrow;
        } else {
            if (lowerSelectionArrow != null) {
                NTExtensions.LogErrorTime("The lower arrow is registering twice");
            }
            lowerSelectionArrow = inItemArrow;
        }
        // Arrows are updated at registration only when their parent is active.
        if (NGUITools.GetActive(inItemArrow.transform.parent.gameObject)) {
            UpdateSelectionArrows(currentSelectedItemIndex, activeItem.GetNumSelectionItems());
        }
	}
	
	public void Register(FrontendWeaponsRow newRow)
	{
		weaponRowElements.Add (newRow);
	}
    public void Unregister(FrontendWeaponsRow oldRow)
    {
        weaponRowElements.Remove(oldRow);
    }

    // SPECIFIC TUTORIALS
    public void TriggerWeaponPurchaseTutorial(GameObject onWeaponPurchaseTutorial) {
        // Looks at the first registered row that shows a base level. If that weapon is owned, or
        // neither price can be afforded, the tutorial object is clicked at once; otherwise the row
        // runs the tutorial. Prices come from the active item's base level, and a negative price
        // never counts as affordable.
        if (onWeaponPurchaseTutorial == null) {
            return;
        }

        for (int i = 0; i < weaponRowElements.Count; ++i) {
            FrontendWeaponsRow row = weaponRowElements[i];
            if (row.GetWeaponLevel() == 0) {
                if (playerInstanceState.IsWeaponUpgradeOwned(row.GetWeaponName(), 0)) {
                    onWeaponPurchaseTutorial.SendMessage("OnClick");
                    return;
                }
                else {
                    int coinPrice = GetMoneyPrice(true, 0, false);
                    int goldPrice = GetMoneyPrice(false, 0, false);
                    int numCoins = playerInstanceState.GetCurrentCoins();
                    int numGold = playerInstanceState.GetCurrentGold();
                    bool canAfford = ((coinPrice >= 0 && numCoins >= coinPrice) ||
                                      (goldPrice >= 0 && numGold >= goldPrice));
                    if (!canAfford) {
                        onWeaponPurchaseTutorial.SendMessage("OnClick");
                        return;
                    }
                    row.TriggerWeaponPurchaseTutorial(onWeaponPurchaseTutorial);
                }
                onWeaponPurchaseTutorial = null; // Prevent recursion
                return;
            }
        }

        // Reached only when no registered row has level 0.
        NTExtensions.LogErrorTime("Couldn't find the base level of the weapon");
    }

	// Private GUI updates
	private void PlayPurchaseEffect()
	{
		FrontendUtils.PlayParticleEffect(purchaseSuccessFX);
	}
	
	public void PlayStarAnimation(int index)
	{
        if (starUnlockFX != null) {
            FrontendUtils.PlayParticleEffect(starUnlockFX);
        }

        // The tween is fetched again from the item populator each time and replaces the value set
        // in the inspector.
        starUnlockTween = itemPopulator.GetStarUnlockForCentredElement(index);
		if (starUnlockTween != null) {
            NGUITools.SetActiveSelf(starUnlockTween.gameObject, true);
            starUnlockTween.Reset();
            starUnlockTween.Play(true);
		}
	}

    /// <summary>
    /// Turns a reference string into a tag. WEAPON_ followed by one of five names, in any case,
    /// gives that weapon's base level; the prefixes themselves must match in case. EQUIPPED_AMMO_
    /// followed by a number uses the equipped weapon, and once the reverse lookup succeeds, the
    /// ammo consumable with that extraAmmo for that weapon supplies weaponLevel as its position in
    /// the group. Example: EQUIPPED_AMMO_20 with a Shotgun equipped gives Shotgun, isAmmo, and the
    /// index of its entry with extraAmmo 20. Anything else logs an error and returns false, with an
    /// empty tag and a level of -1.
    /// </summary>
    private bool DoItemReferenceLookUp(out string itemUniqueTag, string itemReference, out bool isWeapon, out bool isAmmo, out int weaponLevel)
    {
        string weaponPrefixTag = "WEAPON_";
        string ammoPrefixTag = "EQUIPPED_AMMO_";

        if (itemReference.StartsWith(weaponPrefixTag)) {
            string remainder = itemReference.Substring(weaponPrefixTag.Length);
            if (remainder.ToUpper() == "PISTOL") {
                itemUniqueTag = "Pistol";
                isWeapon = true;
                isAmmo = false;
                weaponLevel = 0;
                return true;
            } else if (remainder.ToUpper() == "SHOTGUN") {
                itemUniqueTag = "Shotgun";
                isWeapon = true;
                isAmmo = false;
                weaponLevel = 0;
                return true;
            } else if (remainder.ToUpper() == "AUTO") {
                itemUniqueTag = "Auto";
                isWeapon = true;
                isAmmo = false;
                weaponLevel = 0;
                return true;
            } else if (remainder.ToUpper() == "MINIGUN") {
                itemUniqueTag = "Minigun";
                isWeapon = true;
                isAmmo = false;
                weaponLevel = 0;
                return true;
            } else if (remainder.ToUpper() == "RPG") {
                itemUniqueTag = "RPG";
                isWeapon = true;
                isAmmo = false;
                weaponLevel = 0;
                return true;
            }
        } else if (itemReference.StartsWith(ammoPrefixTag)) {
            string weaponTag = playerInstanceState.GetEquippedWeaponTag();

            string remainder = itemReference.Substring(ammoPrefixTag.Length);
            int ammoSize;
            if (!int.TryParse(remainder, out ammoSize)) {
                ammoSize = -1;
            }

            CustomisationMgr.TestConsumable query = new CustomisationMgr.TestConsumable();
            query.weaponName = weaponTag;
            query.effect = CustomisationMgr.ConsumedEffect.Ammo;
            query.inner.lifetimeFloors = ammoSize;

            string uniqueTag;
            if (customisationMgr.ReverseLookUpUniqueTag(out uniqueTag, query, true, true, true, false)) {
                CustomisationMgr.ConsumableGroup group;
                customisationMgr.FindConsumableGroup(out group, CustomisationMgr.ConsumedEffect.Ammo);
                for (int i = 0; i < group.consumables.Count; ++i) {
                    CustomisationMgr.ConsumableType consumable = group.consumables[i];
                    if (consumable.extraAmmo == ammoSize && consumable.weaponName == weaponTag) {
                        itemUniqueTag = weaponTag;
                        isWeapon = false;
                        isAmmo = true;
                        weaponLevel = i;
                        return true;
                    }
                }
            }
        }

        NTExtensions.LogErrorTime("Didn't know how to interpert the item reference \"" + itemReference +
                                  "\" in regard to WEAPONS");
        itemUniqueTag = string.Empty;
        isWeapon = false;
        isAmmo = false;
        weaponLevel = -1;
        return false;
    }

    public bool HasDiscounts()
    {
        return discounts.Count > 0;
    }
	
	public bool HasAttachmentDiscounts()
	{
		return attachmentDiscounts.Count > 0;
	}

	/// <summary>
	/// Linear search over all weapon types. Upgrade 0 gives the base ID and n gives upgrades[n -
	/// 1]; null when no tag matches.
	/// </summary>
	public string GetWeaponSwriveIDbyUniquetag(string uniquetag, int upgrade)
	{
		for (int i = 0; i < customisationMgr.allWeaponTypes.Count; i++) {
			if(uniquetag == customisationMgr.allWeaponTypes[i].uniqueTag){
				if(upgrade == 0){
					return customisationMgr.allWeaponTypes[i].swrveID;
				}
				else{
					return customisationMgr.allWeaponTypes[i].upgrades[upgrade-1].swrveID;
				}
			}
		}
		return null;
	}

    /// <summary>
    /// Removes every matching discount, not just the first.
    /// </summary>
    private void ClearDiscount(string itemReference, int weaponLevel, bool isAmmo)
    {
        discounts.RemoveAll(x => x.IsTheSame(itemReference, weaponLevel, isAmmo));
    }

    // NOTE: This method gives a lot of undocumented semantic stuff to the itemReference argument, where it applies
    // the discount
    public void ApplyDiscount(string itemReference, float goldDiscount, float coinDiscount) {
        // References that cannot be resolved are dropped without a log here beyond the lookup's
        // own error. Duplicates are appended, and GetMoneyPrice uses the first match.
        bool isWeapon, isAmmo;
        int weaponLevel;
        string itemUniqueTag;
        if (DoItemReferenceLookUp(out itemUniqueTag, itemReference, out isWeapon, out isAmmo, out weaponLevel)) {
            Discount daDiscount = new Discount();
            daDiscount.weaponName = itemUniqueTag;
            daDiscount.weaponLevel = weaponLevel;
            daDiscount.isAmmo = isAmmo;
            daDiscount.coinDiscount = coinDiscount;
            daDiscount.goldDiscount = goldDiscount;
            discounts.Add(daDiscount);
        }
    }

    /// <summary>
    /// Takes coin before gold, the reverse order of the reference-based overload, and always
    /// creates a weapon discount rather than an ammo one.
    /// </summary>
    public void ApplyDiscount(string weaponTag, int weaponLevel, float coinDiscount, float goldDiscount) {
        Discount daDiscount = new Discount();
        daDiscount.weaponName = weaponTag;
        daDiscount.weaponLevel = weaponLevel;
        daDiscount.isAmmo = false;
        daDiscount.coinDiscount = coinDiscount;
        daDiscount.goldDiscount = goldDiscount;
        discounts.Add(daDiscount);
    }

	public void ApplyAttachmentDiscount(string itemReference, float goldDiscount, float coinDiscount)
	{
		// The reference is stored as the attachment ID with no lookup or validation.
		AttachmentDiscount daDiscount = new AttachmentDiscount();
		daDiscount.attachmentID = itemReference;
		daDiscount.coinDiscount = coinDiscount;
		daDiscount.goldDiscount = goldDiscount;
		attachmentDiscounts.Add(daDiscount);
	}

    /// <summary>
    /// A weapon discount is valid only while that level is unowned. An ammo discount is valid only
    /// while ammo is below the max clip plus pool modifier: 9 held against 8 + 2 is still valid.
    /// For ammo, the level passed in is the consumable's position from DoItemReferenceLookUp.
    /// </summary>
    public bool IsDiscountValid(string itemReference) {
        bool isWeapon, isAmmo;
        int weaponLevel;
        string itemUniqueTag;
        if (DoItemReferenceLookUp(out itemUniqueTag, itemReference, out isWeapon, out isAmmo, out weaponLevel)) {
            if (isWeapon) {
                return !playerInstanceState.IsWeaponUpgradeOwned(itemUniqueTag, weaponLevel);
            } else if (isAmmo) {
				int currentClip = playerInstanceState.GetWeaponUses(itemUniqueTag, weaponLevel);
				CustomisationMgr.WeaponStats stats = playerInstanceState.GetWeaponStats(itemUniqueTag, weaponLevel);
				int maxClip = stats.maxClip;
                maxClip += playerInstanceState.GetAmmoPoolModifier();
                return currentClip < maxClip;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Only weapon references can be gifted. The gift is level 0, with no XP bonus and the type's
    /// first pattern.
    /// </summary>
    public void GiftItem(string itemReference) {
        string itemUniqueTag;
        bool isWeapon, isAmmo;
        int weaponLevel;
        if (DoItemReferenceLookUp(out itemUniqueTag, itemReference, out isWeapon, out isAmmo, out weaponLevel)) {
            if (isWeapon) {
                CustomisationMgr.WeaponType weaponInfo;
                if (customisationMgr.FindWeaponType(itemUniqueTag, out weaponInfo)) {
                    DeliverWeapon(itemUniqueTag, 0, 0.0f, weaponInfo.patterns[0].uniqueTag);
                } else {
                    NTExtensions.LogErrorTime("Was not able to gift " + itemReference);
                }
            } else {
                NTExtensions.LogErrorTime("Was not able to gift " + itemReference);
            }
        } else {
            NTExtensions.LogErrorTime("Was not able to gift " + itemReference);
        }
    }

    /// <summary>
    /// Opens the weapons menu through its button and records the prompt, so the next activation
    /// centres this weapon. If the menu is not active yet, the weapon is loaded straight away and
    /// the level selected. If it is active, the ribbon is moved to the weapon.
    /// </summary>
    public void PromptItem(string itemReference) {
        GameObject jumpToWeapons = GameObject.Find("Button_JumpToWeapons");
        jumpToWeapons.SendMessage("OnClick");
        suppressIGM = true;

        bool isWeapon, isAmmo;
        int weaponLevel;
        string itemUniqueTag;
        if (DoItemReferenceLookUp(out itemUniqueTag, itemReference, out isWeapon, out isAmmo, out weaponLevel)) {
            if (!this.isMenuActive) { // This happens when you CLICK on a link
                if (isWeapon) {
                    string oldID = activeItem.GetSwrveID(currentSelectedItemIndex, false);
                    // Speed up this process, this item will be moved soon anyway
                    if (activeItem.SetWeaponIfDifferent(itemUniqueTag, currentSelectedItemIndex)) {
                        if (currentSelectedItemIndex >= 0) {
				            TimeOnCurrentWeaponAnalytics(oldID);
                        }
            
                        currentWeaponSelectTime = Time.realtimeSinceStartup;
                    }
                    if (selectScrollPips != null) {
                        selectScrollPips.OnSelectionTypeChange(activeItem.GetNumSelectionItems());
                    }
                }

                promptedItem = itemUniqueTag;
                UpdateCenterSelectionItem(weaponLevel);
            } else { // This happens when you SWIPE (just do the default register)
                this.MoveToCenter(itemUniqueTag);
            }
            promptedItem = itemUniqueTag;
        }
    }

    /// <summary>
    /// instantTransition fires the button's FSM event instead of a click. The weapon and level are
    /// applied at once rather than waiting for activation.
    /// </summary>
    public void PromptItem(string weaponTag, int weaponLevel, bool instantTransition=false)
    {
        GameObject jumpToWeapons = GameObject.Find("Button_JumpToWeapons");
        if (!instantTransition) {
            jumpToWeapons.SendMessage("OnClick");
        } else {
            PlayMakerFSM loadingState = jumpToWeapons.GetComponent<PlayMakerFSM>();
            loadingState.Fsm.Event("InstantTransition");
        }
        suppressIGM = true;

        promptedItem = weaponTag;
        promptedItemLevel = weaponLevel;
        this.UpdateCenterElement(weaponTag);
        this.UpdateCenterSelectionItem(weaponLevel);
    }

    public void PromptAttachment(string weaponTag, int weaponLevel, string attachmentID, bool instantTransition = false)
    {
        // Sets the level directly and jumps to the customiser. It then selects the attachment by
        // ID, which also rebuilds the preview when the attachment is found.
        suppressIGM = true;
        promptedItem = weaponTag;
        promptedItemLevel = weaponLevel;
        this.UpdateCenterElement(weaponTag);
        currentSelectedItemIndex = weaponLevel;
        
        promptedAttachment = attachmentID;

        GameObject jumpToWeapons = GameObject.Find("Button_JumpToWeaponsCustomiser");
        if (!instantTransition) {
            jumpToWeapons.SendMessage("OnClick");
        } else {
            PlayMakerFSM loadingState = jumpToWeapons.GetComponent<PlayMakerFSM>();
            loadingState.Fsm.Event("InstantTransition");
        }

        SetSelectedWeaponAttachment(attachmentID);
    }

    // Weapon Pedastals
    private CustomisationMgr.WeaponPattern GetCurrentWeaponPatternResource() {
        // In pattern mode the previewed pattern is shown, otherwise the equipped one. Pattern mode
        // expects selectedPatternIndex to be set.
        if (isOptionPatternsActive) {
            return GetCurrentSelectedPatterns()[selectedPatternIndex];
        }
        return GetEquippedWeaponPatternResource(currentSelectedItemIndex);
    }

    /// <summary>
    /// Returns null with an error when the level has no patterns. The equipped tag is looked up in
    /// the list, otherwise the first pattern is the default; a tag not in the list makes Find
    /// return null.
    /// </summary>
    private CustomisationMgr.WeaponPattern GetEquippedWeaponPatternResource(int itemIndex)
    {
        List<CustomisationMgr.WeaponPattern> weaponPatternList = activeItem.GetWeaponPatterns(itemIndex);
        if (weaponPatternList.Count <= 0) {
            NTExtensions.LogErrorTime("There are no Weapon Pattern Resources for " + activeItem.GetWeaponName(itemIndex));
            return null;
        }
        
		string weaponPatternTag = playerInstanceState.GetEquippedWeaponPattern(activeItem.GetWeaponName(itemIndex), itemIndex);
        if (weaponPatternTag != string.Empty) {
            return weaponPatternList.Find(x => x.uniqueTag == weaponPatternTag);
        }
        return weaponPatternList[0];
    }
    
	/// <summary>
	/// Returns the equipped attachments plus the selected one when it is not already equipped, so
	/// the preview shows it on top of what is fitted.
	/// </summary>
	private List<CustomisationMgr.WeaponAttachment> GetCurrentWeaponAttachmentResources()
	{
        List<CustomisationMgr.WeaponAttachment> attachmentsList = GetCurrentSelectedAttachments();
        List<OwnedWeaponAttachment> equippedAttachmentList = playerInstanceState.GetEquippedWeaponAttachments(activeItem.GetWeaponName(currentSelectedItemIndex), currentSelectedItemIndex);
        List<CustomisationMgr.WeaponAttachment> retList = GetEquippedWeaponAttachmentResources(currentSelectedItemIndex);
        
		if (selectedAttachmentIndex != -1) {
			CustomisationMgr.WeaponAttachment selectedAttachment = attachmentsList[selectedAttachmentIndex];
			if (equippedAttachmentList.Find(x => x.GetUniqueTag() == selectedAttachment.uniqueTag) == null) {
				CustomisationMgr.WeaponAttachment anotherAttachment = attachmentsList.Find(x => x.uniqueTag == selectedAttachment.uniqueTag);
				if (anotherAttachment != null) {
					retList.Add(anotherAttachment);
				}
			}
		}
		
		return retList;
	}

    /// <summary>
    /// Keeps the equipped order and drops equipped tags that are not in this level's attachment
    /// list.
    /// </summary>
    private List<CustomisationMgr.WeaponAttachment> GetEquippedWeaponAttachmentResources(int itemIndex)
    {
        List<CustomisationMgr.WeaponAttachment> allAttachmentsForWeapon = activeItem.GetWeaponAttachments(itemIndex);
        List<OwnedWeaponAttachment> equippedAttachmentList = playerInstanceState.GetEquippedWeaponAttachments(activeItem.GetWeaponName(itemIndex), itemIndex);

        List<CustomisationMgr.WeaponAttachment> retList = new List<CustomisationMgr.WeaponAttachment>();
        foreach (OwnedWeaponAttachment equippedAttachment in equippedAttachmentList) {
            CustomisationMgr.WeaponAttachment anAttachment = allAttachmentsForWeapon.Find(x => x.uniqueTag == equippedAttachment.GetUniqueTag());
            if (anAttachment != null) {
                retList.Add(anAttachment);
            }         
        }

        return retList;
    }

    /// <summary>
    /// Rebuilds the preview config from scratch: clear, set the base mesh skin, add the equipped
    /// attachments by category, then load asynchronously with AssembleWeapon as the callback.
    /// </summary>
    public void OnDisplayWeaponSkinChange()
    {
        string weaponPrefab = activeItem.GetPrefabName(currentSelectedItemIndex);
		CustomWeaponManager.Instance.ClearAllConfigFor(weaponPrefab);
		CustomWeaponManager.Instance.ConfigureElementFor(weaponPrefab, "BaseMesh", GetCurrentWeaponPatternResource().skinNameFrontend);

        // Reapply the attachments
		List<CustomisationMgr.WeaponAttachment> equippedAttachments = GetEquippedWeaponAttachmentResources(currentSelectedItemIndex);
        foreach (CustomisationMgr.WeaponAttachment attachment in equippedAttachments) {
			CustomWeaponManager.Instance.ConfigureElementFor(weaponPrefab, GetWeaponCategory(attachment.attachmentPrefab), attachment.attachmentPrefab);
        }

        CustomWeaponManager.Instance.LoadElementFor(weaponPrefab, AssembleWeapon);
    }

    /// <summary>
    /// Shows the equipped skin together with the attachment preview list from
    /// GetCurrentWeaponAttachmentResources.
    /// </summary>
    private void OnDisplayWeaponAttachmentChange()
    {
        string weaponPrefab = activeItem.GetPrefabName(currentSelectedItemIndex);
		CustomWeaponManager.Instance.ClearAllConfigFor(weaponPrefab);
		CustomWeaponManager.Instance.ConfigureElementFor(weaponPrefab, "BaseMesh", GetEquippedWeaponPatternResource(currentSelectedItemIndex).skinNameFrontend);

		List<CustomisationMgr.WeaponAttachment> attachmentResources = GetCurrentWeaponAttachmentResources();
        foreach (CustomisationMgr.WeaponAttachment attachment in attachmentResources) {
			CustomWeaponManager.Instance.ConfigureElementFor(weaponPrefab, GetWeaponCategory(attachment.attachmentPrefab), attachment.attachmentPrefab);
		}

        CustomWeaponManager.Instance.LoadElementFor(weaponPrefab, AssembleWeapon);
    }

    /// <summary>
    /// Builds the same configuration for any level and uses the caller's callback. Nothing is
    /// loaded when the level has no pattern.
    /// </summary>
    public void LoadInWeapon(int itemIndex, System.Action<string, bool> weaponLoaded)
    {
		string weaponPrefab = activeItem.GetPrefabName(itemIndex);
        CustomWeaponManager.Instance.ClearAllConfigFor(weaponPrefab);
        CustomisationMgr.WeaponPattern weaponPattern = GetEquippedWeaponPatternResource(itemIndex);
        if (weaponPattern != null) {
            CustomWeaponManager.Instance.ConfigureElementFor(weaponPrefab, "BaseMesh", weaponPattern.skinNameFrontend);

            List<CustomisationMgr.WeaponAttachment> equippedAttachments = GetEquippedWeaponAttachmentResources(itemIndex);
            foreach (CustomisationMgr.WeaponAttachment attachment in equippedAttachments) {
                CustomWeaponManager.Instance.ConfigureElementFor(weaponPrefab, GetWeaponCategory(attachment.attachmentPrefab), attachment.attachmentPrefab);
            }

            CustomWeaponManager.Instance.LoadElementFor(weaponPrefab, weaponLoaded);
        }
    }

    /// <summary>
    /// The category is the text before the first underscore, so Scope_Red gives Scope. A name with
    /// no underscore gives an empty category.
    /// </summary>
    protected string GetWeaponCategory(string name)
    {
        string[] nameParts = name.Split('_');
        if (nameParts.Length < 2) {
            return string.Empty;
        }
        return nameParts[0];
    }

    /// <summary>
    /// Grid-populated callback, so the tutorial check runs after the rows exist.
    /// </summary>
    public void RefreshTutorialReference()
    {
        TriggerWeaponPurchaseTutorial(tutorialCompleteObject);
    }
}

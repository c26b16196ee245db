/*
 * Drives the gear shop menu: it tracks which gear item of which type sits centred in the scrolling
 * ribbon, prices it with any discounts, and buys, gifts or equips it through the persistent player
 * state. Ribbon populators, the tattoo panel, the perk container, the equip button and the info
 * panel register themselves here. Update then polls the populator for the current type and feeds a
 * settled centred tag into UpdateCenterElement, which refreshes ownership, prices and panels.
 * currentGear and currentGearType are the shared state nearly every method reads, and an empty
 * currentGear means nothing is selected. Selection following needs OnGearMenuActivate first, and
 * OnGearMenuDeactivate rebuilds the character from its equipped gear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using P31;
using P31RestKit;

/// <summary>
/// Shop operations that menu logic calls by item reference; discounts are fractions of the price,
/// since GetMoneyPrice multiplies the price by them.
/// </summary>
public interface IFrontendShopMediator
{
	bool DoesSuppressIGM();

	void UnsuppressIGM();

	bool HasDiscounts();

	void ClearDiscounts();

	void ApplyDiscount(string itemReference, float goldDiscount, float coinDiscount);

	bool IsDiscountValid(string itemReference);

	void GiftItem(string itemReference);

	void PromptItem(string itemReference);
}

public class FrontendGearMediator : MonoBehaviour, IFrontendShopMediator
{
	/// <summary>
	/// Set from player state whenever the centred item changes and from DeliverGear's result; the
	/// price dialogue and shield values read it.
	/// </summary>
	public bool isGearOwned { get; set; }
	public bool isGearEquipped { get; private set; }
	public bool IsMenuActive { get { return isMenuActive; } }

	public int currentGearDurability { get; set; }
	public int currentGearDurabilityMax { get; set; }

	public int currentGearShieldProtection { get; set; }

	public int reference_GoldPrice { get; set; }
	public int reference_CoinPrice { get; set; }
	public int reference_StarPrice { get; set; }
	public int reference_TattooPrice { get; set; }
	public bool reference_ShouldPlayStarAnimation { get; set; }
	public int reference_PlayerStars { get; set; }

	public DateTime timeEnteredTattoos { get; private set; }

	/// <summary>
	/// The slot is stored even without a perk container; the perks refresh and the timestamp update
	/// only once RegisterPerksContainer has supplied one.
	/// </summary>
	public int SelectTattooSlot
	{
		get { return selectedTattooSlot; }
		set
		{
			selectedTattooSlot = value;
			if (perkContainer != null)
			{
				perkContainer.RefreshPerks(currentGear, selectedTattooSlot);
				timeEnteredTattoos = DateTime.UtcNow;
			}
		}
	}

	private const string purchaseStr = "Buy";
	private const string ownedStr = "Owned";
	private const string comingSoonStr = "ComingSoon";
	private CustomisationMgr customisationMgr;
	private CustomisationPlayer playerInstanceState;
	public UIAtlas iconAtlas;
	public Transform gearPedastal;
	public UIPanel priceDialogue;
	/// <summary>
	/// Unique tag of the item in focus. Empty means none, which makes OnGearMenuActivate re-centre
	/// and makes price lookups return -1.
	/// </summary>
	private string currentGear = string.Empty;
	private CustomisationPlayer.GearType currentGearType;
	/// <summary>
	/// Real-time start of viewing currentGear, used by TimeOnCurrentGearAnalytics to measure dwell
	/// time.
	/// </summary>
	private float currentGearSelectTime;
	private GameObject pedastalObject;
	/// <summary>
	/// Set on menu activation; Update repeats its setup pass each frame until a populator for the
	/// current gear type exists.
	/// </summary>
	bool isUpdatingChildrenAfterActivation;
	bool isMenuActive;
	/// <summary>
	/// Requests queued by QueueInfoPanelUpdate and QueuePricePanelUpdate, served once by the next
	/// Update whether or not the menu is active.
	/// </summary>
	bool isInfoPanelUpdate, isPricePanelUpdate;
    bool isInfiniteRibbon;
    /// <summary>
    /// Holds at most one populator per gear type, because SetUsingInfiniteRibbon replaces an
    /// existing entry for that type.
    /// </summary>
    List<GearPopulator> populators = new List<GearPopulator>();
    GameObject theClothesButton;
	public GameObject starLockPanel;
	private FrontendStarRewardMediator starMediator;
	public ParticleSystem purchaseSuccessFX;
	public UITweener starUnlockTween;
	public ParticleSystem starUnlockFX;
	/// <summary>
	/// Set by PromptItem and PromptVest; Update centres whichPromptItem once the populator reports
	/// a centred element, then clears it.
	/// </summary>
	bool isPromptItem;
	string whichPromptItem;

	public PlayMakerFSM fsm;
	Tattoo tattooPanel;
	FrontendGearEquipButton equipButton;
	FrontendGearInfoPanel infoPanel;
	int selectedTattooSlot;
	TattooPerkContainer perkContainer;
	/// <summary>
	/// Set by PromptItem and cleared only by UnsuppressIGM.
	/// </summary>
	bool suppressIGM = false;
	/// <summary>
	/// May hold several entries for one item; GetMoneyPrice uses the first match, and ClearDiscount
	/// removes all matches.
	/// </summary>
	List<Discount> discounts = new List<Discount>();

	public enum GearStatEnum
	{
		Armour = 0
	}

	class Discount
	{
		public string gearName;
		public CustomisationPlayer.GearType gearType;
		public float goldDiscount, coinDiscount;
	}

	class GearPopulator
	{
		public FrontendGearSelectionPopulator populator;
		public CustomisationPlayer.GearType gearType;
	}

	public bool DoesSuppressIGM()
	{
		return suppressIGM;
	}

	public void UnsuppressIGM()
	{
		suppressIGM = false;
	}

	/////////////////////////////////////////////////////////
	////// UNITY
	/////////////////////////////////////////////////////////

	public static FrontendGearMediator GetFromCustomisationCentral()
	{
		// Looks the object up by name on every call and returns null, after logging, when either
		// the object or its FrontendGearMediator component is missing.
		string name = "CustomisationCentral";
		GameObject obj = GameObject.Find(name);
		if (obj)
		{
			FrontendGearMediator toReturn = obj.GetComponent<FrontendGearMediator>();
			if (toReturn == null)
			{
				NTExtensions.LogErrorTime("Found the \"" + name + "\" game object but it does not have a FrontendGearMediator component on it");
			}
			else
			{
				return toReturn;
			}
		}
		else
		{
			NTExtensions.LogErrorTime("Could not find the \"" + name + "\" game object. It is created as part of the main menu");
		}
		return null;
	}

	// Use this for initialization
	void Start()
	{
		// Until Start runs, customisationMgr, playerInstanceState and starMediator are null, and
		// most methods below dereference the first two.
		playerInstanceState = CustomisationPlayer.GetPersistentInstance();
		customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		starMediator = FrontendStarRewardMediator.GetFromCustomisationCentral();
	}

	// This assumes that the game has loaded and the frontend mediator object has been populated with populators for ribbons
	void Update()
	{
 		// The selection follows the ribbon only while the menu is active and at least one
 		// populator has been registered through SetUsingInfiniteRibbon.
 		if (isMenuActive && isInfiniteRibbon)
 		{
			// Setup pass after activation: refresh the panels, then re-centre the current type's
			// selection. The flag clears only once a populator exists, so the pass repeats each
			// frame until then.
			if (isUpdatingChildrenAfterActivation)
			{

				DisplayPriceDialogueIfRequired();

				DisplayEquipbuttonIfRequired();

				DisplayInfoPanelIfRequired();

				if (theClothesButton)
				{
					theClothesButton.BroadcastMessage("OnClick");
				}

				FrontendGearSelectionPopulator populator = GetCurrentPopulator();
				if(populator != null)
				{
					// OnClassButtonClick returns early when an item is already selected for this
					// same type, so this only centres something when currentGear is empty, as
					// after deactivation.
					OnClassButtonClick (currentGearType);
					populator.ForceSpringPanelToFinish();
					isUpdatingChildrenAfterActivation = false;
				}
			}
			if(isInfiniteRibbon)
			{
				FrontendGearSelectionPopulator populator = GetCurrentPopulator();
				// Polls every frame, but only a settled ribbon's centred tag is taken.
				// UpdateCenterElement ignores a tag equal to currentGear, so a still ribbon causes
				// no repeated refresh.
				if(populator != null && populator.IsSettled())
				{
					string newTag = populator.GetCenteredElementTag();
					if(newTag != string.Empty)
					{
						UpdateCenterElement(newTag);
					}
				}
			}

			// The prompted item is centred only after the populator reports some centred element;
			// until then the flag stays set and this retries every frame.
			if(isPromptItem)
			{
				FrontendGearSelectionPopulator populator = GetCurrentPopulator();
				if(populator != null)
				{
					string newTag = populator.GetCenteredElementTag();
					if(newTag != string.Empty)
					{
						MoveToCenter(whichPromptItem);
						isPromptItem = false;
					}
				}
			}
 		}

		// Queued refreshes run here even while the menu is inactive.
		if(isInfoPanelUpdate)
		{
			DisplayInfoPanelIfRequired();
			isInfoPanelUpdate = false;
		}

		if(isPricePanelUpdate)
		{
			DisplayPriceDialogueIfRequired();
			isPricePanelUpdate = false;
		}
	}

	/////////////////////////////////////////////////////////
	////// CHIEF
	/////////////////////////////////////////////////////////

	public void RegisterTatooPanel(Tattoo newTattooPanel)
	{
		// The new panel receives the current selection at once, which may still be empty.
		tattooPanel = newTattooPanel;
		tattooPanel.SetTattooItem(currentGear);
	}

	public void RegisterPerksContainer(TattooPerkContainer container)
	{
		perkContainer = container;
	}

	public void SetUsingInfiniteRibbon(FrontendGearSelectionPopulator whatPopulator, CustomisationPlayer.GearType whatGearType)
	{
        // Registering any populator switches on Update's ribbon following; nothing in this class
        // switches it off.
        isInfiniteRibbon = true;
        foreach(GearPopulator popper in populators)
        {
            if(popper.gearType == whatGearType)
            {
                popper.populator = whatPopulator;
                return;
            }
        }
        GearPopulator newPoper = new GearPopulator();
        newPoper.gearType = whatGearType;
        newPoper.populator = whatPopulator;
        populators.Add(newPoper);
	}

	public CustomisationMgr GetCustomisationMgr()
	{
		return customisationMgr;
	}

	public void OnGearMenuActivate()
	{
		// An empty currentGear, as OnGearMenuDeactivate leaves it, makes the menu re-centre on the
		// equipped or default item for the current type.
		if(currentGear == string.Empty)
		{
			OnClassButtonClick(currentGearType);
		}
		isUpdatingChildrenAfterActivation = true;
		isMenuActive = true;
	}

	public void OnGearMenuDeactivate()
	{
		isMenuActive = false;
		CustomisationMgr.GearItem gearItem;
		// Dwell time on the last viewed item is reported before currentGear is cleared below,
		// because the lookup needs it.
		customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem);
		if (gearItem != null)
		{
			TimeOnCurrentGearAnalytics(gearItem.swrveID);
		}
 		DestroyPedastalObject();
		currentGear = string.Empty;
        // Rebuilding the character from its equipped gear replaces the preview that
        // UpdateCenterElement applied while browsing.
        playerInstanceState.ConfigCharacterEquippedGears(playerInstanceState.GetFrontendCharacterName());
        playerInstanceState.AssembleFrontendCharacter();
	}

	public void ClearDiscounts()
	{
		discounts.Clear();
	}

	public void OnClassButtonClick(CustomisationPlayer.GearType gearType)
	{
		// Early out if they've clicked on the same thing again
		if(currentGearType == gearType && currentGear != string.Empty)
		{
			return;
		}
		currentGearType = gearType;
		
		// The first non-empty equipped tag is centred, and if every tag is empty nothing moves.
		// With no equipped tags, the type's default item is centred when it has one.
		string[] listOfCurrentTags = playerInstanceState.GetEquippedGearTags(gearType);
		if (listOfCurrentTags != null && listOfCurrentTags.Length > 0)
		{
			foreach (string tag in listOfCurrentTags)
			{
				if (tag != string.Empty)
				{
					MoveToCenter(tag);
					break;
				}
			}
		}
		else
		{
			string defaultGearItemName = customisationMgr.GetDefaultGearItemName(currentGearType);
			if (defaultGearItemName != string.Empty)
			{
				MoveToCenter(defaultGearItemName);
			}
		}

	}

	public void OnSelectorButtonClick(string gearTag)
	{
		MoveToCenter(gearTag);
	}

	void MoveToCenter(string elementTag)
	{
		// With no populator registered for currentGearType this does nothing, and the selection
		// stays as it was.
		FrontendGearSelectionPopulator populator = GetCurrentPopulator();
		if(populator != null)
		{
			populator.MoveElementToCenter(elementTag);
		}
	}

	void UpdateCenterElement(string elementTag)
	{
		// An empty tag is only logged; processing continues below.
		if(elementTag == string.Empty)
		{
			NTExtensions.LogErrorTime("ASSERT: No unique tag should ever been an empty string");
		}
		FrontendGearSelectionPopulator populator = GetCurrentPopulator();
		// While the ribbon is still moving the tag is ignored, so the selection changes only once
		// scrolling stops. With no populator the tag is accepted at once.
		if(populator != null && !populator.IsSettled()) {return;}
		if (currentGear != elementTag)
		{
			if (currentGear != string.Empty)
			{
				CustomisationMgr.GearItem gearItem;
				customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem);
				if (gearItem != null)
				{
					TimeOnCurrentGearAnalytics(gearItem.swrveID);
				}
			}

			// The timer restarts only after the previous item's dwell time has been submitted
			// above.
			currentGearSelectTime = Time.realtimeSinceStartup;

			NTExtensions.LogTime("Changing from " + currentGear + " to " + elementTag);
			currentGear = elementTag;
			// Ownership has to be set before the price dialogue and the shield values read
			// isGearOwned below.
			isGearOwned = playerInstanceState.IsGearOwned(currentGear, currentGearType);

			DisplayPriceDialogueIfRequired();
			DisplayEquipbuttonIfRequired();
			DisplayInfoPanelIfRequired();
			UpdateShieldValues();
			UpdatePriceValues();

			isGearEquipped = playerInstanceState.IsGearEquipped(currentGear, currentGearType);

			if (currentGearType == CustomisationPlayer.GearType.Tattoos && tattooPanel != null)
			{
				tattooPanel.SetTattooItem(elementTag);
			}

			if (fsm != null)
			{
				fsm.Fsm.Event("TriggerItemDataRefresh");
			}

			// pretend we are equipping this gear. This doesn't matter until the user exits the panel or buys, when it soon
			// gets corrected if necessary.
			playerInstanceState.UpdateFrontendCharacterDatabase(currentGear, currentGearType);
		}
  
	}

	
	void UpdateShieldValues()
	{
		CustomisationMgr.GearItem gearItem;
		customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem);
		// Durability is the player's own value only for owned items; unowned items show 0 against
		// the item's maximum.
		if (isGearOwned)
		{
			currentGearDurability = playerInstanceState.GetSpecificVestDurability(currentGear);
		}
		else
		{
			currentGearDurability = 0;
		}
	
		currentGearDurabilityMax = gearItem.durability;
		
		currentGearShieldProtection = gearItem.shieldProtection;
	}

	void UpdatePriceValues()
	{
		// All three reference prices go through GetMoneyPrice, so gold and coin include discounts
		// while the star price ignores them, and each is -1 when currentGear cannot be found.
		reference_GoldPrice = GetMoneyPrice(false, false);
		reference_CoinPrice = GetMoneyPrice(true, false);
		reference_StarPrice = GetMoneyPrice(false, true);
		reference_TattooPrice = GetCurrentTattooBonus();
		// ShouldDisplayStarAnimation records the star price when it returns true, so this call
		// changes state and runs once per change of the centred item.
		reference_ShouldPlayStarAnimation = ShouldDisplayStarAnimation(reference_StarPrice);
		reference_PlayerStars = LevelProgressionData.Instance.GetTotalStarCount();
	}

	void TimeOnCurrentGearAnalytics(string swrveID)
	{
		// Example: 5.5 seconds on an item sends a TimeSpentInMenu of 5.5 s, while 2 seconds or
		// less sends nothing. The campaign indices are sent one-based by adding 1.
		float timeOnGear = Time.realtimeSinceStartup - currentGearSelectTime;
		if (timeOnGear > 2.0f) // two seconds
		{
			TimeSpan timeinMenu = TimeSpan.FromSeconds(timeOnGear);
			AnalyticsSubmitter.Instance.Submit(
				new MenuItemAnalyticsEvent(swrveID, 
					new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), 
						new AnalyticsAttributes.TimeSpentInMenu(timeinMenu),
							new AnalyticsAttributes.PlayerLevel (playerInstanceState.GetCurrentLevel()),
			                new AnalyticsAttributes.CampaignProgress (LevelManager.Instance.LatestCompletedLevel.DistrictIndex + 1,LevelManager.Instance.LatestCompletedLevel.TowerIndex + 1,LevelManager.Instance.LatestCompletedLevel.FloorIndex + 1)));
		}
	}

	public int GetCoinPrice()
	{
		return GetMoneyPrice (true);
	}
	
	public int GetGoldPrice()
	{
		return GetMoneyPrice (false);
	}

	public int GetStarPrice()
	{
		return GetMoneyPrice(false, true);
	}

	/// <summary>
	/// Looks up currentGear under currentGearType. Stars return starPrice unchanged; otherwise the
	/// coin or gold price drops by the first discount matching both type and tag. Example: gold 10
	/// with 0.25 off gives CeilToInt(2.5)=3 off, so 7, and a full 1.0 discount is floored at 1.
	/// Negative prices skip discounts, and an unknown item returns -1.
	/// </summary>
	public int GetMoneyPrice(bool isCoins, bool isStars = false)
	{
		CustomisationMgr.GearItem gearItem;
		if (customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			// stars ignore discounts
			if (isStars)
			{
				return gearItem.starPrice;
			}

			int result = isCoins ? gearItem.coinPrice : gearItem.goldPrice;
			if(result >= 0)
			{
				foreach (Discount discount in discounts)
				{
					if (discount.gearType == currentGearType && discount.gearName == currentGear)
					{
						int discountPrice = Mathf.CeilToInt(result * (isCoins ? discount.coinDiscount : discount.goldDiscount));
						return Mathf.Max(1, result - discountPrice);
					}
				}
			}
			return result;
		}
		else
		{
            Debug.Log("Trying to find item: "+currentGearType+ " gear: "+currentGear);
			NTExtensions.LogWarningTime("Can never reach here, Current Gear " + ((currentGear.Length > 0)? currentGear : "WAS NOT INITIALISED") );
		}
		return -1;
	}

	public IEnumerator WaitWwwMessage(bool isCoins, bool isStars = false)
	{
		// Converts the whole-percent discount into the fraction still paid: a coin discount of 25
		// gives 75, passed on as 0.75. IsDiscounted matches by tag alone, and no discount gives
		// 1.0.
		int coinDiscount, goldDiscount;
		IsDiscounted(currentGear, out coinDiscount, out goldDiscount);
		float discountpercent;
		if (isCoins)
		{
			discountpercent = 100-coinDiscount;
		}
		else
		{
			discountpercent = 100-goldDiscount;
		}

		CustomisationMgr.GearItem gearType;
		if (customisationMgr.FindGearItem(currentGearType, currentGear, out gearType))
		{
			
			// Waits for the player state's network buy coroutine, run for this item's swrveID and
			// currency, before finishing; an unknown item finishes after one frame.
			yield return StartCoroutine(playerInstanceState.GoNetToTestBuy("http://203.0.113.10/game_server/count_coin/game_main.php", gearType.swrveID, isCoins ? "coin" : "gold", "360",discountpercent/100));
			
			Debug.Log("这里是买衣服 和纹身的在一起   tatoo  和 gear 的SwrveID :"+gearType.swrveID);
		}
		else
		{
			yield return null;
		}
		
	}

	/// <summary>
	/// Returns false when the item is unknown or AttemptPurchase refuses the price. The price is
	/// read before DeliverGear clears the item's discount, so the discounted price is what gets
	/// charged.
	/// </summary>
	public bool RequestPurchase(bool isCoins, bool isStars = false)
	{
		CustomisationMgr.GearItem gearItem;
		if (customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			int goldCost = GetMoneyPrice(isCoins, isStars);

			bool result = playerInstanceState.AttemptPurchase(goldCost, isCoins, isStars);
			if (result)
			{
				PlayPurchaseEffect();
				// Delivery updates ownership and panels first, so the shield values and equipped
				// flag read afterwards reflect the new item.
				DeliverGear(currentGear, gearItem.partTag, gearItem.purchaseXPBonus, gearItem.durability, gearItem.shieldProtection, gearItem.maxSlots, gearItem.defaultPerks);
				NotifyEventDistributor(currentGearType);
				AnimateGearEquip(gearItem.equipAnimName);
				UpdateShieldValues();
				isGearEquipped = playerInstanceState.IsGearEquipped(currentGear, currentGearType);

				if (fsm != null)
				{
					fsm.Fsm.Event("TriggerGearPurchase");
				}

				// The purchase is posted only for logged-in users, and only for gear types that
				// map to an Open Graph item type.
				if(FacebookProxy.Instance.IsLoggedIn)
				{
					OpenGraphShopItemType ogsit = currentGearType.ToOpenGraphShopItemType();
					if(ogsit != OpenGraphShopItemType.None)
					{
						OpenGraphShopItem item = new OpenGraphShopItem(gearItem.swrveID, ogsit);
						item.Buy();
					}
				}

				return true;
			}
			return false;
		}
		return false;
	}

	public CustomisationPlayer.GearType GetCurrentGearType()
	{
		return currentGearType;
	}

	public string GetCurrentGearID()
	{
		return currentGear;
	}

	public void OnEquipCurrent()
	{
		CustomisationMgr.GearItem gearItem;
		if (customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			// The equip animation plays only when EquipGear reports success, but the equipped flag
			// and the panels refresh either way.
			if (playerInstanceState.EquipGear(currentGear, currentGearType, gearItem.partTag))
			{
				NTExtensions.LogTime("Equiped the " + currentGear);
				AnimateGearEquip(gearItem.equipAnimName);
			}
		}
		isGearEquipped = playerInstanceState.IsGearEquipped(currentGear, currentGearType);
		DisplayEquipbuttonIfRequired();
		DisplayInfoPanelIfRequired();
	}

	public void AnimateGearEquip(string equipAnim)
	{
		// The frontend character is found by name on each call, and nothing plays if it is absent.
		// The clip goes on layer 1 and blends to full weight over 0.2 seconds.
		GameObject playerCharacterFromMenu = GameObject.Find(playerInstanceState.GetFrontendCharacterName());
		if (playerCharacterFromMenu != null)
		{
			playerCharacterFromMenu.animation[equipAnim].layer = 1;
			playerCharacterFromMenu.animation.Blend(equipAnim, 1.0f, 0.2f);
		}
	}

	public bool IsGearEquipped(string uniqueTag)
	{
		return playerInstanceState.IsGearEquipped(uniqueTag, currentGearType);
	}

	public string GetCurrentDisplayName()
	{
		CustomisationMgr.GearItem gearItem;
		if (customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			return gearItem.name;
		}
		return string.Empty;
	}
	
	public string GetCurrentDescription()
	{
		CustomisationMgr.GearItem gearItem;
		if (customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			return gearItem.description;
		}
		return string.Empty;
	}

	public float GetCurrentGearStatRatio(GearStatEnum whichStat)
	{
		CustomisationMgr.GearItem gearItem;
		if (customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			if(whichStat == GearStatEnum.Armour)
			{
				// The ratio is measured above a defence of 1: defence 3 against a maximum of 5
				// gives (3-1)/(5-1)=0.5, and defence 1 gives 0. Unknown items give 0.
				float itemArmour = gearItem.defence - 1.0f;
				float maxArmour = customisationMgr.GetMaxGearDefence() - 1.0f;
				return itemArmour/maxArmour;
			}
			else
			{
				NTExtensions.LogErrorTime("Unknown GearStatEnum: " + whichStat.ToString());
			}
		}
		return 0.0f;
	}

	public int GetCurrentTattooBonus()
	{
		// Types other than tattoos report a bonus of 0.
		if(currentGearType == CustomisationPlayer.GearType.Tattoos)
		{
			return customisationMgr.GetTattooMoneyBonus(currentGear);
		}
		return 0;
	}

	public bool IsGearOwned(string uniqueTag)
	{
		return playerInstanceState.IsGearOwned(uniqueTag, currentGearType);
	}

	public bool IsPerkEquippedOnCurrentTattoo(string perkTag)
	{
		// Perks count only on a tattoo that the registered panel reports as owned.
		if(tattooPanel != null && tattooPanel.IsOwned)
		{
			return tattooPanel.HasPerkEquipped(perkTag);
		}
		return false;
	}

	/// <summary>
	/// Matches on tag alone and takes the first entry. Fractions are truncated to whole percents,
	/// so 0.255 becomes 25.
	/// </summary>
	public bool IsDiscounted(string uniqueTag, out int coinsDiscount, out int goldDiscount)
	{
		coinsDiscount = 0;
		goldDiscount = 0;
		foreach (Discount discount in discounts)
		{
			if (discount.gearName == uniqueTag)
			{
				coinsDiscount = (int)(discount.coinDiscount * 100.0f);
				goldDiscount = (int)(discount.goldDiscount * 100.0f);
				return true;
			}
		}
		return false;
	}

	public void RegisterEquipButton(FrontendGearEquipButton inEquipButton)
	{
		// A repeat registration is logged and then replaces the earlier button.
		if(equipButton != null)
		{
			NTExtensions.LogErrorTime("The Equip button was registered more than once. Unusual?");
		}
		equipButton = inEquipButton;
	}

	void DisplayEquipbuttonIfRequired()
	{
		if(equipButton != null)
		{
			// Is it owned and not equip than equip it
			bool show = IsGearOwned(currentGear) && !IsGearEquipped(currentGear);
			NGUITools.SetActive(equipButton.gameObject, show);
		}
	}

	public void Register(FrontendGearInfoPanel inInfoPanel)
	{
		if(infoPanel != null)
		{
			NTExtensions.LogErrorTime("The info panel was registered more than once. Unusual?");
		}
		infoPanel = inInfoPanel;
	}

	public void QueuePricePanelUpdate()
	{
		isPricePanelUpdate = true;
	}

	public void QueueInfoPanelUpdate()
	{
		isInfoPanelUpdate = true;
	}

	void DisplayInfoPanelIfRequired()
	{
		if(infoPanel != null)
		{
			// The panel is hidden only for tattoos without a money bonus. Otherwise the sub-panels
			// of the other two types are switched off, and the current type's sub-panel is left as
			// it is.
			bool show = !(currentGearType == CustomisationPlayer.GearType.Tattoos && customisationMgr.GetTattooMoneyBonus(currentGear) == 0);
			NGUITools.SetActive(infoPanel.gameObject, show);
			if(show)
			{
				if(currentGearType == CustomisationPlayer.GearType.Tattoos)
				{
					NGUITools.SetActive(infoPanel.GetClothingSubPanel(), false);
					NGUITools.SetActive(infoPanel.GetAccessorySubPanel(), false);
				}
				else if(currentGearType == CustomisationPlayer.GearType.Clothing)
				{
					NGUITools.SetActive(infoPanel.GetTattooSubPanel(), false);
					NGUITools.SetActive(infoPanel.GetAccessorySubPanel(), false);
				}
				else if(currentGearType == CustomisationPlayer.GearType.Accessories)
				{
					NGUITools.SetActive(infoPanel.GetClothingSubPanel(), false);
					NGUITools.SetActive(infoPanel.GetTattooSubPanel(), false);
				}
			}

		}
	}

	/// <summary>
	/// Overwrites the selection with the delivered item before the lookup, so the menu's current
	/// gear changes even when the lookup fails and nothing is delivered.
	/// </summary>
	public void DeliverValuePackItem(string gearTag, string bodySlot, float purchaseXPBonus, int durability, int shieldProtection, int slots, CustomisationPlayer.GearType gearType, string[] defaultPerks)
	{
		currentGearType = gearType;
		currentGear = gearTag;
		
		CustomisationMgr.GearItem gearItem;
		if (customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			DeliverGear(gearTag, bodySlot, purchaseXPBonus, durability, shieldProtection, slots, defaultPerks);
			NotifyEventDistributor(currentGearType);

			AnimateGearEquip(gearItem.equipAnimName);

			UpdateShieldValues();
			isGearEquipped = playerInstanceState.IsGearEquipped(currentGear, currentGearType);
		}
	}

	void DeliverGear(string gearTag, string bodySlot, float purchaseXPBonus, int durability, int shieldProtection, int slots, string[] defaultPerks)
	{
		// A mismatched tag is only logged; delivery proceeds using currentGearType.
		if (gearTag != currentGear)
		{
			NTExtensions.LogErrorTime("ASSERT FAILURE");
		}
		// Tattoos go through AcceptBoughtTattoo with slots and default perks, and other types get
		// durability and shield protection. The result becomes isGearOwned, and the XP bonus is
		// applied only when it is true.
		if(currentGearType == CustomisationPlayer.GearType.Tattoos)
		{
			isGearOwned = playerInstanceState.AcceptBoughtTattoo(bodySlot, gearTag, slots, defaultPerks);
			if(tattooPanel != null)
			{
				tattooPanel.SetTattooItem(currentGear);
			}
		}
		else
		{
			isGearOwned = playerInstanceState.AcceptBoughtGear(gearTag, currentGearType, bodySlot, durability, shieldProtection);
		}

		if (isGearOwned)
		{
			playerInstanceState.ApplyXPPurchaseBonus(purchaseXPBonus);
		}
  		// Removes the delivered item's discount entries, so it no longer shows a discount badge or
  		// a reduced price.
  		ClearDiscount(gearTag, currentGearType);

		// The pedestal's padlock stays visible exactly while the item is not owned.
		Transform padlock = gearPedastal.FindChild("PADLOCK");
		if (padlock != null)
		{
			NGUITools.SetActive(padlock.gameObject, !isGearOwned);
		}

		DisplayPriceDialogueIfRequired();
		DisplayEquipbuttonIfRequired();
		DisplayInfoPanelIfRequired();
	}

	void DestroyPedastalObject()
	{
		if (pedastalObject != null)
		{
            NGUITools.Destroy(pedastalObject);
			Transform padlock = gearPedastal.FindChild("PADLOCK");
			if (padlock != null)
			{
				NGUITools.SetActive(padlock.gameObject, false);
			}
		}
	}

	bool IsComingSoon()
	{
		CustomisationMgr.GearItem gearItem;
		if (customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			return gearItem.comingSoon;
		}
		return false;
	}


	void DisplayPriceDialogueIfRequired()
	{
		// The price tag shows only for unowned items that are not marked coming soon.
		bool isComingSoon = IsComingSoon();
		bool showPriceTag = !isGearOwned && !isComingSoon;
		NGUITools.SetActive(priceDialogue.gameObject, showPriceTag);

		Transform discountTransform = priceDialogue.transform.FindChild("DISCOUNTED");
		if (discountTransform != null)
		{
			int coinDiscount, goldDiscount;
			if (IsDiscounted(currentGear, out coinDiscount, out goldDiscount))
			{
				NGUITools.SetActive(discountTransform.gameObject, true);
				Transform discountLabelTransform = discountTransform.FindChild("Label");
				// The badge shows the coin percent unless it is zero, and then the gold one: coin
				// 0.2 with gold 0.5 reads as 20%.
				int percentInt = coinDiscount != 0 ? coinDiscount : goldDiscount; 
				if (discountLabelTransform != null)
				{
					UILabel percent = discountLabelTransform.gameObject.GetComponent<UILabel>();
					percent.text = (percentInt + "%\n OFF!");
					percent.MarkAsChanged();
				}
			}
			else
			{
				NGUITools.SetActive(discountTransform.gameObject, false);
			}
		}
	}

	bool ShouldDisplayStarAnimation(int starPrice)
	{
		if(starMediator == null)
		{
			return false;
		}

		// Each star threshold animates once. With 12 stars and a last total of 5, a price of 10
		// returns true and records 10, after which an 8-star item returns false.
		if(starPrice <= reference_PlayerStars && starPrice > starMediator.LastStarTotalAnimated)
		{
			starMediator.SetLastStarTotal(starPrice);
			return true;
		}
		return false;
	}

	FrontendGearSelectionPopulator GetCurrentPopulator()
	{
		// Returns the populator registered for currentGearType, or null when none is registered.
		foreach(GearPopulator popper in populators)
        {
            if(popper.gearType == currentGearType)
            {
                return popper.populator;
            }
        }
        return null;
	}

	void PlayPurchaseEffect()
	{
		FrontendUtils.PlayParticleEffect(purchaseSuccessFX);
	}

	void PlayStarAnimation()
	{
		if(starUnlockFX != null)
		{
			FrontendUtils.PlayParticleEffect(starUnlockFX);			
		}
		if(starUnlockTween != null)
		{
			// The tween's object is activated if needed, then the tween is reset and played again.
			if(!starUnlockTween.gameObject.activeSelf)
			{
				NGUITools.SetActiveSelf(starUnlockTween.gameObject, true);
			}

			starUnlockTween.Reset();
			starUnlockTween.Play(true);
		}
	}

	void NotifyEventDistributor (CustomisationPlayer.GearType type)
	{
		// Only clothing and tattoo purchases raise an event; other gear types send none.
		if (type == CustomisationPlayer.GearType.Clothing)
		{
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Clothing, 0));
		}
		else if (type == CustomisationPlayer.GearType.Tattoos)
		{
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Tattoo, 0));
		}
	}

	void ClearDiscount(string gearName, CustomisationPlayer.GearType gearType)
	{
		// Removes every matching entry, including duplicates from repeated ApplyDiscount calls.
		discounts.RemoveAll(x => (x.gearType == currentGearType && x.gearName == gearName));
	}

	/////////////////////////////////////////////////////////
	////// Delegated by PlayMaker
	/////////////////////////////////////////////////////////

	public bool HasDiscounts()
	{
		return (discounts.Count > 0);
	}

	bool DoItemReferenceLookUp(out CustomisationMgr.GearItem gearItem, out CustomisationPlayer.GearType gearType, string itemReference)
	{
		// On a failed lookup the type falls back to Clothing so callers always receive a defined
		// out value, and false is returned.
		customisationMgr.FindGearItemAndType(itemReference, out gearType, out gearItem);
		if (gearItem == null)
		{
			NTExtensions.LogErrorTime("Didn't know how to interpert the item reference \"" + itemReference + "\" in regard to GEARS");
			gearType = CustomisationPlayer.GearType.Clothing;
			return false;
		}
		return true;
	}

	public void ApplyDiscount(string itemReference, float goldDiscount, float coinDiscount)
	{
		CustomisationPlayer.GearType gearType;
		CustomisationMgr.GearItem gearItem;
		if (DoItemReferenceLookUp(out gearItem, out gearType, itemReference))
		{
			string uniqueTag = gearItem.uniqueTag;
			// Each call appends a new entry without checking for an existing one; a fraction of
			// 0.25 takes a quarter off the price.
			Discount d = new Discount();
			d.gearName = uniqueTag;
			d.gearType = gearType;
			d.coinDiscount = coinDiscount;
			d.goldDiscount = goldDiscount;
			discounts.Add(d);
		}
	}

	public bool IsDiscountValid(string itemReference)
	{
		CustomisationPlayer.GearType gearType;
		CustomisationMgr.GearItem gearItem;
		if (DoItemReferenceLookUp(out gearItem, out gearType, itemReference))
		{
			string uniqueTag = gearItem.uniqueTag;
			// A discount is valid only for an item that resolves and that the player does not yet
			// own.
			return !playerInstanceState.IsGearOwned(uniqueTag, gearType);
		}
		return false;
	}

	public void GiftItem(string itemReference)
	{
		CustomisationPlayer.GearType gearType;
		CustomisationMgr.GearItem gearItem;
		if (DoItemReferenceLookUp(out gearItem, out gearType, itemReference))
		{
			string uniqueTag = gearItem.uniqueTag;
			CustomisationMgr.GearItem verifiedGearItem;
			if (customisationMgr.FindGearItem(gearType, uniqueTag, out verifiedGearItem))
			{
				// The gift becomes the current selection so that DeliverGear's tag check and type
				// branch apply to it, and no XP bonus is granted.
				currentGearType = gearType;
				currentGear = uniqueTag;
				DeliverGear(uniqueTag, verifiedGearItem.partTag, 0, verifiedGearItem.durability, verifiedGearItem.shieldProtection, verifiedGearItem.maxSlots, verifiedGearItem.defaultPerks);
				// Cleared so that centring the gift, as the prompt does next, shows its values.
				currentGear = string.Empty;
			}
			else
			{
				NTExtensions.LogErrorTime("Was not able to gift " + itemReference);
			}
		}
		else
		{
			NTExtensions.LogErrorTime("Was not able to gift " + itemReference);
		}
	}

	public void PromptItem(string itemReference)
	{
		// Suppression stays on until UnsuppressIGM is called, even when the lookup fails.
		suppressIGM = true;
		CustomisationPlayer.GearType gearType;
		CustomisationMgr.GearItem gearItem;
		if (DoItemReferenceLookUp(out gearItem, out gearType, itemReference))
		{
			currentGearType = gearType;
			
			GameObject button = null;
			
			// The jump button for the item's type is clicked by message, and a missing button is
			// skipped.
			if (gearType == CustomisationPlayer.GearType.Clothing)
			{
				button = GameObject.Find("Button_JumpToClothing");
			}
			else if (gearType == CustomisationPlayer.GearType.Tattoos)
			{
				button = GameObject.Find("Button_JumpToTattoos");
			}
			else
			{
				button = GameObject.Find("Button_JumpToGear");
			}
			if (button != null)
			{
				button.SendMessage("OnClick");
			}

			// Centring is attempted now and also left pending for Update, which retries once the
			// populator has a centred element.
			isPromptItem = true;
			whichPromptItem = gearItem.uniqueTag;

			MoveToCenter(gearItem.uniqueTag);
		}
		else
		{
			// in the case of failure to look up the gear type then we're just going to default to the gear menu
			GameObject button = GameObject.Find("Button_JumpToGear");
			button.SendMessage("OnClick");
		}
	}

	public void PromptVest(string itemReference, bool instantTransition)
	{
		CustomisationPlayer.GearType gearType;
		CustomisationMgr.GearItem gearItem;
		if (DoItemReferenceLookUp(out gearItem, out gearType, itemReference))
		{
			currentGearType = gearType;
			
			// The clothing jump button is used whatever type the reference resolves to; an instant
			// transition fires the button's FSM event instead of a click.
			GameObject button = GameObject.Find("Button_JumpToClothing");
			if(!instantTransition)
			{
				button.SendMessage("OnClick");
			}
			else
			{
				PlayMakerFSM fsm = button.GetComponent<PlayMakerFSM>();
				fsm.Fsm.Event("InstantTransition");
			}

			// No centring happens here; Update does it once the populator reports a centred
			// element.
			isPromptItem = true;
			whichPromptItem = gearItem.uniqueTag;
		}
	}
}

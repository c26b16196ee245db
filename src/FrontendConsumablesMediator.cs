/*
 * Sells the supplies consumables. Each call rebuilds the list of items on sale from
 * CustomisationMgr's groups, and every index-based method (price, purchase, Swrve ID) resolves its
 * index through that list, so an index means the same row everywhere. Discounts applied through
 * IGM sit in a list that prices read, a purchase clears and ApplyDiscount adds to. The populator,
 * arrows and pips register themselves, and changes of the centred row drive the arrows and pips.
 * Changes to stock or prices raise wantsRegenerate for whatever polls it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The supplies (perks) shop on "CustomisationCentral": the list of consumables on sale, indexed as
/// the item populator lays them out, their prices with the IGM discounts, the purchase, and the
/// arrows and pips that follow the centred row.
/// </summary>
[AddComponentMenu("Frontend/Consumables Mediator")]
public class FrontendConsumablesMediator : MonoBehaviour, IFrontendShopMediator
{
	public enum DurationType
	{
		Forever,
		Floors,
		Hours,
		Uses,
		Minutes
	}

	/// <summary>Fractions, e.g. 0.25 takes a quarter off; the last entry for an item wins.</summary>
	class Discount
	{
		public string uniqueTag;
		public float goldDiscount;
		public float coinDiscount;
	}

	class Item
	{
		public CustomisationMgr.ConsumableGroup group;
		public CustomisationMgr.ConsumableType type;
	}

	public UIAtlas buttonAtlas;
	public UIAtlas iconAtlas;
	public bool wantsRegenerate = false;
	public string promptedItem = string.Empty;
	public PlayMakerFSM fsm;

	CustomisationMgr customisationMgr;
	CustomisationPlayer playerInstanceState;
	/// <summary>
	/// Entries are only appended, so one tag can have several. FindDiscount takes the newest. A
	/// purchase of that item or ClearDiscounts removes them.
	/// </summary>
	List<Discount> discounts = new List<Discount>();
	/// <summary>
	/// Set by PromptItem and cleared only by UnsuppressIGM.
	/// </summary>
	bool suppressIGM = false;
	/// <summary>
	/// Stays -1 until the first UpdateCenterSelectionItem call; the pips are then given 0.
	/// </summary>
	int centerItem = -1;

	FrontendConsumablesItemPopulator itemPopulator;
	FrontendConsumableSelectionPopulator selectionPopulator;
	FrontendConsumablesDiscreteScrollPips scrollPips;
	FrontendConsumablesItemArrows leftArrow;
	FrontendConsumablesItemArrows rightArrow;

	public static FrontendConsumablesMediator GetFromCustomisationCentral()
	{
		GameObject customisationCentral = GameObject.Find("CustomisationCentral");
		// Returns null when the object is missing, and also when it lacks this component (after
		// logging), so callers must handle null.
		if (customisationCentral == null)
		{
			NTExtensions.LogErrorTime("Could not find the \"CustomisationCentral\" game object. It is created as part of the main menu");
			return null;
		}
		FrontendConsumablesMediator mediator = customisationCentral.GetComponent<FrontendConsumablesMediator>();
		if (mediator == null)
		{
			NTExtensions.LogErrorTime("Found the \"CustomisationCentral\" game object but it does not have a FrontendConsumablesMediator component on it");
		}
		return mediator;
	}

	public CustomisationMgr GetCustomisationMgr()
	{
		if (customisationMgr == null)
		{
			customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		}
		return customisationMgr;
	}

	CustomisationPlayer Player
	{
		// Fetched lazily, and fetched again on a later access while it is still null.
		get { return playerInstanceState ?? (playerInstanceState = CustomisationPlayer.GetPersistentInstance()); }
	}

	/// <summary>The consumables on sale, in the order FrontendConsumablesItemPopulator makes its rows.</summary>
	List<Item> GetItems()
	{
		// Built fresh on every call, in allConsumableGroups order and then each group's
		// consumables order.
		List<Item> items = new List<Item>();
		foreach (CustomisationMgr.ConsumableGroup group in GetCustomisationMgr().allConsumableGroups)
		{
			// A group without an effect is dropped whole, with all its consumables.
			if (group.effect == CustomisationMgr.ConsumedEffect.None)
			{
				continue;
			}
			foreach (CustomisationMgr.ConsumableType type in group.consumables)
			{
				// Consumables sold in the OneShot or Endless shops and the three bonus slots are
				// left out, so indexes count only what remains.
				if (type.IsAvailableForShop(CustomisationMgr.ConsumableType.Shop.OneShot) || type.IsAvailableForShop(CustomisationMgr.ConsumableType.Shop.Endless)
					|| type.slot == "Bonus_Cash01" || type.slot == "Bonus_XP01" || type.slot == "Bonus_Gold01")
				{
					continue;
				}
				items.Add(new Item { group = group, type = type });
			}
		}
		return items;
	}

	Item GetItem(int itemIndex)
	{
		List<Item> items = GetItems();
		// An index out of range, including the -1 that rows and buttons start with, gives null.
		// Every caller treats null as not for sale.
		return (itemIndex >= 0 && itemIndex < items.Count) ? items[itemIndex] : null;
	}

	#region Registration
	public void Register(FrontendConsumablesItemPopulator populator)
	{
		itemPopulator = populator;
	}

	public void Register(FrontendConsumablesItemArrows arrow)
	{
		// There is one slot per side, so a second arrow on the same side replaces the first.
		if (arrow.isLeft) leftArrow = arrow; else rightArrow = arrow;
		UpdateSelectionArrows();
	}

	public void Register(FrontendConsumablesDiscreteScrollPips pips)
	{
		scrollPips = pips;
		// Hands over the item count and the centred row, or 0 before anything is centred.
		scrollPips.OnRegister(GetItems().Count, Mathf.Max(centerItem, 0));
	}

	public void SetUsingInfiniteRibbon(FrontendConsumableSelectionPopulator populator)
	{
		selectionPopulator = populator;
	}
	#endregion

	public void UpdateCenterSelectionItem(int itemIndex)
	{
		// Repeats are ignored, so the pips are only told about real changes.
		if (itemIndex == centerItem)
		{
			return;
		}
		centerItem = itemIndex;
		if (scrollPips != null)
		{
			scrollPips.OnSelectionChange(itemIndex);
		}
		UpdateSelectionArrows();
	}

	void UpdateSelectionArrows()
	{
		// The count comes from the populator, not GetItems. Without a populator it is 0 and the
		// right arrow hides. With 5 items, centre 0 hides left and shows right, and centre 4 hides
		// right (4 < 4 is false).
		int numItems = itemPopulator != null ? itemPopulator.GetNumItems() : 0;
		if (leftArrow != null)
		{
			NGUITools.SetActiveSelf(leftArrow.gameObject, centerItem > 0);
		}
		if (rightArrow != null)
		{
			NGUITools.SetActiveSelf(rightArrow.gameObject, centerItem < numItems - 1);
		}
	}

	#region Prices and purchase
	public bool CanBeBought(int itemIndex)
	{
		Item item = GetItem(itemIndex);
		// Coming-soon items can never be bought; for the rest the player decides.
		return item != null && !item.type.comingSoon && Player.CanItemBeBought(item.group.effect, item.type);
	}

	/// <summary>
	/// The star price, or the coin or gold price less its discount (rounded up, never below 1);
	/// -1 when the item is not sold for that currency.
	/// </summary>
	public int GetMoneyPrice(bool isCoins, int itemIndex, bool isStars)
	{
		Item item = GetItem(itemIndex);
		if (item == null)
		{
			return -1;
		}
		if (isStars)
		{
			// Star prices take no discount.
			return item.type.starPrice;
		}
		int price = isCoins ? item.type.coinPrice : item.type.goldPrice;
		if (price <= 0)
		{
			// A price of 0 stays free, and a negative price means not sold for that currency.
			return price < 0 ? -1 : 0;
		}
		Discount discount = FindDiscount(item.type.uniqueTag);
		if (discount == null)
		{
			return price;
		}
		// The amount taken off is rounded up. With price 10 and discount 0.25: ceil(2.5) = 3, so
		// 7. With a full discount of 1.0: 10 - 10 = 0, raised to 1.
		return Mathf.Max(1, price - Mathf.CeilToInt(price * (isCoins ? discount.coinDiscount : discount.goldDiscount)));
	}

	public string GetSwrveID(int itemIndex)
	{
		Item item = GetItem(itemIndex);
		return item == null ? string.Empty : item.type.swrveID;
	}

	/// <summary>Charges the price and hands over the consumable; false when it can't be had or paid for.</summary>
	public bool RequestPurchase(bool isCoins, int itemIndex)
	{
		Item item = GetItem(itemIndex);
		if (item == null || !CanBeBought(itemIndex))
		{
			return false;
		}
		// The price is worked out again here, so the discount in force at this moment is the one
		// charged.
		int price = GetMoneyPrice(isCoins, itemIndex, false);
		// AttemptPurchase does the charging; when it refuses, nothing is handed over.
		if (price < 0 || !Player.AttemptPurchase(price, isCoins))
		{
			return false;
		}
		if (!Player.AcceptBoughtConsumable(item.group.effect, item.type))
		{
			return false;
		}
		// A discount lasts one purchase: every entry for this item's tag goes.
		discounts.RemoveAll(d => d.uniqueTag == item.type.uniqueTag);
		SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Supplies));
		// Analytics gets the discounted price that was actually charged.
		AnalyticsSubmitter.Instance.SubmitAnyPurchase(AnalyticsSubmitter.PurchaseStatType.Perk_Any, item.type.swrveID, 1, isCoins, price, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop, false);
		if (fsm != null)
		{
			fsm.Fsm.Event("TriggerConsumablePurchase");
		}
		// Nothing in this class ever clears this flag.
		wantsRegenerate = true;
		return true;
	}
	#endregion

	#region IGM
	public bool DoesSuppressIGM() { return suppressIGM; }
	public void UnsuppressIGM() { suppressIGM = false; }

	public bool HasDiscounts() { return discounts.Count > 0; }

	public void ClearDiscounts()
	{
		discounts.Clear();
		wantsRegenerate = true;
	}

	Discount FindDiscount(string uniqueTag)
	{
		return discounts.FindLast(d => d.uniqueTag == uniqueTag);
	}

	/// <summary>Whole percents for display, truncated: 0.255 shows as 25.</summary>
	public bool IsDiscounted(string uniqueTag, out int coinDiscount, out int goldDiscount)
	{
		Discount discount = FindDiscount(uniqueTag);
		coinDiscount = discount == null ? 0 : (int)(discount.coinDiscount * 100.0f);
		goldDiscount = discount == null ? 0 : (int)(discount.goldDiscount * 100.0f);
		return discount != null;
	}

	public void ApplyDiscount(string itemReference, float goldDiscount, float coinDiscount)
	{
		// Only tags of items in GetItems are accepted, so a discount never attaches to an item
		// that isn't on sale.
		if (!IsDiscountValid(itemReference))
		{
			NTExtensions.LogErrorTime("The supplies shop doesn't sell anything called " + itemReference);
			return;
		}
		discounts.Add(new Discount { uniqueTag = itemReference, goldDiscount = goldDiscount, coinDiscount = coinDiscount });
		wantsRegenerate = true;
	}

	public bool IsDiscountValid(string itemReference)
	{
		return GetItems().Exists(i => i.type.uniqueTag == itemReference);
	}

	/// <summary>Hands the consumable over for nothing.</summary>
	public void GiftItem(string itemReference)
	{
		// The first match is used. No price or discount is involved, and the result of
		// AcceptBoughtConsumable is not checked.
		Item item = GetItems().Find(i => i.type.uniqueTag == itemReference);
		if (item == null)
		{
			NTExtensions.LogErrorTime("The supplies shop doesn't sell anything called " + itemReference);
			return;
		}
		Player.AcceptBoughtConsumable(item.group.effect, item.type);
		wantsRegenerate = true;
	}

	/// <summary>Opens the supplies page with the item centred; IGM stays quiet until UnsuppressIGM.</summary>
	public void PromptItem(string itemReference)
	{
		// Presses the jump button through its OnClick message. When the button isn't found, only
		// the IGM suppression happens.
		GameObject jumpButton = GameObject.Find("Button_JumpToSupplies");
		if (jumpButton != null)
		{
			jumpButton.SendMessage("OnClick");
		}
		suppressIGM = true;
		// "MENU" in any case just opens the page; any other reference is remembered for centring
		// once the rows are rebuilt.
		if (itemReference.ToUpper() != "MENU")
		{
			promptedItem = itemReference;
			wantsRegenerate = true;
		}
	}
	#endregion
}

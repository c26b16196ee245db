/*
 * A purchase button for one one-shot consumable, identified only by its 1-based position across
 * all groups of the one-shot perk list. SetInfo from the populator stores that position and the
 * payment type. GetPrice, GetGroup and GetItem each walk the list in the same order to find the
 * matching entry. A click sets the delay. When the delay fires, or the object is disabled with it
 * pending, the Trigger coroutine checks affordability, runs the purchase coroutine and asks the
 * populator to refresh prices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Frontend;
using Gameplay;

public class FrontendOneShotPurchaseButton : FrontendPerkPurchaseButton
{
	private  FrontendOneShotConsumablePopulator myPopulator;
	/// <summary>
	/// Stays -1 until SetInfo runs. Until then GetPrice returns 0 and GetGroup and GetItem return
	/// null, since the count starts at 1.
	/// </summary>
	private int itemIndex = -1;

	public PlayMakerFSM FSM_toTopBarControl = null;

	public override int GetPrice()
	{
		// Refetches the data and list on each call, so the price does not depend on Start having
		// run.
		mData = CustomisationMapData.GetPersistentInstance();
		player = CustomisationPlayer.GetPersistentInstance();
		oneShotPerks = mData.GetAllOneShotPerks();
		
		int count = 0;
		foreach(CustomisationMgr.ConsumableGroup group in oneShotPerks)
		{
			foreach(CustomisationMgr.ConsumableType item in group.consumables)
			{
				count++;
				if(count == itemIndex)
				{
					// if the effect was already found then offer it free
					if(player.HasFoundUpgrade(item))
					{
						return 0;
					}

					if(group.effect == CustomisationMgr.ConsumedEffect.Ammo)
					{
						string weaponTag = player.GetEquippedWeaponTag();
						int weaponLevel = player.GetEquippedWeaponLevel();
						int weaponAmmo = player.GetEquippedWeaponAmmo();
						int maxClip = player.GetEquippedWeaponStats().maxClip;
		
						// The ammo price depends on the equipped weapon's tag and level and
						// ignores isCoins.
						return mData.GetSingleAmmoCost(weaponTag, weaponLevel);
					}
					if(isCoins)
					{
						return item.coinPrice;
					}
					else
					{
						return item.goldPrice;
					}
				}
			}
		}
		return 0;
	}

	protected override void CollectAnalytics()
	{
	}

	protected override void SubmitAnalytics()
	{
	}

	public void RegisterPopulator(FrontendOneShotConsumablePopulator pop)
	{
		myPopulator = pop;
	}

	protected override CustomisationMgr.ConsumableGroup GetGroup()
	{
		int count = 0;
		foreach(CustomisationMgr.ConsumableGroup group in oneShotPerks)
		{
			foreach(CustomisationMgr.ConsumableType item in group.consumables)
			{
				count++;
				if(count == itemIndex)
				{
					return group;
				}
			}
		}
		return null;
	}

	protected override CustomisationMgr.ConsumableType GetItem()
	{

		int count = 0;
		foreach(CustomisationMgr.ConsumableGroup group in oneShotPerks)
		{
			foreach(CustomisationMgr.ConsumableType item in group.consumables)
			{
				count++;
				if(count == itemIndex)
				{
					return item;
				}
			}
		}
		return null;
	}

	// Use this for initialization
	void Start ()
	{
		mData = CustomisationMapData.GetPersistentInstance();
		oneShotPerks = mData.GetAllOneShotPerks();
		player = CustomisationPlayer.GetPersistentInstance();
	}

	public void SetInfo(bool payWithCoins, int inItemIndex)
	{
		isCoins = payWithCoins;
		itemIndex = inItemIndex;
	}
	
	// Update is called once per frame
	new void Update ()
	{
		// Hides the base class Update with new, and runs the delayed action as a coroutine.
		if(delay.IsTriggered())
		{
			StartCoroutine(Trigger());
		}
	}

	new void OnClick ()
	{
		delay.Set();
		if(FSM_toTopBarControl != null)
		{
			// Notifies the top bar's state machine of a perks page press at once, not after the
			// delay.
			FSM_toTopBarControl.Fsm.SendEventToFsmOnGameObject(FSM_toTopBarControl.gameObject, "FSM" , "unityPerksPagePress");
		}
	}

	new void OnDisable()
	{
		if(delay.IsSet())
		{
			StartCoroutine(Trigger());
		}
	}

	IEnumerator Trigger ()
	{
		delay.Reset();

		bool ifneedThenet = IfNeedGoNet();
		bool success;
		// When no network step is needed, the purchase runs without the affordability check and
		// counts as a success.
		if(ifneedThenet == false)
		{
			yield return StartCoroutine(DoPurchaseIfneedNet(ifneedThenet));
			success = true;
			myPopulator.RegeneratePrices();
		}
		else
		{
			int Price = GetPrice();
			// Affordability is checked against GetPrice, which is 0 for an already found upgrade.
			if(player.CheckIfCanPurchase(Price, isCoins, false, string.Empty))
			{
				success = true;
				yield return StartCoroutine(DoPurchaseIfneedNet(ifneedThenet));

				// A network error reported by the player after the purchase turns the result into
				// a failure, so prices are not refreshed below.
				if(player.IFHaveErrorOnNet == true)
				{
					success = false;
				}

			}
			else
			{
				OnFailure();
				success = false;
			}
		}
		// Prices are refreshed only after a success and only when UGC_Perk_TimesJudge is null.
		if(success == true && UGC_Perk_TimesJudge == null)
		{
			myPopulator.RegeneratePrices();
		}
	}
}

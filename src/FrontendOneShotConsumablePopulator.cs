/*
 * Fills up to MaxPerks numbered perk panels with the one-shot consumables from the persistent map
 * data and keeps their price and equipped states current. Start walks every group's consumables in
 * order, numbering them from 1. It sets each panel's icon, title and description, and gives each
 * of its purchase buttons the payment type and that same number. RegeneratePrices then walks the
 * list in the same order, rewrites price labels and swaps the equip button for an equipped or
 * not-available badge. Purchase buttons call RegeneratePrices after buying, so panel numbers must
 * match button indices.
 */
using UnityEngine;

public class FrontendOneShotConsumablePopulator : MonoBehaviour
{
	CustomisationMapData cMgr;
	CustomisationPlayer cPlayer;

	public UIAtlas iconAtlas;
	public FrontendOneShotPurchaseButton myPurchaseButton;

	/// <summary>
	/// Panels are looked up as Panel_PERK_1 up to Panel_PERK_MaxPerks, so this value should not
	/// exceed the number of such panels under this object.
	/// </summary>
	public int MaxPerks = 5;
	// Use this for initialization
	void Start ()
	{
		cMgr = CustomisationMapData.GetPersistentInstance();
		cPlayer = CustomisationPlayer.GetPersistentInstance();
		PopulateOneShotConsumables();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void PopulateOneShotConsumables()
	{
		System.Collections.Generic.List<CustomisationMgr.ConsumableGroup> perkGroupList = cMgr.GetAllOneShotPerks();
		int perkCount = 0;
		foreach(CustomisationMgr.ConsumableGroup group in perkGroupList)
		{
			foreach(CustomisationMgr.ConsumableType item in group.consumables)
			{
				perkCount++;
				// The break only leaves the inner loop. Later groups still increment perkCount
				// past MaxPerks and break at once, so no panel beyond MaxPerks is touched.
				if(perkCount > MaxPerks) break;
				// Example: the third consumable overall, whichever group it is in, goes into
				// Panel_PERK_3.
				Transform perkPanel = transform.FindChild("Panel_PERK_" + perkCount);

				Transform perkIcon = perkPanel.FindChild("Icon");
				UISprite iconSprite = perkIcon.GetComponent<UISprite>();
				iconSprite.atlas = iconAtlas;
				iconSprite.spriteName = item.hudIconName;

				Transform perkTitle = perkPanel.FindChild("Label_TITLE");
				if(perkTitle != null)
				{
					UILabel titleLabel = perkTitle.GetComponent<UILabel>();
					titleLabel.text = item.name;
					titleLabel.MarkAsChanged();
				}

				Transform perkInfo = perkPanel.FindChild("Label_INFO");
				UILabel infoLabel = perkInfo.GetComponent<UILabel>();
				infoLabel.text = item.description;
				infoLabel.MarkAsChanged();

				FrontendOneShotPurchaseButton [] purchaseButtons = (perkPanel.gameObject.GetComponentsInChildren<FrontendOneShotPurchaseButton>());
				foreach(FrontendOneShotPurchaseButton purchaseButton in purchaseButtons)
				{
					Frontend.PaymentMethod paymentMethod;
					// A coinPrice of -1 marks an item without a coin price, which is then paid in
					// gold. Ammo is sold for coins in every case.
					if(item.coinPrice != -1)
						paymentMethod = Frontend.PaymentMethod.Coins;
					else
						paymentMethod = Frontend.PaymentMethod.Gold;

					if(group.effect == CustomisationMgr.ConsumedEffect.Ammo)
					{
						paymentMethod = Frontend.PaymentMethod.Coins;
					}

					// The running number passed here is how the button later finds its item, by
					// walking the same list in the same order.
					purchaseButton.SetInfo(paymentMethod == Frontend.PaymentMethod.Coins, perkCount);

					if(group.effect == CustomisationMgr.ConsumedEffect.Ammo || group.effect == CustomisationMgr.ConsumedEffect.Modifier_Target_Count)
					{
						// Ammo and target-count perks are disabled for purchase while no weapon is
						// equipped.
						if(!cPlayer.HasEquippedWeapon())
						{
							purchaseButton.GetComponent<UIButton>().isEnabled = false;
						}
					}

					purchaseButton.RegisterPopulator(this);
				}
			}
		}
		RegeneratePrices();
	}

	public void RegeneratePrices()
	{
		System.Collections.Generic.List<CustomisationMgr.ConsumableGroup> perkGroupList = cMgr.GetAllOneShotPerks();
		int perkCount = 0;
		foreach(CustomisationMgr.ConsumableGroup group in perkGroupList)
		{
			foreach(CustomisationMgr.ConsumableType item in group.consumables)
			{
				perkCount++;
				if(perkCount > MaxPerks) break;
				Transform perkPanel = transform.FindChild("Panel_PERK_" + perkCount);

				Transform buttonEquip = perkPanel.FindChild("Button_Equip");
				Transform equippedButton = perkPanel.FindChild("Button_Equipped");
				Transform bg = perkPanel.FindChild("SlicedSprite_SURROUND");

				bool isCoinItem = item.coinPrice != -1;

				int maxClip = cPlayer.GetEquippedWeaponStats().maxClip;

				Transform labelPrice = buttonEquip.FindChild("Label_PRICE");
				UILabel priceLabel = labelPrice.gameObject.GetComponent<UILabel>();

				// An upgrade the player has already found is shown as free. The purchase button's
				// GetPrice returns 0 in the same case.
				if(cPlayer.HasFoundUpgrade(item))
				{
					priceLabel.text = Localization.instance.Get("Free");
				}
				else
				{
					if(isCoinItem)
					{
						if(group.effect == CustomisationMgr.ConsumedEffect.Ammo)
						{
							string weaponTag = cPlayer.GetEquippedWeaponTag();
							int weaponLevel = cPlayer.GetEquippedWeaponLevel();
							int weaponAmmo = cPlayer.GetEquippedWeaponAmmo();
							// The ammo price comes from the equipped weapon's tag and level, not
							// from the item's coinPrice.
							priceLabel.text = "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", cMgr.GetSingleAmmoCost(weaponTag, weaponLevel)) + "[-]";
						}
						else
						{
							priceLabel.text = "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", item.coinPrice) + "[-]";
						}
					}
					else
					{
						priceLabel.text = "[FFFFFF]^[-][FBC321]" + string.Format("{0:n0}", item.goldPrice) + "[-]";
					}
				}

				priceLabel.MarkAsChanged();

				// The badge is hidden first, and each branch below that applies shows it again and
				// hides the equip button and surround.
				equippedButton.gameObject.SetActive(false);


				// Checks run in order: an active temporary upgrade comes first, then an ammo perk
				// whose clip is already full, then a target-count perk with no weapon.
				if(cPlayer.HasTemporaryUpgrade(group.effect, item))
				{
					Transform textLabel = equippedButton.FindChild("Label_EQUIPPED");
					if(textLabel != null)
					{
						UILabel label = textLabel.gameObject.GetComponent<UILabel>();
						label.text = Localization.instance.Get("Equipped");
						label.MarkAsChanged();
					}

					buttonEquip.gameObject.SetActive(false);
					equippedButton.gameObject.SetActive(true);
					bg.gameObject.SetActive(false);

				}
				else if(group.effect == CustomisationMgr.ConsumedEffect.Ammo && cPlayer.GetEquippedWeaponAmmo() == maxClip)
				{
					Transform textLabel = equippedButton.FindChild("Label_EQUIPPED");
					if(textLabel != null)
					{
						UILabel label = textLabel.gameObject.GetComponent<UILabel>();
						// A full-clip ammo perk with no equipped weapon is labelled not available
						// rather than equipped.
						if(!cPlayer.HasEquippedWeapon())
						{
							label.text = Localization.instance.Get("NotAvailable");
						}
						else
						{
							label.text = Localization.instance.Get("Equipped");
						}
						label.MarkAsChanged();
					}

					buttonEquip.gameObject.SetActive(false);
					equippedButton.gameObject.SetActive(true);
					bg.gameObject.SetActive(false);
				}
				else if(group.effect == CustomisationMgr.ConsumedEffect.Modifier_Target_Count && !cPlayer.HasEquippedWeapon())
				{
					Transform textLabel = equippedButton.FindChild("Label_EQUIPPED");
					if(textLabel != null)
					{
						UILabel label = textLabel.gameObject.GetComponent<UILabel>();
						label.text = Localization.instance.Get("NotAvailable");
						label.MarkAsChanged();
					}

					buttonEquip.gameObject.SetActive(false);
					equippedButton.gameObject.SetActive(true);
					bg.gameObject.SetActive(false);
				}

			}
		}
	}

}

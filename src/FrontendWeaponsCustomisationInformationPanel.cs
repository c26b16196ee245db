/*
 * Shows how the attachment selected in the weapons mediator changes the weapon's stats and, while
 * it can be bought, its coin and gold prices. Start registers the panel with the mediator, and
 * OnWeaponAttachmentInfoChange rereads both from it each time it runs.
 */
using UnityEngine;

/// <summary>
/// Shows how the selected attachment changes the weapon's stats, and what it costs while unowned.
/// </summary>
public class FrontendWeaponsCustomisationInformationPanel : MonoBehaviour
{
	public GameObject statsPanel;
	public UILabel firePowerLabel;
	public UILabel tagCountLabel;
	public UILabel cooldownLabel;
	public UILabel maxClipLabel;
	public FrontendPriceDisplay coinPriceDisplay;
	public FrontendPriceDisplay goldPriceDisplay;

	FrontendWeaponsMediator myMediator;

	void Start()
	{
		myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		myMediator.Register(this);
	}

	public void OnWeaponAttachmentInfoChange()
	{
		CustomisationMgr.WeaponStats stats;
		// A false return and a null stats object both count as no change, so the stats panel hides
		// and the labels keep their old text.
		bool modifies = myMediator.DoesWeaponAttachmentModifyBaseStats(out stats) && stats != null;
		if (statsPanel != null)
		{
			NGUITools.SetActive(statsPanel, modifies);
		}
		if (modifies)
		{
			SetLabel(firePowerLabel, stats.firePower);
			SetLabel(tagCountLabel, stats.tagCount);
			SetLabel(cooldownLabel, stats.cooldownSeconds);
			SetLabel(maxClipLabel, stats.maxClip);
		}
		int coinPrice, goldPrice;
		// Prices show only for the Buyable status, and each display also hides on its own when its
		// price is negative: with coinPrice -1 and goldPrice 50, only the gold display shows.
		bool buyable = myMediator.GetCurrentAttachmentStatus(out coinPrice, out goldPrice) == FrontendWeaponsMediator.InteractionStatus.Buyable;
		ShowPrice(coinPriceDisplay, buyable, coinPrice, true);
		ShowPrice(goldPriceDisplay, buyable, goldPrice, false);
	}

	static void SetLabel(UILabel label, int value)
	{
		if (label != null)
		{
			label.text = value.ToString();
		}
	}

	static void ShowPrice(FrontendPriceDisplay display, bool buyable, int price, bool isCoins)
	{
		if (display == null)
		{
			return;
		}
		NGUITools.SetActive(display.gameObject, buyable && price >= 0);
		if (buyable && price >= 0)
		{
			display.SetPrice(price, isCoins);
		}
	}
}

/*
 * Shows the current gear price for one currency in a sibling UILabel. It polls the mediator every
 * frame and rebuilds the label only when the price changes.
 */
using UnityEngine;

public class FrontendGearPrice : MonoBehaviour
{
	public enum MoneyType { Coins, Gold, Stars, }

	public FrontendGearMediator mediator;
	public MoneyType moneyType = MoneyType.Gold;
	
	/// <summary>
	/// Starts at -1, so the first Update writes the label unless the mediator itself returns -1.
	/// </summary>
	int price = -1;
	

	void Update()
	{
		bool usesCoins = moneyType == MoneyType.Coins;
		bool usesStars = moneyType == MoneyType.Stars;
		int newPrice = this.mediator.GetMoneyPrice(usesCoins, usesStars);

		if (newPrice != this.price) {
			UILabel label = GetComponent<UILabel>();
			// The price is wrapped in NGUI colour tags with a currency prefix. Stars is replaced
			// on the next line, and a price of 12500 formats as "12,500".
			label.text = (usesCoins ? "[FFFFFF]{[-][D8D4D5]" : "[FFFFFF]^[-][FBC321]") + string.Format("{0:n0}", newPrice) + "[-]";
			label.text = usesStars ? "[FFFFFF]}[-][FBC321]" + string.Format("{0:n0}", newPrice) + "[-]" : label.text;
			label.MarkAsChanged();
			this.price = newPrice;
		}
	}
}

using UnityEngine;

/// <summary>
/// Shows the ten-stamina price with NGUI colour codes. The leading character differs between coin
/// and gold prices.
/// </summary>
public class FrontendTenStaminaPriceLabel : MonoBehaviour {
	private UILabel myLabel;
	private string myText;
	
	// Use this for initialization
	void Start () {
		
		myLabel = GetComponent<UILabel>();
		
		CustomisationMapData customisationMapData = CustomisationMapData.GetPersistentInstance();
		bool tenPriceisCoins = customisationMapData.GetTenStaminaPrice().IsCoins();
		int tenPrice = customisationMapData.GetTenStaminaPrice().GetAmount();
		
		// {0:n0} adds group separators with no decimals, so 1500 shows as "1,500" under an English
		// culture.
		myText = (tenPriceisCoins ? ("[FFFFFF]{[-][D8D4D5]" ) : ("[FFFFFF]^[-][FBC321]" )) + string.Format("{0:n0}", tenPrice) + ("[-]");
		//Send these to the Label
				
		myLabel.text = myText;
		myLabel.MarkAsChanged();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

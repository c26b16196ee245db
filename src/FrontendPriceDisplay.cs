/*
 * Shows an item's price on two child labels found by name and keeps them showing it. A zero or
 * negative price shows a localized free label. SetPrice builds the wanted strings and writes them
 * at once. Update looks the labels up every frame and rewrites any whose text differs, so another
 * writer's change lasts at most one frame. The header label is optional and is skipped when
 * absent.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Price Display")]
public class FrontendPriceDisplay : MonoBehaviour
{
    /// <summary>
    /// These are the targets Update enforces. Until SetPrice runs they hold string.Empty, and
    /// Update writes that to the labels.
    /// </summary>
    private string wantedText = string.Empty;
    private string wantedHeaderText = string.Empty;

    public void SetPrice(int price, bool isCoins, bool isStars = false)
    {
        Transform priceLabelObj = transform.FindChild("Label_CURRENCY_CASH");
        UILabel priceLabel = priceLabelObj.GetComponent<UILabel>();

        Transform priceHeaderLabelObj = transform.FindChild("Label_COST_HEADER");
        UILabel priceHeaderLabel = null;
        if(priceHeaderLabelObj != null) {
            priceHeaderLabel = priceHeaderLabelObj.GetComponent<UILabel>();
        }

        if(price > 0) {
            // The colour markup depends on the currency. The {0:n0} format adds group separators
            // with no decimals, so 12500 becomes 12,500 in an English culture.
            wantedText = (isCoins ? "[FFFFFF]{[-][D8D4D5]" : "[FFFFFF]^[-][FBC321]") + string.Format("{0:n0}", price) + "[-]";
            wantedHeaderText = Localization.instance.Get("ThisItemCosts");

            priceLabel.text = wantedText;
            priceLabel.MarkAsChanged();

            if(priceHeaderLabel != null) {
                priceHeaderLabel.text = wantedHeaderText;
                priceHeaderLabel.MarkAsChanged();
            }
        }
        else {
            // The else branch takes both zero and negative prices.
            wantedText = Localization.instance.Get("Free");
            wantedHeaderText = Localization.instance.Get("ThisItemIsFreeBeginning");
            priceLabel.text = wantedText;
            priceLabel.MarkAsChanged();

            if(priceHeaderLabel != null) {
                priceHeaderLabel.text = wantedHeaderText;
                priceHeaderLabel.MarkAsChanged();
            }
        }
    }

    void Update()
    {
        Transform priceLabelObj = transform.FindChild("Label_CURRENCY_CASH");
        UILabel priceLabel = priceLabelObj.GetComponent<UILabel>();

        // reset it if it's out of sync
        if(priceLabel.text != wantedText) {
            priceLabel.text = wantedText;
            priceLabel.MarkAsChanged();
        }

        Transform priceHeaderLabelObj = transform.FindChild("Label_COST_HEADER");
        UILabel priceHeaderLabel = null;
        if(priceHeaderLabelObj != null) {
            // As in SetPrice, the header is only synced when the child exists.
            priceHeaderLabel = priceHeaderLabelObj.GetComponent<UILabel>();

            // reset it if it's out of sync
            if(priceHeaderLabel.text != wantedHeaderText) {
                priceHeaderLabel.text = wantedHeaderText;
                priceHeaderLabel.MarkAsChanged();
            }
        }
    }
}

/*
 * Keeps this object's UILabel showing the next dojo price for one skill and toggles a sibling
 * discount badge. Each frame it asks the mediator for both prices and shows coins whenever a coin
 * price exists. The label and badge are rewritten only when the shown price changes.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Dojo Price")]
public class FrontendDojoPrice : MonoBehaviour {
    private FrontendDojoMediator meditor;
    public CustomisationMgr.DojoSkillData.SkillType skill;
    private int price = -1;
	// Use this for initialization
	void Start () {
        meditor = FrontendDojoMediator.GetFromCustomisationCentral();
	}
	
	// Update is called once per frame
	void Update () {
        int goldPrice = meditor.GetMoneyPrice(skill, false);
        int coinPrice = meditor.GetMoneyPrice(skill, true);
        // Gold is shown only when there is no coin price.
        bool usingCoins = coinPrice != -1;
        int newPrice = usingCoins ? coinPrice : goldPrice;
        // price starts at -1, so the first frame writes the label unless the new price is also -1.
        if (newPrice != price)
        {
            UILabel daLabel = GetComponent<UILabel>();
            // A price of 0 shows the localized "Free" text instead of a number.
            if (newPrice != 0)
            {
                // Coloured NGUI markup with a prefix chosen by currency; {0:n0} groups thousands,
                // so 12500 shows as 12,500 under a culture that uses commas.
                daLabel.text = (usingCoins ? "[FFFFFF]{[-][D8D4D5]" : "[FFFFFF]^[-][FBC321]") + string.Format("{0:n0}", newPrice) + "[-]";
            }
            else
            {
                daLabel.text = Localization.instance.Get("Free");
            }
            daLabel.MarkAsChanged();
            price = newPrice;
            // The badge is refreshed only alongside a price change.
            DoDiscountLabel();
        }
	}

    void DoDiscountLabel()
    {
        // Looks for a sibling named DISCOUNTED_Power or DISCOUNTED_Defense; without one, nothing
        // happens.
        string daName = skill == CustomisationMgr.DojoSkillData.SkillType.Attack ? "DISCOUNTED_Power" : "DISCOUNTED_Defense";
        int goldPrice = meditor.GetMoneyPrice(skill, false);
        int coinPrice = meditor.GetMoneyPrice(skill, true);
        bool usingCoins = coinPrice != -1;
        int coinDiscount = 0;
        int goldDiscount = 0;
        Transform daParent = gameObject.transform.parent;
        Transform daSubObject = daParent.FindChild(daName);
        if (daSubObject != null)
        {
            if (meditor.IsDiscounted(skill, out coinDiscount, out goldDiscount))
            {
                NGUITools.SetActive(daSubObject.gameObject, true);
                Transform daInnerLabel = daSubObject.FindChild("Label");
                // Shows the coin percentage unless it is 0, else the gold one; coinDiscount 0.25
                // gives "25%" with " OFF!" on the next line.
                int value = coinDiscount != 0 ? coinDiscount : goldDiscount;
                if (daInnerLabel != null)
                {
                    UILabel ui = daInnerLabel.gameObject.GetComponent<UILabel>();
                    ui.text = value + "%\n OFF!";
                    ui.MarkAsChanged();
                }
            }
            else
            {
                NGUITools.SetActive(daSubObject.gameObject, false);
            }
        }
    }
}

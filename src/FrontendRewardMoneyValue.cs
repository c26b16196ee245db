/*
 * Shows a tower- or district-completion gold amount from the reward mediator on the attached
 * UILabel, polling every frame and rewriting the label only when the value changes.
 */
using UnityEngine;

public class FrontendRewardMoneyValue : MonoBehaviour
{
    public enum RewardValue
    {
        TowerCompleteGold, DistrictCompleteGold
    }

    public RewardValue moneyValue;

    FrontendRewardMediator myMediator;
    
    UILabel myLabel;

    int writtenValue = -1;

	// Use this for initialization
	void Start ()
    {
        myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
        myLabel = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        int targetValue = myMediator.GetDisplayMoneyValue(moneyValue);

        // writtenValue starts at -1, so the first frame writes the label unless the mediator
        // returns -1; later frames skip unchanged values.
        if (targetValue != writtenValue)
        {
            switch (moneyValue)
            {
                case RewardValue.DistrictCompleteGold:
                case RewardValue.TowerCompleteGold:
                    // Both enum cases share one format: a white-coloured NGUI markup prefix
                    // followed by the plain number.
                    myLabel.text = "[FFFFFF]^[-]" + targetValue.ToString();
                    myLabel.MarkAsChanged();
                    writtenValue = targetValue;
                    break;
                default:
                    // "Unknown Enum: " + moneyValue.ToString();
                    NTExtensions.LogErrorTime("Unknown Enum: " + moneyValue.ToString());
                    break;
            }
         }
	}
}

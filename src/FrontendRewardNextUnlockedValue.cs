/*
 * Polls the reward mediator each frame for the name of the newly unlocked tower or district and
 * shows it on the attached UILabel with a localised suffix, rewriting only on change.
 */
using UnityEngine;

public class FrontendRewardNextUnlockedValue : MonoBehaviour
{
    public enum UnlockedItem
    {
        Tower, District
    }

    public UnlockedItem nextUnlocked;

    FrontendRewardMediator myMediator;
    
    UILabel myLabel;

    string writtenValue = string.Empty;
    
	// Use this for initialization
	void Start ()
    {
        myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
        myLabel = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        string targetValue = myMediator.GetNextUnlockedDisplayValue(nextUnlocked);

        if (targetValue != writtenValue)
        {
			// An empty value clears the label; because writtenValue starts empty, nothing is
			// written until the mediator returns a non-empty name.
			myLabel.text = (targetValue != string.Empty) ? targetValue + " " + Localization.instance.Get("HasBeenUnlocked") : string.Empty;

            myLabel.MarkAsChanged();
            writtenValue = targetValue;
        }
    }
}

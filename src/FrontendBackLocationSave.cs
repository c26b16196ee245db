/*
 * Records this button on the shared tracker when clicked, so a back button can later replay its
 * click.
 */
using UnityEngine;

public class FrontendBackLocationSave : MonoBehaviour
{
    public FrontendBackLocationTracker backLocationTracker;

	void OnClick()
	{
		if(backLocationTracker != null)
		{
		    backLocationTracker.lastPressedButton = gameObject;
		}
	}
}

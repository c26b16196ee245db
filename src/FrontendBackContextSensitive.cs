/*
 * Acts as a back button by replaying OnClick on whichever button the shared
 * FrontendBackLocationTracker last recorded, broadcasting to that object and its children. With a
 * positive clickDelay, the replay waits that many seconds, counted in Update. A pending replay
 * fires at once if this component is disabled.
 */
using UnityEngine;

public class FrontendBackContextSensitive : MonoBehaviour
{
    public FrontendBackLocationTracker backLocationTracker;
    public float clickDelay;

    private bool bBackActivated = false;
    private float activationTimer = 0.0f;

    void OnClick()
    {
	    // Further clicks are ignored while a delayed replay is pending.
	    if (!bBackActivated && backLocationTracker != null)
	    {
	        if (clickDelay > 0)
	        {
	            activationTimer = 0f;
	            bBackActivated = true;
	        }
	        else if (backLocationTracker.lastPressedButton != null)
	        {
	            backLocationTracker.lastPressedButton.BroadcastMessage("OnClick");
	        }
	    }
    }

    void Update()
	{
	    if (bBackActivated)
	    {
	        activationTimer += Time.deltaTime;
	        // The comparison is strictly greater: with 0.3 s, the replay fires on the first frame
	        // where the summed deltaTime passes 0.3.
	        if (activationTimer > clickDelay)
	        {
	            activationTimer = 0;
	            bBackActivated = false;
	            if (backLocationTracker.lastPressedButton != null)
	            {
	                backLocationTracker.lastPressedButton.BroadcastMessage("OnClick");
	            }
	        }
	    }
	}

    void OnDisable()
    {
        if (bBackActivated)
        {
            activationTimer = 0f;
            bBackActivated = false;
            if (backLocationTracker.lastPressedButton != null)
            {
                backLocationTracker.lastPressedButton.BroadcastMessage("OnClick");
            }
        }   
    }
}

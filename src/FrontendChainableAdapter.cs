/*
 * Lets a sequence drive one UITweener and/or one FrontendRewardXP on the same object through two
 * calls. ToggleChainer toggles the tween and awards XP; ForceSkip jumps the tween to its end and
 * skips the XP display. Start looks for exactly one of each, and finding none or several leaves
 * that part unused.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Chainable")]
public class FrontendChainableAdapter : MonoBehaviour
{
    private UITweener myTweener;
    private bool isTweener;
    private FrontendRewardXP myXPController;
    private bool isXPControl;

    public void ToggleChainer()
    {
        if (this.isTweener)
        {
            this.myTweener.Toggle();
        }
        if (this.isXPControl)
        {
            this.myXPController.AwardXP();
        }
    }

    public void ForceSkip()
    {
        if (this.isTweener)
        {
            this.myTweener.SkipToEnd();
        }
        if (this.isXPControl)
        {
            this.myXPController.ForceSkipping();
        }
    }

    private void Start()
    {
        UITweener[] components = base.GetComponents<UITweener>();
        if (components.Length == 1)
        {
            this.myTweener = components[0];
            this.isTweener = true;
        }
        else if (components.Length > 1)
        {
            NTExtensions.LogErrorTime("The Chainable doesn't work if it has been placed on a game object that has multiple tweens. It's a more complicated use case that we can add if required");
        }
        FrontendRewardXP[] components2 = base.GetComponents<FrontendRewardXP>();
        if (components2.Length == 1)
        {
            this.myXPController = components2[0];
            this.isXPControl = true;
        }
        else if (components2.Length > 1)
        {
            NTExtensions.LogErrorTime("The Chainable doesn't work if it has been placed on a game object that has multiple Reward Rankings. It is more complicated.");
        }
        // Logged whenever no single tweener was found, even if an XP controller is present.
        if (!this.isTweener)
        {
            NTExtensions.LogErrorTime("GameObject: " + base.gameObject.name + " Chainable Componet isn't set up correctly");
        }
    }

    private void Update()
    {
    }
}

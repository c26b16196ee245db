/*
 * Hands the mediator's dojo panel to the mediator once at start. Start fetches the dojo mediator
 * and looks up the direct child named "Panel_Dojo" under this object. It registers that panel only
 * when both the mediator and the panel exist. The child lookup logs an error and returns null when
 * the child is absent or has no UIPanel.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Dojo UI Root")]
public class FrontendDojoUIRoot : MonoBehaviour
{

	void Start ()
    {
        FrontendDojoMediator mediator = FrontendDojoMediator.GetFromCustomisationCentral();
        // With no mediator, no lookup is attempted and nothing is registered.
        if (mediator != null)
        {
            UIPanel allPanel = FindPanel("Panel_Dojo");
            if (allPanel != null)
            {
                mediator.RegisterUIPanels(allPanel);
            }
        }
	}

    private UIPanel FindPanel(string panelName)
    {
        return FindChildPanel(transform, panelName);
    }

    private UIPanel FindSubpanel(UIPanel parentPanel, string panelName)
    {
        return FindChildPanel(parentPanel.transform, panelName);
    }

    private static UIPanel FindChildPanel(Transform parentTrans, string panelName)
    {
        // Looks only beneath the given parent, so "Panel_Dojo" must sit under this object and not
        // elsewhere in the scene.
        Transform potentialChild = parentTrans.FindChild(panelName);
        if (potentialChild != null)
        {
            UIPanel panel = potentialChild.GetComponent<UIPanel>();
            if (panel != null)
            {
                return panel;
            }
            else
            {
                ("GameObject: " + panelName + " should have a UIPanel component.").LogErrorTime();
            }
        }
        else
        {
            ("GameObject: " + parentTrans.name + " is missing a child called : " + panelName).LogErrorTime();
        }
        // Both failure paths log first and then return null, so callers only need a null check.
        return null;
    }
}

/*
 * Wires the stamina-fail panel into the sibling FrontendStaminaConditionAction. Start finds the
 * object named "UI Root(Clone)", takes staminaFailPanel from the FrontendStaminaFailContainer
 * inside its spawned menu bar, and replaces the action's onFailure with a single action that
 * enables that panel after a 0.5-second FrontendDelayTriggerIgnoreTimescale delay.
 */
using UnityEngine;

public class HUDStaminaFailAction : MonoBehaviour
{
    GameObject staminaFailPanel;
    HUDPrefabSpawner prefabSpawner;

    // Use this for initialization
    void Start()
    {
        GameObject UIRoot = GameObject.Find("UI Root(Clone)");

        if (UIRoot != null)
        {
            prefabSpawner = UIRoot.GetComponent<HUDPrefabSpawner>();

            if (prefabSpawner == null)
            {
                NTExtensions.LogErrorTime("Revive panel could not find PrefabSpawner.");
                return;
            }
        }
        else
        {
            NTExtensions.LogErrorTime("Revive panel could not find UI Root.");
            return;
        }

        // Relies on HUDPrefabSpawner having created menuBar in its Awake, which Unity runs before
        // this Start for objects present at scene load.
        staminaFailPanel = prefabSpawner.menuBar.GetComponentInChildren<FrontendStaminaFailContainer>().staminaFailPanel;
        FrontendStaminaConditionAction staminaAction = GetComponent<FrontendStaminaConditionAction>();

        // Any failure actions set on the component beforehand are replaced.
        staminaAction.onFailure = new NeededAction[1];

        NeededAction action = new NeededAction();

        action.action = NeededAction.What.Enable;
        action.delay = new FrontendDelayTriggerIgnoreTimescale();
        action.delay.time = 0.5f;
        action.target = staminaFailPanel;
        action.delay.Reset();

        staminaAction.onFailure[0] = action;
    }
}

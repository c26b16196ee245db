/*
 * Arrow marker that registers with the consumables mediator on Start.
 */
using UnityEngine;

public class FrontendConsumablesItemArrows : MonoBehaviour
{
    public bool isLeft = false;
    void Start()
    {
        FrontendConsumablesMediator.GetFromCustomisationCentral().Register(this);
    }
}

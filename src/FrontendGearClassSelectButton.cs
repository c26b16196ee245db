/*
 * Tells the gear mediator which gear class this button stands for whenever it is clicked.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Gear Class Select")]
public class FrontendGearClassSelectButton : MonoBehaviour
{
    public FrontendGearMediator mediator;
    public CustomisationPlayer.GearType gearClass;

    private void OnClick()
    {
        mediator.OnClassButtonClick(gearClass);
    }
}

/*
 * A click makes the persistent customisation player resolve its temporary upgrades.
 */
using UnityEngine;

public class FrontendResolveConsumables : MonoBehaviour
{
    void OnClick()
    {
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        player.ResolveTemporaryUpgrades();
    }
}

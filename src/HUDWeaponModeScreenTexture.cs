/*
 * Mirrors weapon selection mode on a mesh and a PlayMaker state machine. A trigger sends a start
 * event and shows the mesh, expiry sends an expiry event and hides it, and either reference may be
 * left unset.
 */
using UnityEngine;

public class HUDWeaponModeScreenTexture : MonoBehaviour
{

    public MeshRenderer meshRender;
    public PlayMakerFSM fsm;

    private void Start()
    {
        WeaponSelectionMode.Triggered += Triggered;
        WeaponSelectionMode.Expired += Expired;

    }

    private void OnDestroy()
    {
        WeaponSelectionMode.Triggered -= Triggered;
        WeaponSelectionMode.Expired -= Expired;

    }

    void Triggered(SmartBombData level)
    {
        if (fsm != null)
            fsm.Fsm.Event("OnWeaponModeStarted");
        if (meshRender != null)
            meshRender.enabled = true;

    }

    void Expired()
    {
        if (fsm != null)
            fsm.Fsm.Event("OnWeaponModeExpired");
        if (meshRender != null)
            meshRender.enabled = false;
    }
}

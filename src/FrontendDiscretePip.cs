/*
 * Switches between two child sprites, Sprite_PipOn and Sprite_PipOff, so exactly one shows; they
 * are looked up by name on first use and then cached.
 */
using UnityEngine;

public class FrontendDiscretePip : MonoBehaviour {
    private GameObject pipOnGO;
    private GameObject pipOffGO;

    public void SetPipOn(bool isOn)
    {
        // Lazy lookup means SetPipOn does not depend on this component's own Awake or Start having
        // run.
        if (pipOnGO == null || pipOffGO == null)
        {
            pipOnGO = transform.FindChild("Sprite_PipOn").gameObject;
            pipOffGO = transform.FindChild("Sprite_PipOff").gameObject;
        }
        NGUITools.SetActiveSelf(pipOnGO, isOn);
        NGUITools.SetActiveSelf(pipOffGO, !isOn);
    }
}

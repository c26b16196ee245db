/*
 * Image effect that renders the camera image through a wipe material, passing it a transition
 * value and a second camera's render texture on every frame. OnRenderImage records the source and
 * destination sizes before calling the virtual SetMaterialParameters, so subclasses can derive
 * extra shader values from those sizes. Without a material, the frame is copied through unchanged.
 */
using UnityEngine;

[System.Serializable]
public class ScreenWipeEffect_Base : PostEffectsBase
{

    public float transition = 0.0f;

    public Material screenWipeMaterial = null;

    public RenderTexture targetCameraRT = null;

    protected int sourceWidth;
    protected int sourceHeight;
    protected int destWidth;
    protected int destHeight;

    void OnDisable()
    {

    }

    bool CheckResources_WarningFix()
    {

        if (!screenWipeMaterial)
        {
            return false;
        }
        return true;
    }

    public virtual void SetMaterialParameters()
    {
        screenWipeMaterial.SetFloat("transitionValue", transition);
        screenWipeMaterial.SetTexture("_TargetCameraTex", targetCameraRT);
    }

    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Blitting without the material keeps the camera output on screen when the effect cannot
        // run.
        if (!CheckResources_WarningFix())
        {
            Graphics.Blit(source, destination);
            return;
        }

        // Sizes are stored in fields because SetMaterialParameters takes no arguments; a missing
        // texture counts as size zero.
        sourceWidth = source ? source.width : 0;
        sourceHeight = source ? source.height : 0;

        destWidth = destination ? destination.width : 0;
        destHeight = destination ? destination.height : 0;

        SetMaterialParameters();
        Graphics.Blit(source, destination, screenWipeMaterial);
    }
}

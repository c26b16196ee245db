/*
 * Adds the vertical wipe's scroll widths to the base material parameters, scaling one width by the
 * source aspect ratio.
 */
using UnityEngine;

//Vertical
public class ScreenWipeEffect_Vertical : ScreenWipeEffect_Base
{

    const float scrollWidth = 0.15625f;

    Vector4 intensityValue = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);

    public override void SetMaterialParameters()
    {

        base.SetMaterialParameters();

        // Example: a 1920x1080 source gives 1920/1080 × 0.15625 ≈ 0.2778, which goes to x and z,
        // while y and w keep the raw 0.15625.
        float adjustedScrollWidth = (((float)sourceWidth * 1.0f) / ((float)sourceHeight * 1.0f)) * scrollWidth;

        intensityValue.x = adjustedScrollWidth;
        intensityValue.y = scrollWidth;
        intensityValue.z = adjustedScrollWidth;
        intensityValue.w = scrollWidth;

        screenWipeMaterial.SetVector("intensity", intensityValue);
    }
}

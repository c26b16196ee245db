using UnityEngine;

// Loads the parameters used for shaking the camera.
public class CameraShakeEffectParameters : ScriptableObject
{
    // The intensity of the shake.
    public float Intensity = 1.0f;

    // The speed of the shake.
    public float Frequency = 1.0f;

    // How long the shake takes to reach the maximum intensity.
    public float IncreaseTime = 0.05f;

    // How long the shake holds the peak intensity before it declines.
    public float HoldTime = 0.2f;

    // How long the shake takes to go from peak intensity to zero.
    public float DecreaseTime = 0.1f;
    
    // The contributions of different types of shake to the overall shake.
    public float Panning = 0.2f;
    /// <summary>
    /// Panning through ForwardBackwardMovement weight each kind of shake. With the default timings,
    /// a shake runs 0.05 + 0.2 + 0.1 = 0.35 seconds from start to zero.
    /// </summary>
    public float Tilting = 0.2f;
    public float Rolling = 0.05f;
    public float SidewaysMovement = 0.1f;
    public float UpDownMovement = 0.1f;
    public float ForwardBackwardMovement = 0.1f;
}

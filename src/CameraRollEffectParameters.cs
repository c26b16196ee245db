/*
 * Asset data for one roll effect: its angle, increase time and hold time.
 */
using UnityEngine;

public class CameraRollEffectParameters : ScriptableObject
{
    public float Angle = 1f;
    public float IncreaseTime = 0.1f;
    public float HoldTime = 0.5f;
}

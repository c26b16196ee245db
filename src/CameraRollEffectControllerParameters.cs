/*
 * Asset data: a maximum angle (default 30) and a decrease time (default 0.3).
 */
using UnityEngine;

public class CameraRollEffectControllerParameters : ScriptableObject
{
    public float MaxAngle = 30;
    public float DecreaseTime = 0.3f;
}

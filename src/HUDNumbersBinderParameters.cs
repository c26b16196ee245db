/*
 * Asset listing the three HUDNumber values that HUDNumbersBinder copies in its constructor.
 */
using UnityEngine;

public class HUDNumbersBinderParameters : ScriptableObject
{
    public HUDNumber NumberOfEnemiesLeftToKill;
    public HUDNumber StaminaLeft;
    public HUDNumber WaveIndex;
}

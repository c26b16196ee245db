using System;
using UnityEngine;

/// <summary>
/// Serializable lets Unity store each array entry inline in the owning asset, because this class is
/// not a ScriptableObject.
/// </summary>
[Serializable]
public class SmartbombCameraPanToEnemyData
{
    // The count of how many units were destroyed before the camera switches to a plane.
    public int ChangeSideCount;

    // Inner effect of pan-and-zoom to do when activating special weapon.
    [EditInlineNew(typeof(CameraPanToEnemyEffectParameters))]
    public CameraPanToEnemyEffectParameters PanToEnemyParameters;
}

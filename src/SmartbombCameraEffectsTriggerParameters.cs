using UnityEngine;

// Loads the parameters for triggering camera effects when the Smartbomb is used.
public class SmartbombCameraEffectsTriggerParameters : ScriptableObject
{
	// The effect to trigger when the weapon selection overlay appears.
	[ObjectAsType("Parameters/Camera/TrackingEffects")]
	public CameraTrackingEffectParameters WeaponSelectionTrackingEffect;

    // The default inner effect of pan-and-zoom to do after activating Smartbomb.
    [ObjectAsType("Parameters/Camera")]
    public CameraPanToEnemyEffectParameters DefaultPanToEnemyParameters;

    // The pan-to-enemy steps for the Smartbomb.
    public SmartbombCameraPanToEnemyData[] PanToEnemyData;
}

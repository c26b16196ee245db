using UnityEngine;

/// <summary>
/// A camera placement that overrides the normal one while it applies: offset, field of view and
/// blend time.
/// </summary>
public class CameraOverrideParameters : ScriptableObject
{
	public Vector3 Offset;
	public float FieldOfView = 60f;
	public float BlendTime = 0.5f;
}

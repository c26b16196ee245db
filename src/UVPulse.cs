using UnityEngine;

/// <summary>
/// Simple material script that scrolls texture coordinates off a material at runtime. 
/// </summary>
[AddComponentMenu ("Effects/UV Pulse")]
public class UVPulse : MonoBehaviour 
{
	// Name of material texture property to scroll. Make sure the material has a texture with this property assigned 
	// to it.
	public string TexturePropertyName = "_MainTex";
	
	// Scroll speed of the U texture coordinate.
	public float PulseSpeedU = 1.0f;
	
	// Scroll speed of the V texture coordinate.
	public float PulseSpeedV = 1.0f;
	
	// Length of pulse event.
	public float PulseTime = 1.0f;
	
	private float	currentPulseTime = 0.0f;
	private float	currentOffsetU = 0.0f;
	private float	currentOffsetV = 0.0f;
	
	/// <summary>
	/// Set the texture coordinates for all materials.
	/// </summary>
	private void Update() 
	{
		currentPulseTime += Time.deltaTime;
		// Wraps back to zero, giving a sawtooth. With speed 1 and time 1, the offset runs from 0
		// to 1 and then jumps back.
		if ( currentPulseTime > PulseTime )
		{
			currentPulseTime = 0.0f;
		}
		
		currentOffsetU = currentPulseTime * PulseSpeedU;
		currentOffsetV = currentPulseTime * PulseSpeedV;
		
		// renderer.materials gives this renderer its own material copies, so other objects are not
		// affected.
		foreach ( Material material in renderer.materials ) 
		{
			material.SetTextureOffset ( TexturePropertyName, new Vector2 ( currentOffsetU, currentOffsetV ) );
		}
	}
}

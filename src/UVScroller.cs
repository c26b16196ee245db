using UnityEngine;

/// <summary>
/// Simple material script that scrolls texture coordinates off a material at runtime. 
/// </summary>
[AddComponentMenu ("Effects/UV Scroller")]
public class UVScroller : MonoBehaviour 
{
	// Scroll speed of the U texture coordinate.
	public float ScrollSpeedU = 1.0f;
	
	// Scroll speed of the V texture coordinate.
	public float ScrollSpeedV = 1.0f;
	
	// Internal reference to the local UV offset.
	private Vector2 uvOffset = Vector2.zero;
	
	/// <summary>
	/// Set the texture coordinates for all materials.
	/// </summary>
	private void Update () 
	{	
		// The offset grows without bound. Precision drops on long runs unless the texture wraps.
		uvOffset.x += ScrollSpeedU * Time.deltaTime; 
		uvOffset.y += ScrollSpeedV * Time.deltaTime;
	
		foreach ( Material material in renderer.materials ) 
		{
			material.SetTextureOffset ( "_MainTex", uvOffset );
		}
	}
}

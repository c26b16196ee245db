using UnityEngine;

// Stand-in for Unity Standard Assets' ScreenOverlay image effect: it keeps the overlay settings
// the game sets; nothing is drawn here.
public class ScreenOverlay : PostEffectsBase
{
	public enum OverlayBlendMode { Overlay }

	public OverlayBlendMode blendMode = OverlayBlendMode.Overlay;
	public float intensity = 1f;
	public Texture2D texture;
	public Shader overlayShader;
}

/*
 * While weapon selection mode runs, adds a screen overlay effect to the UI camera and ramps its
 * intensity over blendTime seconds of real time. Expiry destroys the effect component.
 */
using UnityEngine;
using System.Collections;

public class HUDWeaponModeOverlay : MonoBehaviour
{
	public Texture2D overlayTexture;
	public Shader overlayShader;
	public Camera UICamera;
	public float fromIntensity = 0.55f;
	public float toIntensity = 1.55f;
	public float blendTime = 0.1f;

	private ScreenOverlay overlay;

	void Start()
	{
		WeaponSelectionMode.Triggered += Triggered;
		WeaponSelectionMode.Expired += Expired;
	}

	void OnDestroy()
	{
		WeaponSelectionMode.Triggered -= Triggered;
		WeaponSelectionMode.Expired -= Expired;
	}

	void Triggered(SmartBombData level)
	{
		overlay = UICamera.AddComponent<ScreenOverlay>();
		overlay.texture = overlayTexture;
		overlay.overlayShader = overlayShader;
		overlay.blendMode = ScreenOverlay.OverlayBlendMode.Overlay;
		StartCoroutine(UpdateIntensity(fromIntensity, toIntensity));
	}

	void Expired()
	{
		Destroy(overlay);
	}

	IEnumerator UpdateIntensity(float fromValue, float toValue)
	{
		float delta = 0.0f;
		float timeStart = Time.realtimeSinceStartup;
		// Lerp clamps its factor, so the last pass sets toIntensity exactly. With the defaults,
		// 0.05 s into a 0.1 s blend gives 1.05.
		while (delta <= blendTime) {
			delta = Time.realtimeSinceStartup - timeStart;
			overlay.intensity = Mathf.Lerp(fromValue, toValue, delta/blendTime);
			yield return null;
		}
	}
}

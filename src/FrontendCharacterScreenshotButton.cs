using UnityEngine;

/// <summary>
/// Asks the screenshot camera for a picture of the hero and shows it once taken.
/// </summary>
public class FrontendCharacterScreenshotButton : MonoBehaviour
{
	public FrontendCameraCaptureScreenshot screenshotCamera;
	public UITexture preview;

	void OnClick()
	{
		if (screenshotCamera != null)
		{
			screenshotCamera.RequestScreenshot(this);
		}
	}

	public void notifyCompleteShot(string path, Texture2D shot)
	{
		if (preview != null)
		{
			preview.mainTexture = shot;
		}
	}
}

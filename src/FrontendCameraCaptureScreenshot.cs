using System;
using System.IO;
using UnityEngine;

[AddComponentMenu("Frontend/Camera Capture Screenshot")]
public class FrontendCameraCaptureScreenshot : MonoBehaviour
{
    public Texture2D takenScreenshot;
    public int screenshotResolutionX = 720;
    public int screenshotResolutionY = 1280;
    private bool screenshotReqd;
    private string lastTakenScreenshotPath;
    private FrontendCharacterScreenshotButton shotRequester;

    private void OnClick()
    {
        this.screenshotReqd = true;
    }

    public static string ScreenShotName()
    {
        return string.Format("{0}/../screenshots/screen_{1}.png", new object[]
        {
            Application.dataPath,
            DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")
        });
    }

    public void RequestScreenshot(FrontendCharacterScreenshotButton makingRequest)
    {
        this.screenshotReqd = true;
        this.shotRequester = makingRequest;
    }

    private void LateUpdate()
    {
        // The K key also triggers a capture, along with clicks and RequestScreenshot.
        this.screenshotReqd = (this.screenshotReqd || Input.GetKeyDown("k"));
        if (this.screenshotReqd)
        {
            Camera camera = base.camera;
            Vector3 eulerAngles = camera.transform.rotation.eulerAngles;
            // The camera is temporarily set to zero rotation and to clear depth only. Both are
            // restored after the render.
            camera.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            CameraClearFlags clearFlags = camera.clearFlags;
            camera.clearFlags = CameraClearFlags.Depth;
            RenderTexture targetTexture = new RenderTexture(this.screenshotResolutionX, this.screenshotResolutionY, 24);
            camera.targetTexture = targetTexture;
            this.takenScreenshot = new Texture2D(this.screenshotResolutionX, this.screenshotResolutionY, TextureFormat.RGB24, false);
            camera.Render();
            RenderTexture.active = targetTexture;
            this.takenScreenshot.ReadPixels(new Rect(0f, 0f, (float)this.screenshotResolutionX, (float)this.screenshotResolutionY), 0, 0);
            this.takenScreenshot.Apply();
            camera.targetTexture = null;
            RenderTexture.active = null;
            UnityEngine.Object.Destroy(targetTexture);
            camera.clearFlags = clearFlags;
            camera.transform.rotation = Quaternion.Euler(eulerAngles);
            this.screenshotReqd = false;
            byte[] bytes = this.takenScreenshot.EncodeToPNG();
            string text = ScreenShotName();
            // The file name has one-second resolution, so two captures in the same second
            // overwrite the same file.
            File.WriteAllBytes(text, bytes);
            NTExtensions.LogTime(string.Format("Took screenshot to: {0}", text));
            this.lastTakenScreenshotPath = text;
            if (this.shotRequester)
            {
                // The requester is notified once and then dropped, so later captures made by click
                // or key do not notify it.
                this.shotRequester.notifyCompleteShot(text, this.takenScreenshot);
                this.shotRequester = null;
            }
        }
    }

    public string GetLastTakenScreenshotPath()
    {
        return this.lastTakenScreenshotPath;
    }
}

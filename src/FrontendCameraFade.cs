/*
 * Draws a full-screen colour over the GUI to fade between fadeFromColor and fadeToColor over
 * fadeTime seconds of real time. StartFade, or a click while the component is enabled, disables
 * input and pauses level time. OnGUI recomputes the colour on every call; once the time is up, it
 * restores input and level time and, optionally, resets the colour. The colour is stored in a 1x1
 * texture that is stretched over the screen.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Frontend Camera Fade")]
public class FrontendCameraFade : MonoBehaviour
{
    public Color fadeToColor = new Color(0f, 0f, 0f, 1f);
    public Color fadeFromColor = new Color(0f, 0f, 0f, 0f);
    public bool fadeUp;
    public float fadeTime;
    private bool isFading;
    private float fadeStep;
    /// <summary>
    /// -1 means no fade has started yet; IsFadeTextureTransparent relies on this.
    /// </summary>
    private float fadeStarted = -1f;
    private Texture2D fadeTexture;
    private Color currentColour;
    public bool resetOnComplete = true;

    private void Start()
    {
        // Progress per second; with fadeTime 2 it is 0.5.
        this.fadeStep = 1f / this.fadeTime;
        this.fadeTexture = new Texture2D(1, 1);
        this.currentColour = this.fadeFromColor;
        this.Reset();
    }

    /// <summary>
    /// Reset is also a Unity editor message, so it can run before Start has created the texture;
    /// the null check covers that case.
    /// </summary>
    private void Reset()
    {
        this.currentColour = this.fadeFromColor;
        if (this.fadeTexture == null)
        {
            return;
        }
        this.fadeTexture.SetPixel(1, 1, this.currentColour);
        this.fadeTexture.Apply();
    }

    private void OnGUI()
    {
        if (this.isFading)
        {
            // Real time is used so the fade keeps running while level time is paused or the time
            // scale changes.
            float elapsed = Time.realtimeSinceStartup - this.fadeStarted;
            // With fadeTime 0, the first OnGUI after StartFade ends the fade at once.
            if (elapsed >= this.fadeTime)
            {
                this.isFading = false;
                SingletonBehaviour<InputFacade>.Instance.InputDisabled = false;
                SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel = false;
                if (this.resetOnComplete)
                {
                    this.Reset();
                }
            }
            else
            {
                // Progress runs from 0 to just under 1; with fadeTime 2 and 0.5 seconds elapsed it
                // is 0.25.
                float progress = this.fadeStep * elapsed;
                if (this.fadeUp)
                {
                    // Fading up inverts the alpha ramp. Example: a black-to-clear pair keeps each
                    // colour channel at 0 while alpha goes from 1 toward 0.
                    this.currentColour.r = Mathf.Lerp(this.fadeToColor.r, this.fadeFromColor.r, progress);
                    this.currentColour.g = Mathf.Lerp(this.fadeToColor.g, this.fadeFromColor.g, progress);
                    this.currentColour.b = Mathf.Lerp(this.fadeToColor.b, this.fadeFromColor.b, progress);
                    this.currentColour.a = 1f - Mathf.Abs((this.fadeToColor.a - this.fadeFromColor.a) * progress);
                    this.fadeTexture.SetPixel(1, 1, this.currentColour);
                }
                else
                {
                    // Fading down ramps each channel up from 0 by the size of the colour
                    // difference. For a clear-to-black fade at progress 0.25, alpha is 0.25 and
                    // each colour channel stays 0.
                    this.currentColour.r = Mathf.Abs((this.fadeToColor.r - this.fadeFromColor.r) * progress);
                    this.currentColour.g = Mathf.Abs((this.fadeToColor.g - this.fadeFromColor.g) * progress);
                    this.currentColour.b = Mathf.Abs((this.fadeToColor.b - this.fadeFromColor.b) * progress);
                    this.currentColour.a = Mathf.Abs((this.fadeToColor.a - this.fadeFromColor.a) * progress);
                    this.fadeTexture.SetPixel(1, 1, this.currentColour);
                }
                this.fadeTexture.Apply();
            }
        }
        // Drawing is skipped when a fade to clear has ended, or when the start colour is clear and
        // no fade has begun.
        if (!this.IsFadeTextureTransparent())
        {
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.fadeTexture);
        }
    }

    public void StartFade()
    {
        // Input and level time stay off until OnGUI sees the fade finish.
        SingletonBehaviour<InputFacade>.Instance.InputDisabled = true;
        SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel = true;
        this.isFading = true;
        this.fadeStarted = Time.realtimeSinceStartup;
    }

    private void OnClick()
    {
        if (base.enabled)
        {
            this.StartFade();
        }
    }

    private bool IsFadeTextureTransparent()
    {
        return (this.fadeToColor == Color.clear && Time.realtimeSinceStartup - this.fadeTime >= this.fadeStarted && this.fadeStarted != -1f) || (this.fadeFromColor == Color.clear && this.fadeStarted == -1f);
    }
}

using UnityEngine;

public class FrontendCharViewerHideShowGUIElements : MonoBehaviour {

    private bool dragHideRequired;
    private bool portraitMenuRequired;
    private bool landscapeMenuRequired;

    public GameObject portraitButtons_Show;
    public GameObject portraitButtons_Hide;
    public GameObject landscapeButtons_Show;
    public GameObject landscapeButtons_Hide;
    public GameObject portraitScreensRotator;
    public GUIText debugOutputGuiText;
    // Use this for initialization
    void Start () {
        dragHideRequired = false;

        // Comparing to true uses Unity's object-to-bool conversion, so this is a check that the
        // reference is set and not destroyed. All five groups start active.
        if(true == portraitButtons_Show) {
            portraitButtons_Show.SetActive(true);
        }

        if(true == portraitButtons_Hide) {
            portraitButtons_Hide.SetActive(true);
        }

        if (true == landscapeButtons_Show) {
            landscapeButtons_Show.SetActive(true);
        }

        if (true == landscapeButtons_Hide) {
            landscapeButtons_Hide.SetActive(true);
        }

        if (true == portraitScreensRotator) {
            portraitScreensRotator.SetActive(true);
        }
    }

    //------------------------------------------------------------
    // Call to show/hide GUI screens based on device orientation and current app orientation.
    //------------------------------------------------------------
    public void SetMenusVisible(bool bVisibility, DeviceOrientation runOrientation, DeviceOrientation appOrientation) {

        // Only the four listed orientations are handled. Face-up, face-down and unknown
        // orientations change nothing.
        if(runOrientation == DeviceOrientation.LandscapeLeft || 
            runOrientation == DeviceOrientation.LandscapeRight)  {
            if (true == bVisibility) {
                if (true == landscapeButtons_Show) {
                    // Visibility is changed by sending OnClick to the Show or Hide button groups
                    // rather than by toggling objects directly.
                    landscapeButtons_Show.BroadcastMessage("OnClick");
                }
            }
            else {
                if (true == landscapeButtons_Hide) {
                    landscapeButtons_Hide.BroadcastMessage("OnClick");
                }
            }

            // Portrait buttons should never come up when in landscape.
            if (true == portraitButtons_Hide) {
                portraitButtons_Hide.BroadcastMessage("OnClick");
            }
        }
        else if(runOrientation == DeviceOrientation.Portrait || 
            runOrientation == DeviceOrientation.PortraitUpsideDown)  {

            // Change the orientation of the main GUI view components(i.e. the character & costume buttons & labels.
            // .. this is because the GUI element appearance remains upright, even after a DevceOrientation change (e.g. if we're using front camera on IOS & device rotated)
            if (DeviceOrientation.LandscapeLeft == appOrientation) {
                if (true == portraitScreensRotator) {
                    portraitScreensRotator.transform.localRotation = Quaternion.Euler(0, 0, -90);
                }
            } else if (DeviceOrientation.LandscapeRight == appOrientation) {
                if (true == portraitScreensRotator) {
                    portraitScreensRotator.transform.localRotation = Quaternion.Euler(0, 0, 90);
                }
            }

            if (true == bVisibility) {
                if (true == portraitButtons_Show) {
                    portraitButtons_Show.BroadcastMessage("OnClick");
                }
            }
            else {
                if (true == portraitButtons_Hide) {
                    portraitButtons_Hide.BroadcastMessage("OnClick");
                }
            }

            // Landscape buttons should never come up when in portrait.
            if (true == landscapeButtons_Hide) {
                landscapeButtons_Hide.BroadcastMessage("OnClick");
            }
        }
    }
}

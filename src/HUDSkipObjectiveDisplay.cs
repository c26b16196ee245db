using UnityEngine;

//Behaves as nothing by default but can be used to skip the score tweening
public class HUDSkipObjectiveDisplay : MonoBehaviour
{
    private HUDObjectiveDisplay display;
    public GameObject parentDisplay;
    // Use this for initialization
    void Start()
    {
        display = parentDisplay.GetComponent<HUDObjectiveDisplay>();
    }

    void OnClick()
    {
        // Ignores taps once already skipping or after the tweens have finished.
        if (display != null && display.IsSkipping == false && display.AreTweenersFinished() == false)
        {
            display.Skip();
        }
    }
}

/*
 * Holds scene references to bar tweeners, buttons and panels for other components to use.
 */
using UnityEngine;

public class FrontendBarTweenerContainer : MonoBehaviour
{
    public GameObject topTweener;
    public GameObject igpButton;
    public GameObject purchasePanel;
    public GameObject goldFailureTweener;
}

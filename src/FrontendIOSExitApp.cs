/*
 * Click handler with an empty body, so clicking this object does nothing.
 */
using UnityEngine;

public class FrontendIOSExitApp : MonoBehaviour
{
    void OnClick()
    {
    }
}

/*
 * Holds the last button recorded by FrontendBackLocationSave, for back buttons to replay.
 */
using UnityEngine;

public class FrontendBackLocationTracker : MonoBehaviour
{
    public GameObject lastPressedButton;
}

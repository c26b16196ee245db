/*
 * Makes this object NGUI's receiver for input that hits no other object.
 */
using UnityEngine;

public class FrontendFallthrough : MonoBehaviour
{
    private void Start()
    {
        UICamera.fallThrough = gameObject;
    }
}

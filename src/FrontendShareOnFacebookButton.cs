/*
 * Holds a camera and a text field reference for sharing; its click handler does nothing.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Share on Facebook Button")]
public class FrontendShareOnFacebookButton : MonoBehaviour
{
	public Camera screenshotCamera;
	public GameObject uploadTextfield;

	void OnClick()
	{
	}
}

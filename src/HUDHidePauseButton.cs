/*
 * Deactivates its own GameObject as soon as it starts.
 */
using UnityEngine;

[AddComponentMenu("HUD/HidePauseButton")]
public class HUDHidePauseButton : MonoBehaviour
{
	void Start()
	{
		gameObject.SetActive(false);
	}
}

using UnityEngine;

/// <summary>
/// The star panel of a level; the intro panel counts as active while its object is shown.
/// </summary>
public class HUDStarPanelContainer : MonoBehaviour, IPanelContainer
{
	public GameObject IntroPanel;

	public bool IsIntroPanelActive()
	{
		return IntroPanel != null && IntroPanel.activeInHierarchy;
	}
}

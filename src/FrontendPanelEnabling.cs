using UnityEngine;

/// <summary>
/// A button that shows some panels and hides others when clicked.
/// </summary>
[AddComponentMenu("Frontend/Panel Enabling")]
public class FrontendPanelEnabling : MonoBehaviour
{
	public GameObject[] panelsToEnable;
	public GameObject[] panelsToDisable;

	protected virtual void Start()
	{
	}

	protected virtual void OnClick()
	{
		foreach (GameObject panel in panelsToDisable ?? new GameObject[0])
		{
			NGUITools.SetActive(panel, false);
		}
		foreach (GameObject panel in panelsToEnable ?? new GameObject[0])
		{
			NGUITools.SetActive(panel, true);
		}
	}
}

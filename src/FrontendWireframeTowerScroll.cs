using UnityEngine;

/// <summary>
/// Up or down button beside the wireframe tower: a click moves the selection one floor, and the
/// button hides at the top or bottom floor.
/// </summary>
public class FrontendWireframeTowerScroll : MonoBehaviour
{
	public bool scrollUp = true;

	FrontendWireframeCameraController myController;

	public void SetupControl(FrontendWireframeCameraController controller)
	{
		myController = controller;
		SetVisibility();
	}

	public void SetVisibility()
	{
		FrontendWireframeTower tower = myController != null ? myController.tower : null;
		bool visible = tower != null && (scrollUp ? tower.CurrentFloor < tower.FloorCount - 1 : tower.CurrentFloor > 0);
		NGUITools.SetActive(gameObject, visible);
	}

	void OnClick()
	{
		FrontendWireframeTower tower = myController != null ? myController.tower : null;
		if (tower != null)
		{
			tower.SetSpecificFloor(tower.CurrentFloor + (scrollUp ? 1 : -1));
		}
	}
}

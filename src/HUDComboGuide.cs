/*
 * Holds a combo and, on click, passes it to the linked renderer.
 */
using UnityEngine;

public class HUDComboGuide : MonoBehaviour {

	public ComboRenderer renderer;
	Combo combo;

	public void SetCombo(Combo newCombo)
	{
		combo = newCombo;
	}
	void OnClick()
	{
		if(renderer != null)
		{
			renderer.SetCombo(combo);
		}
	}
}

using UnityEngine;

/// <summary>One row of the supplies shop; its index is the mediator's item index.</summary>
public class FrontendConsumablesRow : MonoBehaviour, IFrontendSelectorButton
{
	int myItemIndex = -1;

	public void Initialise(int itemIndex)
	{
		myItemIndex = itemIndex;
	}

	public int GetItemIndex()
	{
		return myItemIndex;
	}
}

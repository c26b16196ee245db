/*
 * Fetches the shared weapons mediator on Start and holds an item index; clicking does nothing.
 */
using UnityEngine;

public class FrontendWeaponsViewButton : MonoBehaviour{
	private FrontendWeaponsMediator myMediator;
	public int itemIndex = -1;

	void Start()
	{
		myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
	}

	void OnClick()
	{
	}
}

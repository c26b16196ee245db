/*
 * Asks the shared gear mediator to queue a price-panel refresh on the first Start and on every
 * later enable.
 */
using UnityEngine;

public class FrontendGearPricePanel : MonoBehaviour
{
	private FrontendGearMediator myMediator;
	/// <summary>
	/// Guards OnEnable, which runs before Start on the first activation, while myMediator is still
	/// unset.
	/// </summary>
	private bool isInitialised = false;

	void Start()
	{
		myMediator = FrontendGearMediator.GetFromCustomisationCentral();

		myMediator.QueuePricePanelUpdate();
		isInitialised = true;
	}

	void Update()
	{
	}

	void OnEnable()
	{
		if (isInitialised)
		{
			myMediator.QueuePricePanelUpdate();
		}
	}
}

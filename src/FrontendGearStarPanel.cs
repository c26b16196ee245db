/*
 * Each time the panel is enabled, fetches the star price from the shared mediator. It writes the
 * price to the Label_Stars child if that child exists.
 */
using UnityEngine;

public class FrontendGearStarPanel : MonoBehaviour
{

	private int starPrice;

	void OnEnable()
	{
		FrontendGearMediator mediator = FrontendGearMediator.GetFromCustomisationCentral();
		starPrice = mediator.GetStarPrice();

		Transform labelTransform = transform.FindChild("Label_Stars");
		if (labelTransform != null)
		{
			UILabel labelComponent = labelTransform.gameObject.GetComponent<UILabel>();
			labelComponent.text = starPrice.ToString();
			labelComponent.MarkAsChanged();
		}
	}

}

/*
 * Carousel button that holds one gear item's tag and coming-soon flag. It forwards clicks to the
 * mediator with that tag.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Gear Selector Button")]
public class FrontendGearSelectorButton : MonoBehaviour, IFrontendSelectorButton
{
	public FrontendGearMediator mediator;
	public string uniqueTag;
	public bool isComingSoon = false;

	public string GetUniqueTag()
	{
		return this.uniqueTag;
	}

	void OnClick()
	{
		this.mediator.OnSelectorButtonClick(this.uniqueTag);
	}
}

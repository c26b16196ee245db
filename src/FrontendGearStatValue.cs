/*
 * Every frame, sets a filled sprite's fill amount to the mediator's ratio for one chosen stat of
 * the current gear.
 */
using UnityEngine;

public class FrontendGearStatValue : MonoBehaviour
{
	private FrontendGearMediator myMediator;

	private UISprite myFilledSprite;

	public FrontendGearMediator.GearStatEnum whichStat;

	void Start()
	{
		this.myMediator = FrontendGearMediator.GetFromCustomisationCentral();
		this.myFilledSprite = GetComponent<UISprite>();
	}

	void Update()
	{
		this.myFilledSprite.fillAmount = this.myMediator.GetCurrentGearStatRatio(this.whichStat);
	}
}

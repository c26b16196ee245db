/*
 * Shows the current tattoo bonus in a UILabel with a colour-tagged prefix. It rewrites the label
 * only when the mediator's value changes.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Gear Tattoo Bonus Value")]
public class FrontendGearTattooBonusValue : MonoBehaviour
{
	private FrontendGearMediator myMediator;
	private UILabel myLabel;

	/// <summary>
	/// Starts at 0, so a bonus of 0 is never written. The label keeps its scene text until the
	/// value differs.
	/// </summary>
	private int writtenValue;

	void Start()
	{
		this.myMediator = FrontendGearMediator.GetFromCustomisationCentral();
		this.myLabel = GetComponent<UILabel>();
	}

	void Update()
	{
		int newValue = this.myMediator.GetCurrentTattooBonus();
		if (newValue != this.writtenValue)
		{
			this.myLabel.text = "[FFFFFF]{[-]" + string.Format("{0:n0}", newValue);
			this.myLabel.MarkAsChanged();
			this.writtenValue = newValue;
		}
	}
}

/*
 * Copies the mediator's current gear display name into this object's UILabel every frame, touching
 * the label only when the name changes.
 */
using UnityEngine;


using P31;
using P31RestKit;

[AddComponentMenu("Frontend/Gear Name Value")]
public class FrontendGearNameValue : MonoBehaviour
{
	private string displayName = string.Empty;
	
	// Update is called once per frame
	void Update ()
	{
		string newName = mediator.GetCurrentDisplayName();
		
		if (displayName != newName)
		{
			displayName = newName;
			UILabel nameLabel = base.GetComponent<UILabel>();
			nameLabel.text = displayName;
			nameLabel.MarkAsChanged();
		}
	}
	
	public FrontendGearMediator mediator;
}

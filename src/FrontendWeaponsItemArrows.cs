using UnityEngine;

/// <summary>
/// The arrow above or below the weapon list; the mediator shows it while there is more that way.
/// </summary>
public class FrontendWeaponsItemArrows : MonoBehaviour
{
	public bool isUpper = false;

	void Start()
	{
		FrontendWeaponsMediator.GetFromCustomisationCentral().Register(this);
	}
}

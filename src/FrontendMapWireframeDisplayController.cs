using UnityEngine;

/// <summary>
/// Shows the wireframe of the tower highlighted on the map and hides the others.
/// </summary>
public class FrontendMapWireframeDisplayController : MonoBehaviour
{
	public FrontendWireframeTower[] wireframeTowers;

	public void SelectTower(FrontendWireframeTower tower)
	{
		if (wireframeTowers != null)
		{
			foreach (FrontendWireframeTower other in wireframeTowers)
			{
				if (other != null && other != tower)
				{
					NGUITools.SetActive(other.gameObject, false);
				}
			}
		}
		if (tower != null)
		{
			NGUITools.SetActive(tower.gameObject, true);
		}
	}
}

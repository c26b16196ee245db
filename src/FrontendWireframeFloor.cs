/*
 * Owns one lazily created instance of a floor prefab under a given parent and shows, positions,
 * hides and recolours it. CreateFloorInstance must succeed before PositionFloor or SetFloorColour,
 * which use the instance without a null check.
 */
using UnityEngine;

public class FrontendWireframeFloor : MonoBehaviour 
{
	public GameObject floorPrefab;
	GameObject floorInstance;
	
	public int floorCount = 1;
	
	public bool CreateFloorInstance( GameObject parent )
	{
		// Repeat calls reuse the existing instance, even if a different parent is passed.
		if (floorInstance == null)
		{
			floorInstance = NGUITools.AddChild( parent, floorPrefab );
		}
		return floorInstance != null;
	}
	
	public void PositionFloor( Vector3 localPosition )
	{
		floorInstance.SetActive( true );
		floorInstance.transform.localPosition = localPosition;
	}
	
	public void HideFloor()
	{
		if (floorInstance != null)
		{
			floorInstance.SetActive( false );			
		}		
	}
	
	public void SetFloorColour(Color newColour)
	{
		Renderer renderer = floorInstance.GetComponent<Renderer>();
		for(int i = 0; i < renderer.materials.Length; i++)
		{
			renderer.materials[i].SetColor( "_MainColour", newColour );			
		}
	}
}

/*
 * Destroys its object once it has moved more than Distance from its Awake position along the x
 * axis, in either direction.
 */
using UnityEngine;

public class DestroyAfterDistance : MonoBehaviour
{
	public float Distance = 4.0f;

	private Vector3 InitialLocation;

	void Awake()
	{
		InitialLocation = gameObject.transform.position;
	}
	
	void Update()
	{
		float distanceTraveled = Mathf.Abs(gameObject.transform.position.x - InitialLocation.x);

		if (distanceTraveled > Distance)
		{
			Destroy( gameObject );
		}
	}
}

/*
 * At start, sets the object's world y to a fixed small height and leaves x and z unchanged.
 */
using UnityEngine;

public class ForceDecalToGround : MonoBehaviour
{
	const float distanceFromGround = 0.01f;

	// Use this for initialization
	void Start ()
	{
		Vector3 pos = transform.position;
		pos.y = distanceFromGround;
		transform.position = pos;
	}
}

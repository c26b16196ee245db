/*
 * Stops a projectile's movement once it is more than Distance along x from where it was at Awake,
 * then disables itself. Impact stays armed. Without a ProjectileBridge the check keeps running
 * every frame.
 */
using UnityEngine;


public class StopProjectileAfterDistance : MonoBehaviour
{
	private Vector3 InitialLocation;
    public float Distance = 4;
	void Awake()
	{
        this.InitialLocation = this.gameObject.transform.position;
	}

	void Update()
	{
		var dist = Mathf.Abs(this.gameObject.transform.position.x - this.InitialLocation.x);
		if (dist > Distance)
		{
			ProjectileBridge projBridge = this.gameObject.GetComponent<ProjectileBridge>();

			if (projBridge != null)
			{
				projBridge.Projectile.StopMoving();
				this.enabled = false;
			}
		}
	}
}

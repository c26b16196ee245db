using UnityEngine;

/// <summary>
/// Destroys its object Time seconds after Start, but only if it is active at that point.
/// </summary>
public class DestroyAfterTime : MonoBehaviour {

	public float Time = 1.0f;

	// Use this for initialization
	void Start () {
		if ( gameObject.activeSelf )
		{
			Invoke("DestroySelf", Time);
		}
	}

	void DestroySelf()
	{
		Destroy( gameObject );
	}

}

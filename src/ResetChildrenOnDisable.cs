/*
 * On disable, stops, clears and rewinds each particle system found on this object and its
 * children.
 */
using UnityEngine;

public class ResetChildrenOnDisable : MonoBehaviour 
{
	void OnDisable()
	{
		ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren< ParticleSystem >();
		
		foreach( ParticleSystem ps in particleSystems )
		{
			ps.Stop ();
			ps.Clear();
			ps.time = 0;
		}
	}
}

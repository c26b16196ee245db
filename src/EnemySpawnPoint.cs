/*
 * Marks an enemy spawn position with an editor icon when selected.
 */
using UnityEngine;

public class EnemySpawnPoint : MonoBehaviour
{	
	private void OnDrawGizmosSelected()
	{
		Gizmos.DrawIcon(this.transform.position, "EnemySpawnPoint.tiff");
	}
}

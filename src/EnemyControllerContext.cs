/*
 * Wraps an enemy GameObject and its EnemyController so code using these context interfaces can
 * reach them.
 */
using UnityEngine;

public class EnemyControllerContext : GameObjectContextInterface, CombatAnimationProvider, DortaRa.StateContext
{
	public EnemyController enemyController;
	public GameObject enemy;
	
	public EnemyControllerContext( GameObject go, EnemyController _enemyController )
	{
		enemy = go;
		enemyController = _enemyController;
	}
	
	public GameObject GetGameObject
	{
		get { return enemy; }
	}

	public CombatAnimation CombatAnimation
	{
		// Looked up with GetComponent on every access rather than cached.
		get { return enemy.GetComponent<CombatAnimation>(); }
	}
	
}

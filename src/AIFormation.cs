using System.Collections.Generic;

/// <summary>
/// Places the enemies that are not attacking around the player.
/// </summary>
public abstract class AIFormation
{
	public abstract void Update(List<EnemyController> enemies);
}

using UnityEngine;
using System.Collections.Generic;

// Abstract class for coding up event checks that are not tied to game object lifecycles
public abstract class TutorialEventCheck : ScriptableObject
{
	protected List<EnemyController> enemies;
	protected GameObject player;

	#region Public methods
	
	/// <summary>
	/// Initialization method. Should be run before the event checker is given to the TutorialEventMonitor
	/// </summary>
	public void Init(List<EnemyController> _enemies, GameObject _player)
	{
		enemies = _enemies;
		player = _player;
	}
	
	// Returns true once it succeeds or fails
	public abstract bool Update();
	
	#endregion
}

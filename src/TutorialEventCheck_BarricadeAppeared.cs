/*
 * Waits until input is enabled, then sends one BarricadeAppeared gameplay event and returns true
 * so its monitor drops it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialEventCheck_BarricadeAppeared : TutorialEventCheck
{
	public TutorialEventCheck_BarricadeAppeared(
		List<EnemyController> _enemies, 
		GameObject _player)
	{
		enemies = _enemies;
		player = _player;
	}
	
	public override bool Update ()
	{
		if(SingletonBehaviour<InputFacade>.Instance.InputDisabled)
		{
			return false;
		}
		
		SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.BarricadeAppeared));
		return true;
	}
}

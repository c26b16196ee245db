using UnityEngine;
using System;

/// <summary>
/// Condition true after a floor where an equipped weapon went unused.
/// </summary>
public class IGMWeaponNotUsed : IGMCondition
{
	public IGMWeaponNotUsed()
	{
	}


	//Combines test for Floor
	private Boolean DoMyTest()
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();

		//EndGame Screens don't have a player, so we need this precaution for the floor complete screen.
		//Good thing equipped weapon is always Blank in the EndScreens so we can just return false
		//for those cases.
		if (player != null)
		{
			// An empty tag means nothing is equipped, which reads as false rather than unused.
			if (player.GetEquippedWeaponTag() != String.Empty)
			{
				Boolean result = !(player.WasWeaponUsed());
				return result;
			}
		}
		return false;
	}

	public override void OnFloorComplete()
	{
		BaseDoFloorUpdate(DoMyTest());
	}
}

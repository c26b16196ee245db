using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One rank on each side of the player: waiting enemies stand MinSafeZone away on their own side,
/// each further one Spacing beyond the one before.
/// </summary>
public class Formation_Single : AIFormation
{
	private float m_MinSafeZone;
	private float m_Spacing;

	public Formation_Single(float minSafeZone, float spacing)
	{
		m_MinSafeZone = minSafeZone;
		m_Spacing = spacing;
	}

	public override void Update(List<EnemyController> enemies)
	{
		if (PlayerController.LocalPlayer == null)
		{
			return;
		}
		float playerX = PlayerController.LocalPlayer.transform.position.x;
		int left = 0, right = 0;
		foreach (EnemyController enemy in enemies)
		{
			if (enemy == null || enemy.HasCombatToken || enemy.MovementControl == null)
			{
				continue;
			}
			bool onLeft = enemy.transform.position.x < playerX;
			int rank = onLeft ? left++ : right++;
			float offset = m_MinSafeZone + rank * m_Spacing;
			enemy.MovementControl.SetFormationPosition(onLeft ? playerX - offset : playerX + offset);
		}
	}
}

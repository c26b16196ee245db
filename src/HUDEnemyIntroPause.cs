/*
 * Clicking sets the level's pause state to the pause field.
 */
using UnityEngine;

public class HUDEnemyIntroPause : MonoBehaviour 
{
	public bool pause; // False for resume.

	void OnClick()
	{
		SingletonBehaviour<LevelManager>.Instance.SetPaused(pause);
	}
}

/*
 * Reports a player jump or crouch to the LevelManager singleton, depending on the Analytics value,
 * when the action runs, then ends at once.
 */
using UnityEngine;
using System.Collections;

public class AddAnalyticsCounter : ScriptableObject, ActionInterface<GameObject>
{
	public enum AnalyticsType
	{
		None,
		Jump,
		Crouch
	}

	public AnalyticsType Analytics;

	#region ActionInterface<GameObject> Members

	public IEnumerator Run(GameObject gameObject)
	{

		// None, and any value other than Jump or Crouch, reports nothing; the game object passed
		// in is never used.
		switch( Analytics )
		{
			case AnalyticsType.Jump:
				SingletonBehaviour<LevelManager>.Instance.OnPlayerJumped();
				break;
			case AnalyticsType.Crouch:
				SingletonBehaviour<LevelManager>.Instance.OnPlayerCrouched();
				break;
			default:
				break;
		}

		yield break;
	}

	public void Finish(GameObject gameObject, bool interrupted)
	{}

	#endregion
}

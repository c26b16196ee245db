/*
 * On the first Update after Start, arms every action's delay; on each later frame, fires any
 * action whose delay reports triggered.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Loaded Level Trigger")]
public class FrontendLoadedLevelTrigger : MonoBehaviour {
	public NeededAction[] actions = new NeededAction[0];
	private bool levelLoaded = false;

	void Start()
	{
		levelLoaded = true;
	}
	
	void Update()
	{
		if(levelLoaded)
		{
			foreach(NeededAction action in actions)
			{
				action.delay.Set();
			}
			// Cleared so the arming happens only once per Start.
			levelLoaded = false;
		}
		else
		{
			foreach(NeededAction action in actions)
			{
				if(action.delay.IsTriggered())
				{
					action.Trigger();
				}
			}
		}
	}
}

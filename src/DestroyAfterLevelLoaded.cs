/*
 * Destroys its object once the delay trigger fires after being set when the scene named
 * loadedLevelName loads; an empty name never sets it.
 */
using UnityEngine;

public class DestroyAfterLevelLoaded : MonoBehaviour {

	public string loadedLevelName = string.Empty;
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	void Start()
	{
		delay.Reset();
	}

	void Update () 
	{
		if(delay.IsTriggered())
		{
			Trigger();
		}
	}

	void OnLevelWasLoaded(int index)
	{
		if(!string.IsNullOrEmpty(loadedLevelName) && string.Equals(Application.loadedLevelName, loadedLevelName))
		{
			delay.Set();
		}
	}

	void Trigger()
	{
		Destroy(gameObject);
	}

}

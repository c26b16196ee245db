using UnityEngine;

/// <summary>
/// Destroys its object when LevelManager raises OnSectionEnded, and unsubscribes in OnDestroy so
/// the event keeps no handler for a destroyed object.
/// </summary>
public class DestroyOnWaveChange : MonoBehaviour {


	void Start () 
	{
		SingletonBehaviour<LevelManager>.Instance.OnSectionEnded += DestroySelf;

	}

	void OnDestroy()
	{
		SingletonBehaviour<LevelManager>.Instance.OnSectionEnded -= DestroySelf;
	}

	void DestroySelf()
	{
		Destroy( gameObject );
	}
}

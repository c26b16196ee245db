using System;
using UnityEngine;

/// <summary>
/// Plays a camera cinematic while enabled (in cinematic mode) and reports Finished after Duration.
/// </summary>
public class PlayCinematicShot : MonoBehaviour
{
	public float Duration = 3f;
	public event Action Finished;

	private float elapsed;

	void OnEnable()
	{
		elapsed = 0f;
		Singleton<CinematicMode>.Instance.SetCinematicMode(true, SingletonBehaviour<LevelManager>.Instance);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= Duration)
		{
			enabled = false;
			Singleton<CinematicMode>.Instance.SetCinematicMode(false, SingletonBehaviour<LevelManager>.Instance);
			if (Finished != null)
			{
				Finished();
			}
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// Runs while a smart bomb goes off; when it is over (the controller disabled or removed)
/// SmartBombEnded is raised so the enemies can start attacking again.
/// </summary>
public class SmartBombController : MonoBehaviour
{
	public static event Action SmartBombEnded;

	void OnDisable()
	{
		if (SmartBombEnded != null)
		{
			SmartBombEnded();
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// The results screen's "next" button: a click moves the level on to its next section.
/// </summary>
public class ProgressToNextSection : MonoBehaviour
{
	public event Action Pressed;

	void OnClick()
	{
		if (Pressed != null)
		{
			Pressed();
		}
	}
}

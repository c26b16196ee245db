using UnityEngine;

/// <summary>
/// Interface for tap listeners.
/// </summary>
public interface TapListener
{
	/// <summary>
	/// Called for every tap, before it is known whether a second tap follows.
	/// </summary>
	void OnTapDetected(Vector2 screenPosition);

	void OnSingleTapDetected(Vector2 screenPosition);

	void OnDoubleTapDetected(Vector2 screenPosition);
}

using UnityEngine;

/// <summary>
/// Interface for hold listeners.
/// </summary>
public interface HoldListener
{
	/// <summary>
	/// Called when a hold started.
	/// </summary>
	/// <param name="screenPosition">Screen position.</param>
	void OnHoldStarted(Vector2 screenPosition);

	/// <summary>
	/// Called when a hold ended.
	/// </summary>
	/// <param name="screenPosition">Screen position.</param>
	void OnHoldEnded(Vector2 screenPosition);
}

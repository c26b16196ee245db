using UnityEngine;

/// <summary>
/// Interface for components that receive touches from InputFacade.
/// </summary>
public interface TouchInputListener
{
	void OnTouchBegan(Vector2 screenPosition);

	void OnTouchMoved(Vector2 screenPosition);

	void OnTouchEnded(Vector2 screenPosition);
}

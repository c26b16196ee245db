using UnityEngine;

/// <summary>
/// Interface for listeners registered with NTInput; returning true consumes the input.
/// </summary>
public interface InputListener
{
	int GetPriority();

	bool HandleMouse(MouseInput mouse);

	bool HandleTouch(Touch touch);
}

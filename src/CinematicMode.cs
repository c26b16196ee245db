using System;

/// <summary>
/// Whether a cinematic is showing; StartCinematicMode and StopCinematicMode are raised when it
/// changes. The level manager that asked is kept.
/// </summary>
public class CinematicMode
{
	public Action StartCinematicMode;
	public Action StopCinematicMode;

	public bool IsActive { get; private set; }
	public LevelManager RequestedBy { get; private set; }

	public void SetCinematicMode(bool active, LevelManager levelManager)
	{
		RequestedBy = levelManager;
		if (active == IsActive)
		{
			return;
		}
		IsActive = active;
		Action changed = active ? StartCinematicMode : StopCinematicMode;
		if (changed != null)
		{
			changed();
		}
	}
}

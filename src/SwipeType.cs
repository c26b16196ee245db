/// <summary>
/// Swipe directions; the first eight line up with TutorialStage.TutorialSwipeType.
/// </summary>
public enum SwipeType
{
	Right,
	DownRight,
	Down,
	DownLeft,
	Left,
	UpLeft,
	Up,
	UpRight,
}

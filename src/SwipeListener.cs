/// <summary>
/// Interface for swipe listeners.
/// </summary>
public interface SwipeListener
{
	void OnSwipeBegin(SwipeType type);

	void OnSwipeEnd(SwipeType type);
}

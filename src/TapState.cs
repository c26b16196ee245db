/// <summary>
/// Tap phases: none, first tap, the gap between taps, second tap.
/// </summary>
public enum TapState
{
	Inactive,
	FirstTap,
	BetweenTaps,
	SecondTap,
}

/// <summary>
/// Unit for the "has not … for" node conditions.
/// </summary>
public enum IGMTimeType
{
	Days,
	Hours,
	Minutes,
	Sessions
}

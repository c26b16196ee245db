/// <summary>
/// The name of an analytics event.
/// </summary>
public interface IAnalyticsEventName
{
	/// <summary>
	/// Gets the name as text.
	/// </summary>
	string TextValue { get; }
}

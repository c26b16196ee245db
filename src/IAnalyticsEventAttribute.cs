/// <summary>
/// A single attribute of an analytics event.
/// </summary>
public interface IAnalyticsEventAttribute
{
	/// <summary>
	/// Gets the identifier of the attribute.
	/// </summary>
	string Id { get; }

	/// <summary>
	/// Gets the value as text.
	/// </summary>
	string TextValue { get; }
}

using System.Collections.Generic;

/// <summary>
/// An event that can be submitted to an analytics provider.
/// </summary>
public interface IAnalyticsEvent
{
	/// <summary>
	/// Gets the name of the event.
	/// </summary>
	string Name { get; }

	/// <summary>
	/// Gets the attributes of the event.
	/// </summary>
	IAnalyticsEventAttribute[] Attributes { get; }

	/// <summary>
	/// Gets the tier of the event.
	/// </summary>
	AnalyticsSubmitter.StatTier Tier { get; }

	/// <summary>
	/// Submits the event to the given provider.
	/// </summary>
	/// <param name="provider">Provider.</param>
	void Submit(IAnalyticsSolutionProvider provider);

	/// <summary>
	/// Returns the event as JSON.
	/// </summary>
	string ToJson();

	/// <summary>
	/// Returns the event as a dictionary.
	/// </summary>
	Dictionary<string, string> ToDictionary();
}

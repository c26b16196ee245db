using System.Collections.Generic;
using LitJson;

/// <summary>
/// A named analytics event with its attributes; providers receive it as a named event. Attributes
/// with the same id keep the last value.
/// </summary>
public class AnalyticsEvent : IAnalyticsEvent
{
	public AnalyticsEvent(string name, params IAnalyticsEventAttribute[] attributes)
	{
		Name = name;
		Attributes = attributes;
	}

	public string Name { get; private set; }

	public IAnalyticsEventAttribute[] Attributes { get; private set; }

	public virtual AnalyticsSubmitter.StatTier Tier { get { return AnalyticsSubmitter.StatTier.TierOne; } }

	public virtual void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitEvent(this);
	}

	public string ToJson()
	{
		return JsonMapper.ToJson(ToDictionary());
	}

	public Dictionary<string, string> ToDictionary()
	{
		Dictionary<string, string> result = new Dictionary<string, string>();
		foreach (IAnalyticsEventAttribute attribute in Attributes)
		{
			if (attribute != null)
			{
				result[attribute.Id] = attribute.TextValue;
			}
		}
		return result;
	}
}

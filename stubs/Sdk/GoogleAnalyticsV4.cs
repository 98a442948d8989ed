// Stand-in for the Google Analytics SDK (GoogleAnalyticsV4, EventHitBuilder): prints each event
// it would have sent.
using UnityEngine;

public class GoogleAnalyticsV4
{
	public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

	public void LogEvent(EventHitBuilder builder)
	{
		Debug.Log("Analytics event: category \"" + builder.Category + "\", action \"" + builder.Action
			+ "\", label \"" + builder.Label + "\", value " + builder.Value);
	}
}

/// <summary>Builds one event: each setter returns the builder.</summary>
public class EventHitBuilder
{
	internal string Category { get; private set; } = "";
	internal string Action { get; private set; } = "";
	internal string Label { get; private set; } = "";
	internal long Value { get; private set; }

	public EventHitBuilder SetEventCategory(string eventCategory)
	{
		Category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction)
	{
		Action = eventAction;
		return this;
	}

	public EventHitBuilder SetEventLabel(string eventLabel)
	{
		Label = eventLabel;
		return this;
	}

	public EventHitBuilder SetEventValue(long eventValue)
	{
		Value = eventValue;
		return this;
	}
}

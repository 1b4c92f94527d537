// Stand-in for the Google Analytics v3 plugin's EventHitBuilder: keeps an event's category, action, label and value
// (the setters chain, as the plugin's do); it reads as "category/action/label/value", which Analytics logs.
public class EventHitBuilder
{
	string m_category;
	string m_action;
	string m_label;
	long m_value;

	public EventHitBuilder SetEventCategory(string eventCategory)
	{
		m_category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction)
	{
		m_action = eventAction;
		return this;
	}

	public EventHitBuilder SetEventLabel(string eventLabel)
	{
		m_label = eventLabel;
		return this;
	}

	public EventHitBuilder SetEventValue(long eventValue)
	{
		m_value = eventValue;
		return this;
	}

	// The event as Analytics logs it: category/action/label/value.
	public override string ToString()
	{
		return m_category + "/" + m_action + "/" + m_label + "/" + m_value;
	}
}

// Stand-in for the Google Analytics v3 plugin's EventHitBuilder: keeps an event's category, action, label and value
// (the setters chain, as the plugin's do) for Analytics to read back with the getters.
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

	public string GetEventCategory()
	{
		return m_category;
	}

	public string GetEventAction()
	{
		return m_action;
	}

	public string GetEventLabel()
	{
		return m_label;
	}

	public long GetEventValue()
	{
		return m_value;
	}
}

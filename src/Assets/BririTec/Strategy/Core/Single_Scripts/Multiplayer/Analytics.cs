using UnityEngine;

// The game's analytics: events and screens go to the log (there is no Google Analytics here).
public class Analytics : MonoBehaviour
{
	private static Analytics m_instance;

	public static Analytics Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("Analytics");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<Analytics>();
			}
			return m_instance;
		}
	}

	private void Awake()
	{
		m_instance = this;
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Debug.Log("Analytics event: " + builder);
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("Analytics event: " + category + "/" + action + "/" + label + "/" + value);
	}

	public void LogScreen(string screen)
	{
		Debug.Log("Analytics screen: " + screen);
	}
}

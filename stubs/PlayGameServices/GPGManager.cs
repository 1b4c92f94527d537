// Stand-in for Prime31's Play Game Services event manager. The plugin's callbacks (sign-in, room and message events)
// are queued here from any thread and raised on the main thread by this component's Update in a later frame, as the
// plugin's messages arrive in Unity. The component is created on demand ("GPGManager", DontDestroyOnLoad).
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class GPGManager : MonoBehaviour
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	private static Queue<Action> m_pending = new Queue<Action>();
	private static GPGManager m_instance;

	// Queues a callback; safe from any thread. Main-thread callers create the pump first (see EnsurePump).
	internal static void Post(Action callback)
	{
		lock (m_pending)
			m_pending.Enqueue(callback);
	}

	// Main thread only: makes sure the object that raises the queued callbacks exists.
	internal static void EnsurePump()
	{
		if (m_instance == null)
		{
			GameObject pump = new GameObject("GPGManager");
			DontDestroyOnLoad(pump);
			m_instance = pump.AddComponent<GPGManager>();
		}
	}

	internal static void PostAuthenticationSucceeded(string playerId)
	{
		EnsurePump();
		Post(delegate { authenticationSucceededEvent.fire(playerId); });
	}

	void Update()
	{
		while (true)
		{
			Action callback;
			lock (m_pending)
			{
				if (m_pending.Count == 0)
					return;
				callback = m_pending.Dequeue();
			}
			callback();
		}
	}
}

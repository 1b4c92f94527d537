using System.Collections.Generic;
using System.Text.Json;

// The messages received from the online opponent, in order. The game peeks at the current one and resolves it
// when it has been played out. "ConnectAck" is not queued: it tells that the opponent's map has started (didReceiveAck);
// didSentAck tells that ours was sent.
public static class MPMessageQueue
{
	public static Queue<Message> m_messageQueue = new Queue<Message>();
	public static bool didSentAck;
	public static bool didReceiveAck;

	private static JsonSerializerOptions m_jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	public static void Enqueue(string json)
	{
		Message message = JsonSerializer.Deserialize<Message>(json, m_jsonOptions);

		if (message.m_type == "ConnectAck")
		{
			didReceiveAck = true;
			return;
		}

		m_messageQueue.Enqueue(message);
	}

	public static Message Peek()
	{
		return m_messageQueue.Count > 0 ? m_messageQueue.Peek() : null;
	}

	public static void ResolveCurrent()
	{
		if (m_messageQueue.Count > 0)
			m_messageQueue.Dequeue();
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class MPMessageQueue
{
	public static Queue<Message> m_messageQueue;
	public static bool didSentAck;
	public static bool didReceiveAck;
	public static void Enqueue(string json) { throw new System.NotImplementedException(); }
	public static Message Peek() { throw new System.NotImplementedException(); }
	public static void ResolveCurrent() { throw new System.NotImplementedException(); }
}

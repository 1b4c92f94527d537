using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Analytics : UnityEngine.MonoBehaviour
{
	public static Analytics Instance { get; set; }
	public void LogEvent(EventHitBuilder builder) { throw new System.NotImplementedException(); }
	public void LogEvent(string category, string action, string label, long value) { throw new System.NotImplementedException(); }
	public void LogScreen(string screen) { throw new System.NotImplementedException(); }
}

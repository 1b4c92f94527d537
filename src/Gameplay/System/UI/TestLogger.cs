/*
 * Shows the ten newest log messages on screen, newest first. After waiting three frames it hooks
 * Unity's log callback, which shifts a fixed buffer down for each message and drops a message
 * identical to the newest. OnGUI draws each entry twice, black offset by one pixel under white, as
 * a shadow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestLogger : MonoBehaviour {

	private string[]		buffer;
	private int				counter;

	IEnumerator Start()
	{
		yield return 0;
		yield return 0;
		yield return 0;

		buffer = new string[10];
		Application.RegisterLogCallback(OnLogOutput);
	}

	void OnLogOutput(string condition, string stackTrace, LogType type)
	{
		if (condition == buffer[0])
			return;

		++counter;
		for (int i = buffer.Length -1; i >= 1; --i)
			buffer[i] = buffer[i -1];
		buffer[0] = counter + ": " + type + ": " + condition;
	}

	void OnGUI()
	{
		if (buffer == null)
			return;

		Rect rect = new Rect(0,0, 2500, 20);
		Rect rect2 = new Rect(1,1, 2500, 20);
		for (int i = 0; i < buffer.Length; ++i) {
			if (buffer[i] == null)
				break;

			GUI.color = Color.black;
			GUI.Label(rect2, buffer[i]);
			GUI.color = Color.white;
			GUI.Label(rect, buffer[i]);
			rect2.y += rect2.height;
			rect.y += rect.height;
		}
	}

}

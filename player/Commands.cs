// The player's commands, as the README lists them: send, tap, drag, pinch, key, wait, show.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Commands
{
	public static void Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}
		switch (words[0])
		{
			case "send":
				Send(words, output);
				break;
			case "tap":
				Tap(words[1], output);
				break;
			case "drag":
				FingerGestures.SimulateDrag(new Vector2(Number(words[1]), Number(words[2])));
				EngineHost.Step();
				break;
			case "pinch":
				FingerGestures.SimulatePinch(Number(words[1]));
				EngineHost.Step();
				break;
			case "key":
				Key(line.Trim().Substring(4).Trim());
				break;
			case "wait":
				EngineHost.Run(Number(words[1]));
				break;
			case "show":
				ScreenText.Show(output);
				break;
			default:
				output.WriteLine("Unknown command: " + words[0]);
				break;
		}
	}

	// What an NGUI button or checkbox does: SendMessage to the named GameObject, with an optional argument.
	static void Send(string[] words, TextWriter output)
	{
		GameObject target = ScreenText.FindObject(words[1]);
		if (target == null)
		{
			output.WriteLine("No object " + words[1]);
			return;
		}
		if (!target.activeInHierarchy || (words[2] == "OnClick" && target.collider != null && !target.collider.enabled))
		{
			output.WriteLine(words[1] + (target.activeInHierarchy ? " is disabled" : " is not on screen"));
			return;
		}
		if (words.Length > 3)
		{
			target.SendMessage(words[2], Argument(words[3]));
		}
		else
		{
			target.SendMessage(words[2]);
		}
		EngineHost.Step();
	}

	// A tap on a map tile, by index in the map or by name, where the main camera shows it.
	static void Tap(string tile, TextWriter output)
	{
		int index;
		TileNode node = null;
		if (MapNav.Instance != null)
		{
			node = int.TryParse(tile, out index) ? MapNav.Instance[index] : Array.Find(MapNav.Instance.nodes, n => n.name == tile);
		}
		if (node == null || Camera.main == null)
		{
			output.WriteLine("No tile " + tile);
			return;
		}
		Vector3 point = Camera.main.WorldToScreenPoint(node.transform.position);
		FingerGestures.SimulateTap(new Vector2(point.x, point.y));
		EngineHost.Step();
	}

	// A key by its KeyCode name (Escape), or a gamepad button by Unity's input name (joystick 1 button 0).
	static void Key(string name)
	{
		KeyCode code;
		if (Enum.TryParse(name, true, out code))
		{
			EngineHost.KeyDown(code);
		}
		else
		{
			EngineHost.KeyDown(name);
		}
		EngineHost.Step();
	}

	static object Argument(string word)
	{
		bool flag;
		int whole;
		if (bool.TryParse(word, out flag))
		{
			return flag;
		}
		if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
		{
			return whole;
		}
		return word;
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}

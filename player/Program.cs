// The start: does Unity's part. It registers the scene builders, loads the boot scene, runs frames and reads
// the player's commands, one a line, from standard input, until its end or Application.Quit.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		EngineHost.LoadScene(Scenes.Boot);
		EngineHost.Run(1f);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Commands.Execute(line, Console.Out);
		}
	}
}

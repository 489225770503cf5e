// The host: plays the part of Unity for the game's scripts. It builds the scenes in code, runs
// frames and feeds the commands it reads from standard input, one a line, until the input ends.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		EngineHost.LoadScene("Loading");
		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null) {
			Commands.Run(line);
		}
	}
}

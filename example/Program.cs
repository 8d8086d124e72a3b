// The start: Unity is the host that loads the game's scripts, and it can't run here, so this plays its part.
// It registers the scenes, starts in BootScene and reads commands from standard input until quit or the end.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene("BootScene");
		Host host = new Host(Console.Out);
		Console.WriteLine(Host.Commands);
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
			host.Run(line);
	}
}

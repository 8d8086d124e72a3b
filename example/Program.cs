// The start: Unity is the host that loads the game's scripts, and it can't run here, so this plays its part.
// It registers the scenes, starts in BootScene (or the scene named on the command line, such as AndroidLoader,
// the first scene of the Android build) and reads commands from standard input until quit or the end.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : "BootScene");
		Host host = new Host(Console.Out);
		Console.WriteLine(Host.Commands);
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
			host.Run(line);
	}
}

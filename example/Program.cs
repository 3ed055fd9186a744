// The start: Unity would load the scene and run the scripts. This builds the scene, runs frames and
// takes the player's input as text lines from standard input, one command a line (see README).
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scene scene = Scene.Build();
		Host.RunFrames(1);
		Console.Write(scene.Describe());
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			scene.Run(line);
			Console.Write(scene.Describe());
		}
		if (Host.QuitRequested) Console.WriteLine("The game quit.");
	}
}

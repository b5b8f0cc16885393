// The host: does Unity's part for the game's scripts. Loads the scene file named on the command
// line, runs its first frame, then takes one command a line from standard input (see the README).
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length < 1) { Console.Error.WriteLine("usage: dotnet run --project host -- SCENE.json < COMMANDS"); return 2; }
		SceneLoader.load(args[0]);
		Commands.step();
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Commands.run(line)) break;
		return 0;
	}
}

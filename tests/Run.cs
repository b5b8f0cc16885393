using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads a scene from tests/scenes, feeds host commands and gives back what was printed.</summary>
static class Run
{
	public static string scene(string file, params string[] commands)
	{
		var log = new StringWriter();
		Debug.output = log;
		SceneLoader.load(Path.Combine(AppContext.BaseDirectory, "scenes", file));
		Commands.step();
		return log + more(commands);
	}

	/// <summary>Runs more commands on the loaded scene.</summary>
	public static string more(params string[] commands)
	{
		var log = new StringWriter();
		Debug.output = log;
		foreach (var c in commands) if (!Commands.run(c)) break;
		Debug.output = Console.Out;
		return log.ToString();
	}
}

using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game from StartUp and runs frames. Each line of standard input names the keys held
/// for one frame (KeyCode names, e.g. "RightArrow Z"); "*N" at the end repeats the line N frames.
/// It stops at the end of the input or when the game quits.
/// </summary>
public static class Program
{
	public static int Main()
	{
		EngineHost.sceneLoaded += name => Console.WriteLine("Scene loaded: " + name);
		StartUp.Load();
		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
		{
			int frames = 1;
			int star = line.LastIndexOf('*');
			if (star >= 0)
			{
				frames = int.Parse(line.Substring(star + 1));
				line = line.Substring(0, star);
			}
			var keys = line.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
			EngineHost.Hold(keys);
			for (int i = 0; i < frames && !EngineHost.quitRequested; i++)
				EngineHost.Step();
		}
		Console.WriteLine(EngineHost.quitRequested ? "Quit." : "End of input.");
		return 0;
	}
}

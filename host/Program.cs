// The start: a console program that does the engine's part for a player run (see README).
// host [dataFolder=Assets] [BlueprintProject ...]
// It points Application.dataPath at the data folder, creates the scene's roots, runs a first frame, then reads
// commands from standard input, one a line, and runs one frame after each (frames N runs N; click runs two: press,
// release). Debug output goes to standard output as "[Log] ...", "[Warning] ...", "[Error] ...".
//   frames N | key K | hold K | release K | click <path> | gui <text> | ui <path> | type <path> <text> | dump | quit
// A path is the object's names from its root down, joined by '/'. For `type`, when no object has a path that starts
// the argument, the first word is the IMGUI field's key (its current text, or #n for the n-th field) and the rest the text.
using System;
using System.Text;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		Console.OutputEncoding = new UTF8Encoding(false);
		Console.InputEncoding = new UTF8Encoding(false);
		Application.dataPath = args.Length > 0 ? args[0] : "Assets";
		string[] projects = new string[Math.Max(0, args.Length - 1)];
		Array.Copy(args, 1, projects, 0, projects.Length);

		Roots.Create(projects);
		EngineLoop.Frame();

		string line;
		while (!EngineLoop.Quitting && (line = Console.In.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			try { Commands.Run(line); }
			catch (Exception e) { Console.WriteLine("[Host] " + line + ": " + e); }
		}
		EngineLoop.SendApplicationQuit();
		return 0;
	}
}

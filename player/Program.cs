// The start: a console program that plays the Unity player's part. It runs the game from the
// Splash scene and reads one command a line from standard input until its end or a quit.
// Usage: dotnet run --project player [prefs-file]   (PlayerPrefs are kept there, default game.prefs)
using System;
using System.Collections.Generic;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = args.Length > 0 ? args[0] : "game.prefs";
		var session = new Session(prefs);
		Console.WriteLine("prefs: " + System.IO.Path.GetFullPath(prefs));
		Print(session.Begin());
		string line;
		while (!session.Ended && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			Print(session.Execute(line));
		}
		return 0;
	}

	static void Print(List<string> lines)
	{
		foreach (string l in lines) Console.WriteLine(l);
	}
}

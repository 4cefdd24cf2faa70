using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the title, or the scene named by the first argument, and runs frames on typed lines
/// until the input ends or the game quits.
/// </summary>
public static class Program
{
	public static void Main(string[] aArgs)
	{
		// Beside the built program, so the seed and the best score last between runs.
		PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "prefs.txt");
		Game.Register();
		Engine.LoadScene(aArgs.Length > 0 ? aArgs[0] : "title");
		string theLine;
		while (!Engine.quitRequested && (theLine = Console.ReadLine()) != null) {
			Game.Apply(theLine);
		}
	}
}

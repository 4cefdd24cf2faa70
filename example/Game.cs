using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start's side of the engine: the scenes it knows and what a typed line does.
/// </summary>
public static class Game
{
	public static void Register()
	{
		Engine.RegisterScene("title", TitleScene.Build);
		Engine.RegisterScene("game", GameScene.Build);
		Engine.RegisterScene("planet-test", GameScene.BuildPlanetTest);
	}

	/// <summary>
	/// One typed line: `mouse x y`, `slider v`, `wait secs`, an empty line (one frame), or a key,
	/// button or GUI label with an optional hold in seconds.
	/// </summary>
	public static void Apply(string aLine)
	{
		string[] theWords = aLine.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (theWords.Length == 0) {
			Frames(1);
			return;
		}

		string theCommand = theWords[0].ToLowerInvariant();
		float theX, theY;
		if (theCommand == "mouse" && theWords.Length == 3 && Number(theWords[1], out theX) && Number(theWords[2], out theY)) {
			Input.SetMouse(theX, theY);
			Frames(1);
			return;
		}
		if (theCommand == "slider" && theWords.Length == 2 && Number(theWords[1], out theX)) {
			GUI.Slide(theX);
			Frames(1);
			return;
		}
		if (theCommand == "wait" && theWords.Length == 2 && Number(theWords[1], out theX)) {
			Frames(FramesFor(theX));
			return;
		}

		// A last word that is a number is the hold, the rest is the name.
		float theSecs = 0;
		int theNameWords = theWords.Length;
		if (theWords.Length > 1 && Number(theWords[theWords.Length - 1], out theSecs)) {
			theNameWords--;
		} else {
			theSecs = 0;
		}
		string theName = string.Join(" ", theWords, 0, theNameWords);
		if (IsKey(theName) || IsButton(theName)) {
			Input.Press(theName, theSecs);
		} else {
			GUI.Click(theName);
		}
		Frames(Math.Max(1, FramesFor(theSecs)));
	}

	private static int FramesFor(float aSecs)
	{
		return (int)Math.Round(aSecs / Engine.FrameSecs);
	}

	/// <summary>
	/// Frames stop once the game asked to quit.
	/// </summary>
	private static void Frames(int aCount)
	{
		for (int i = 0; i < aCount && !Engine.quitRequested; i++) {
			Engine.Step();
		}
	}

	private static bool Number(string aWord, out float aValue)
	{
		return float.TryParse(aWord, NumberStyles.Float, CultureInfo.InvariantCulture, out aValue);
	}

	/// <summary>
	/// Names only: Enum.TryParse would also take numbers and comma lists.
	/// </summary>
	private static bool IsKey(string aName)
	{
		foreach (string theKey in Enum.GetNames(typeof(KeyCode))) {
			if (string.Equals(theKey, aName, StringComparison.OrdinalIgnoreCase)) {
				return true;
			}
		}
		return false;
	}

	private static bool IsButton(string aName)
	{
		return string.Equals(aName, "Left Action", StringComparison.OrdinalIgnoreCase)
			|| string.Equals(aName, "Right Action", StringComparison.OrdinalIgnoreCase);
	}
}

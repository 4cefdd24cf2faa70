// A plain stand-in for the Unity engine's input, prefs and key codes, written for this project.
// The host feeds the input: a press is down in the next frame and held for the seconds given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Holds host-fed keys, mouse moves and axes for scripts to poll each frame, plus prefs in a
	/// text file; KeyCode has only these keys, numbered from zero, unlike Unity's codes such as
	/// Backspace at 8.
	/// </summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
		Mouse0, Mouse1
	}

	public static class Input
	{
		private static List<string> sPressed = new List<string>();
		private static HashSet<string> sDown = new HashSet<string>();
		// How many more frames each name stays held.
		private static Dictionary<string, int> sHeldFrames = new Dictionary<string, int>();
		private static float sMouseX;
		private static float sMouseY;
		private static float sNextMouseX;
		private static float sNextMouseY;

		/// <summary>
		/// A key (its KeyCode name, any case) or a button: down in the next frame, then held for
		/// aHoldSecs.
		/// </summary>
		public static void Press(string aName, float aHoldSecs)
		{
			sPressed.Add(aName.ToLowerInvariant());
			sHeldFrames[aName.ToLowerInvariant()] = Math.Max(1, (int)Math.Round(aHoldSecs / Engine.FrameSecs)) + 1;
		}

		public static void SetMouse(float aX, float aY)
		{
			sNextMouseX = aX;
			sNextMouseY = aY;
		}

		internal static void BeginFrame()
		{
			sDown = new HashSet<string>(sPressed);
			sPressed.Clear();
			foreach (string theName in new List<string>(sHeldFrames.Keys)) {
				if (--sHeldFrames[theName] <= 0) {
					sHeldFrames.Remove(theName);
				}
			}
			sMouseX = sNextMouseX;
			sMouseY = sNextMouseY;
			sNextMouseX = 0;
			sNextMouseY = 0;
		}

		internal static void Reset()
		{
			sPressed.Clear();
			sDown.Clear();
			sHeldFrames.Clear();
			sMouseX = sMouseY = sNextMouseX = sNextMouseY = 0;
		}

		public static bool GetKeyDown(KeyCode aKey) { return sDown.Contains(aKey.ToString().ToLowerInvariant()); }
		public static bool GetKey(KeyCode aKey) { return sHeldFrames.ContainsKey(aKey.ToString().ToLowerInvariant()); }
		public static bool GetButtonDown(string aButton) { return sDown.Contains(aButton.ToLowerInvariant()); }
		public static bool anyKeyDown { get { return sDown.Count > 0; } }

		/// <summary>
		/// Horizontal and Vertical come only from held D, A, W and S, unsmoothed; an unknown axis
		/// name gives 0 here, where Unity throws.
		/// </summary>
		public static float GetAxis(string aAxis)
		{
			switch (aAxis) {
				case "Horizontal":
					return (GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.A) ? 1f : 0f);
				case "Vertical":
					return (GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.S) ? 1f : 0f);
				case "Mouse X":
					return sMouseX;
				case "Mouse Y":
					return sMouseY;
			}
			return 0f;
		}
	}

	/// <summary>
	/// Kept in a plain text file, one key=value line each, so values last between runs.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string path = Path.Combine(Path.GetTempPath(), "prefs.txt");
		private static Dictionary<string, string> sValues;
		private static string sLoadedPath;

		private static Dictionary<string, string> Values()
		{
			if (sValues == null || sLoadedPath != path) {
				sValues = new Dictionary<string, string>();
				sLoadedPath = path;
				if (File.Exists(path)) {
					foreach (string theLine in File.ReadAllLines(path)) {
						int theSplit = theLine.IndexOf('=');
						if (theSplit > 0) {
							sValues[theLine.Substring(0, theSplit)] = theLine.Substring(theSplit + 1);
						}
					}
				}
			}
			return sValues;
		}

		internal static void Reload()
		{
			sValues = null;
		}

		/// <summary>
		/// Rewrites the file on every set, where Unity saves on Save or quit.
		/// </summary>
		private static void Store(string aKey, string aValue)
		{
			Values()[aKey] = aValue;
			List<string> theLines = new List<string>();
			foreach (KeyValuePair<string, string> theEntry in sValues) {
				theLines.Add(theEntry.Key + "=" + theEntry.Value);
			}
			File.WriteAllLines(path, theLines);
		}

		public static int GetInt(string aKey) { return GetInt(aKey, 0); }
		public static int GetInt(string aKey, int aDefault)
		{
			string theValue;
			int theInt;
			return Values().TryGetValue(aKey, out theValue) && int.TryParse(theValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out theInt) ? theInt : aDefault;
		}
		public static void SetInt(string aKey, int aValue) { Store(aKey, aValue.ToString(CultureInfo.InvariantCulture)); }

		public static float GetFloat(string aKey, float aDefault)
		{
			string theValue;
			float theFloat;
			return Values().TryGetValue(aKey, out theValue) && float.TryParse(theValue, NumberStyles.Float, CultureInfo.InvariantCulture, out theFloat) ? theFloat : aDefault;
		}
		public static void SetFloat(string aKey, float aValue) { Store(aKey, aValue.ToString("R", CultureInfo.InvariantCulture)); }
	}
}

// A plain stand-in for the Unity engine's immediate-mode GUI, written for this project (not
// Unity's code). Nothing is drawn: the controls drawn in a frame are printed as one line when they
// differ from the last printed ones, and the host clicks or drags them by label.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Only held: with nothing drawn, a skin has nothing to style.
	/// </summary>
	public class GUISkin : Object
	{
	}

	public static class GUI
	{
		private static List<string> sControls = new List<string>();
		private static string sLastPrinted = "";
		private static string sPendingClick;
		private static float? sPendingSlide;

		public static GUISkin skin { get; set; }

		public static void Box(Rect aPosition, string aText)
		{
			Record("Box", aText);
		}

		//--------------------------------------------------------------
		// Host side

		/// <summary>
		/// The next Button or Toggle drawn in the coming frame whose trimmed label matches, in any
		/// case, comes back clicked once.
		/// </summary>
		public static void Click(string aLabel)
		{
			sPendingClick = aLabel.Trim();
		}

		/// <summary>
		/// The next HorizontalSlider drawn in the coming frame comes back with this value, clamped
		/// to its range.
		/// </summary>
		public static void Slide(float aValue)
		{
			sPendingSlide = aValue;
		}

		//--------------------------------------------------------------
		// Loop hooks, around the frame's OnGUI calls

		internal static void BeginFrame()
		{
			sControls.Clear();
		}

		/// <summary>
		/// Prints the frame's controls when they changed. A frame with none prints nothing but is
		/// remembered, so the same menu shown again prints again. A click or slide the frame didn't
		/// use is dropped.
		/// </summary>
		internal static void EndFrame()
		{
			string theText = string.Join(" | ", sControls);
			if (theText != sLastPrinted && theText.Length > 0) {
				Engine.Print("[gui] " + theText);
			}
			sLastPrinted = theText;
			sPendingClick = null;
			sPendingSlide = null;
		}

		//--------------------------------------------------------------
		// For GUILayout

		/// <summary>
		/// Blank text is only spacing, so it isn't listed.
		/// </summary>
		internal static void Record(string aKind, string aText)
		{
			if (!string.IsNullOrWhiteSpace(aText)) {
				sControls.Add(aKind + "(" + aText + ")");
			}
		}

		internal static bool TakeClick(string aLabel)
		{
			if (sPendingClick != null && string.Equals(aLabel.Trim(), sPendingClick, System.StringComparison.OrdinalIgnoreCase)) {
				sPendingClick = null;
				return true;
			}
			return false;
		}

		internal static float TakeSlide(float aValue, float aMin, float aMax)
		{
			if (sPendingSlide.HasValue) {
				aValue = Mathf.Clamp(sPendingSlide.Value, aMin, aMax);
				sPendingSlide = null;
			}
			return aValue;
		}

		internal static string Format(float aValue)
		{
			return aValue.ToString(CultureInfo.InvariantCulture);
		}
	}

	public static class GUILayout
	{
		// Areas, rows and spaces only lay controls out, and nothing is drawn here.
		public static void BeginArea(Rect aScreenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }

		public static void Label(string aText)
		{
			GUI.Record("Label", aText);
		}

		public static bool Button(string aText)
		{
			GUI.Record("Button", aText);
			return GUI.TakeClick(aText);
		}

		public static bool Toggle(bool aValue, string aText)
		{
			if (GUI.TakeClick(aText)) {
				aValue = !aValue;
			}
			GUI.Record("Toggle", aText + ": " + aValue);
			return aValue;
		}

		public static float HorizontalSlider(float aValue, float aMin, float aMax)
		{
			aValue = GUI.TakeSlide(aValue, aMin, aMax);
			GUI.Record("Slider", GUI.Format(aValue));
			return aValue;
		}
	}
}

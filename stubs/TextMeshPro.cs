// A plain stand-in for TextMeshPro's 3D text component, written for this project (not
// TextMeshPro's code). Nothing is drawn: a change of text on a live object, or a text coming into
// view, is printed as "[text] <object name>: <text>", with line breaks shown as " / ".
using UnityEngine;

namespace TMPro
{
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMeshPro : MonoBehaviour
	{
		[SerializeField] private string textValue = "";
		[SerializeField] private Color colorValue = Color.white;

		public string text
		{
			get { return textValue; }
			set
			{
				if (value == textValue) {
					return;
				}
				textValue = value;
				if (gameObject.IsLive) {
					PrintText();
				}
			}
		}

		[System.NonSerialized] private bool wasShown;
		[System.NonSerialized] private bool knowsShown;

		/// <summary>
		/// A text that comes into view, such as one faded in, is printed as a player would now
		/// see it.
		/// </summary>
		private void LateUpdate()
		{
			bool theShown = renderer.enabled;
			if (knowsShown && theShown && !wasShown) {
				PrintText();
			}
			wasShown = theShown;
			knowsShown = true;
		}

		private void PrintText()
		{
			string theShown = (textValue ?? "").Replace("\r\n", "\n").Replace("\n", " / ");
			Engine.Print("[text] " + gameObject.name + ": " + theShown);
		}

		public Color color { get { return colorValue; } set { colorValue = value; } }
	}
}

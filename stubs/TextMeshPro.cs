// A plain stand-in for TextMeshPro's 3D text component, written for this project (not
// TextMeshPro's code). Nothing is drawn: a change of text on a live object is printed as
// "[text] <object name>: <text>", with line breaks shown as " / ".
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
					string theShown = (value ?? "").Replace("\r\n", "\n").Replace("\n", " / ");
					Engine.Print("[text] " + gameObject.name + ": " + theShown);
				}
			}
		}

		public Color color { get { return colorValue; } set { colorValue = value; } }
	}
}

using UnityEngine;
using TMPro;

public class ActionToggleLabel : Action
{
	[SerializeField]
	private TextMeshPro label;
	[SerializeField]
	private string firstText;
	[SerializeField]
	private string secondText;

	/// <summary>
	/// Any text other than firstText, including one set elsewhere, switches back to firstText.
	/// </summary>
	public override void DoAction()
	{
		if ( label.text == firstText )
		{
			label.text = secondText;
		}
		else
		{
			label.text = firstText;
		}
	}
}

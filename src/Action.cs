using UnityEngine;

/// <summary>
/// What an Interactive option does. The base sends its message to its target object, which lets an
/// option reach any method by name.
/// </summary>
public class Action : MonoBehaviour
{
	[SerializeField]
	private GameObject target;
	[SerializeField]
	private string message;

	/// <summary>
	/// The message needs a receiver, so a wrong name or target shows up as an error.
	/// </summary>
	public virtual void DoAction()
	{
		target.SendMessage( message );
	}
}

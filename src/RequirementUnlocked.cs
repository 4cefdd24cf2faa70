/*
 * Passes when the assigned lock reports that it isn't locked.
 */
using UnityEngine;

public class RequirementUnlocked : Requirement
{
	[SerializeField]
	private Lock reqLock;

	public override bool RequirementMet()
	{
		return !reqLock.IsLocked();
	}
}

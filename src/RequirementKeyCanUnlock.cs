/*
 * Passes while the assigned key reports a closest unlockable.
 */
using UnityEngine;

public class RequirementKeyCanUnlock : Requirement
{
	[SerializeField]
	private Key reqKey;

	public override bool RequirementMet()
	{
		return (reqKey.ClosestUnlockable() != null);
	}

}

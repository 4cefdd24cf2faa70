/*
 * Passes when the assigned critter exists and isn't player-charmed; with no critter assigned the
 * check fails.
 */
using UnityEngine;

public class RequirementCritterNotPlayerCharmed : Requirement
{
	[SerializeField]
	private Critter critter;
	
	public override bool RequirementMet()
	{
		bool critterNotCharmed = false;
		if ( critter )
		{
			critterNotCharmed = !critter.IsPlayerCharmed();
		}
		return critterNotCharmed;
	}
}

/*
 * Passes when the assigned critter exists and its team isn't Enemy; with no critter assigned the
 * check fails.
 */
using UnityEngine;

public class RequirementCritterNotEnemy : Requirement
{
	[SerializeField]
	private Critter critter;
	
	public override bool RequirementMet()
	{
		bool critterNotEnemy = false;
		if ( critter )
		{
			critterNotEnemy = !(critter.CritterTeam() == Team.Enemy);
		}
		return critterNotEnemy;
	}
}

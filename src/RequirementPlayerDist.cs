/*
 * Passes when the player is within maxDist units, inclusive, of the check transform's position.
 */
using UnityEngine;

public class RequirementPlayerDist : Requirement
{
	[SerializeField]
	private Transform distCheckTransform;
	[SerializeField]
	private float maxDist = 2f;
	
	public override bool RequirementMet()
	{
		return (Vector3.Distance(GameManager.instance.Player().transform.position, distCheckTransform.position) <= maxDist);
	}
}

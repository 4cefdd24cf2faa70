/*
 * Base condition check that always passes; subclasses override RequirementMet.
 */
using UnityEngine;

public class Requirement : MonoBehaviour
{
	public virtual bool RequirementMet()
	{
		return true;
	}
}

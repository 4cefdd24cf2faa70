/*
 * Forwards attack calls to a RangedAttack, adding the rule that a position counts only when it is
 * nearer than rangedMin, 8 by default.
 */
using UnityEngine;

public class CritterViolence : MonoBehaviour {
	[SerializeField] private RangedAttack rangedAttack;
	[SerializeField] private float rangedMin = 8;
	
	public bool CanAttack(Vector3 aPos) {
		return rangedAttack.CanAttack() && Vector3.Distance(aPos, transform.position) < rangedMin;
	}
	
	public void DoAttack(Transform aTarget) {
		rangedAttack.BeginAttack(aTarget);
	}
	
	public void CancelAttack() {
		rangedAttack.CancelAttack();
	}
}

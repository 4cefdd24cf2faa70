using UnityEngine;

/// <summary>
/// An item the player can pick up and throw: the first use carries it, the next throws it. Its
/// first hit after a throw reaches the HittableByThrownItems it lands on.
/// </summary>
public class Carriable : Action {
	[SerializeField] private string carryAnimName = "carry";
	[SerializeField] private string throwAnimName = "throw";
	[SerializeField] private float throwSpeed = 15;
	
	private bool isCarried;
	private bool isThrown;
	
	public override void DoAction() {
		PlayerHands theHands = GameManager.instance.Player().Hands();
		if (!isCarried) {
			// Marked at once, since the hands only call FinishPickUp a moment later.
			isCarried = true;
			theHands.CarryWithAnimName(this, carryAnimName);
		} else {
			theHands.ThrowWithAnimName(this, throwAnimName);
		}
	}
	
	/// <summary>
	/// Called by the hands once the item sits in the hand. Forcing its Interactive active keeps
	/// its options up while carried, wherever the camera looks.
	/// </summary>
	public void FinishPickUp() {
		// The hand moves the item now, so physics must not drag it away or let it push the player.
		rigidbody.isKinematic = true;
		SetCollidersEnabled(false);
		InteractivesManager.instance.ForceActive(GetComponent<Interactive>());
	}
	
	public void LaunchInDir(Vector3 aDir) {
		transform.parent = null;
		rigidbody.isKinematic = false;
		SetCollidersEnabled(true);
		rigidbody.velocity = aDir.normalized * throwSpeed;
		InteractivesManager.instance.StopForceActive();
		isCarried = false;
		isThrown = true;
		SendMessage("WasThrown", SendMessageOptions.DontRequireReceiver);
	}
	
	private void OnCollisionEnter(Collision aCollision) {
		// Only the first hit after a throw counts, so a bounce or a roll along the floor does not
		// hit again.
		if (isThrown) {
			isThrown = false;
			HittableByThrownItems theHittable = aCollision.gameObject.GetComponent<HittableByThrownItems>();
			if (theHittable) {
				theHittable.HitByThrownItem(this);
			}
		}
	}
	
	/// <summary>
	/// Removes a carried item that was used up, such as eaten food.
	/// </summary>
	public void DestroyCarried() {
		InteractivesManager.instance.StopForceActive();
		GameManager.instance.Player().Hands().SetIdle();
		Destroy(gameObject);
	}
	
	private void SetCollidersEnabled(bool aEnabled) {
		Collider[] theColliders = GetComponentsInChildren<Collider>();
		foreach (Collider theCollider in theColliders) {
			theCollider.enabled = aEnabled;
		}
	}
}

using UnityEngine;

/// <summary>
/// A charm that stands in for a charmed critter: the player carries and throws the charm, and the
/// critter follows it.
/// </summary>
[RequireComponent(typeof(Carriable))]
public class CarriedCharm : MonoBehaviour {
	private Critter charmed;

	//--------------------------------------------------------------

	public void PickUpWithCharmed(Critter aCritter) {
		charmed = aCritter;
		TransformFollower theFollower = charmed.gameObject.AddComponent<TransformFollower>();
		// The charm is spawned where the critter stands, so the critter follows with no offset.
		theFollower.FollowTransform(transform);
		GetComponent<Carriable>().DoAction();
	}
}

/*
 * Lets the player charm the Critter on the same object. A CarriedCharm is spawned at the critter's
 * position, given the critter, and then the critter is told it was charmed. The critter reference
 * is set in Start, so the charm call needs Start to have run.
 */
using UnityEngine;

[RequireComponent(typeof(Critter))]
public class PlayerCharmableCritter : MonoBehaviour {
	[SerializeField]	private CarriedCharm	carriedCharmPrefab;

	private Critter critter;

	//--------------------------------------------------------------

	private void Start() {
		critter = GetComponent<Critter>();
	}

	//--------------------------------------------------------------

	//should be called by player
	public void PlayerCharmCritter() {
		CarriedCharm charm = (CarriedCharm)Instantiate(carriedCharmPrefab, transform.position, transform.rotation);
		charm.PickUpWithCharmed(critter);
		critter.CharmedByPlayer();
	}
}

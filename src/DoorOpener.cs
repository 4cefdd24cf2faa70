/*
 * Each frame, holds the ship's nearest sliding door open while this object is within that door's
 * auto-open distance.
 */
using UnityEngine;

public class DoorOpener : MonoBehaviour {
	private void Update() {
		AutoSlidingDoor theDoor = GameManager.instance.ShipGen().NearestDoor(transform.position);
		if (Vector3.Distance(transform.position, theDoor.transform.position) <= theDoor.AutoOpenDist()) {
			theDoor.HoldOpenForNPC();
		}
	}
}

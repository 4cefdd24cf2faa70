using UnityEngine;

/// <summary>
/// Sits on a trigger across a bridge. The first time the player walks in, the ship becomes the
/// player's; it never captures again.
/// </summary>
public class CaptureShipBridgeOnTrigger : MonoBehaviour {
	/// <summary>
	/// Set by a capture or by CancelTrigger; either way the trigger is spent.
	/// </summary>
	private bool isDone;
	
	private void OnTriggerEnter(Collider aOther) {
		// The player's collider may sit on a child, so any collider under the player counts.
		if (!isDone && aOther.transform.IsChildOf(GameManager.instance.Player().transform)) {
			isDone = true;
			GameManager.instance.IncrementCaptainedShipCount();
			GameManager.instance.ShipGen().SetShipTeam(Team.Player);
			GameManager.instance.Music().QueueMusicForShipTeam(Team.Player);
		}
	}
	
	/// <summary>
	/// Used for a ship that is already the player's, such as the starting ship.
	/// </summary>
	public void CancelTrigger() {
		isDone = true;
	}
}

/*
 * Locks the mouse cursor when the object awakes; PauseMenu unlocks it only while paused.
 */
using UnityEngine;

public class PlayerCursor : MonoBehaviour {

	//--------------------------------------------------------------

	private void Awake() {
		Screen.lockCursor = true;
	}
}

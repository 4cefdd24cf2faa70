/*
 * Forwards a crash request to the current ship generator's bridge viewscreen.
 */
using UnityEngine;

public class ShipCrasher : MonoBehaviour {
	public void Crash() {
		GameManager.instance.ShipGen().BridgeViewscreen().Crash();
	}
}

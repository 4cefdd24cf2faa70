/*
 * Starts the game aboard a ship. It generates the outside ship model and cancels the bridge
 * capture trigger. The player is spawned above the bridge spawn point while the screen is blacked
 * out, and the ship is marked as the player's team a moment later.
 */
using UnityEngine;
using System.Collections;

public class GameInit : MonoBehaviour {
	private void Start() {
		ShipLevelGeneration theShip = GameManager.instance.ShipGen();
		theShip.Generate(theShip.OutsideModelName());
		GameManager.instance.Player().InstantBlackoutScreen();
		theShip.LevelTransform().GetComponentInChildren<CaptureShipBridgeOnTrigger>().CancelTrigger();
		GameManager.instance.Player().SpawnAbovePos(theShip.BridgePlayerSpawnPos());
		GameManager.instance.Player().UnblackoutScreen();
		StartCoroutine(ShipTeamCoroutine(theShip));
	}
	
	private IEnumerator ShipTeamCoroutine(ShipLevelGeneration aShip) {
		yield return new WaitForSeconds(0.01f);
		
		aShip.SetShipTeam(Team.Player);
	}
}

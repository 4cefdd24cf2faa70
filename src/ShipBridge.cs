/*
 * Holds a bridge's outside colors, model name and teleporter position, and copies another bridge's
 * viewscreen planet, generating ship screens with the other bridge's colors but this bridge's
 * model name.
 */
using UnityEngine;

public class ShipBridge : MonoBehaviour {
	public ColorSet outsideColors;
	public string outsideModelName;
	public ColorSet detailColors;
	public Vector3 teleporterPos;

	public void CopySpaceViewscreen(ShipBridge aOtherBridge) {
		Viewscreen myScreen = GetComponentInChildren<Viewscreen>();
		Viewscreen otherScreen = aOtherBridge.GetComponentInChildren<Viewscreen>();
		myScreen.CopyViewscreenPlanet(otherScreen);
		myScreen.GenerateShipScreens(aOtherBridge.outsideColors, outsideModelName);
	}
}

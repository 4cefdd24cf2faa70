using UnityEngine;

/// <summary>
/// A crashed ship's wreck; the planet generator picks the prefab whose model name matches the
/// ship the player came from.
/// </summary>
public class CrashSite : MonoBehaviour {
	[SerializeField]	private string	shipModelName = "ship-allied1";

	//--------------------------------------------------------------

	public string ShipModelName() {
		return shipModelName;
	}
}

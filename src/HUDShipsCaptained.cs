/*
 * Shows the captained ship count and, after each change, fades the text from red back to white
 * over ten seconds.
 */
using UnityEngine;

public class HUDShipsCaptained : MonoBehaviour {
	[SerializeField] private TMPro.TextMeshPro textMesh;
	
	private float lastUpdateTime;
	private int lastDispCount = -100;
	
	private void Update() {
		if (lastDispCount != GameManager.instance.CaptainedShipCount()) {
			int theCaptainCount = GameManager.instance.CaptainedShipCount();
			textMesh.text = theCaptainCount+" ships captained";
			lastDispCount = theCaptainCount;
			lastUpdateTime = Time.time;
		}
		
		float theChangeTime = Time.time - lastUpdateTime;
		if (theChangeTime < 10) {
			// For example, five seconds after a change, the colour is halfway between red and
			// white.
			Color theNewColor = Color.Lerp(Color.red, Color.white, (theChangeTime / 10));
			textMesh.color = theNewColor;
		} else if (textMesh.color != Color.white) {
			textMesh.color = Color.white;
		}
	}
}

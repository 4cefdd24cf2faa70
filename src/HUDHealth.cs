/*
 * Draws player health as one red slash per point, followed by dashes up to max health. The text is
 * rebuilt only when health changes.
 */
using UnityEngine;

public class HUDHealth : MonoBehaviour {
	[SerializeField] private TMPro.TextMeshPro textMesh;
	
	private Damageable playerHealth;
	private int lastDispHealth = -100;
	
	private void Start() {
		playerHealth = GameManager.instance.Player().GetComponent<Damageable>();
	}
	
	private void Update() {
		if (playerHealth) {
			if (playerHealth.Health() != lastDispHealth) {
				// For example, health 3 of 5 gives <color=red>///</color>--.
				string theLine = "<color=red>";
				int i = 0;
				for (; i < playerHealth.Health(); i++) {
					theLine += "/";
				}
				theLine += "</color>";
				for (; i < playerHealth.MaxHealth(); i++) {
					theLine += "-";
				}
				textMesh.text = theLine;
				lastDispHealth = playerHealth.Health();
			}
		}
	}
}

/*
 * Each frame, disables the hidden renderer while the requirement is met and enables it again
 * otherwise.
 */
using UnityEngine;

public class HideIfRequirementMet : MonoBehaviour {
	[SerializeField] private Renderer hidden;
	[SerializeField] private Requirement requirement;
	
	private void Update() {
		if (requirement.RequirementMet()) {
			if (hidden.enabled) {
				hidden.enabled = false;
			}
		} else if (!hidden.enabled) {
			hidden.enabled = true;
		}
	}
}

using UnityEngine;

/// <summary>
/// Slides its panel aside while the player is within autoOpenDist or an NPC holds it open. The
/// panel carries the collider, so an open door no longer blocks the way.
/// </summary>
public class AutoSlidingDoor : MonoBehaviour {
	[SerializeField] private Transform panel;
	[SerializeField] private Vector3 openOffset = new Vector3(0, 4, 0);
	[SerializeField] private float autoOpenDist = 4;
	[SerializeField] private float slideSpeed = 8;
	
	private Vector3 closedPos;
	private int heldOpenFrame = -1;
	
	private void Awake() {
		closedPos = panel.localPosition;
	}
	
	public float AutoOpenDist() {
		return autoOpenDist;
	}
	
	/// <summary>
	/// Lasts for this frame only, so an NPC has to keep calling it while it wants the door open.
	/// </summary>
	public void HoldOpenForNPC() {
		heldOpenFrame = Time.frameCount;
	}
	
	/// <summary>
	/// LateUpdate comes after every Update, so holds made by NPCs this frame are already in.
	/// </summary>
	private void LateUpdate() {
		bool isOpen = heldOpenFrame == Time.frameCount;
		if (Vector3.Distance(GameManager.instance.Player().transform.position, transform.position) <= autoOpenDist) {
			isOpen = true;
		}
		
		Vector3 theGoalPos = closedPos;
		if (isOpen) {
			theGoalPos = closedPos + openOffset;
		}
		// Moves at slideSpeed units a second and stops exactly on the goal instead of overshooting.
		Vector3 theGap = theGoalPos - panel.localPosition;
		float theStep = slideSpeed * Time.deltaTime;
		if (theGap.magnitude <= theStep) {
			panel.localPosition = theGoalPos;
		} else {
			panel.localPosition = panel.localPosition + (theGap.normalized * theStep);
		}
	}
}

/*
 * Records the highest hit on a MeshCollider object below this object. It checks once every
 * secsPerCheck seconds, or whenever UpdateGroundPos is called. LastGroundPos keeps the last point
 * found, even after ground is lost.
 */
using UnityEngine;

public class GroundTracker : MonoBehaviour {
	[SerializeField] private float checkDist = 5;
	[SerializeField] private float secsPerCheck = 1;
	
	private float nextCheckTime;
	private Vector3 lastGroundPos;
	
	private void Update() {
		if (Time.time > nextCheckTime) {
			UpdateGroundPos();
		}
	}
	
	public void UpdateGroundPos() {
		Vector3 mySpot = transform.position;
		mySpot.y += 1;
		// The ray starts one unit up, so a length of checkDist+1 reaches checkDist below the
		// pivot.
		RaycastHit[] allHits = Physics.RaycastAll(mySpot, Vector3.down, checkDist+1);
		bool foundHit = false;
		Vector3 highestPoint = Vector3.zero;
		foreach (RaycastHit hit in allHits) {
			if (hit.collider.gameObject.GetComponent<MeshCollider>()) {
				if (!foundHit || hit.point.y > highestPoint.y) {
					foundHit = true;
					highestPoint = hit.point;
				}
			}
		}
		
		if (foundHit) {
			lastGroundPos = highestPoint;
		}
		
		nextCheckTime = Time.time + secsPerCheck;
	}
	
	public Vector3 LastGroundPos() {
		return lastGroundPos;
	}
}

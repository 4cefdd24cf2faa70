/*
 * Steers a critter's rigidbody on the horizontal plane. Callers choose RunToward, Wander or Idle,
 * each of which sets moveDir and velocity through SetMoveDir. Update then turns the model and
 * crossfades the run, walk or idle loop from moveDir and moveSpeed. If a forward raycast hits
 * something, or no layer-9 ground lies just ahead, a two-second avoid move takes over. During it,
 * RunToward and Wander are ignored and FixedUpdate keeps turning away from obstacles. FixedUpdate
 * also detects a body that is not moving and forces an avoid move, or a stop if it is already
 * avoiding.
 */
using UnityEngine;

public class CritterMovement : MonoBehaviour {
	[SerializeField] private Transform modelTransform;
	[SerializeField] private float runSpeed = 5;
	[SerializeField] private float walkSpeed = 2;
	[SerializeField] private Animation anims;
	[SerializeField] private int animLayer = 1;
	private string walkAnimName = "walk";
	private string runAnimName = "run";
	private string idleAnimName = "idle";
	
	private bool isAvoidMoving;
	private float avoidMoveEndTime;
	private float wanderChangeTime;
	private Vector3 moveDir;
	private float moveSpeed;
	private StuckCheckInfo stuckCheck;
	/// <summary>
	/// Holds the position recorded at the last check; a null value means that no check is pending.
	/// </summary>
	private class StuckCheckInfo {
		public Vector3 checkPos;
		public float nextCheckTime;
	}
	
	private void Start () {
		string[] theAnimNames = new string[] { walkAnimName, runAnimName, idleAnimName };
		foreach (string theName in theAnimNames) {
			anims[theName].wrapMode = WrapMode.Loop;
			anims[theName].layer = animLayer;
		}
	}
	
	private void FixedUpdate () {
		if (isAvoidMoving) {
			UpdateAvoidMove();
		}
		if (moveDir.magnitude > 0.001f) {
			if (stuckCheck == null) {
				stuckCheck = new StuckCheckInfo();
				stuckCheck.checkPos = transform.position;
				stuckCheck.nextCheckTime = Time.time;
			} else if (Time.time <= stuckCheck.nextCheckTime && Vector3.Distance(stuckCheck.checkPos, transform.position) < 0.01f) {
				if (isAvoidMoving) {
					SetMoveDir(Vector3.zero);
				} else {
					// Aims at a point one moveDir ahead, so the avoid move turns 60 degrees away
					// from the blocked heading.
					StartAvoidMoveToward(transform.position + moveDir);
				}
				stuckCheck = null;
			} else {
				stuckCheck.checkPos = transform.position;
				stuckCheck.nextCheckTime = Time.time + 0.5f;
			}
		} else {
			stuckCheck = null;
		}
	}
	
	private void Update () {
		if (moveDir.magnitude > 0.001f) {
			Debug.DrawRay(transform.position, moveDir, Color.green);
			
			// Eases the model toward moveDir by deltaTime times 3 each frame, so the turn blends
			// in rather than snapping.
			Vector3 pos = Vector3.Lerp(modelTransform.forward, moveDir, Time.deltaTime*3);
			modelTransform.LookAt(transform.position + pos);
			
			// With the defaults of 2 and 5, Wander plays walk and RunToward plays run, because
			// only a speed above walkSpeed plays run.
			if (moveSpeed > walkSpeed) {
				if (!anims.IsPlaying(runAnimName)) {
					anims.CrossFade(runAnimName, 0.2f);
				}
			} else if (!anims.IsPlaying(walkAnimName)) {
				anims.CrossFade(walkAnimName, 0.2f);
			}
		} else if (!anims.IsPlaying(idleAnimName)) {
			anims.CrossFade(idleAnimName, 0.2f);
		}
	}
	
	public void RunToward(Vector3 aPos) {
		if (isAvoidMoving) {
			return; // do not change anything while avoid-moving
		}
		
		moveSpeed = runSpeed;
		Vector3 runDir = aPos - transform.position;
		if (FindWalls(runDir) || FindFalls(runDir)) {
			StartAvoidMoveToward(aPos);
		} else {
			SetMoveDir(runDir);
		}
	}
	
	public void Wander() {
		if (isAvoidMoving) {
			return; // do not change anything while avoid-moving
		}
		
		moveSpeed = walkSpeed;
		Vector3 theDir;
		// A new random heading is drawn every two seconds. Between draws, the last moveDir is
		// reused and checked again for walls and falls.
		if (Time.time >= wanderChangeTime) {
			theDir = Random.onUnitSphere;
			theDir.y = 0;
			// Flattening a near-vertical sample leaves a very short vector, so it is pushed toward
			// -z before normalizing.
			if (theDir.magnitude < 0.1f) {
				theDir.z = -1;
			}
			theDir = theDir.normalized;
			wanderChangeTime = Time.time + 2;
		} else {
			theDir = moveDir;
		}
		if (FindWalls(theDir) || FindFalls(theDir)) {
			StartAvoidMoveToward(transform.position + theDir);
		} else {
			SetMoveDir(theDir);
		}
	}
	
	public void Idle() {
		SetMoveDir(Vector3.zero);
	}
	
	private void StartAvoidMoveToward(Vector3 aPos) {
		isAvoidMoving = true;
		avoidMoveEndTime = Time.time + 2;
		
		Vector3 theDir = (aPos - transform.position).normalized;
		// Tries +60 degrees first, then -60. If both are blocked, it turns 120 degrees without
		// checking that heading.
		Vector3 theLeftDir = Rotate2DDegrees(theDir, 60);
		if (FindWalls(theLeftDir) || FindFalls(theLeftDir)) {
			Vector3 theRightDir = Rotate2DDegrees(theDir, -60);
			if (FindWalls(theRightDir) || FindFalls(theRightDir)) {
				SetMoveDir(Rotate2DDegrees(theDir, 120));
				Debug.DrawRay(transform.position, moveDir, Color.red, 1);
			} else {
				SetMoveDir(theRightDir);
				Debug.DrawRay(transform.position, moveDir, Color.red, 1);
			}
		} else {
			SetMoveDir(theLeftDir);
			Debug.DrawRay(transform.position, moveDir, Color.red, 1);
		}
	}
	
	private void UpdateAvoidMove() {
		// The avoid move ends after two seconds whether or not the path is clear. Until then, a
		// blocked heading turns 60 degrees, or 120 if that is also blocked, always in the same
		// direction.
		if (Time.time > avoidMoveEndTime) {
			isAvoidMoving = false;
		} else if (FindWalls(moveDir) || FindFalls(moveDir)) {
			Vector3 theTurnedDir = Rotate2DDegrees(moveDir, 60);
			if (FindWalls(theTurnedDir) || FindFalls(theTurnedDir)) {
				SetMoveDir(Rotate2DDegrees(moveDir, 120));
			} else {
				SetMoveDir(theTurnedDir);
			}
		}
	}
	
	/// <summary>
	/// Rotates about the vertical axis and keeps y unchanged. For example, (0,0,1) rotated by 60
	/// degrees gives about (-0.87, 0, 0.5).
	/// </summary>
	private Vector3 Rotate2DDegrees(Vector3 aDir, float aDegrees) {
		float theRads = aDegrees * Mathf.Deg2Rad;
		Vector3 theNewDir = Vector3.zero;
		theNewDir.x = (aDir.x * Mathf.Cos(theRads)) - (aDir.z * Mathf.Sin(theRads));
		theNewDir.z = (aDir.z * Mathf.Cos(theRads)) + (aDir.x * Mathf.Sin(theRads));
		theNewDir.y = aDir.y;
		
		return theNewDir;
	}
	
	private void SetMoveDir(Vector3 aDir) {
		Vector3 theDir = aDir;
		theDir.y = 0;
		// The speed is moveSpeed whatever the length of aDir, and a zero vector stops the body.
		// Vertical velocity is set to zero each time.
		rigidbody.velocity = moveSpeed * theDir.normalized;
		moveDir = theDir;
	}
	
	private bool FindWalls(Vector3 aDir) {
		Vector3 thePos = transform.position;
		thePos.y += 0.5f;
		// The ray reach scales with speed: 2.5 units at the run speed of 5 and 1 unit at the walk
		// speed of 2. The ray starts half a unit above the pivot.
		float theDist = moveSpeed*0.5f;
		return Physics.Raycast(thePos, aDir, theDist);
	}
	
	private bool FindFalls(Vector3 aDir) {
		int theMask = (1 << 9);
		Vector3 thePos = transform.position;
		thePos.y += 0.5f;
		// aDir is not normalized here, so the probe point lies 0.2 times its length ahead. Only
		// layer 9 within 5 units counts as ground.
		thePos = thePos + (aDir*0.2f);
		bool theGroundBelow = Physics.Raycast(thePos, Vector3.down, 5, theMask);
		return !theGroundBelow;
	}
}

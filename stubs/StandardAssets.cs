// A plain stand-in for the first-person controller scripts of Unity's Standard Assets, written for
// this project from how the game uses them (not Unity's code): a motor that walks and falls, the
// input that steers it, and mouse look.
using UnityEngine;

/// <summary>
/// Walks its object along inputMoveDirection and keeps it standing 1 unit above the ground under
/// it, or lets it fall when there is none.
/// </summary>
public class CharacterMotor : MonoBehaviour
{
	public Vector3 inputMoveDirection;

	private const float kWalkSpeed = 6;
	private const float kGravity = 9.81f;
	// The object stands this high above the ground, as its position is its middle.
	private const float kHeight = 1;
	// How near a solid may come in the walking direction before it blocks.
	private const float kRadius = 0.5f;
	// Ground this far below the feet is still stood on, so walking down a step isn't a fall.
	private const float kStepDown = 0.5f;

	[System.NonSerialized] private float fallSpeed;

	public Vector3 GetDirection()
	{
		return inputMoveDirection;
	}

	private void Update()
	{
		float theDt = Time.deltaTime;
		if (theDt <= 0) {
			return;
		}
		Vector3 thePos = transform.position;

		// Only the level part of the direction walks; height comes from the ground.
		Vector3 theMove = inputMoveDirection;
		theMove.y = 0;
		theMove = theMove * kWalkSpeed * theDt;
		RaycastHit theHit;
		if (theMove.magnitude > 0 && !FindSolid(thePos, theMove, theMove.magnitude + kRadius, out theHit)) {
			thePos += theMove;
		}

		fallSpeed += kGravity * theDt;
		float theDrop = fallSpeed * theDt;
		RaycastHit theGround;
		if (FindSolid(thePos, Vector3.down, kHeight + kStepDown + theDrop, out theGround)) {
			thePos.y = theGround.point.y + kHeight;
			fallSpeed = 0;
		} else {
			thePos.y -= theDrop;
		}
		transform.position = thePos;
	}

	/// <summary>
	/// The nearest solid collider along the ray that isn't part of this object.
	/// </summary>
	private bool FindSolid(Vector3 aOrigin, Vector3 aDir, float aDist, out RaycastHit aHit)
	{
		aHit = default(RaycastHit);
		bool theFound = false;
		foreach (RaycastHit theHit in Physics.RaycastAll(aOrigin, aDir, aDist)) {
			if (theHit.collider.isTrigger || theHit.transform.IsChildOf(transform)) {
				continue;
			}
			if (!theFound || theHit.distance < aHit.distance) {
				aHit = theHit;
				theFound = true;
			}
		}
		return theFound;
	}
}

/// <summary>
/// Feeds the motor the Horizontal and Vertical axes, turned the way the object faces.
/// </summary>
[RequireComponent(typeof(CharacterMotor))]
public class FPSInputController : MonoBehaviour
{
	[System.NonSerialized] private CharacterMotor motor;

	private void Awake()
	{
		motor = GetComponent<CharacterMotor>();
	}

	private void Update()
	{
		Vector3 theDir = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		// Diagonal keys would otherwise walk faster than straight ones.
		if (theDir.magnitude > 1) {
			theDir = theDir.normalized;
		}
		motor.inputMoveDirection = transform.rotation * theDir;
	}
}

/// <summary>
/// Turns its object with the mouse: Mouse X turns it around the vertical axis, Mouse Y tilts it up
/// and down within 60 degrees.
/// </summary>
public class MouseLook : MonoBehaviour
{
	public enum RotationAxes { MouseX, MouseY }

	public RotationAxes axes;
	public float sensitivityX = 15;
	public float sensitivityY = 15;

	private const float kMaxPitch = 60;

	// Kept apart from the rotation, which can't tell -10 from 350 degrees for the clamp.
	[System.NonSerialized] private float pitch;

	private void Update()
	{
		float theMouseX = Input.GetAxis("Mouse X");
		float theMouseY = Input.GetAxis("Mouse Y");
		if (theMouseX == 0 && theMouseY == 0) {
			return;
		}
		Vector3 theAngles = transform.localEulerAngles;
		if (axes == RotationAxes.MouseX) {
			theAngles.y += theMouseX * sensitivityX;
		} else {
			// Moving the mouse up looks up, which is a negative turn about x.
			pitch = Mathf.Clamp(pitch - theMouseY * sensitivityY, -kMaxPitch, kMaxPitch);
			theAngles.x = pitch;
		}
		transform.localEulerAngles = theAngles;
	}
}

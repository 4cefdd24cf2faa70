/*
 * Holds a transform's world rotation fixed while locked, and after unlocking eases it back to its
 * parent's rotation before following the parent again. It runs in LateUpdate so that it overrides
 * rotation set earlier in the frame.
 */
using UnityEngine;

public class RotationLocker : MonoBehaviour
{
	private enum RotLockState
	{
		FollowParent,
		AnimatingToParent,
		Locked
	}
	private RotLockState state;
	private Quaternion lockedRot;

	void Start()
	{
		if ( transform.parent == null )
		{
			Debug.Log( "WARNING: this class will not work properly without a parent transform!" );
		}
	}

	void LateUpdate()
	{
		switch ( state )
		{
			case RotLockState.FollowParent:
				// do nothing
				break;
			case RotLockState.AnimatingToParent:
				UpdateAnimToParent();
				break;
			case RotLockState.Locked:
				transform.rotation = lockedRot;
				break;
		}
	}

	public void LockRotation()
	{
		lockedRot = transform.rotation;
		state = RotLockState.Locked;
	}

	public void UnlockRotation()
	{
		state = RotLockState.AnimatingToParent;
	}

	private void UpdateAnimToParent()
	{
		if ( transform.parent )
		{
			// Within 1 degree it snaps to the parent and stops animating; otherwise it lerps by
			// deltaTime times 3 each frame. With no parent it stays in this state.
			if ( Quaternion.Angle(transform.rotation, transform.parent.rotation) < 1f )
			{
				transform.rotation = transform.parent.rotation;
				state = RotLockState.FollowParent;
			}
			else
			{
				transform.rotation = Quaternion.Lerp( transform.rotation, transform.parent.rotation, Time.deltaTime * 3f );
			}
		}
	}
	
	public bool IsLocked()
	{
		return state == RotLockState.Locked;
	}
}

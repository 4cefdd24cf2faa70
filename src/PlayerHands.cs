/*
 * Animates the first-person hands through a three-state machine that Update dispatches on each
 * frame. Idle plays walk or idle depending on CharacterMotor movement. Interacting locks the hand
 * rotation through RotationLocker and returns to the previous state once InteractivesManager's
 * cooldown ends. Carrying attaches a Carriable to the right-hand carry point shortly after the
 * carry animation starts, and throwing launches it along the camera's forward before going back to
 * Idle.
 */
using UnityEngine;
using System.Collections;

[RequireComponent( typeof(CharacterMotor) )]
public class PlayerHands : MonoBehaviour
{
	[SerializeField]
	private Animation handAnims;
	[SerializeField]
	private RotationLocker handRotLock;
	[SerializeField]
	private Transform rightHandCarryTr;
	private static string sWalkAnimName = "walk";
	private static string sIdleAnimName = "idle";

	private enum HandState
	{
		Idle,
		Interacting,
		Carrying
	}
	private HandState state;
	private CharacterMotor charMotor;
	/// <summary>
	/// State restored when an interaction ends, so interacting while carrying returns to Carrying.
	/// </summary>
	private HandState prevState;

	void Start()
	{
		charMotor = GetComponent<CharacterMotor>();
	}

	void Update()
	{
		switch ( state )
		{
			case HandState.Idle:
				UpdateIdleHands();
				break;
			case HandState.Interacting:
				UpdateInteractingHands();
				break;
			case HandState.Carrying:
				UpdateCarryingHands();
				break;
		}
	}

	public void SetIdle()
	{
		if ( handRotLock.IsLocked() )
		{
			handRotLock.UnlockRotation();
		}

		state = HandState.Idle;
	}

	public void SetInteractingWithAnimName( string aBusyAnimName )
	{
		prevState = state;
		handAnims.CrossFade( aBusyAnimName, 0.5f );
		handRotLock.LockRotation();

		state = HandState.Interacting;
	}

	public void CarryWithAnimName( Carriable aCarried, string aCarryAnimName )
	{
		prevState = state;

		handAnims.CrossFade( aCarryAnimName, 0.1f );
		state = HandState.Carrying;

		StartCoroutine( CarryCoroutine(aCarried) );
	}

	private IEnumerator CarryCoroutine(Carriable aCarried)
	{
		// Waits 0.1 seconds, the same as the crossfade time, then snaps the object to the carry
		// point and parents it so it follows the hand.
		yield return new WaitForSeconds( 0.1f );
		aCarried.transform.rotation = rightHandCarryTr.rotation;
		aCarried.transform.position = rightHandCarryTr.position;
		aCarried.transform.parent = rightHandCarryTr;
		aCarried.FinishPickUp();
	}

	public void ThrowWithAnimName( Carriable aCarried, string aThrowAnimName )
	{
		handAnims.CrossFade( aThrowAnimName, 0.2f );
		StartCoroutine( ThrowCoroutine(aCarried) );
	}

	private IEnumerator ThrowCoroutine(Carriable aCarried)
	{
		// The launch comes 0.3 seconds in, after the throw crossfade; the state stays Carrying
		// until then.
		yield return new WaitForSeconds( 0.3f );
		aCarried.LaunchInDir( Camera.main.transform.forward );
		state = HandState.Idle;
	}

	private void UpdateIdleHands()
	{
		// The 0.01 threshold ignores tiny motor directions, and the IsPlaying checks keep
		// CrossFade from being restarted every frame.
		if ( charMotor.GetDirection().magnitude > 0.01f )
		{
			if ( !handAnims.IsPlaying(sWalkAnimName) )
			{
				handAnims.CrossFade( sWalkAnimName, 0.5f );
			}
		}
		else
		{
			if ( !handAnims.IsPlaying(sIdleAnimName) )
			{
				handAnims.CrossFade( sIdleAnimName, 0.3f );
			}
		}
	}

	private void UpdateInteractingHands()
	{
		if ( !InteractivesManager.instance.IsOnCooldown() )
		{
			state = prevState;
			handRotLock.UnlockRotation();
		}
	}

	private void UpdateCarryingHands()
	{
	}
}

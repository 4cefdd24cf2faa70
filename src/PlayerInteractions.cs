/*
 * Turns action button presses into calls on the InteractivesManager's active Interactive. Each
 * press starts that option's cooldown and may set the hands busy. Options flagged to walk to the
 * target store their action in a delegate, and UpdateMove then steers the CharacterMotor toward
 * the target while the cooldown lasts, with FPS input disabled. The stored action runs once the
 * player is within 2 units and 0.3 seconds have passed, or at once if the cooldown ends first.
 */
using UnityEngine;

public class PlayerInteractions : MonoBehaviour
{
	private delegate void ActionDelegate();
	
	private PlayerHands hands;
	private CharacterMotor motor;
	private FPSInputController moveInput;
	private Interactive movedTowardInteractive;
	private float moveStartTime;
	private ActionDelegate actionDelegate;

	void Start()
	{
		hands = GetComponent<PlayerHands>();
		motor = GetComponent<CharacterMotor>();
		moveInput = GetComponent<FPSInputController>();
	}

	void Update()
	{
		UpdateMove();
		UpdateInput();
	}

	private void UpdateMove()
	{
		if ( movedTowardInteractive )
		{
			if ( InteractivesManager.instance.IsOnCooldown() )
			{
				moveInput.enabled = false;
				Vector3 posToPlayer = movedTowardInteractive.transform.position;
				// The target's height is replaced with the player's, so the distance is
				// horizontal; steering stops inside 1 unit.
				posToPlayer.y = transform.position.y;
				float distance = Vector3.Distance( transform.position, posToPlayer );
				if ( distance > 1f )
				{
					motor.inputMoveDirection = (movedTowardInteractive.transform.position - transform.position).normalized;
				}
				else
				{
					motor.inputMoveDirection = Vector3.zero;
				}
				// Example: at 1.5 units and 0.4 seconds after the press the action runs; at 1.5
				// units and 0.2 seconds it waits for a later frame.
				if ( actionDelegate != null && distance < 2f && Time.time - moveStartTime > 0.3f )
				{
					actionDelegate();
					actionDelegate = null;
					// If the interactive keeps the walk going, input stays disabled until the
					// cooldown ends and the branch below restores it.
					if ( movedTowardInteractive.StopWalkAfterAction() )
					{
						moveInput.enabled = true;
						movedTowardInteractive = null;
					}
				}
			}
			else
			{
				if ( actionDelegate != null )
				{
					// if missed timing, just do it
					actionDelegate();
					actionDelegate = null;
				}
				moveInput.enabled = true;
				movedTowardInteractive = null;
			}
		}
	}

	private void UpdateInput()
	{
		Interactive activeInteractive = InteractivesManager.instance.ActiveInteractive();
		if ( activeInteractive )
		{
			if ( Input.GetButtonDown("Left Action") )
			{
				if ( activeInteractive.HasOption1() )
				{
					if ( activeInteractive.Option1BusyHands() )
					{
						hands.SetInteractingWithAnimName( activeInteractive.Option1AnimName() );
					}
					activeInteractive.StartOption1Cooldown();

					if ( activeInteractive.Option1WalkTo() )
					{
						actionDelegate = new ActionDelegate( activeInteractive.DoOption1Actions );
						MoveTowardInteractive( activeInteractive );
					}
					else
					{
						activeInteractive.DoOption1Actions();
					}
				}
			}
			else if ( Input.GetButtonDown("Right Action") && activeInteractive.HasOption2() )
			{
				if ( activeInteractive.Option2BusyHands() )
				{
					hands.SetInteractingWithAnimName( activeInteractive.Option2AnimName() );
				}
				activeInteractive.StartOption2Cooldown();

				if ( activeInteractive.Option2WalkTo() )
				{
					actionDelegate = new ActionDelegate( activeInteractive.DoOption2Actions );
					MoveTowardInteractive( activeInteractive );
				}
				else
				{
					activeInteractive.DoOption2Actions();
				}
			}
		}
	}

	private void MoveTowardInteractive( Interactive aInteractive )
	{
		movedTowardInteractive = aInteractive;
		// Start time for the 0.3-second minimum before a walked-to action may run.
		moveStartTime = Time.time;
	}
}

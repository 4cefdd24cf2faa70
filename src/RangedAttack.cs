/*
 * Runs a charge-then-fire attack cycle against a target. BeginAttack starts the looping charge
 * animation, effects and sound, and schedules the shot after chargeSecs and the end of the cycle
 * secsBetweenAttacks after that. Update turns the model toward the target each frame and fires or
 * finishes when those times pass. Firing spawns a Projectile tagged with this object and team,
 * aimed at the target's AimTarget child when it has one.
 */
using UnityEngine;

public class RangedAttack : MonoBehaviour
{
	[SerializeField]
	private float secsBetweenAttacks = 2f;
	[SerializeField]
	private float chargeSecs = 1f;
	[SerializeField]
	private GameObject chargeEffectsPrefab;
	[SerializeField]
	private Projectile projectilePrefab;
	[SerializeField]
	private AudioClip chargeClip;
	[SerializeField]
	private AudioClip shootClip;
	[SerializeField]
	private Transform modelTransform;
	[SerializeField]
	private Transform fireTransform;
	[SerializeField]
	private Animation attackAnims;
	[SerializeField]
	private Transform mixingTransform;
	[SerializeField]
	private Team team;
	[SerializeField]
	private int animLayer = 6;
	private Transform target;
	private bool isMidAttack;
	private bool didFire;
	private string chargeAnimName = "charge-attack";
	private string fireAnimName = "fire-attack";
	private float fireTime;
	private float finishTime;

	/// <summary>
	/// Both clips play on their own layer, limited to mixingTransform and its children, so they
	/// blend over the other animations on this object.
	/// </summary>
	void Start()
	{
		attackAnims[chargeAnimName].layer = animLayer;
		attackAnims[fireAnimName].layer = animLayer;
		attackAnims[chargeAnimName].AddMixingTransform( mixingTransform );
		attackAnims[fireAnimName].AddMixingTransform( mixingTransform );
		attackAnims[chargeAnimName].wrapMode = WrapMode.Loop;
		attackAnims[fireAnimName].wrapMode = WrapMode.Once;
	}

	void Update()
	{
		if ( isMidAttack )
		{
			if ( target )
			{
				Vector3 targetForward = target.position - transform.position;
				targetForward.y = 0f;
				// Lerping by deltaTime times 5 eases the facing toward the target, and with y
				// zeroed the model only turns horizontally.
				Vector3 nextForward = Vector3.Lerp( modelTransform.forward, targetForward, Time.deltaTime * 5f );
				modelTransform.LookAt( transform.position + nextForward );

				if ( !didFire && Time.time >= fireTime )
				{
					FireAttack();
				}

				if ( Time.time >= finishTime )
				{
					FinishAttack();
				}
			}
			else
			{
				// With the target gone no shot is fired, but the cycle still ends at finishTime.
				if ( Time.time >= finishTime )
				{
					FinishAttack();
				}
			}
		}
	}

	public void ChangeTeam( Team aTeam )
	{
		team = aTeam;
	}

	public void BeginAttack( Transform aTarget )
	{
		if ( !isMidAttack )
		{
			isMidAttack = true;
			didFire = false;
			target = aTarget;
		
			GameObject chargeEffects = (GameObject) Instantiate( chargeEffectsPrefab, fireTransform.position, fireTransform.rotation );
			chargeEffects.transform.parent = fireTransform;
		
			attackAnims.CrossFade( chargeAnimName, 0.1f );
			AudioSource.PlayClipAtPoint( chargeClip, fireTransform.position );
		
			// Example with the defaults: started at time 10, the shot fires at 11 and CanAttack is
			// true again from 13.
			fireTime = Time.time + chargeSecs;
			finishTime = fireTime + secsBetweenAttacks;
		}
	}

	public void CancelAttack()
	{
		isMidAttack = false;
		didFire = false;

		attackAnims.Stop( chargeAnimName );
		attackAnims.Stop( fireAnimName );
	}

	public bool CanAttack()
	{
		return !isMidAttack;
	}

	private void FireAttack()
	{
		attackAnims.Stop( chargeAnimName );
		attackAnims.Play( fireAnimName );
		// Plays the fire clip once, then queues the charge loop to follow it.
		attackAnims.CrossFadeQueued( chargeAnimName );
	
		Projectile newProj = (Projectile)Instantiate( projectilePrefab, fireTransform.position, Quaternion.identity );
		newProj.SetFiringObject( gameObject, team );

		Vector3 firePos = target.position;
		AimTarget aimTarget = target.GetComponentInChildren<AimTarget>();
		if ( aimTarget )
		{
			firePos = aimTarget.transform.position;
		}

		newProj.FireAt( firePos );
		AudioSource.PlayClipAtPoint( shootClip, fireTransform.position );
	
		didFire = true;
	}

	public void FinishAttack()
	{
		isMidAttack = false;
	}
}

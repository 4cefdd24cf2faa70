/*
 * A fired shot: the shooter calls SetFiringObject and then FireAt, which aims it and sets the
 * rigidbody velocity. The first trigger contact outside the shooter damages any Damageable, spawns
 * hit effects and destroys the projectile.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	[SerializeField]
	private float upwardBias;
	[SerializeField]
	private float speed = 10f;
	[SerializeField]
	private GameObject hitEffects;
	[SerializeField]
	private int damage = 1;
	private Team team;

	private GameObject firingObject;

	public void SetFiringObject( GameObject aObject, Team aTeam )
	{
		firingObject = aObject;
		team = aTeam;
	}

	public void FireAt( Vector3 aPos )
	{
		transform.LookAt( aPos );
		Vector3 fireDir = (aPos - transform.position).normalized;
		// The bias is added after normalizing and tilts the shot upward; for example, 0.1 raises
		// the direction's y by 0.1.
		fireDir.y += upwardBias;
		rigidbody.velocity = speed * fireDir;
	}

	public void OnTriggerEnter( Collider aCollider )
	{
		// Hits on the shooter or any of its children are ignored; a shooter destroyed meanwhile
		// has none.
		if ( !firingObject || !aCollider.transform.IsChildOf(firingObject.transform) )
		{
			Damageable damageable = aCollider.GetComponent<Damageable>();
			if ( damageable )
			{
				// Player-team shots skip player-team targets, while shots from other teams damage
				// any Damageable.
				if ( team != Team.Player || damageable.DamageTeam() != team )
				{
					damageable.TakeDamage( damage );
				}
			}
		
			Instantiate( hitEffects, transform.position, Quaternion.identity );
			Destroy( gameObject );
		}
	}
}

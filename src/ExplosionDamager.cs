/*
 * On spawn, applies one blast to every collider within radius. Each distinct rigidbody gets an
 * explosion force, any Damageable takes damage, and any loot crate receives WasThrown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplosionDamager : MonoBehaviour {
	[SerializeField] private float radius = 5;
	[SerializeField] private int damage = 5;
	[SerializeField] private Team team = Team.Player;
	[SerializeField] private float force = 1000;
	
	private void Start() {
		List<Rigidbody> touchedRigidbodies = new List<Rigidbody>();
		Collider[] theColliders = Physics.OverlapSphere(transform.position, radius);
		foreach (Collider theCollider in theColliders) {
			// A rigidbody with several colliders is pushed once, not once per collider.
			if (theCollider.rigidbody && !touchedRigidbodies.Contains(theCollider.rigidbody)) {
				// The force falls off over radius+1, and the upward modifier of 1 lifts targets
				// slightly.
				theCollider.rigidbody.AddExplosionForce(force, transform.position, radius+1, 1f);
				touchedRigidbodies.Add(theCollider.rigidbody);
			}
			Damageable theDamageable = theCollider.GetComponent<Damageable>();
			if (theDamageable) {
				// a player's own explosion does not hurt the player
				if ( team != Team.Player ||
					theDamageable.DamageTeam() != Team.Player ||
					!theDamageable.transform.IsChildOf(GameManager.instance.Player().transform) )
				{
					theDamageable.TakeDamage(damage);
				}
			}
			
			LootCrateBreakWhenThrown crate = theCollider.GetComponent<LootCrateBreakWhenThrown>();
			if (crate) {
				crate.WasThrown();
			}
		}
	}
	
	private void Update() {
	}
}

/*
 * Applies its fixed damage amount, 1 by default, to a given Damageable.
 */
using UnityEngine;

public class DamagingItem : MonoBehaviour {
	[SerializeField] int damage = 1;
	
	public void Damage( Damageable aDamaged ) {
		aDamaged.TakeDamage(damage);
	}
}

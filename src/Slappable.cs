/*
 * On each slap, a neutral damageable is first switched to the enemy team, then takes slapDamage.
 */
using UnityEngine;

[RequireComponent(typeof(Damageable))]
public class Slappable : MonoBehaviour {
	[SerializeField] int slapDamage = 1;

	Damageable damageable;

	void Start() {
		damageable = GetComponent<Damageable>();
	}

	public void TakeSlapDamage() {
		if (damageable.DamageTeam() == Team.Neutral) {
			SendMessage("ChangeTeam", Team.Enemy);
		}

		damageable.TakeDamage(slapDamage);
	}
}

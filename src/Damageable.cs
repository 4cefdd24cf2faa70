/*
 * Counts health down from maxHealth. When it reaches zero, sends WillDie and then Die exactly
 * once; hits that are not fatal send WasDamaged.
 */
using UnityEngine;

public class Damageable : MonoBehaviour {
	[SerializeField] private Team team;
	[SerializeField] private int maxHealth;

	private int health;
	private bool isDying;
	
	private void Awake() {
		health = maxHealth;
	}
	
	public int Health() {
		return health;
	}
	
	public int MaxHealth() {
		return maxHealth;
	}
	
	public void Heal(int aHeal) {
		health += aHeal;
		// Heal caps health at maxHealth. A negative amount lowers health without any death check.
		if (health >= maxHealth) {
			health = maxHealth;
		}
	}
	
	public void TakeDamage( int aDamage ) {
		if (!isDying) {
			health -= aDamage;
			if (health <= 0) {
				isDying = true;
				SendMessage("WillDie", SendMessageOptions.DontRequireReceiver);
				SendMessage("Die");
			} else {
				SendMessage("WasDamaged", this);
			}
		}
	}
	
	public Team DamageTeam() {
		return team;
	}

	public void ChangeTeam( Team aTeam ) {
		team = aTeam;
	}
}

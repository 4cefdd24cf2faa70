/*
 * Heals one point, on a given Damageable or on the player, then removes the item.
 */
using UnityEngine;

public class HealingItem : MonoBehaviour {
	
	public void Heal(Damageable aHealed) {
		aHealed.Heal(1);
		Destroy(gameObject);
	}
	
	public void HealPlayer() {
		GameManager.instance.Player().GetComponent<Damageable>().Heal(1);
		GetComponent<Carriable>().DestroyCarried();
	}
}

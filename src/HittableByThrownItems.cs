/*
 * Relays a thrown-item hit as HandleHitByThrownItem, which requires a receiver.
 */
using UnityEngine;

public class HittableByThrownItems : MonoBehaviour {
	public void HitByThrownItem(Carriable aItem) {
		SendMessage("HandleHitByThrownItem", aItem);
	}
}

/*
 * Destroys the whole game object whenever PastMinYPosAlarm is called on it.
 */
using UnityEngine;

[RequireComponent(typeof(YPosAlarm))]
public class DestroyOnYAlarm : MonoBehaviour {
	public void PastMinYPosAlarm() {
		Destroy(gameObject);
	}
}

/*
 * Destroys its own GameObject once lifeSeconds have passed since Awake; the flag stops Destroy
 * from being called again on later frames.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {
	[SerializeField] float lifeSeconds = 2f;

	bool isDestroying;
	float lifeEndTime;

	void Awake() {
		lifeEndTime = Time.time + lifeSeconds;
	}

	// Update is called once per frame
	void Update () {
		if (!isDestroying) {
			if (Time.time >= lifeEndTime) {
				isDestroying = true;
				Destroy(gameObject);
			}
		}
	}
}

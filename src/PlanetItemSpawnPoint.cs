/*
 * Marks a point in a room prefab with the kind of item the planet generator places there, readable
 * through SpawnType.
 */
using UnityEngine;

public class PlanetItemSpawnPoint : MonoBehaviour {
	public enum Type {
		Plant,
		Crash,
		Crystal,
		Player
	}

	[SerializeField]
	private Type spawnType;

	//--------------------------------------------------------------

	public Type SpawnType() {
		return spawnType;
	}
}

/*
 * Room prefab component that collects, in Awake, every PlanetItemSpawnPoint and
 * LevelItemSpawnPoint in its hierarchy. The generator then reads these fixed arrays; spawn points
 * added after Awake are not included.
 */
using UnityEngine;

public class PlanetRoom : GeneratedRoom {
	private PlanetItemSpawnPoint[] spawns;
	private LevelItemSpawnPoint[] itemSpawns;

	//--------------------------------------------------------------

	private void Awake() {
		spawns = GetComponentsInChildren<PlanetItemSpawnPoint>();
		itemSpawns = GetComponentsInChildren<LevelItemSpawnPoint>();
	}

	//--------------------------------------------------------------

	public PlanetItemSpawnPoint[] Spawns() {
		return spawns;
	}

	//--------------------------------------------------------------

	public LevelItemSpawnPoint[] ItemSpawns() {
		return itemSpawns;
	}
}

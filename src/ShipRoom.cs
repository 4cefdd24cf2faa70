/*
 * Represents one placed cell of a ship level: it remembers its grid coordinate and the spawn
 * points under it, and fills each wall slot with either a door piece or a solid wall piece. Both
 * kinds of piece come from the generator registered with GameManager. Any RoomLabel on a placed
 * piece is given this room's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipRoom : GeneratedRoom {
	[SerializeField] string roomName = string.Empty;
	[SerializeField] Transform nWallTransform;
	[SerializeField] Transform eWallTransform;
	[SerializeField] Transform sWallTransform;
	[SerializeField] Transform wWallTransform;

	GridCoord coord;
	LevelItemSpawnPoint[] spawns;

	void Awake() {
		// Spawn points are gathered in Awake, so Spawns returns only those present when the room
		// was instantiated.
		spawns = GetComponentsInChildren<LevelItemSpawnPoint>();
	}

	public LevelItemSpawnPoint[] Spawns() {
		return spawns;
	}

	public void SetCoord(int aX, int aY) {
		coord = new GridCoord(aX, aY);
	}

	public GridCoord Coord() {
		return coord;
	}

	/// <summary>
	/// Sides without a slot transform are skipped. A side whose direction is in the list gets a
	/// door piece, and every other side gets a wall piece; duplicate directions change nothing.
	/// </summary>
	public void FillWallsForNeighborDirs(List<GridDir> aDirs) {
		if (nWallTransform) {
			if (aDirs.Contains(GridDir.N)) {
				PlaceWallPrefab(DoorFillPrefab(), nWallTransform);
			} else {
				PlaceWallPrefab(WallFillPrefab(), nWallTransform);
			}
		}
		
		if (eWallTransform) {
			if (aDirs.Contains(GridDir.E)) {
				PlaceWallPrefab(DoorFillPrefab(), eWallTransform);
			} else {
				PlaceWallPrefab(WallFillPrefab(), eWallTransform);
			}
		}
		
		if (sWallTransform) {
			if (aDirs.Contains(GridDir.S)) {
				PlaceWallPrefab(DoorFillPrefab(), sWallTransform);
			} else {
				PlaceWallPrefab(WallFillPrefab(), sWallTransform);
			}
		}
		
		if (wWallTransform) {
			if (aDirs.Contains(GridDir.W)) {
				PlaceWallPrefab(DoorFillPrefab(), wWallTransform);
			} else {
				PlaceWallPrefab(WallFillPrefab(), wWallTransform);
			}
		}
	}

	GameObject WallFillPrefab() {
		return GameManager.instance.ShipGen().WallFillPrefabs().RandomPrefab();
	}

	GameObject DoorFillPrefab() {
		return GameManager.instance.ShipGen().DoorFillPrefabs().RandomPrefab();
	}

	/// <summary>
	/// The piece is parented to the slot, so it moves with the room when Generate repositions it.
	/// </summary>
	void PlaceWallPrefab(GameObject aPrefab, Transform aTransform) {
		GameObject wall = (GameObject)Instantiate(aPrefab, aTransform.position, aTransform.rotation);
		wall.transform.parent = aTransform;

		RoomLabel label = wall.GetComponent<RoomLabel>();
		if (label) {
			label.SetRoomLabel(roomName);
		}
	}
}

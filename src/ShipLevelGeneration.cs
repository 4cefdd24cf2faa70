/*
 * Builds a ship level on a square grid of 20-unit cells and keeps a second, backup level that it
 * can swap with. Generate first moves any existing level into the backup slot. It then places a
 * bridge, walks a random hallway to a teleporter room, and scatters extra rooms beside the path.
 * Each remaining path cell gets a hall piece chosen from its neighbors, and everything is
 * instantiated under levelTransform, given walls and doors, stocked with critters and crates, and
 * recolored. Start must run first, because ShipRoom reaches the wall and door prefabs through the
 * generator registered there. Teams, spawn points, viewscreen, colors and doors are cached so
 * other components can query them after a swap.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipLevelGeneration : LevelGeneration {
	[SerializeField] Transform backupLevelTransform;
	[SerializeField] Renderer oceanPlane;
	[SerializeField] string outsideModelName = "ship-allied1";
	[SerializeField] ColorSet startingColors;
	[SerializeField] ColorSetSource colorSource;
	[SerializeField] RandomPrefabPool critterPrefabs;
	[SerializeField] RandomPrefabPool cratePrefabs;
	[SerializeField] RandomPrefabPool wallFillPrefabs;
	[SerializeField] RandomPrefabPool doorFillPrefabs;

	[SerializeField] RandomPrefabPool bridgePrefabs;
	[SerializeField] RandomPrefabPool teleporterRoomPrefabs;
	[SerializeField] RandomPrefabPool otherRoomPrefabs;

	[SerializeField] RandomPrefabPool hallsNS;
	[SerializeField] RandomPrefabPool hallsEW;
	[SerializeField] RandomPrefabPool hallsNE;
	[SerializeField] RandomPrefabPool hallsNW;
	[SerializeField] RandomPrefabPool hallsSE;
	[SerializeField] RandomPrefabPool hallsSW;
	[SerializeField] RandomPrefabPool hallsNES;
	[SerializeField] RandomPrefabPool hallsNSW;
	[SerializeField] RandomPrefabPool hallsNEW;
	[SerializeField] RandomPrefabPool hallsESW;
	[SerializeField] RandomPrefabPool hallsNESW;

	ColorSet outsideColors;
	ColorSet detailColors;
	Vector3 bridgePlayerSpawnPos;
	Vector3 teleporterPlayerSpawnPos;
	Viewscreen bridgeViewscreen;
	/// <summary>
	/// Refreshed after each Generate and after each activating swap; it is null until one of those
	/// runs.
	/// </summary>
	AutoSlidingDoor[] doors;
	Team shipTeam;
	/// <summary>
	/// This is the team of whichever level sits in backupLevelTransform; SwapToBackup exchanges it
	/// with shipTeam together with the transforms.
	/// </summary>
	Team backupShipTeam;

	/// <summary>
	/// Seeds the color source with the starting set before reading from it, so the first level's
	/// outside and detail colors come from that set.
	/// </summary>
	void Start() {
		colorSource.SetColors(startingColors);
		outsideColors = colorSource.Colors();
		detailColors = colorSource.DetailColors();

		GameManager.instance.SetShipGen(this);
	}

	/// <summary>
	/// Every Critter under the current level is told through SendMessage to switch teams, so
	/// critters spawned by Generate pick up the ship's team.
	/// </summary>
	public void SetShipTeam(Team aTeam) {
		shipTeam = aTeam;

		Critter[] critters = levelTransform.GetComponentsInChildren<Critter>();
		foreach (Critter c in critters) {
			c.SendMessage("ChangeTeam", shipTeam);
		}
	}

	public Team ShipTeam() {
		return shipTeam;
	}

	/// <summary>
	/// With a backup level present, this returns the stored team. Otherwise the team depends on how
	/// many ships have been captained: a count of 0 or 1 gives Neutral, and 2 or more gives Enemy.
	/// </summary>
	public Team BackupShipTeam() {
		if (HasBackupLevel()) {
			return backupShipTeam;
		}
		if (GameManager.instance.CaptainedShipCount() < 2) {
			return Team.Neutral;
		} else {
			return Team.Enemy;
		}
	}

	/// <summary>
	/// A backup level counts as present only while its transform has children; deactivating it does
	/// not change this.
	/// </summary>
	public bool HasBackupLevel() {
		return backupLevelTransform.childCount > 0;
	}

	public void SwapToBackup() {
		SwapToBackup(true);
	}

	/// <summary>
	/// Children are collected into a list first, then each one is unparented and destroyed, so the
	/// loop never walks the child list while it changes. Unparenting drops childCount to zero at
	/// once, because Destroy only takes effect at the end of the frame, so HasBackupLevel turns
	/// false immediately.
	/// </summary>
	public void DestroyBackupLevel() {
		if (backupLevelTransform.childCount > 0) {
			var children = new List<Transform>(backupLevelTransform.childCount);

			foreach (Transform child in backupLevelTransform) {
				children.Add(child);
			}

			for (int i = 0; i < children.Count; i++) {
				Transform child = children[i];
				child.parent = null;
				Destroy(child.gameObject);
			}
		}
	}

	public void DeactivateBackupLevel() {
		backupLevelTransform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Moves the backup level to the other height band, then swaps the two transforms and the two
	/// teams, so the current level and the backup trade places.
	/// </summary>
	void SwapToBackup(bool aActivate) {
		Vector3 myPos = levelTransform.position;
		Vector3 newPos = myPos;
		// Levels alternate between y 0 and y 40 at the same x and z. A current level at 40 sends
		// the backup to 0, and one at 0 sends it to 40.
		if (myPos.y > 20f) {
			newPos.y = 0f;
		} else {
			newPos.y = 40f;
		}
		backupLevelTransform.position = newPos;

		Transform temp = backupLevelTransform;
		backupLevelTransform = levelTransform;
		levelTransform = temp;

		Team tempTeam = backupShipTeam;
		backupShipTeam = shipTeam;
		shipTeam = tempTeam;

		// Only an activating swap refreshes the cached spawn points, viewscreen, colors, model
		// name and doors from the newly current level; Generate passes false because it rebuilds
		// these itself.
		if (aActivate) {
			levelTransform.gameObject.SetActive(true);
		

			ShipBridge ship = levelTransform.GetComponentInChildren<ShipBridge>();
			// A level without a ShipBridge keeps the previously cached values for everything
			// except doors.
			if (ship) {
				bridgePlayerSpawnPos = ship.transform.position;
				teleporterPlayerSpawnPos = ship.teleporterPos;
				bridgeViewscreen = ship.GetComponentInChildren<Viewscreen>();
				outsideColors = ship.outsideColors;
				outsideModelName = ship.outsideModelName;
				detailColors = ship.detailColors;
			}

			doors = levelTransform.GetComponentsInChildren<AutoSlidingDoor>();
		}
	}

	public void Generate(string aOutsideModelName) {
		// BackupShipTeam is evaluated before the swap because the swap moves backupShipTeam into
		// shipTeam. The newly generated level therefore gets that team, while the old level keeps
		// its own team as the backup.
		if (levelTransform.childCount > 0) {
			backupShipTeam = BackupShipTeam();
			SwapToBackup(false);
		}

		DestroyLevel();
		levelTransform.gameObject.SetActive(true);

		outsideColors = colorSource.Colors();
		detailColors = colorSource.DetailColors();

		// tweak this extremely arbitrarily
		int gridSize = Random.Range(8, 12);

		levelGrid = new RoomType[gridSize, gridSize];
		for (int y = 0; y < gridSize; y++) {
			for (int x = 0; x < gridSize; x++) {
				levelGrid[x, y] = RoomType.None;
			}
		}

		int hallsBetweenRooms = gridSize - 3;

		// bridge
		GridCoord bridgeCoord = new GridCoord(Random.Range(1, gridSize - 1), Random.Range(gridSize / 2, gridSize - 1));
		levelGrid[bridgeCoord.x, bridgeCoord.y] = RoomType.RoomESW;

		List<GridCoord> pathCoords = new List<GridCoord>();

		// teleporter as victory objective
		GridCoord teleporterCoord = new GridCoord(bridgeCoord);
		// A random walk of up to hallsBetweenRooms steps from the bridge. Candidate directions
		// come from AllowedWalkDirs, each step's cell is added to pathCoords, and the last cell
		// reached becomes the teleporter room.
		for (int i = 0; i < hallsBetweenRooms; i++) {
			List<GridDir> allowedDirs = AllowedWalkDirs(bridgeCoord, teleporterCoord);

			if (allowedDirs.Count <= 0) {
				// no options, we're done
				break;
			}

			// The first step never leaves the bridge northward, the one side its RoomESW marking
			// leaves out.
			if (i == 0) {
				allowedDirs.Remove(GridDir.N);
			}

			int rIndex = Random.Range(0, allowedDirs.Count);
			GridDir hallDir = allowedDirs[rIndex];

			switch (hallDir) {
				case GridDir.N:
					teleporterCoord.y++;
					break;

				case GridDir.S:
					teleporterCoord.y--;
					break;

				case GridDir.E:
					teleporterCoord.x++;
					break;

				case GridDir.W:
					teleporterCoord.x--;
					break;
			}

			pathCoords.Add(new GridCoord(teleporterCoord));
		}

		// If the walk never moved, there is no teleporter cell, so generation stops before any
		// room is placed.
		if (teleporterCoord == bridgeCoord) {
			Debug.Log("WARNING: teleporter coord == bridge coord! Bailing!");
			return;
		}

		GridCoord teleporterRoomCoord = new GridCoord(teleporterCoord);

		levelGrid[teleporterRoomCoord.x, teleporterRoomCoord.y] = RoomType.RoomNESW;

		// The cells returned by ExpandCoords for the path are the candidates for extra rooms.
		List<GridCoord> pathPreservers = ExpandCoords(pathCoords);

		List<GridCoord> roomCoords = new List<GridCoord>();

		roomCoords.Add(bridgeCoord);
		roomCoords.Add(teleporterRoomCoord);

		for (int i = 0; i < pathPreservers.Count; i++) {
			GridCoord coord = pathPreservers[i];
			
			// A candidate becomes a room only if it is not already one, touches no existing room,
			// and wins a two-in-three roll (Random.Range(0, 3) yields 0, 1 or 2). roomCoords grows
			// as rooms are accepted, so each new room rules out its neighbors later in the list.
			if (!roomCoords.Contains(coord)
			    && !IsAdjacent(roomCoords, coord)
			    && Random.Range(0, 3) > 0) {
				levelGrid[coord.x, coord.y] = RoomType.RoomNESW;
				roomCoords.Add(coord);
			}
		}

		// Path cells that are not rooms become halls. Their openings are the directions toward
		// neighboring path or room cells, which HallTypeForNeighborDirs maps to a hall type. The
		// teleporter cell is in roomCoords, so it is skipped here.
		for (int i = 0; i < pathCoords.Count; i++) {
			GridCoord coord = pathCoords[i];
			if (!roomCoords.Contains(coord)) {
				List<GridDir> neighbors = new List<GridDir>();
				GetNeighborDirs(pathCoords, coord, ref neighbors);
				GetNeighborDirs(roomCoords, coord, ref neighbors);
				RoomType type = HallTypeForNeighborDirs(neighbors);
				if (type == RoomType.None) {
					Debug.Log("WARNING: empty hall type returned in hallway building phase. Unexpected!");
				}
				levelGrid[coord.x, coord.y] = type;
			}
		}

		List<ShipRoom> instantiatedRooms = new List<ShipRoom>();

		ShipRoom realBridgeRoom = null;

		// Every cell is visited. The bridge and teleporter cells use their own pools and record
		// the player spawn positions; other cells follow levelGrid, where None yields no room. For
		// example, cell (2,3) lands at an offset of (40, 0, 60) from the level.
		for (int x = 0; x < gridSize; x++) {
			for (int y = 0; y < gridSize; y++) {
				Vector3 nextPos = new Vector3(x * 20, 0, y * 20) + levelTransform.position;

				ShipRoom nextRoom = null;

				if (x == bridgeCoord.x && y == bridgeCoord.y) {
					nextRoom = InstantiateBridgeRoom();
					realBridgeRoom = nextRoom;
					bridgePlayerSpawnPos = nextPos;
				} else if (x == teleporterRoomCoord.x && y == teleporterRoomCoord.y) {
					nextRoom = InstantiateTeleporterRoom();
					teleporterPlayerSpawnPos = nextPos;
				} else {
					nextRoom = InstantiateForRoomType(levelGrid[x, y]);
				}

				// SetCoord is needed here because the wall pass below reads room.Coord() to find
				// each room's neighbors.
				if (nextRoom) {
					nextRoom.SetCoord(x, y);
					nextRoom.transform.position = nextPos;
					nextRoom.transform.parent = levelTransform;
					instantiatedRooms.Add(nextRoom);
				}
			}
		}

		// This assumes the bridge cell was built; the teleporter position and this ship's model
		// are stored so a later swap back can restore them. The model is set only now: the copied
		// viewscreen has already shown the backup ship under the backup's model name.
		realBridgeRoom.GetComponent<ShipBridge>().teleporterPos = teleporterPlayerSpawnPos;
		realBridgeRoom.GetComponent<ShipBridge>().outsideModelName = aOutsideModelName;
		
		// fill walls
		foreach(ShipRoom room in instantiatedRooms) {
			List<GridDir> neighborDirs = new List<GridDir>();
			GetNeighborDirs(pathCoords, room.Coord(), ref neighborDirs);
			GetNeighborDirs(roomCoords, room.Coord(), ref neighborDirs);
			
			room.FillWallsForNeighborDirs(neighborDirs);
			
			LevelItemSpawnPoint[] spawns = room.Spawns();
			foreach (LevelItemSpawnPoint spawn in spawns)
			{
				if (spawn.ShouldSpawn()) {
					switch (spawn.SpawnType()) {
					case LevelItemSpawnPoint.Type.Critter:
						GameObject critter = (GameObject)GameObject.Instantiate(critterPrefabs.RandomPrefab(), spawn.transform.position, Quaternion.identity);
						critter.transform.parent = levelTransform;
						break;
						
					case LevelItemSpawnPoint.Type.Container:
						GameObject container = (GameObject)GameObject.Instantiate(cratePrefabs.RandomPrefab(), spawn.transform.position, Quaternion.identity);
						container.transform.parent = levelTransform;
						break;
					}
				}
			}
		}
		
		// finish up
		RecolorWithColorSet[] colorSets = levelTransform.GetComponentsInChildren<RecolorWithColorSet>();
		foreach (RecolorWithColorSet set in colorSets) {
			set.Recolor(detailColors);
		}

		Camera.main.backgroundColor = Color.black;
		oceanPlane.material.color = Color.black;

		this.outsideModelName = aOutsideModelName;
		doors = levelTransform.GetComponentsInChildren<AutoSlidingDoor>();

		// Reapplies the current team, which the swap at the start may have set, to the freshly
		// spawned critters.
		SetShipTeam(shipTeam);
	}

	/// <summary>
	/// Scans every cached door for the one nearest aPos. It returns null when the array is empty,
	/// and on equal distances it keeps the first door found.
	/// </summary>
	public AutoSlidingDoor NearestDoor(Vector3 aPos) {
		AutoSlidingDoor result = null;
		float resultDist = 0f;

		foreach (AutoSlidingDoor d in doors) {
			float dist = Vector3.Distance(aPos, d.transform.position);
			if (result == null || dist < resultDist) {
				result = d;
				resultDist = dist;
			}
		}

		return result;
	}

	public ColorSetSource ColorSource() {
		return colorSource;
	}

	public ColorSet OutsideColors() {
		return outsideColors;
	}

	public ColorSet DetailColors() {
		return detailColors;
	}

	public Vector3 BridgePlayerSpawnPos() {
		return bridgePlayerSpawnPos;
	}

	public Vector3 TeleporterPlayerSpawnPos() {
		return teleporterPlayerSpawnPos;
	}

	public string OutsideModelName() {
		return outsideModelName;
	}

	public Viewscreen BridgeViewscreen() {
		return bridgeViewscreen;
	}

	public RandomPrefabPool WallFillPrefabs() {
		return wallFillPrefabs;
	}

	public RandomPrefabPool DoorFillPrefabs() {
		return doorFillPrefabs;
	}

	/// <summary>
	/// The room is spawned at the generator's position and Generate moves it into its cell
	/// afterwards. The bridge is stamped with the current colors and the generator's model name,
	/// which at this point is still the value from before this Generate.
	/// </summary>
	ShipRoom InstantiateBridgeRoom() {
		GameObject room = (GameObject)GameObject.Instantiate(bridgePrefabs.RandomPrefab(), transform.position, Quaternion.identity);
	
		bridgeViewscreen = room.GetComponentInChildren<Viewscreen>();

		ShipBridge ship = room.GetComponent<ShipBridge>();
		ship.outsideColors = outsideColors;
		ship.outsideModelName = outsideModelName;
		ship.detailColors = detailColors;

		// When a backup level exists, the new bridge's viewscreen copies the backup bridge's
		// planet and shows the backup ship.
		if (HasBackupLevel()) {
			ShipBridge otherShip = backupLevelTransform.GetComponentInChildren<ShipBridge>();
			ship.CopySpaceViewscreen(otherShip);
		}
		
		return room.GetComponent<ShipRoom>();
	}

	ShipRoom InstantiateTeleporterRoom() {
		GameObject room = (GameObject)GameObject.Instantiate(teleporterRoomPrefabs.RandomPrefab(), transform.position, Quaternion.identity);

		return room.GetComponent<ShipRoom>();
	}

	/// <summary>
	/// Maps a grid type to its prefab pool. None, and any type without a case, return null; only
	/// the latter logs a warning.
	/// </summary>
	ShipRoom InstantiateForRoomType(RoomType aType) {
		ShipRoom room = null;

		switch (aType) {
		case RoomType.RoomNESW:
			room = InstantiateRoomFromPool(otherRoomPrefabs);
			break;

		case RoomType.HallNS:
			room = InstantiateRoomFromPool(hallsNS);
			break;

		case RoomType.HallEW:
			room = InstantiateRoomFromPool(hallsEW);
			break;

		case RoomType.HallNE:
			room = InstantiateRoomFromPool(hallsNE);
			break;

		case RoomType.HallNW:
			room = InstantiateRoomFromPool(hallsNW);
			break;

		case RoomType.HallSE:
			room = InstantiateRoomFromPool(hallsSE);
			break;

		case RoomType.HallSW:
			room = InstantiateRoomFromPool(hallsSW);
			break;

		case RoomType.HallNES:
			room = InstantiateRoomFromPool(hallsNES);
			break;

		case RoomType.HallNSW:
			room = InstantiateRoomFromPool(hallsNSW);
			break;

		case RoomType.HallNEW:
			room = InstantiateRoomFromPool(hallsNEW);
			break;

		case RoomType.HallESW:
			room = InstantiateRoomFromPool(hallsESW);
			break;

		case RoomType.HallNESW:
			room = InstantiateRoomFromPool(hallsNESW);
			break;	
		}

		if (room == null && aType != RoomType.None) {
			Debug.Log ("WARNING: no room instantiated!");
		}

		return room;
	}

	/// <summary>
	/// The room is instantiated at the generator's position and the caller repositions and parents
	/// it. The result is null if the prefab has no ShipRoom.
	/// </summary>
	ShipRoom InstantiateRoomFromPool(RandomPrefabPool aPool) {
		GameObject room = (GameObject)GameObject.Instantiate(aPool.RandomPrefab(), transform.position, Quaternion.identity);

		return room.GetComponent<ShipRoom>();
	}
}

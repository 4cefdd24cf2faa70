/*
 * Builds a planet level on a square grid of cells. A random walk from a crash room lays a path to
 * a crystal room, extra rooms are scattered along that path, and the remaining path cells become
 * halls shaped by their neighbours. Each filled cell is then instantiated from a prefab pool. The
 * rooms are filled with the crash site, player spawn, crystal, plants, monsters, crates and food,
 * everything is recolored, and the ocean plane is moved under the player spawn. Generate destroys
 * the previous level first, and PlayerSpawnPos and SpawnCrystal read the state that the latest
 * Generate left.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanetLevelGeneration : LevelGeneration {
	[SerializeField]	private RecolorWithColorSet	oceanPlane;
	[SerializeField]	private GameObject	crystalPrefab;
	[SerializeField]	private CrashSite[]	crashSitePrefabs;
	[SerializeField]	private RandomPrefabPool	monsterPrefabs;
	[SerializeField]	private RandomColorSetPool	monsterColors;
	[SerializeField]	private RandomPrefabPool	cratePrefabs;
	[SerializeField]	private RandomPrefabPool	foodPrefabs;
	/// <summary>
	/// One prefab pool per room shape, named by its open sides; InstantiateForRoomType maps each
	/// RoomType to exactly one of these pools.
	/// </summary>
	[SerializeField]	private RandomPrefabPool	roomsNESW;
	[SerializeField]	private RandomPrefabPool	hallsNS;
	[SerializeField]	private RandomPrefabPool	hallsEW;
	[SerializeField]	private RandomPrefabPool	hallsNE;
	[SerializeField]	private RandomPrefabPool	hallsNW;
	[SerializeField]	private RandomPrefabPool	hallsSE;
	[SerializeField]	private RandomPrefabPool	hallsSW;
	[SerializeField]	private RandomPrefabPool	hallsNES;
	[SerializeField]	private RandomPrefabPool	hallsNSW;
	[SerializeField]	private RandomPrefabPool	hallsNEW;
	[SerializeField]	private RandomPrefabPool	hallsESW;
	[SerializeField]	private RandomPrefabPool	hallsNESW;

	/// <summary>
	/// Set during Generate and read by the helpers it calls, so the helpers are only meaningful
	/// inside or after a Generate call.
	/// </summary>
	private PlanetStyle			style;
	private ColorSet			detailColors;
	private PlanetItemSpawnPoint	playerSpawn;
	private PlanetItemSpawnPoint	crystalSpawn;
	private PlanetRoom			crashRoom;
	private string				shipModelName;
	private ColorSet			shipColors;

	//--------------------------------------------------------------

	private void Start() {
		GameManager.instance.SetPlanetGen(this);
	}

	//--------------------------------------------------------------

	public void Generate(PlanetStyle aStyle, ColorSet aDetailColors, string aShipModelName) {
		DestroyLevel();
		style = aStyle;
		detailColors = aDetailColors;

		shipModelName = aShipModelName;
		// Ship colors are fetched once per level and used to recolor the crash site.
		shipColors = GameManager.instance.ShipGen().OutsideColors();

		//initialize level grid
		int levelDim = Random.Range(8, 12);
		// levelDim is 8 to 11, because integer Random.Range excludes its upper bound. Every cell
		// starts as None.
		levelGrid = new RoomType[levelDim, levelDim];
		for (int yy = 0;	yy < levelDim;	yy += 1) {
			for (int xx = 0;	xx < levelDim;	xx += 1) {
				levelGrid[xx, yy] = RoomType.None;
			}
		}

		//initialize critical path data

		//number of hops from crash to crystal
		int hops = levelDim - 3;
		// Each coordinate is 1 to levelDim-1, so the crash is never in row or column 0. The walk
		// takes levelDim-3 steps; for example, a 10-wide grid gives 7 hops.
		GridCoord crash = new GridCoord(Random.Range(1, levelDim), Random.Range(1, levelDim));

		levelGrid[crash.x, crash.y] = RoomType.RoomNESW;

		//use a random walk for critical path generation
		List<GridCoord> spine = new List<GridCoord>();
		GridCoord wanderer = new GridCoord(crash);
		for (int ii = 0;	ii < hops;	ii += 1) {
			// An empty list of allowed directions ends the walk early, so spine can hold fewer
			// than hops cells.
			List<GridDir> dirs = AllowedWalkDirs(crash, wanderer);
			if (0 >= dirs.Count) {
				break;
			}
			int dirIndex = Random.Range(0, dirs.Count);
			GridDir dir = dirs[dirIndex];
			switch (dir) {
				// North raises y and east raises x.
				case GridDir.N: wanderer.y += 1; break;
				case GridDir.S: wanderer.y -= 1; break;
				case GridDir.E: wanderer.x += 1; break;
				case GridDir.W: wanderer.x -= 1; break;
			}
			// spine holds every cell visited after the crash, and its last entry is the crystal
			// cell.
			spine.Add(new GridCoord(wanderer));
		}
		// If the walker ends on the crash cell, for example when no direction was allowed on the
		// first step, Generate returns before anything is instantiated. The old level is already
		// gone at that point.
		if (wanderer == crash) {
			Debug.Log("WARNING: crystal coord == crash coord! Bailing!");
			return;
		}

		GridCoord crystal = new GridCoord(wanderer);
		levelGrid[crystal.x, crystal.y] = RoomType.RoomNESW;

		//have to generate off of critical path
		List<GridCoord> expandedSpine = ExpandCoords(spine);
		List<GridCoord> addedRooms = new List<GridCoord>();
		addedRooms.Add(crash);
		addedRooms.Add(crystal);
		for (int ii = 0;	ii < expandedSpine.Count;	ii += 1) {
			GridCoord coord = expandedSpine[ii];
			if (!addedRooms.Contains(coord) && !IsAdjacent(addedRooms, coord)) {
				if (0 < Random.Range(0, 2)) {
					levelGrid[coord.x, coord.y] = RoomType.RoomNESW;
					addedRooms.Add(coord);
				}
			}
		}

		// Path cells that did not become rooms turn into halls. Their shape comes from the
		// neighbouring directions found in both the spine and the room list. The crash and crystal
		// cells are skipped because they are in addedRooms.
		for (int ii = 0;	ii < spine.Count;	ii += 1) {
			GridCoord coord = spine[ii];
			if (!addedRooms.Contains(coord)) {
				List<GridDir> neighborDirs = new List<GridDir>();
				GetNeighborDirs(spine, coord, ref neighborDirs);
				GetNeighborDirs(addedRooms, coord, ref neighborDirs);
				RoomType type = HallTypeForNeighborDirs(neighborDirs);
				if (RoomType.None == type) {
					Debug.Log("WARNING: empty hall type returned in hallway building phase. Unexpected!");
				}
				levelGrid[coord.x, coord.y] = type;
			}
		}

		List<PlanetRoom> rooms = new List<PlanetRoom>();
		// None cells return no room and are skipped. Cells sit 20 units apart toward negative x
		// and z, so cell (3,2) lands at (-60,0,-40).
		for (int xx = 0;	xx < levelDim;	xx += 1) {
			for (int yy = 0;	yy < levelDim;	yy += 1) {
				PlanetRoom room = InstantiateForRoomType(levelGrid[xx, yy]);
				if (room) {
					Vector3 pos = new Vector3(xx * -20, 0, yy * -20);
					room.transform.position = pos;
					room.transform.parent = levelTransform;
					rooms.Add(room);

					// The crash and crystal rooms are set up as they are created, before any decor
					// or items are added.
					if ((xx == crash.x) && (yy == crash.y)) {
						InitCrashRoom(room);
					}
					if ((xx == crystal.x) && (yy == crystal.y)) {
						InitCrystalRoom(room);
					}
				}
			}
		}

		// One monster prefab and one color set are chosen for the whole level.
		GameObject monsterPrefab = monsterPrefabs.RandomPrefab();
		ColorSet monsterColorSet = monsterColors.RandomColorSet();
		for (int ii = 0;	ii < rooms.Count;	ii += 1) {
			InstantiateDecorForRoom(rooms[ii]);
			InstantiateLevelItemsForRoom(rooms[ii], monsterPrefab, monsterColorSet);
		}

		// Recolors every RecolorWithColorSet under the level transform with the planet's detail
		// colors.
		RecolorWithColorSet[] recolorables = levelTransform.GetComponentsInChildren<RecolorWithColorSet>();
		foreach (RecolorWithColorSet recolorable in recolorables) {
			recolorable.Recolor(detailColors);
		}

		Camera.main.backgroundColor = detailColors.ColorForName("planet-sky");
		oceanPlane.Recolor(detailColors);
		// Only the ocean's horizontal position follows the player spawn; its height is kept.
		Vector3 oceanPos = PlayerSpawnPos();
		oceanPos.y = oceanPlane.transform.position.y;
		oceanPlane.transform.position = oceanPos;
	}

	//--------------------------------------------------------------

	public Vector3 PlayerSpawnPos() {
		Vector3 ret = Vector3.zero;
		// Falls back to the world origin when the last crash room had no player spawn.
		if (playerSpawn) {
			ret = playerSpawn.transform.position;
		}
		else {
			Debug.Log("No player spawn found!!!");
		}
		return ret;
	}

	//--------------------------------------------------------------

	private void InitCrashRoom(PlanetRoom aCrashRoom) {
		// Cleared so that a spawn from an earlier level cannot survive. If the room has several
		// Player points, the last one wins.
		playerSpawn = null;

		crashRoom = aCrashRoom;
		PlanetItemSpawnPoint[] spawns = aCrashRoom.Spawns();
		foreach (var s in spawns) {
			if (PlanetItemSpawnPoint.Type.Player == s.SpawnType()) {
				playerSpawn = s;
			}
			if (PlanetItemSpawnPoint.Type.Crash == s.SpawnType()) {
				// Each Crash point gets a crash-site instance for the current ship model, parented
				// to the room and recolored with the ship's colors.
				GameObject crashObj = (GameObject)Instantiate(CrashSitePrefabForModelName(shipModelName), s.transform.position, s.transform.rotation);
				crashObj.transform.parent = aCrashRoom.transform;
				RecolorWithColorSet recolorable = crashObj.GetComponent<RecolorWithColorSet>();
				if (recolorable) {
					recolorable.Recolor(shipColors);
				}
			}
		}

		if (!playerSpawn) {
			Debug.Log("FAILED ASSERT: crash room with no player spawn!");
		}
	}

	//--------------------------------------------------------------

	private GameObject CrashSitePrefabForModelName(string aModelName) {
		// Returns the first prefab whose model name matches. With no match it falls back to the
		// first prefab and logs a warning; with an empty array it returns null.
		if (0 >= crashSitePrefabs.Length) {
			Debug.Log("WARNING: no crash site prefabs provided :(!");
			return null;
		}
		bool found = false;
		CrashSite site = crashSitePrefabs[0];
		foreach (var s in crashSitePrefabs) {
			if (s.ShipModelName() == aModelName) {
				site = s;
				found = true;
				break;
			}
		}
		if (!found) {
			Debug.Log("WARNING: didn't find crash site using " + aModelName);
		}
		return site.gameObject;
	}

	//--------------------------------------------------------------

	private void InitCrystalRoom(PlanetRoom aCrystalRoom) {
		// Only the first Crystal point is used. If the room has none, crystalSpawn stays null and
		// no crystal appears.
		crystalSpawn = null;
		PlanetItemSpawnPoint[] spawns = aCrystalRoom.Spawns();
		foreach (var s in spawns) {
			if (PlanetItemSpawnPoint.Type.Crystal == s.SpawnType()) {
				crystalSpawn = s;
				SpawnCrystal();
				break;
			}
		}
	}

	//--------------------------------------------------------------

	public void SpawnCrystal() {
		// Public so a crystal can be spawned again later at the stored point; the crystal is
		// parented under the level transform.
		if (crystalSpawn)  {
			GameObject crystalObj = (GameObject)Instantiate(crystalPrefab, crystalSpawn.transform.position, Quaternion.identity);
			crystalObj.transform.parent = levelTransform;
		}
		else {
			Debug.Log("FAILED ASSERT: no crystal spawn found!");
		}
	}

	//--------------------------------------------------------------

	private void InstantiateDecorForRoom(PlanetRoom aRoom) {
		PlanetItemSpawnPoint[] spawns = aRoom.Spawns();
		foreach (var s in spawns) {
			if (PlanetItemSpawnPoint.Type.Plant == s.SpawnType()) {
				// Each Plant point gets a plant with a 1 in 2 chance. The plant is turned to a
				// random whole-degree yaw from -180 to 179.
				if (0 < Random.Range(0, 2)) {
					GameObject decorObj = (GameObject)Instantiate(style.PlantPrefabs().RandomPrefab(), s.transform.position, Quaternion.identity);
					Vector3 decorAngles = decorObj.transform.eulerAngles;
					decorAngles.y = Random.Range(-180, 180);
					decorObj.transform.eulerAngles = decorAngles;
					decorObj.transform.parent = aRoom.transform;
				}
			}
		}
	}

	//--------------------------------------------------------------

	private void InstantiateLevelItemsForRoom(PlanetRoom aRoom, GameObject aMonsterPrefab, ColorSet aMonsterColors) {
		LevelItemSpawnPoint[] itemSpawns = aRoom.ItemSpawns();
		foreach (var s in itemSpawns) {
			if (LevelItemSpawnPoint.Type.Monster == s.SpawnType()) {
				// Monsters never spawn in the crash room and only where the spawn point allows it.
				// Crates and food always spawn at their points.
				if ((aRoom != crashRoom) && (s.ShouldSpawn())) {
					GameObject monsterObj = (GameObject)Instantiate(aMonsterPrefab, s.transform.position, Quaternion.identity);
					RecolorWithColorSet recolorable = monsterObj.GetComponent<RecolorWithColorSet>();
					if (recolorable) {
						recolorable.Recolor(aMonsterColors);
					}
					monsterObj.transform.parent = levelTransform;
				}
			}
			else if (LevelItemSpawnPoint.Type.Container == s.SpawnType()) {
				GameObject crateObj = (GameObject)Instantiate(cratePrefabs.RandomPrefab(), s.transform.position, Quaternion.identity);
				crateObj.transform.parent = levelTransform;
			}
			else if (LevelItemSpawnPoint.Type.Food == s.SpawnType()) {
				GameObject foodObj = (GameObject)Instantiate(foodPrefabs.RandomPrefab(), s.transform.position, Quaternion.identity);
				foodObj.transform.parent = levelTransform;
			}
		}
	}

	//--------------------------------------------------------------

	private PlanetRoom InstantiateForRoomType(RoomType aType) {
		PlanetRoom ret = null;
		switch (aType) {
			case RoomType.RoomNESW: ret = InstantiateRoomFromPool(roomsNESW); break;
			case RoomType.HallNS: ret = InstantiateRoomFromPool(hallsNS); break;
			case RoomType.HallEW: ret = InstantiateRoomFromPool(hallsEW); break;
			case RoomType.HallNE: ret = InstantiateRoomFromPool(hallsNE); break;
			case RoomType.HallNW: ret = InstantiateRoomFromPool(hallsNW); break;
			case RoomType.HallSE: ret = InstantiateRoomFromPool(hallsSE); break;
			case RoomType.HallSW: ret = InstantiateRoomFromPool(hallsSW); break;
			case RoomType.HallNES: ret = InstantiateRoomFromPool(hallsNES); break;
			case RoomType.HallNSW: ret = InstantiateRoomFromPool(hallsNSW); break;
			case RoomType.HallNEW: ret = InstantiateRoomFromPool(hallsNEW); break;
			case RoomType.HallESW: ret = InstantiateRoomFromPool(hallsESW); break;
			case RoomType.HallNESW: ret = InstantiateRoomFromPool(hallsNESW); break;
		}

		// A None cell gives null without a warning; any other type that produced no room is
		// logged.
		if ((ret == null) && (RoomType.None != aType)) {
			Debug.Log("WARNING: no room instantiated!");
		}

		return ret;
	}

	//--------------------------------------------------------------

	private PlanetRoom InstantiateRoomFromPool(RandomPrefabPool aPool) {
		// The room is created at the generator's position, and the caller then moves it to its
		// grid cell.
		return ((GameObject)Instantiate(aPool.RandomPrefab(), transform.position, Quaternion.identity)).GetComponent<PlanetRoom>();
	}
}

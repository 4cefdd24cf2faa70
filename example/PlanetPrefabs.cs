using UnityEngine;
using static SceneKit;

/// <summary>
/// The prefabs a planet is built from: rooms 20 units square like the ship's, open on every side,
/// and the wreck of each ship model.
/// </summary>
internal static class PlanetPrefabs
{
	/// <summary>
	/// A room serves as the crash room (the player stands at its centre, the wreck to the east),
	/// the crystal room, or a room with a monster, a crate and food.
	/// </summary>
	public static GameObject Room()
	{
		GameObject theRoom = Obj("PlanetRoom");
		theRoom.AddComponent<PlanetRoom>();
		Floor(theRoom.transform, "Ground", 0, new Vector3(20, 1, 20), "ground");
		PlanetSpawn(theRoom, "PlayerSpawn", PlanetItemSpawnPoint.Type.Player, new Vector3(0, 0, 0));
		PlanetSpawn(theRoom, "CrashSpawn", PlanetItemSpawnPoint.Type.Crash, new Vector3(6, 0, 0));
		PlanetSpawn(theRoom, "CrystalSpawn", PlanetItemSpawnPoint.Type.Crystal, new Vector3(-5, 0.1f, 5));
		PlanetSpawn(theRoom, "PlantSpawn1", PlanetItemSpawnPoint.Type.Plant, new Vector3(-7, 0, -7));
		PlanetSpawn(theRoom, "PlantSpawn2", PlanetItemSpawnPoint.Type.Plant, new Vector3(7, 0, 7));
		ItemSpawn(theRoom, "MonsterSpawn", LevelItemSpawnPoint.Type.Monster, new Vector3(5, 0.1f, -5), 0.75f);
		ItemSpawn(theRoom, "CrateSpawn", LevelItemSpawnPoint.Type.Container, new Vector3(-5, 0.1f, -5), 1);
		ItemSpawn(theRoom, "FoodSpawn", LevelItemSpawnPoint.Type.Food, new Vector3(0, 0.1f, -6), 1);
		return Prefab(theRoom);
	}

	/// <summary>
	/// A hall of the given shape; the planet's grid runs along negative x and z.
	/// </summary>
	public static GameObject PlanetHall(string aShape)
	{
		GameObject theHall = Hall("PlanetHall", aShape, -1, "ground");
		theHall.AddComponent<PlanetRoom>();
		return Prefab(theHall);
	}

	/// <summary>
	/// A wreck in the hull colours of the ship that crashed.
	/// </summary>
	public static CrashSite CrashSite(string aModelName)
	{
		GameObject theSite = Obj("CrashSite-" + aModelName);
		CrashSite theCrashSite = theSite.AddComponent<CrashSite>();
		Set(theCrashSite, "shipModelName", aModelName);
		Block(theSite.transform, "Wreck", new Vector3(0, 1, 0), new Vector3(3, 2, 5), "hull");
		Look(Obj("Trim", theSite.transform, new Vector3(0, 2.2f, 0)), "trim");
		theSite.AddComponent<RecolorWithColorSet>();
		Prefab(theSite);
		return theCrashSite;
	}

	private static void PlanetSpawn(GameObject aRoom, string aName, PlanetItemSpawnPoint.Type aType, Vector3 aPos)
	{
		Set(Obj(aName, aRoom.transform, aPos).AddComponent<PlanetItemSpawnPoint>(), "spawnType", aType);
	}
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using SpawnType = LevelItemSpawnPoint.Type;

/// <summary>
/// The title, a new game and the ship generator.
/// </summary>
public class ShipTests
{
	[Fact]
	public void TitleShowsTheBestAndTheSameSeedBuildsTheSameShip()
	{
		Play.Title();
		Play.Type("space", "wait 0.1");
		string theFirst = Layout(GameManager.instance.ShipGen());

		PlayerPrefs.SetInt("mostShipsCaptained", 4);
		Engine.LoadScene("title");
		Play.Type("");
		Assert.True(Play.Printed("most ships captained: 4"));
		Assert.Equal(2, PlayerPrefs.GetInt("nextSeed"));
		Play.Type("space", "wait 0.1");
		Assert.NotEqual(theFirst, Layout(GameManager.instance.ShipGen()));

		PlayerPrefs.SetInt("nextSeed", 0);
		Engine.LoadScene("title");
		Play.Type("space", "wait 0.1");
		Assert.Equal(theFirst, Layout(GameManager.instance.ShipGen()));
		Play.NoErrors();
	}

	[Fact]
	public void EscapeOnTheTitleQuits()
	{
		Play.Title();
		Play.Type("escape", "wait 0.1");
		Assert.True(Engine.quitRequested);
		Assert.False(Play.Printed("[scene] game"));
	}

	[Fact]
	public void NewGameBuildsTheStartingShipAndHandsItToThePlayer()
	{
		// Seed 2 rolls both a critter and a crate.
		NewGame(2);
		// The frame in which GameInit builds the ship, before anything has moved far.
		Play.Type("");
		ShipLevelGeneration theGen = GameManager.instance.ShipGen();
		Transform theLevel = theGen.LevelTransform();
		LevelItemSpawnPoint[] theSpawns = theLevel.GetComponentsInChildren<LevelItemSpawnPoint>();
		Critter[] theCritters = theLevel.GetComponentsInChildren<Critter>();
		LootCrateBreakWhenThrown[] theCrates = theLevel.GetComponentsInChildren<LootCrateBreakWhenThrown>();
		Assert.NotEmpty(theCritters);
		Assert.NotEmpty(theCrates);
		Assert.All(theCritters, c => Assert.True(NearSpawn(theSpawns, SpawnType.Critter, c.transform.position)));
		Assert.All(theCrates, c => Assert.True(NearSpawn(theSpawns, SpawnType.Container, c.transform.position)));

		Play.Type("wait 0.1");
		ShipBridge theBridge = theLevel.GetComponentInChildren<ShipBridge>();
		Assert.Contains(theLevel.GetComponentsInChildren<ShipRoom>(), r => r.name.StartsWith("TeleporterRoom"));
		foreach (ShipRoom theRoom in theLevel.GetComponentsInChildren<ShipRoom>()) {
			if (theRoom.name.StartsWith("Hall")) {
				continue;
			}
			int theSides = theRoom.GetComponent<ShipBridge>() ? 3 : 4;
			int theDoors = theRoom.GetComponentsInChildren<AutoSlidingDoor>().Length;
			RoomLabel[] theWalls = theRoom.GetComponentsInChildren<RoomLabel>();
			Assert.Equal(theSides, theDoors + theWalls.Length);
			Assert.All(theWalls, w => Assert.Equal(RoomName(theRoom), w.GetComponentInChildren<TMPro.TextMeshPro>().text));
		}
		Assert.All(theLevel.GetComponentsInChildren<RenderSwitch>(), t => Assert.Single(t.GetComponentsInChildren<Renderer>(), r => r.enabled));

		ColorSet theDetail = theGen.DetailColors();
		Assert.Same(theGen.ColorSource().DetailColorsForKey(theGen.OutsideColors()), theDetail);
		foreach (Renderer theRenderer in theLevel.GetComponentsInChildren<Renderer>()) {
			foreach (Material theMaterial in theRenderer.sharedMaterials.Where(m => m.name == "floor" || m.name == "wall" || m.name == "door")) {
				Assert.Equal(theDetail.ColorForName(theMaterial.name), theMaterial.color);
			}
		}
		Assert.Equal(Color.black, Camera.main.backgroundColor);

		Assert.Equal(theBridge.transform.position + Vector3.up, GameManager.instance.Player().transform.position);
		Assert.Equal(Team.Player, theGen.ShipTeam());
		Assert.All(theCritters, c => Assert.True(c.CritterTeam() == Team.Player && c.GetComponent<Damageable>().DamageTeam() == Team.Player));
		Assert.True(Play.Printed("[sound] music-friendly-ship"));
		Assert.True(Play.Printed("1 ships captained"));
		Play.NoErrors();
	}

	[Fact]
	public void SecondShipIsNeutralAndSwapToBackupBringsTheFirstBack()
	{
		// Seed 3's second ship has a critter.
		NewGame(3);
		Play.Type("wait 0.1");
		ShipLevelGeneration theGen = GameManager.instance.ShipGen();
		Transform theFirst = theGen.LevelTransform();
		Viewscreen theFirstScreen = theGen.BridgeViewscreen();
		Vector3 theBridgeSpawn = theGen.BridgePlayerSpawnPos();
		Vector3 theTeleporterSpawn = theGen.TeleporterPlayerSpawnPos();
		ColorSet theColors = theGen.OutsideColors();
		ColorSet theDetail = theGen.DetailColors();

		string theFirstModel = theGen.OutsideModelName();
		// The new bridge's screen is scaled; the background copied onto it keeps its own scale.
		Play.Field<RandomPrefabPool>(theGen, "bridgePrefabs").prefabs[0].GetComponentInChildren<Viewscreen>().transform.localScale = new Vector3(2, 2, 2);
		theGen.Generate("ship-allied2");
		// The new bridge sees the same planet, and the first ship beside it, from the start.
		SpaceView theSpace = theGen.BridgeViewscreen().Space();
		Assert.Equal(Vector3.one, Play.Field<SpaceViewBackground>(theSpace, "viewBg").transform.localScale);
		Assert.NotSame(theFirstScreen, theGen.BridgeViewscreen());
		Assert.Same(theFirstScreen.Space().PlanetColors(), theSpace.PlanetColors());
		Assert.Same(theColors, theSpace.ShipColors());
		// Its Start keeps the copy.
		Play.Type("wait 0.1");
		Assert.Same(theFirstScreen.Space().PlanetColors(), theSpace.PlanetColors());

		Transform theSecond = theGen.LevelTransform();
		Assert.NotSame(theFirst, theSecond);
		Assert.Equal(1, GameManager.instance.CaptainedShipCount());
		Assert.Equal(Team.Neutral, theGen.ShipTeam());
		Assert.Equal(Team.Player, theGen.BackupShipTeam());
		Assert.NotEmpty(theSecond.GetComponentsInChildren<Critter>());
		Assert.All(theSecond.GetComponentsInChildren<Critter>(), c => Assert.Equal(Team.Neutral, c.CritterTeam()));
		Assert.All(theFirst.GetComponentsInChildren<Critter>(), c => Assert.Equal(Team.Player, c.CritterTeam()));
		Assert.NotEqual(theBridgeSpawn, theGen.BridgePlayerSpawnPos());

		theGen.SwapToBackup();
		Assert.Same(theFirst, theGen.LevelTransform());
		Assert.Equal(Team.Player, theGen.ShipTeam());
		Assert.Equal(theBridgeSpawn, theGen.BridgePlayerSpawnPos());
		Assert.Equal(theTeleporterSpawn, theGen.TeleporterPlayerSpawnPos());
		Assert.Same(theFirstScreen, theGen.BridgeViewscreen());
		Assert.Same(theColors, theGen.OutsideColors());
		Assert.Same(theDetail, theGen.DetailColors());
		Assert.Equal(theFirstModel, theGen.OutsideModelName());
		// Each bridge keeps its own ship's model.
		theGen.SwapToBackup();
		Assert.Equal("ship-allied2", theGen.OutsideModelName());
		Play.NoErrors();
	}

	/// <summary>
	/// LevelGeneration finds neighbours with List.Contains on new GridCoords, so this needs
	/// GridCoord to compare by value. The start's halls, one per shape, have floor only toward
	/// the sides their shape names.
	/// </summary>
	[Fact]
	public void HallsAndDoorsOpenExactlyTowardNeighboursFromBridgeToTeleporter()
	{
		// Seed 6's ship has halls of three three-way shapes and the four-way one.
		NewGame(6);
		Play.Type("wait 0.1");
		ShipLevelGeneration theGen = GameManager.instance.ShipGen();

		var theCells = theGen.LevelTransform().GetComponentsInChildren<ShipRoom>().ToDictionary(r => (r.Coord().x, r.Coord().y));
		Assert.Contains(theCells.Values, r => r.name.StartsWith("Hall"));
		foreach (var theCell in theCells) {
			for (int d = 0; d < 4; d++) {
				ShipRoom theNeighbour;
				theCells.TryGetValue(Step(theCell.Key, d), out theNeighbour);
				// Nothing opens south onto the bridge, whose north side is its viewscreen wall.
				bool theExpected = theNeighbour != null && !(d == 2 && theNeighbour.GetComponent<ShipBridge>());
				Assert.Equal(theExpected, Opens(theCell.Value, d));
			}
		}

		// Walk the openings from the bridge; the teleporter room must be reached.
		ShipRoom theBridge = theCells.Values.First(r => r.GetComponent<ShipBridge>());
		HashSet<(int, int)> theSeen = new HashSet<(int, int)> { (theBridge.Coord().x, theBridge.Coord().y) };
		Queue<(int, int)> theQueue = new Queue<(int, int)>(theSeen);
		while (theQueue.Count > 0) {
			(int, int) theAt = theQueue.Dequeue();
			for (int d = 0; d < 4; d++) {
				if (Opens(theCells[theAt], d) && theSeen.Add(Step(theAt, d))) {
					theQueue.Enqueue(Step(theAt, d));
				}
			}
		}
		Assert.Equal(theCells.Count, theSeen.Count);
		Play.NoErrors();
	}

	/// <summary>
	/// Over two captained ships critters grow likelier up to 0.9 and crates rarer down to 0.1;
	/// wall containers stay as they are.
	/// </summary>
	[Fact]
	public void SpawnChancesShiftWithShipsCaptained()
	{
		Play.NewGame();
		LevelItemSpawnPoint theCritter = Spawn(SpawnType.Critter, 0.75f);
		LevelItemSpawnPoint theCrate = Spawn(SpawnType.Container, 0.75f);
		LevelItemSpawnPoint theWall = Spawn(SpawnType.WallContainer, 0.5f);

		// Two ships keep the chances as set.
		GameManager.instance.IncrementCaptainedShipCount();
		AssertRate(0.75f, theCritter);
		AssertRate(0.75f, theCrate);

		// Four ships: 0.2 more for critters, capped at 0.9; 0.2 less for crates.
		GameManager.instance.IncrementCaptainedShipCount();
		GameManager.instance.IncrementCaptainedShipCount();
		AssertRate(0.9f, theCritter);
		AssertRate(0.55f, theCrate);
		AssertRate(0.5f, theWall);

		for (int i = 0; i < 6; i++) {
			GameManager.instance.IncrementCaptainedShipCount();
		}
		AssertRate(0.1f, theCrate);
	}

	[Fact]
	public void PickRandomColorsBesidesNeverGivesTheSetItWasGiven()
	{
		Play.NewGame();
		ColorSetSource theSource = GameManager.instance.ShipGen().ColorSource();
		HashSet<ColorSet> theSeen = new HashSet<ColorSet>();
		for (int i = 0; i < 60; i++) {
			ColorSet theGiven = theSource.Colors();
			theSource.PickRandomColorsBesides(theGiven);
			Assert.NotSame(theGiven, theSource.Colors());
			theSeen.Add(theSource.Colors());
		}
		// Every set of the scene's pool of three comes up, and nothing else.
		Assert.Equal(3, theSeen.Count);
		Assert.DoesNotContain(null, theSeen);
	}

	// The game scene loaded with the given seed, not yet started.
	private static void NewGame(int aSeed)
	{
		Play.Title();
		PlayerPrefs.SetInt("nextSeed", aSeed);
		Engine.LoadScene("title");
		Play.Type("", "space");
	}

	// The grid size and which room stands in each cell.
	private static string Layout(ShipLevelGeneration aGen)
	{
		System.Array theGrid = Play.Field<System.Array>(aGen, "levelGrid");
		IEnumerable<string> theRooms = aGen.LevelTransform().GetComponentsInChildren<ShipRoom>().Select(r => r.Coord().x + "," + r.Coord().y + " " + r.name).OrderBy(s => s);
		return theGrid.GetLength(0) + ": " + string.Join("; ", theRooms);
	}

	private static string RoomName(ShipRoom aRoom)
	{
		return Play.Field<string>(aRoom, "roomName");
	}

	private static bool NearSpawn(LevelItemSpawnPoint[] aSpawns, SpawnType aType, Vector3 aPos)
	{
		return aSpawns.Any(s => s.SpawnType() == aType && Vector3.Distance(s.transform.position, aPos) < 0.5f);
	}

	// Directions 0-3 are N, E, S, W.
	private static (int, int) Step((int, int) aCell, int aDir)
	{
		return (aCell.Item1 + (aDir == 1 ? 1 : aDir == 3 ? -1 : 0), aCell.Item2 + (aDir == 0 ? 1 : aDir == 2 ? -1 : 0));
	}

	/// <summary>
	/// A hall opens where its floor reaches the side; a room where it has a door.
	/// </summary>
	private static bool Opens(ShipRoom aRoom, int aDir)
	{
		// Doors stand on the room's edges, 10 from its centre.
		Vector3 theDir = new Vector3(Step((0, 0), aDir).Item1, 0, Step((0, 0), aDir).Item2);
		Vector3 theSide = aRoom.transform.position + 10 * theDir;
		if (aRoom.name.StartsWith("Hall")) {
			return Physics.Raycast(theSide - theDir + Vector3.up, Vector3.down, 2, 1 << 9);
		}
		return aRoom.GetComponentsInChildren<AutoSlidingDoor>().Any(d => Vector3.Distance(d.transform.position, theSide) < 1);
	}

	private static LevelItemSpawnPoint Spawn(SpawnType aType, float aChance)
	{
		LevelItemSpawnPoint theSpawn = new GameObject("Spawn").AddComponent<LevelItemSpawnPoint>();
		SceneKit.Set(theSpawn, "spawnType", aType);
		SceneKit.Set(theSpawn, "spawnChance", aChance);
		return theSpawn;
	}

	/// <summary>
	/// 2000 rolls: 0.04 is about four deviations.
	/// </summary>
	private static void AssertRate(float aChance, LevelItemSpawnPoint aSpawn)
	{
		int theCount = 0;
		for (int i = 0; i < 2000; i++) {
			theCount += aSpawn.ShouldSpawn() ? 1 : 0;
		}
		Assert.InRange(theCount / 2000f, aChance - 0.04f, aChance + 0.04f);
	}
}

using UnityEngine;
using static SceneKit;

/// <summary>
/// The prefabs a ship is built from. Rooms are 20 units square with their centre at the origin
/// and their floor's top at 0; wall anchors sit on the edges, turned so a wall's inside faces
/// the room.
/// </summary>
internal class ShipPrefabs
{
	public GameObject bridge;
	public GameObject teleporterRoom;
	public GameObject quarters;
	public GameObject wall;
	public GameObject door;

	/// <summary>
	/// Where the bridge's controls stand, from the bridge's centre (the player spawns 1 above
	/// it): a row at z 4, 3 apart, so each is in reach (3 from the eye) alone.
	/// </summary>
	public static readonly string[] sControlMessages = new string[] { "LookAround", "ZoomIn", "ZoomOut", "Warp", "TogglePower", "Crash" };
	public static readonly string[] sControlLabels = new string[] { "look around", "zoom in", "zoom out", "warp", "power off", "crash" };
	public static Vector3 ControlPos(int aIndex)
	{
		return new Vector3(-7.5f + 3 * aIndex, 1.5f, 4);
	}

	public ShipPrefabs(Palette aPalette, GameObject aPlanetStyles, GameObject aPlant)
	{
		bridge = BuildBridge(aPalette, aPlanetStyles, aPlant);
		teleporterRoom = Prefab(Room("TeleporterRoom", "teleporter", true));
		quarters = BuildQuarters();
		wall = BuildWall();
		door = BuildDoor();
	}

	private static GameObject Room(string aName, string aRoomName, bool aNorthAnchor)
	{
		GameObject theRoom = Obj(aName);
		ShipRoom theShipRoom = theRoom.AddComponent<ShipRoom>();
		Set(theShipRoom, "roomName", aRoomName);
		Floor(theRoom.transform, "Floor", 0, new Vector3(20, 1, 20), "floor");
		if (aNorthAnchor) {
			Set(theShipRoom, "nWallTransform", Anchor(theRoom, "WallN", new Vector3(0, 0, 10), 0));
		}
		Set(theShipRoom, "eWallTransform", Anchor(theRoom, "WallE", new Vector3(10, 0, 0), 90));
		Set(theShipRoom, "sWallTransform", Anchor(theRoom, "WallS", new Vector3(0, 0, -10), 180));
		Set(theShipRoom, "wWallTransform", Anchor(theRoom, "WallW", new Vector3(-10, 0, 0), 270));
		return theRoom;
	}

	private static Transform Anchor(GameObject aRoom, string aName, Vector3 aPos, float aYaw)
	{
		Transform theAnchor = Obj(aName, aRoom.transform, aPos).transform;
		theAnchor.localRotation = Quaternion.Euler(0, aYaw, 0);
		return theAnchor;
	}

	/// <summary>
	/// A side room with a critter, a crate and a wall container to spawn, and a locker that a
	/// key opens.
	/// </summary>
	private static GameObject BuildQuarters()
	{
		GameObject theRoom = Room("Quarters", "quarters", true);
		ItemSpawn(theRoom, "CritterSpawn", LevelItemSpawnPoint.Type.Critter, new Vector3(4, 0.1f, 4), 0.75f);
		ItemSpawn(theRoom, "CrateSpawn", LevelItemSpawnPoint.Type.Container, new Vector3(-4, 0.1f, -4), 0.75f);
		ItemSpawn(theRoom, "WallContainerSpawn", LevelItemSpawnPoint.Type.WallContainer, new Vector3(0, 1, 9), 1);

		GameObject theLocker = Obj("Locker", theRoom.transform, new Vector3(-7, 1.5f, 7));
		Lock theLock = theLocker.AddComponent<Lock>();
		MakeInteractive(theLocker, null, null, null, null);
		// The bars go once the lock is open.
		GameObject theBars = Obj("LockerBars", theLocker.transform);
		RequirementUnlocked theUnlocked = theBars.AddComponent<RequirementUnlocked>();
		Set(theUnlocked, "reqLock", theLock);
		HideIfRequirementMet theHider = theBars.AddComponent<HideIfRequirementMet>();
		Set(theHider, "hidden", Look(theBars, "locker-bars"));
		Set(theHider, "requirement", theUnlocked);
		return Prefab(theRoom);
	}

	/// <summary>
	/// A hall of the given shape, with no walls.
	/// </summary>
	public static GameObject ShipHall(string aShape)
	{
		GameObject theHall = Hall("Hall", aShape, 1, "floor");
		Set(theHall.AddComponent<ShipRoom>(), "roomName", "hall");
		return Prefab(theHall);
	}

	private static GameObject BuildWall()
	{
		GameObject theWall = Obj("Wall");
		RoomLabel theLabel = theWall.AddComponent<RoomLabel>();
		Block(theWall.transform, "Panel", new Vector3(0, 2, 0), new Vector3(20, 4, 0.5f), "wall");
		Set(theLabel, "textMesh", Text(Obj("RoomLabel", theWall.transform, new Vector3(0, 2.5f, -0.3f)), ""));
		// One of two trims shows on each wall.
		GameObject theTrims = Obj("Trims", theWall.transform, new Vector3(0, 0.5f, -0.3f));
		Renderer[] theVariants = new Renderer[] { Look(Obj("TrimLow", theTrims.transform), "door"), Look(Obj("TrimHigh", theTrims.transform, new Vector3(0, 3, 0)), "door") };
		Set(theTrims.AddComponent<RenderSwitch>(), "switchedRenderers", theVariants);
		theTrims.AddComponent<RecolorWithColorSet>();
		return Prefab(theWall);
	}

	/// <summary>
	/// A wall with a 4 wide gap and a panel in it that slides up out of the way.
	/// </summary>
	private static GameObject BuildDoor()
	{
		GameObject theDoor = Obj("Door");
		AutoSlidingDoor theSlider = theDoor.AddComponent<AutoSlidingDoor>();
		Block(theDoor.transform, "FrameLeft", new Vector3(-6, 2, 0), new Vector3(8, 4, 0.5f), "wall");
		Block(theDoor.transform, "FrameRight", new Vector3(6, 2, 0), new Vector3(8, 4, 0.5f), "wall");
		GameObject thePanel = Block(theDoor.transform, "Panel", new Vector3(0, 1.5f, 0), new Vector3(4, 3, 0.3f), "door");
		Set(theSlider, "panel", thePanel.transform);
		return Prefab(theDoor);
	}

	/// <summary>
	/// The bridge opens east, south and west only (a RoomESW): its north side is the wall the
	/// viewscreen hangs on. The controls stand in a row before it; see ControlPos.
	/// </summary>
	private static GameObject BuildBridge(Palette aPalette, GameObject aPlanetStyles, GameObject aPlant)
	{
		GameObject theBridge = Room("Bridge", "bridge", false);
		theBridge.AddComponent<ShipBridge>();
		Block(theBridge.transform, "ViewscreenWall", new Vector3(0, 2, 10), new Vector3(20, 4, 0.5f), "wall");

		// Walking in captures the ship; the starting ship's trigger is cancelled. It is a pad on
		// the floor, under the shots that cross the bridge, and on the Ignore Raycast layer, so it
		// hides nothing from the critters' wall and sight checks.
		GameObject theTrigger = Obj("CaptureTrigger", theBridge.transform, new Vector3(0, 0.1f, 0));
		theTrigger.layer = 2;
		BoxCollider theTriggerBox = theTrigger.AddComponent<BoxCollider>();
		theTriggerBox.isTrigger = true;
		theTriggerBox.size = new Vector3(18, 0.2f, 18);
		theTrigger.AddComponent<CaptureShipBridgeOnTrigger>();

		Transform thePools = Obj("Pools", theBridge.transform).transform;
		GameObject theScreen = Obj("Viewscreen", theBridge.transform, new Vector3(0, 3, 9.5f));
		Viewscreen theViewscreen = theScreen.AddComponent<Viewscreen>();
		SpaceView theSpace = Obj("SpaceView", theScreen.transform).AddComponent<SpaceView>();
		ShipZoomView theShipZoom = BuildShipZoom(theScreen, aPalette);
		PlanetZoomView thePlanetZoom = BuildPlanetZoom(theScreen, thePools, aPalette, aPlanetStyles, aPlant);
		ScreenSaverView theSaver = Obj("ScreenSaverView", theScreen.transform).AddComponent<ScreenSaverView>();
		GameObject theSaverArt = Obj("ScreenSaver");
		Look(theSaverArt, "screensaver");
		Set(theSaver, "screenSaverPrefabs", Pool(thePools, "ScreenSavers", Prefab(theSaverArt)));

		Set(theSpace, "planetZoomView", thePlanetZoom);
		Set(theSpace, "shipZoomView", theShipZoom);
		Set(theSpace, "spacePrefabs", Pool(thePools, "SpaceBackgrounds", BuildSpaceBackground()));
		Set(theSpace, "shipPrefabs", Pool(thePools, "ViewscreenShips", ViewscreenShip("ship-allied1"), ViewscreenShip("ship-allied2")));
		GameObject thePlanet = Obj("ViewscreenPlanet");
		Look(thePlanet, "planet-land", "planet-sea");
		thePlanet.AddComponent<RecolorWithColorSet>();
		Set(theSpace, "planetPrefabs", Pool(thePools, "ViewscreenPlanets", Prefab(thePlanet)));
		Set(theSpace, "planetColorSets", aPalette.planetPool);

		Set(theViewscreen, "spaceView", theSpace);
		Set(theViewscreen, "planetZoomView", thePlanetZoom);
		Set(theViewscreen, "shipZoomView", theShipZoom);
		Set(theViewscreen, "screenSaverView", theSaver);

		GameObject theCrasher = Obj("ShipCrasher", theBridge.transform);
		theCrasher.AddComponent<ShipCrasher>();
		for (int i = 0; i < sControlMessages.Length; i++) {
			GameObject theControl = Obj(sControlMessages[i] + "Control", theBridge.transform, ControlPos(i));
			GameObject theTarget = sControlMessages[i] == "Crash" ? theCrasher : theScreen;
			Interactive theInteractive = MakeInteractive(theControl, Actions(theControl.transform, "Actions", theTarget, sControlMessages[i]), sControlLabels[i], null, null);
			if (sControlMessages[i] == "TogglePower") {
				// The power control's label says what pressing it does, so the screen flips it.
				TMPro.TextMeshPro theLabel = theControl.GetComponentInChildren<TMPro.TextMeshPro>();
				theLabel.gameObject.name = "PowerLabel";
				ActionToggleLabel theToggle = theLabel.gameObject.AddComponent<ActionToggleLabel>();
				Set(theToggle, "label", theLabel);
				Set(theToggle, "firstText", "power off");
				Set(theToggle, "secondText", "power on");
				Set(theViewscreen, "powerLabelToggle", theToggle);
			}
		}
		return Prefab(theBridge);
	}

	/// <summary>
	/// The hailed ship's room behind a face that looks happy, sad or very sad.
	/// </summary>
	private static ShipZoomView BuildShipZoom(GameObject aScreen, Palette aPalette)
	{
		ShipZoomView theView = Obj("ShipZoomView", aScreen.transform).AddComponent<ShipZoomView>();
		GameObject theBackground = Obj("Background", theView.transform);
		Look(theBackground, "wall");
		Set(theView, "bgRecolor", theBackground.AddComponent<RecolorWithColorSet>());

		GameObject theDude = Obj("CommDude", theView.transform, new Vector3(0, -0.3f, -0.1f));
		Look(theDude, "skin");
		RandomRecolorOnStart theRecolor = theDude.AddComponent<RandomRecolorOnStart>();
		Set(theRecolor, "randomColorSets", new RandomColorSetPool[] { aPalette.critterPool });
		Set(theRecolor, "recolored", new RecolorWithColorSet[] { theDude.AddComponent<RecolorWithColorSet>() });
		Set(theView, "commDudeRecolor", theRecolor);
		Set(theView, "commFaceAnims", Anims(Obj("CommFace", theDude.transform, new Vector3(0, 0.4f, 0)), "happy", "sad", "sad-very"));
		return theView;
	}

	/// <summary>
	/// The planet close up: a background with spots for plants, in a style that suits the
	/// planet's colours.
	/// </summary>
	private static PlanetZoomView BuildPlanetZoom(GameObject aScreen, Transform aPools, Palette aPalette, GameObject aPlanetStyles, GameObject aPlant)
	{
		PlanetZoomView theView = Obj("PlanetZoomView", aScreen.transform).AddComponent<PlanetZoomView>();
		Set(theView, "rootTransform", Obj("Root", theView.transform).transform);
		Set(theView, "planetStylesObject", aPlanetStyles);
		Set(theView, "detailedColorSetsTable", aPalette.planetDetailTable);

		GameObject theBackground = Obj("PlanetZoomBackground");
		Look(theBackground, "ground", "planet-sky");
		theBackground.AddComponent<RecolorWithColorSet>();
		Set(theBackground.AddComponent<PlanetZoomViewBackground>(), "decorSpawns", new Transform[] {
			Obj("DecorSpot1", theBackground.transform, new Vector3(-1, -0.5f, 0)).transform,
			Obj("DecorSpot2", theBackground.transform, new Vector3(1, -0.5f, 0)).transform,
		});
		Set(theView, "planetBgPrefabs", Pool(aPools, "PlanetZoomBackgrounds", Prefab(theBackground)));
		return theView;
	}

	private static GameObject BuildSpaceBackground()
	{
		GameObject theBackground = Obj("SpaceBackground");
		Look(theBackground, "stars");
		SpaceViewBackground theView = theBackground.AddComponent<SpaceViewBackground>();
		Set(theView, "bgAnims", Anims(theBackground, "display-ship", "display-planet", "planet-crash"));
		Set(theView, "shipTransform", Obj("ShipAnchor", theBackground.transform, new Vector3(-1, 0, 0)).transform);
		Set(theView, "planetTransform", Obj("PlanetAnchor", theBackground.transform, new Vector3(1, 0, 0)).transform);
		return Prefab(theBackground);
	}

	private static GameObject ViewscreenShip(string aModelName)
	{
		GameObject theShip = Obj("ViewscreenShip-" + aModelName);
		Look(theShip, "hull", "trim");
		theShip.AddComponent<RecolorWithColorSet>();
		Set(theShip.AddComponent<ViewscreenShip>(), "modelName", aModelName);
		return Prefab(theShip);
	}
}

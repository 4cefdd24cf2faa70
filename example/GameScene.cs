using UnityEngine;
using TMPro;
using static SceneKit;

/// <summary>
/// The game: managers, the player, the ship and planet generators with every prefab they build
/// from, and GameInit, which builds the first ship once everything has started. The planet test
/// scene holds the same and PlanetGenTestRig.
/// </summary>
public static class GameScene
{
	public static void Build()
	{
		Build(false);
	}

	public static void BuildPlanetTest()
	{
		Build(true);
	}

	private static void Build(bool aPlanetTest)
	{
		BeginScene();
		// Created first, since everything else registers with them when it wakes or starts.
		GameObject theManagers = Obj("GameManager");
		theManagers.AddComponent<GameManager>();
		theManagers.AddComponent<EnemyManager>();
		theManagers.AddComponent<InteractivesManager>();
		theManagers.AddComponent<RandomSeedInit>();

		Palette thePalette = new Palette(Obj("Colors").transform);
		BuildMusic();
		BuildCaptainSounds();
		// One ocean under both levels: black under a ship, the planet's colour under a planet.
		GameObject theOcean = Obj("Ocean", null, new Vector3(0, -4, 0));
		theOcean.transform.localScale = new Vector3(400, 1, 400);
		Look(theOcean, "ocean");
		RecolorWithColorSet theOceanRecolor = theOcean.AddComponent<RecolorWithColorSet>();
		BuildPlayer();

		GameObject thePlant = Obj("Plant");
		Look(thePlant, "plant");
		thePlant.AddComponent<RecolorWithColorSet>();
		Prefab(thePlant);
		GameObject theStyles = BuildPlanetStyles(thePalette, thePlant);
		ItemPrefabs theItems = new ItemPrefabs();
		BuildShipGeneration(thePalette, theItems, new ShipPrefabs(thePalette, theStyles, thePlant), theOcean.GetComponent<Renderer>());
		PlanetLevelGeneration thePlanetGen = BuildPlanetGeneration(thePalette, theItems, theOceanRecolor);

		// Last, so the generators and the player have registered before it starts.
		Obj("GameInit").AddComponent<GameInit>();
		if (!aPlanetTest) {
			return;
		}
		// Beside GameInit, since critters look for the ship's doors: the first style's planet,
		// rebuilt every few seconds.
		PlanetGenTestRig theRig = Obj("PlanetGenTestRig").AddComponent<PlanetGenTestRig>();
		Set(theRig, "levelGen", thePlanetGen);
		Set(theRig, "style", theStyles.GetComponent<PlanetStyle>());
		Set(theRig, "detailColors", thePalette.planetDetailTable.ValueForKey(thePalette.planetColors[0]));
		Set(theRig, "secsBwGens", 3f);
	}

	private static void BuildMusic()
	{
		GameObject theMusic = Obj("Music");
		theMusic.AddComponent<AudioSource>();
		MusicPlayer thePlayer = theMusic.AddComponent<MusicPlayer>();
		Set(thePlayer, "friendlyShipMusic", Clip("music-friendly-ship", 120));
		Set(thePlayer, "enemyShipMusic", Clip("music-enemy-ship", 120));
		Set(thePlayer, "planetMusics", new AudioClip[] { Clip("music-planet", 120) });
	}

	/// <summary>
	/// Clips no longer than the one second an option's cooldown lasts, so one always fits.
	/// </summary>
	private static void BuildCaptainSounds()
	{
		GameObject theSounds = Obj("CaptainSounds");
		theSounds.AddComponent<AudioSource>();
		RandomAudioClipPool theClips = ClipPool(theSounds.transform, "Clips", Clip("captain-hup", 0.4f), Clip("captain-hmm", 0.8f), Clip("captain-aye", 1));
		Set(theSounds.AddComponent<CaptainSounds>(), "clips", theClips);
	}

	/// <summary>
	/// The player's body turns left and right, the camera child at eye height looks up and down
	/// and carries the hands, the screen blocker and the texts in front of it. The pause menu
	/// turns their input off.
	/// </summary>
	private static void BuildPlayer()
	{
		// Away from where the ship is built, so nothing there hears the captain before GameInit
		// puts the player on the bridge.
		GameObject thePlayer = Obj("Player", null, new Vector3(0, 1, -30));
		thePlayer.AddComponent<CharacterMotor>();
		FPSInputController theInput = thePlayer.AddComponent<FPSInputController>();
		MouseLook theBodyLook = thePlayer.AddComponent<MouseLook>();
		theBodyLook.axes = MouseLook.RotationAxes.MouseX;
		PlayerGameLogic theLogic = thePlayer.AddComponent<PlayerGameLogic>();
		PlayerHands theHands = thePlayer.AddComponent<PlayerHands>();
		PlayerInteractions theInteractions = thePlayer.AddComponent<PlayerInteractions>();
		Damageable theHealth = thePlayer.AddComponent<Damageable>();
		Set(theHealth, "team", Team.Player);
		Set(theHealth, "maxHealth", 5);
		// The position is the middle of a body 2 high.
		thePlayer.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		thePlayer.AddComponent<GroundTracker>();
		// Falling off a ship level at y 0 trips it on the way down.
		Set(thePlayer.AddComponent<YPosAlarm>(), "minYPos", -10f);
		thePlayer.AddComponent<PlayerCursor>();

		GameObject theCamera = Obj("Camera", thePlayer.transform, new Vector3(0, 0.7f, 0));
		theCamera.AddComponent<Camera>();
		MouseLook theCameraLook = theCamera.AddComponent<MouseLook>();
		theCameraLook.axes = MouseLook.RotationAxes.MouseY;

		GameObject theHandsObject = Obj("Hands", theCamera.transform, new Vector3(0, -0.3f, 0.3f));
		Set(theHands, "handAnims", Anims(theHandsObject, "idle", "walk", "carry", "throw", "interact-controls1", "interact-controls2"));
		Set(theHands, "handRotLock", theHandsObject.AddComponent<RotationLocker>());
		Set(theHands, "rightHandCarryTr", Obj("RightHandCarry", theHandsObject.transform, new Vector3(0.35f, -0.1f, 0.5f)).transform);

		GameObject theBlocker = Obj("ScreenBlocker", theCamera.transform, new Vector3(0, 0, 0.35f));
		ScreenBlockerOverlay theOverlay = theBlocker.AddComponent<ScreenBlockerOverlay>();
		Set(theOverlay, "blockerRenderer", Look(theBlocker, "screen-blocker"));
		Set(theOverlay, "blockerLight", theBlocker.AddComponent<Light>());
		Set(theLogic, "screenBlocker", theOverlay);
		Set(theLogic, "teleportEffectsPrefab", Effects("TeleportEffects", 0));

		// The death screen: faded in when the player dies.
		Set(theLogic, "deathTextFader", FadedText(theCamera, "DeathText", 0.15f, "you died"));
		TextFader theScoreFader = FadedText(theCamera, "ScoreText", 0, "");
		Set(theLogic, "scoreText", theScoreFader.GetComponent<TextMeshPro>());
		Set(theLogic, "scoreTextFader", theScoreFader);
		Set(theLogic, "continueTextFader", FadedText(theCamera, "ContinueText", -0.15f, "press any key"));

		HUDText<HUDHealth>(theCamera, ScreenAnchorPos.BottomLeft, new Vector3(-0.3f, -0.05f, 0));
		HUDText<HUDShipsCaptained>(theCamera, ScreenAnchorPos.TopLeft, new Vector3(-0.3f, 0.05f, 0));

		PauseMenu theMenu = Obj("PauseMenu").AddComponent<PauseMenu>();
		Set(theMenu, "menuSkin", new GUISkin());
		Set(theMenu, "xMouseLook", theBodyLook);
		Set(theMenu, "yMouseLook", theCameraLook);
		Set(theMenu, "disabledBehaviours", new MonoBehaviour[] { theBodyLook, theCameraLook, theInput, theInteractions });
	}

	private static TextFader FadedText(GameObject aCamera, string aName, float aHeight, string aText)
	{
		GameObject theText = Obj(aName, aCamera.transform, new Vector3(0, aHeight, 1));
		Text(theText, aText);
		return theText.AddComponent<TextFader>();
	}

	/// <summary>
	/// A HUD text 1 in front of the eye; ScreenAnchor moves it so its corner child lands on the
	/// screen's corner, which keeps the text itself on screen.
	/// </summary>
	private static void HUDText<T>(GameObject aCamera, ScreenAnchorPos aCorner, Vector3 aCornerOffset) where T : MonoBehaviour
	{
		GameObject theHUD = Obj(typeof(T).Name, aCamera.transform, new Vector3(0, 0, 1));
		TextMeshPro theText = Text(theHUD, "");
		Set(theHUD.AddComponent<T>(), "textMesh", theText);
		ScreenAnchor theAnchor = theHUD.AddComponent<ScreenAnchor>();
		theAnchor.goalPos = aCorner;
		theAnchor.anchorTransform = Obj("Corner", theHUD.transform, aCornerOffset).transform;
	}

	/// <summary>
	/// Two planet styles, each suiting one planet colour set, so every planet has a style.
	/// </summary>
	private static GameObject BuildPlanetStyles(Palette aPalette, GameObject aPlant)
	{
		GameObject theStyles = Obj("PlanetStyles");
		RandomPrefabPool thePlants = Pool(theStyles.transform, "Plants", aPlant);
		string[] theNames = new string[] { "lush", "barren" };
		for (int i = 0; i < theNames.Length; i++) {
			PlanetStyle theStyle = theStyles.AddComponent<PlanetStyle>();
			Set(theStyle, "styleName", theNames[i]);
			Set(theStyle, "supportedBgColorSets", new ColorSet[] { aPalette.planetColors[i] });
			Set(theStyle, "plantPrefabs", thePlants);
		}
		return theStyles;
	}

	private static void BuildShipGeneration(Palette aPalette, ItemPrefabs aItems, ShipPrefabs aShip, Renderer aOcean)
	{
		GameObject theObject = Obj("ShipGeneration");
		Transform theLevel = Obj("ShipLevel", theObject.transform).transform;
		Transform theBackup = Obj("BackupShipLevel", theObject.transform, new Vector3(0, 40, 0)).transform;
		ColorSetSource theSource = theObject.AddComponent<ColorSetSource>();
		Set(theSource, "colorSetPool", aPalette.shipPool);
		Set(theSource, "detailColorsTable", aPalette.shipDetailTable);

		ShipLevelGeneration theGen = theObject.AddComponent<ShipLevelGeneration>();
		Transform thePools = Obj("Pools", theObject.transform).transform;
		Set(theGen, "levelTransform", theLevel);
		Set(theGen, "backupLevelTransform", theBackup);
		Set(theGen, "oceanPlane", aOcean);
		Set(theGen, "outsideModelName", "ship-allied1");
		Set(theGen, "startingColors", aPalette.startingShipColors);
		Set(theGen, "colorSource", theSource);
		Set(theGen, "critterPrefabs", Pool(thePools, "Critters", aItems.critter));
		Set(theGen, "cratePrefabs", Pool(thePools, "Crates", aItems.crate));
		Set(theGen, "wallFillPrefabs", Pool(thePools, "WallFills", aShip.wall));
		Set(theGen, "doorFillPrefabs", Pool(thePools, "DoorFills", aShip.door));
		Set(theGen, "bridgePrefabs", Pool(thePools, "Bridges", aShip.bridge));
		Set(theGen, "teleporterRoomPrefabs", Pool(thePools, "TeleporterRooms", aShip.teleporterRoom));
		Set(theGen, "otherRoomPrefabs", Pool(thePools, "Rooms", aShip.quarters));
		SetHalls(theGen, thePools, ShipPrefabs.ShipHall);
	}

	/// <summary>
	/// A pool of one hall for each shape, built by aHall from the shape.
	/// </summary>
	private static void SetHalls(LevelGeneration aGen, Transform aPools, System.Func<string, GameObject> aHall)
	{
		foreach (string theShape in new string[] { "NS", "EW", "NE", "NW", "SE", "SW", "NES", "NSW", "NEW", "ESW", "NESW" }) {
			Set(aGen, "halls" + theShape, Pool(aPools, "Halls" + theShape, aHall(theShape)));
		}
	}

	/// <summary>
	/// Active from the start: it registers with the GameManager when it starts, and the crash
	/// asks the GameManager for it.
	/// </summary>
	private static PlanetLevelGeneration BuildPlanetGeneration(Palette aPalette, ItemPrefabs aItems, RecolorWithColorSet aOcean)
	{
		GameObject theObject = Obj("PlanetGeneration");
		Transform theLevel = Obj("PlanetLevel", theObject.transform).transform;
		PlanetLevelGeneration theGen = theObject.AddComponent<PlanetLevelGeneration>();
		Transform thePools = Obj("Pools", theObject.transform).transform;
		Set(theGen, "levelTransform", theLevel);
		Set(theGen, "oceanPlane", aOcean);
		Set(theGen, "crystalPrefab", aItems.crystal);
		Set(theGen, "crashSitePrefabs", new CrashSite[] { PlanetPrefabs.CrashSite("ship-allied1"), PlanetPrefabs.CrashSite("ship-allied2") });
		Set(theGen, "monsterPrefabs", Pool(thePools, "Monsters", aItems.monster));
		Set(theGen, "monsterColors", aPalette.critterPool);
		Set(theGen, "cratePrefabs", Pool(thePools, "Crates", aItems.crate));
		Set(theGen, "foodPrefabs", Pool(thePools, "Food", aItems.food));
		Set(theGen, "roomsNESW", Pool(thePools, "Rooms", PlanetPrefabs.Room()));
		SetHalls(theGen, thePools, PlanetPrefabs.PlanetHall);
		return theGen;
	}
}

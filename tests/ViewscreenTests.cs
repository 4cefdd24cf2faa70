/*
 * Drives the bridge viewscreen and the planet generator through the Play input harness, then reads
 * their private state with Play.Field to check the outcome. Each test starts a game, moves the
 * player with timed key holds, presses the action key at a control and waits out the cooldown,
 * then checks which of the four views is showing, which animations are playing and what the planet
 * generator built. Screen looks up the bridge viewscreen through the ship generator on every call,
 * so after a ship is regenerated the tests reach the new bridge's screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The bridge viewscreen's buttons, and the crash onto a generated planet.
/// </summary>
public class ViewscreenTests
{
	/// <summary>
	/// Private field names of the screen's four views, in no required order; AssertShows reads each
	/// one by name.
	/// </summary>
	private static readonly string[] sViews = new string[] { "spaceView", "shipZoomView", "planetZoomView", "screenSaverView" };

	private static Viewscreen Screen()
	{
		return GameManager.instance.ShipGen().BridgeViewscreen();
	}

	/// <summary>
	/// Steps to the next control (or stays), presses it, and lets the walk and the 1 s cooldown
	/// pass.
	/// </summary>
	private static void Press(string aStrafe)
	{
		Play.Type(aStrafe, "Left Action", "wait 1.2");
	}

	private static void AssertShows(Viewscreen aScreen, string aView)
	{
		// Each view is checked both ways, so the named view must be showing and every other one
		// hidden; two views showing at once fails.
		foreach (string theView in sViews) {
			Assert.Equal(theView == aView, Play.Field<ViewscreenView>(aScreen, theView).GetComponent<ShrinkHider>().IsShowing());
		}
	}

	private static Animation FaceAnims(Viewscreen aScreen)
	{
		return Play.Field<Animation>(Play.Field<ShipZoomView>(aScreen, "shipZoomView"), "commFaceAnims");
	}

	private static Renderer Blocker()
	{
		// The blocker overlay belongs to the player, not the screen, so it is reached through
		// GameManager's player.
		return Play.Field<Renderer>(Play.Field<ScreenBlockerOverlay>(GameManager.instance.Player(), "screenBlocker"), "blockerRenderer");
	}

	private static bool InRoom(Vector3 aPos, Transform aRoom)
	{
		// A room counts as a 20 by 20 square centred on its transform, matching the doors 10 from
		// centre that Opens in ShipTests looks for. Height is ignored. For a room at x 30, a point
		// at x 39.9 is inside and one at x 40 is not.
		return Mathf.Abs(aPos.x - aRoom.position.x) < 10 && Mathf.Abs(aPos.z - aRoom.position.z) < 10;
	}

	[Fact]
	public void BridgeButtonsLookAroundZoomWarpAndTogglePower()
	{
		Play.NewGame();
		Viewscreen theScreen = Screen();
		// These holds bring the player up to the first control, which is why the first Press in
		// the loop does not step.
		Play.Type("a 1.25", "w 0.333");
		// Two rounds of look around then zoom in, so both the ship and the planet are zoomed on.
		for (int i = 0; i < 2; i++) {
			Viewscreen.ViewTarget theBefore = Play.Field<Viewscreen.ViewTarget>(theScreen, "target");
			// The second round steps back half a second to undo the d 0.5 zoom step from the first
			// round, which returns the player to the look-around control.
			Press(i == 0 ? "" : "a 0.5");
			Viewscreen.ViewTarget theTarget = Play.Field<Viewscreen.ViewTarget>(theScreen, "target");
			Assert.NotEqual(theBefore, theTarget);
			AssertShows(theScreen, "spaceView");
			Animation theBgAnims = Play.Field<Animation>(Play.Field<SpaceViewBackground>(theScreen.Space(), "viewBg"), "bgAnims");
			// The background animation expected depends on which target the press just chose.
			Assert.True(theBgAnims.IsPlaying(theTarget == Viewscreen.ViewTarget.Ship ? "display-ship" : "display-planet"));

			Press("d 0.5");
			if (theTarget == Viewscreen.ViewTarget.Ship) {
				AssertShows(theScreen, "shipZoomView");
				// The only ship has no backup, and one ship captained makes the hailed one Neutral.
				Assert.True(FaceAnims(theScreen).IsPlaying("sad"));
			} else {
				AssertShows(theScreen, "planetZoomView");
				PlanetZoomView theZoom = Play.Field<PlanetZoomView>(theScreen, "planetZoomView");
				// The zoomed planet's style must accept the colour set the space view uses for the
				// planet, so the closeup agrees with the distant view.
				Assert.True(theZoom.Style().SupportsBgColorSet(theScreen.Space().PlanetColors()));
				Assert.Contains(theZoom.GetComponentsInChildren<Renderer>(), r => r.enabled && r.gameObject.name.StartsWith("Plant"));
			}
		}

		Press("d 0.5");
		AssertShows(theScreen, "spaceView");

		SpaceViewBackground theOldBg = Play.Field<SpaceViewBackground>(theScreen.Space(), "viewBg");
		Press("d 0.5");
		// A destroyed Unity object compares as false. This checks that the old background was
		// destroyed, and the next line checks that a new one took its place.
		Assert.False(theOldBg);
		Assert.True(Play.Field<SpaceViewBackground>(theScreen.Space(), "viewBg"));
		AssertShows(theScreen, "spaceView");

		TMPro.TextMeshPro theLabel = Play.Field<TMPro.TextMeshPro>(Play.Field<ActionToggleLabel>(theScreen, "powerLabelToggle"), "label");
		Press("d 0.5");
		AssertShows(theScreen, "screenSaverView");
		// The label names the action the button will perform next, so it reads power on while the
		// screen saver is up.
		Assert.Equal("power on", theLabel.text);
		Press("");
		AssertShows(theScreen, "spaceView");
		Assert.Equal("power off", theLabel.text);
		Play.NoErrors();
	}

	[Fact]
	public void CrashButtonLandsThePlayerOnAPlanetBuiltFromThePlanetZoomView()
	{
		Play.NewGame();
		Viewscreen theScreen = Screen();
		PlanetZoomView theZoom = Play.Field<PlanetZoomView>(theScreen, "planetZoomView");
		Animation theBgAnims = Play.Field<Animation>(Play.Field<SpaceViewBackground>(theScreen.Space(), "viewBg"), "bgAnims");
		PlanetLevelGeneration thePlanet = GameManager.instance.PlanetGen();
		Transform thePlayer = GameManager.instance.Player().transform;

		Play.Type("d 1.25", "w 0.333", "Left Action");
		// Frame by frame up to the one that builds the planet, before anything on it moves.
		bool theSawCrash = false;
		// The loop runs until crashRoom first becomes non-null, which is the frame that builds the
		// planet. The 180-frame cap makes a crash that never comes fail the test instead of
		// hanging it. theSawCrash is OR-ed on every frame because the crash animation may finish
		// before the loop does.
		for (int i = 0; i < 180 && !Play.Field<PlanetRoom>(thePlanet, "crashRoom"); i++) {
			theSawCrash |= theBgAnims.IsPlaying("planet-crash");
			Play.Type("");
		}
		Assert.True(theSawCrash);
		Assert.True(Blocker().enabled);
		// When the planet is built, the blocker must be almost opaque and have no red.
		Assert.True(Blocker().material.color.a > 0.9f && Blocker().material.color.r == 0);

		Assert.Same(theZoom.Style(), Play.Field<PlanetStyle>(thePlanet, "style"));
		Assert.Same(theZoom.Colors(), Play.Field<ColorSet>(thePlanet, "detailColors"));
		Assert.Equal(theZoom.Colors().ColorForName("planet-sky"), Camera.main.backgroundColor);

		Transform theCrashRoom = Play.Field<PlanetRoom>(thePlanet, "crashRoom").transform;
		Assert.Equal(GameManager.instance.ShipGen().OutsideModelName(), theCrashRoom.GetComponentInChildren<CrashSite>().ShipModelName());
		Assert.True(InRoom(thePlanet.PlayerSpawnPos(), theCrashRoom));
		// The player stands one unit above the spawn point, within 0.01 of it.
		Assert.True(Vector3.Distance(thePlanet.PlayerSpawnPos() + Vector3.up, thePlayer.position) < 0.01f);

		Transform theLevel = thePlanet.LevelTransform();
		RespawnFallenCrystal theCrystal = Assert.Single(theLevel.GetComponentsInChildren<RespawnFallenCrystal>());
		Assert.Equal(Play.Field<PlanetItemSpawnPoint>(thePlanet, "crystalSpawn").transform.position, theCrystal.transform.position);
		Assert.False(InRoom(theCrystal.transform.position, theCrashRoom));

		Critter[] theMonsters = theLevel.GetComponentsInChildren<Critter>();
		Assert.NotEmpty(theMonsters);
		HashSet<Material> theSkins = new HashSet<Material>();
		foreach (Critter theMonster in theMonsters) {
			Assert.False(InRoom(theMonster.transform.position, theCrashRoom));
			theSkins.Add(theMonster.GetComponentInChildren<Renderer>().sharedMaterials[0]);
		}
		// A single shared material across all monsters means each planet gives its monsters one
		// skin.
		Assert.Single(theSkins);
		Assert.NotEmpty(theLevel.GetComponentsInChildren<LootCrateBreakWhenThrown>());
		Assert.NotEmpty(theLevel.GetComponentsInChildren<HealingItem>());
		Assert.Contains(theLevel.GetComponentsInChildren<Renderer>(), r => r.gameObject.name.StartsWith("Plant"));

		// 2.2 seconds after the crash, the planet music has started, the blocker is off and the
		// ship generator's object is inactive.
		Play.Type("wait 2.2");
		Assert.True(Play.Printed("[sound] music-planet"));
		Assert.False(Blocker().enabled);
		Assert.False(GameManager.instance.ShipGen().gameObject.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void PlanetWreckMatchesTheShipModelOrFallsBackToTheFirst()
	{
		Play.NewGame();
		PlanetZoomView theZoom = Play.Field<PlanetZoomView>(Screen(), "planetZoomView");
		PlanetLevelGeneration thePlanet = GameManager.instance.PlanetGen();
		thePlanet.Generate(theZoom.Style(), theZoom.Colors(), "ship-allied2");
		Assert.Equal("ship-allied2", Play.Field<PlanetRoom>(thePlanet, "crashRoom").GetComponentInChildren<CrashSite>().ShipModelName());
		thePlanet.Generate(theZoom.Style(), theZoom.Colors(), "ship-unknown");
		// An unknown model name gives a ship-allied1 wreck rather than an error or an empty crash
		// site.
		Assert.Equal("ship-allied1", Play.Field<PlanetRoom>(thePlanet, "crashRoom").GetComponentInChildren<CrashSite>().ShipModelName());
	}

	[Fact]
	public void FallenCrystalIsReplacedAtItsSpawn()
	{
		Play.NewGame();
		PlanetZoomView theZoom = Play.Field<PlanetZoomView>(Screen(), "planetZoomView");
		PlanetLevelGeneration thePlanet = GameManager.instance.PlanetGen();
		thePlanet.Generate(theZoom.Style(), theZoom.Colors(), "ship-allied1");
		Play.Type("");
		RespawnFallenCrystal theFallen = thePlanet.LevelTransform().GetComponentInChildren<RespawnFallenCrystal>();
		// Dropping the crystal 20 units below the origin is enough for it to count as fallen
		// within 0.1 s.
		theFallen.transform.position = new Vector3(0, -20, 0);
		Play.Type("wait 0.1");

		Assert.False(theFallen);
		RespawnFallenCrystal theNew = Assert.Single(thePlanet.LevelTransform().GetComponentsInChildren<RespawnFallenCrystal>());
		Assert.True(Vector3.Distance(Play.Field<PlanetItemSpawnPoint>(thePlanet, "crystalSpawn").transform.position, theNew.transform.position) < 0.5f);
		Play.NoErrors();
	}

	/// <summary>
	/// A second ship's bridge hails the backup, the player's own ship: happy. Warping there
	/// destroys the backup, and with two ships captained the next hailed ship is an enemy.
	/// </summary>
	[Fact]
	public void HailedFaceFollowsTheHailedShipsTeamAndWarpDropsTheBackup()
	{
		Play.NewGame();
		// Counting one ship as captained before Generate makes the new ship the second one, with
		// the first kept as its Player-team backup.
		GameManager.instance.IncrementCaptainedShipCount();
		ShipLevelGeneration theShips = GameManager.instance.ShipGen();
		theShips.Generate(theShips.OutsideModelName());
		Play.Type("wait 0.2");
		Viewscreen theScreen = Screen();
		Assert.True(FaceAnims(theScreen).IsPlaying("happy"));

		theScreen.Warp();
		Play.Type("wait 1");
		// After the warp there is no backup ship, so the next hail cannot reach the player's own
		// ship.
		Assert.False(theShips.HasBackupLevel());
		Assert.True(FaceAnims(theScreen).IsPlaying("sad-very"));
		Play.NoErrors();
	}

	[Fact]
	public void PlanetGenTestRigRegeneratesEverySecsBwGens()
	{
		Play.Load("planet-test");
		Play.Type("");
		PlanetLevelGeneration thePlanet = GameManager.instance.PlanetGen();
		PlanetRoom theFirst = Play.Field<PlanetRoom>(thePlanet, "crashRoom");
		Assert.True(theFirst);
		// The rig's first crash room survives 2.9 s but is destroyed and replaced by 3.1 s, so the
		// rig regenerates between those two times.
		Play.Type("wait 2.9");
		Assert.Same(theFirst, Play.Field<PlanetRoom>(thePlanet, "crashRoom"));
		Play.Type("wait 0.2");
		Assert.NotSame(theFirst, Play.Field<PlanetRoom>(thePlanet, "crashRoom"));
		Assert.False(theFirst);
		Play.NoErrors();
	}
}

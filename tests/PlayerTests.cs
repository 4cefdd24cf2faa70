using UnityEngine;
using Xunit;

/// <summary>
/// The player's health, death and fall, and the pause menu. Damage is dealt
/// through the player's Damageable, as a projectile deals it.
/// </summary>
public class PlayerTests
{
	private static PlayerGameLogic Player()
	{
		return GameManager.instance.Player();
	}

	/// <summary>
	/// The renderer of the overlay that covers the player's view.
	/// </summary>
	private static Renderer Blocker()
	{
		// Both the overlay and its renderer are private fields, read by name through Play.Field.
		return Play.Field<Renderer>(Play.Field<ScreenBlockerOverlay>(Player(), "screenBlocker"), "blockerRenderer");
	}

	private static Color TextColor(string aFader)
	{
		return Play.Field<TextFader>(Player(), aFader).GetComponent<TMPro.TextMeshPro>().color;
	}

	/// <summary>
	/// A new game past the unblackout, so the screen is clear.
	/// </summary>
	private static void ClearNewGame()
	{
		Play.NewGame();
		Play.Type("wait 1.2");
		Assert.False(Blocker().enabled);
	}

	private static void Damage(int aDamage)
	{
		Player().GetComponent<Damageable>().TakeDamage(aDamage);
	}

	[Fact]
	public void DamageFlashesRedAndHUDShowsASlashPerPointLeft()
	{
		ClearNewGame();
		Damage(1);
		// 0.15 s into the flash the overlay should be pure red and still at least 0.3 opaque.
		Play.Type("wait 0.15");
		Assert.True(Blocker().enabled);
		Color theColor = Blocker().material.color;
		Assert.True(theColor.r == 1 && theColor.g == 0 && theColor.a > 0.3f);
		// From 5 health, one point of damage leaves four red slashes and one dash for the lost
		// point.
		Assert.True(Play.Printed("[text] HUDHealth: <color=red>////</color>-"));
		// By 0.45 s after the hit the flash has faded out and the renderer is off again.
		Play.Type("wait 0.3");
		Assert.False(Blocker().enabled);
		Play.NoErrors();
	}

	[Fact]
	public void DeathBlacksOutShowsNewBestAndAKeyAfterOneSecondLoadsTheTitle()
	{
		ClearNewGame();
		// Five points is the full health shown by the HUD, so one hit kills.
		Damage(5);
		Play.Type("");
		// One frame after death the death text has started fading in but is not yet opaque.
		Assert.True(TextColor("deathTextFader").a < 1);
		Play.Type("wait 0.3");
		Assert.Equal(Color.black, Blocker().material.color);
		Assert.True(Play.Printed("[text] HUDHealth: <color=red></color>-----"));
		Assert.True(Play.Printed("[text] DeathText: you died"));
		// This is the first game, so 1 ship beats the unset best and is stored as the new best.
		Assert.True(Play.Printed("[text] ScoreText: ships captained: 1 / <color=red>new best!</color>"));
		Assert.Equal(1f, TextColor("deathTextFader").a);
		Assert.Equal(1f, TextColor("scoreTextFader").a);
		Assert.Equal(1, PlayerPrefs.GetInt("mostShipsCaptained"));

		// Under a second after death a key does nothing.
		Play.Type("space", "wait 0.3");
		Assert.Equal("game", Application.loadedLevelName);
		// Together 0.3 + 0.3 + 0.5 = 1.1 s have passed since death, past the one-second gate, so
		// the prompt appears.
		Play.Type("wait 0.5");
		Assert.True(Play.Printed("[text] ContinueText: press any key"));
		Play.Type("space", "wait 0.1");
		Assert.Equal("title", Application.loadedLevelName);
		Assert.True(Play.Printed("[text] HighScore: most ships captained: 1"));
		Play.NoErrors();
	}

	[Fact]
	public void DeathBelowTheStoredBestShowsItAndKeepsIt()
	{
		Play.Title();
		// The best is stored before the game starts, so the death screen compares against 3.
		PlayerPrefs.SetInt("mostShipsCaptained", 3);
		Play.Type("space", "wait 1.2");
		Damage(5);
		Play.Type("wait 0.3");
		Assert.True(Play.Printed("[text] ScoreText: ships captained: 1 / <color=#888888>best: 3</color>"));
		Assert.Equal(3, PlayerPrefs.GetInt("mostShipsCaptained"));
	}

	[Fact]
	public void InstantBlackoutCoversTheScreenAtTheNextFrame()
	{
		ClearNewGame();
		Player().InstantBlackoutScreen();
		Play.Type("");
		Assert.True(Blocker().enabled);
		Assert.Equal(Color.black, Blocker().material.color);
	}

	/// <summary>
	/// A death inside a damage flash must not have the flash's fade-out undo the blackout.
	/// </summary>
	[Fact]
	public void DeathDuringADamageFlashStaysBlack()
	{
		ClearNewGame();
		Damage(1);
		// The second hit lands 0.05 s into the first flash. 1 + 4 = 5 kills.
		Play.Type("wait 0.05");
		Damage(4);
		Play.Type("wait 0.6");
		Assert.True(Blocker().enabled);
		Assert.Equal(Color.black, Blocker().material.color);
	}

	[Fact]
	public void FallingBelowTheAlarmReturnsAboveTheLastGroundBehindAWhiteFadeAndCanRepeat()
	{
		ClearNewGame();
		// Walk a little so the ground point is the tracked one, not the spawn.
		Play.Type("w 0.4", "wait 1.1");
		Vector3 theGround = Player().GetComponent<GroundTracker>().LastGroundPos();
		Assert.Equal(Player().transform.position.z, theGround.z, 2);
		// The second pass shows the fall can happen again after a return.
		for (int i = 0; i < 2; i++) {
			// Off every floor: the player falls.
			Player().transform.position = new Vector3(-1000, 1, 0);
			Play.Type("wait 1.8");
			Assert.True(Player().transform.position.y < -10);
			Assert.True(Blocker().enabled);
			Assert.Equal(Color.white.r, Blocker().material.color.r);
			Assert.Equal(Color.white.b, Blocker().material.color.b);
			Play.Type("wait 1");
			// The return is exact: one unit straight above the tracked ground point.
			Assert.Equal(theGround + Vector3.up, Player().transform.position);
			Play.Type("wait 1.5");
			Assert.False(Blocker().enabled);
		}
		Play.NoErrors();
	}

	[Fact]
	public void CrateFallingBelowItsAlarmIsDestroyed()
	{
		Play.NewGame();
		GameObject theCrate = (GameObject)Object.Instantiate(Play.Field<RandomPrefabPool>(GameManager.instance.ShipGen(), "cratePrefabs").RandomPrefab(), new Vector3(-1000, 0, 0), Quaternion.identity);
		Play.Type("wait 0.5");
		// A destroyed Unity object converts to false. The crate is still falling at 0.5 s and gone
		// by 1.5 s.
		Assert.True(theCrate);
		Play.Type("wait 1");
		Assert.False(theCrate);
		Play.NoErrors();
	}

	[Fact]
	public void PauseMenuStopsTimeFreesCursorAndResumeAppliesAndStoresFlooredSettings()
	{
		ClearNewGame();
		MouseLook theXLook = Player().GetComponent<MouseLook>();
		MouseLook theYLook = Player().GetComponentInChildren<Camera>().GetComponent<MouseLook>();
		Behaviour[] theListed = { theXLook, theYLook, Player().GetComponent<FPSInputController>(), Player().GetComponent<PlayerInteractions>() };
		Play.Type("escape");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Screen.lockCursor);
		Assert.All(theListed, b => Assert.False(b.enabled));
		Assert.True(Play.Printed("[gui] Label(mouse sensitivity: 5) | Slider(5) | Toggle( invert mouse Y: False) | Button(resume) | Button(quit)"));

		// 7.38 is floored to tenths, giving 7.3. Rounding would give 7.4.
		Play.Type("slider 7.38", "");
		Assert.True(Play.Printed("[gui] Label(mouse sensitivity: 7.3)"));
		Play.Type("resume", "wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Screen.lockCursor);
		Assert.All(theListed, b => Assert.True(b.enabled));
		Assert.Equal(7.3f, theXLook.sensitivityX);
		Assert.Equal(7.3f, theYLook.sensitivityY);
		Assert.Equal(7.3f, PlayerPrefs.GetFloat("mouseSensitivity", 0));

		Play.Type("escape", "invert mouse Y", "resume", "wait 0.1");
		// Inverting negates only the Y look. X keeps 7.3.
		Assert.Equal(-7.3f, theYLook.sensitivityY);
		Assert.Equal(1, PlayerPrefs.GetInt("mouseYInvert"));

		Play.Type("escape", "quit", "");
		Assert.Equal("title", Application.loadedLevelName);
		// Quitting from the pause must restore the time scale, or the title would run frozen.
		Assert.Equal(1f, Time.timeScale);
		// The next game starts with the stored settings.
		Play.Type("space", "wait 0.1");
		Assert.Equal(7.3f, Player().GetComponent<MouseLook>().sensitivityX);
		Assert.Equal(-7.3f, Player().GetComponentInChildren<Camera>().GetComponent<MouseLook>().sensitivityY);
		Play.NoErrors();
	}

	/// <summary>
	/// Escape unpauses too, but only resume applies and stores what the slider changed.
	/// </summary>
	[Fact]
	public void EscapeUnpausesWithoutApplyingTheSlider()
	{
		ClearNewGame();
		MouseLook theXLook = Player().GetComponent<MouseLook>();
		Play.Type("escape", "slider 12", "escape", "wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(theXLook.enabled);
		// 5 is the default sensitivity shown in the menu label.
		Assert.Equal(5f, theXLook.sensitivityX);
		// The -1 fallback proves that nothing was stored.
		Assert.Equal(-1f, PlayerPrefs.GetFloat("mouseSensitivity", -1));
	}

	/// <summary>
	/// ScreenAnchor puts each HUD text's corner on its screen corner.
	/// </summary>
	[Fact]
	public void HUDTextsSitOnTheirScreenCorners()
	{
		ClearNewGame();
		Camera theCamera = Camera.main;
		Vector3 theHealth = theCamera.WorldToViewportPoint(Player().GetComponentInChildren<HUDHealth>().transform.GetChild(0).position);
		Vector3 theShips = theCamera.WorldToViewportPoint(Player().GetComponentInChildren<HUDShipsCaptained>().transform.GetChild(0).position);
		// Viewport (0, 0) is the bottom-left corner and (0, 1) the top-left. Three decimals of
		// tolerance.
		Assert.Equal(0f, theHealth.x, 3);
		Assert.Equal(0f, theHealth.y, 3);
		Assert.Equal(0f, theShips.x, 3);
		Assert.Equal(1f, theShips.y, 3);
	}
}

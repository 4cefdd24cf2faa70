using UnityEngine;
using System.Collections;

/// <summary>
/// Owns the four views and shows exactly one at a time. It also tracks which target the space view
/// faces.
/// </summary>
public class Viewscreen : MonoBehaviour
{
  [SerializeField] private SpaceView spaceView;
  [SerializeField] private PlanetZoomView planetZoomView;
  [SerializeField] private ShipZoomView shipZoomView;
  [SerializeField] private ScreenSaverView screenSaverView;
  [SerializeField] private ActionToggleLabel powerLabelToggle;

  // Which thing the player is currently attempting to look at when in the spaceview.
  public enum ViewTarget { None, Planet, Ship };
  private ViewscreenView currentView;
  private ViewTarget target;
  private bool isWarping;
  private bool isCrashing;
  /// <summary>
  /// Set by CopyViewscreenPlanet so that Start does not regenerate a copied screen.
  /// </summary>
  private bool didInit;

  private void Start()
  {
    if (!didInit) {
      // Alternate starting on planet view to make it easier to start the game on a habitable planet if possible.
      if (Random.Range(0,2) >= 1) {
        target = ViewTarget.Ship;
      } else {
        target = ViewTarget.Planet;
      }
      spaceView.Generate();
      planetZoomView.SendMessage("HideNoAnim");
      shipZoomView.SendMessage("HideNoAnim");
      SwitchToView(spaceView);
      // Must follow SwitchToView, since looking at a target expects the space view to be current.
      InstantLookAtTarget(target);
      didInit = true;
    }
  }

  public void CopyViewscreenPlanet(Viewscreen aOther)
  {
    // Copy the planet being viewed.
    spaceView.CopyPlanetFromSpaceView(aOther.spaceView);
    planetZoomView.CopyPlanet(aOther.planetZoomView);

    // Start off at the space view.
    planetZoomView.SendMessage("HideNoAnim");
    shipZoomView.SendMessage("HideNoAnim");
    SwitchToView(spaceView);
    // A copied screen always starts facing the ship.
    target = ViewTarget.Ship;
    InstantLookAtTarget(target);

    didInit = true;
  }

  public void GenerateShipScreens(ColorSet aOutsideColors, string aOutsideModelName)
  {
    spaceView.SetShip(aOutsideColors, aOutsideModelName);
  }

  public SpaceView Space()
  {
    return spaceView;
  }

  /////////////////////////
  // Player button calls //
  /////////////////////////

  public void LookAround()
  {
    // Only actually change the displayed view if already displaying the space view. Otherwise we're zoomed in on
    // something and the player just wants to peek out.
    if (currentView != spaceView) {
      SwitchToView(spaceView);
    }

    // The player wants to start looking at something new.
    switch(target) {
      case ViewTarget.Ship:
        target = ViewTarget.Planet;
        break;
      default:
        target = ViewTarget.Ship;
        break;
    }
    LookAtTarget(target);
  }

  public void ZoomIn()
  {
    ViewscreenView zoomView;

    // Any target other than Ship, including None, zooms into the planet.
    switch (target) {
      case ViewTarget.Ship:
        zoomView = shipZoomView;
        break;
      default:
        zoomView = planetZoomView;
        break;
    }

    SwitchToView(zoomView);
  }

  public void ZoomOut()
  {
    SwitchToView(spaceView);
  }

  public void Warp()
  {
    // Presses during a warp are ignored until the coroutine finishes.
    if (isWarping) {
      return;
    }
    isWarping = true;
    StartCoroutine(WarpCoroutine());
  }

  /// <summary>
  /// Timeline: switch, wait 0.25 s, hide, wait 0.5 s, regenerate and show. The new scene is built
  /// while hidden.
  /// </summary>
  public IEnumerator WarpCoroutine()
  {
    SwitchToView(spaceView);
    yield return new WaitForSeconds(0.25f);

    this.spaceView.SendMessage("Hide");
    yield return new WaitForSeconds(0.5f);

    GameManager.instance.ShipGen().DestroyBackupLevel();
    this.spaceView.Generate();
    // Alternate starting on planet view, to make it easier to start the game on a habitable planet.
    if (Random.Range(0,2) > 0) {
      target = ViewTarget.Planet;
    } else {
      target = ViewTarget.Ship;
    }
    InstantLookAtTarget(target);

    this.spaceView.SendMessage("Show");
    isWarping = false;
  }

  public void Crash()
  {
    // Repeat calls during a crash are ignored until the coroutine clears the flag.
    if (isCrashing) {
      return;
    }

    isCrashing = true;
    SwitchToView(spaceView);
    spaceView.Crash();
    StartCoroutine(CrashCoroutine());
  }

  /// <summary>
  /// Timeline: 0.8 s crash animation, blackout, 0.2 s, build the planet and spawn the player, 1 s,
  /// unblackout, then hide the ship.
  /// </summary>
  public IEnumerator CrashCoroutine()
  {
    // Wait for the crash view to play.
    yield return new WaitForSeconds(0.8f);

    // Blackout the screen.
    GameManager.instance.Player().BlackoutScreen();
    yield return new WaitForSeconds(0.2f);

    // Generate the habitable planet level.
    ShipLevelGeneration theShip = GameManager.instance.ShipGen();
    PlanetLevelGeneration thePlanet = GameManager.instance.PlanetGen();
    thePlanet.gameObject.SetActive(true);
    // The level is built from the planet zoom view's style and colours, so it matches the planet
    // that was viewed.
    thePlanet.Generate(planetZoomView.Style(), planetZoomView.Colors(), theShip.OutsideModelName());
    // Spawn the player.
    GameManager.instance.Player().SpawnAbovePos(GameManager.instance.PlanetGen().PlayerSpawnPos());
    GameManager.instance.PlayerEnteredPlanet();

    // Wait a little bit. Then unblackout the screen.
    yield return new WaitForSeconds(1f);
    GameManager.instance.Player().UnblackoutScreen();

    // Make the ship invisible.
    GameManager.instance.ShipGen().gameObject.SetActive(false);

    isCrashing = false;
  }

  private void SwitchToView(ViewscreenView aView)
  {
    // Abort and don't do any switching if we're already in the view that's being switched to.
    if (aView == currentView) {
      return;
    }
    // If we're toggling the power, toggle the power label too.
    if (currentView == screenSaverView || aView == screenSaverView) {
      powerLabelToggle.DoAction();
    }

    // currentView stays null unless aView is one of the four views below.
    currentView = null;
    ViewscreenView[] allViews = new ViewscreenView[] { spaceView, shipZoomView, planetZoomView, screenSaverView };
    foreach (ViewscreenView view in allViews) {
      if (view != aView) {
        // SendMessage reaches every component on the view's object, including the ShrinkHider
        // every ViewscreenView requires.
        view.SendMessage("HideNoAnim");
      } else {
        view.SendMessage("ShowNoAnim");
        currentView = view;
      }
    }
    if (!currentView) {
      Debug.Log("FAILED ASSERT: current view is null after SwitchToView()! Did you pass this a view that doesn't belong to this viewscreen?");
    }
  }

  private void LookAtTarget(ViewTarget aTarget)
  {
    // Currently we only allow switching between the two targets while in the space view.
    if (currentView != spaceView) {
      // This only logs. The message below is still sent.
      Debug.Log("FAILED ASSERT: should be looking at the space view before switching view targets!");
    }

    // A None target sends nothing.
    switch (target) {
      case ViewTarget.Ship:
        spaceView.SendMessage("DisplayShip");
        break;
      case ViewTarget.Planet:
        spaceView.SendMessage("DisplayPlanet");
        break;
    }
  }
  private void InstantLookAtTarget(ViewTarget aTarget)
  {
    // Currently we only allow switching between the two targets while in the space view.
    if (currentView != spaceView) {
      Debug.Log("FAILED ASSERT: should be looking at the space view before switching view targets!");
    }

    switch (target) {
      case ViewTarget.Ship:
        spaceView.SendMessage("InstantDisplayShip");
        break;
      case ViewTarget.Planet:
        spaceView.SendMessage("InstantDisplayPlanet");
        break;
    }
  }

  public void TogglePower()
  {
    TogglePower(null);
  }

  /// <summary>
  /// Toggles the viewscreen's power state. This switches between the screensaver view and the passed-in
  /// view or the default view when turned back on.
  /// </summary>
  public void TogglePower(ViewscreenView aDefaultView)
  {
    // Off means the screensaver is shown. Turning on with null falls back to the space view.
    if (currentView != screenSaverView) {
      SwitchToView(screenSaverView);
    } else {
      ViewscreenView view = aDefaultView;
      if (view == null) {
        view = spaceView;
      }
      SwitchToView(view);
    }
  }
}

/*
 * Builds the space scene shown on a viewscreen: a random background prefab with a random ship and
 * planet attached, each recolored from a color set, and then has the planet and ship zoom views
 * generate from this view. Generate or CopyPlanetFromSpaceView must run first, because SetShip and
 * the display and crash methods all go through viewBg. SetShip swaps only the ship, choosing the
 * prefab whose model name matches. CopyPlanetFromSpaceView clones the other view's whole
 * background, ship included, but copies only planetColors among the fields.
 */
using UnityEngine;

public class SpaceView : ViewscreenView
{
  [SerializeField] private PlanetZoomView planetZoomView;
  [SerializeField] private ShipZoomView shipZoomView;
  [SerializeField] private RandomPrefabPool spacePrefabs;
  [SerializeField] private RandomPrefabPool shipPrefabs;
  [SerializeField] private RandomPrefabPool planetPrefabs;
  [SerializeField] private RandomColorSetPool planetColorSets;

  private ColorSet shipColors;
  private ColorSet planetColors;
  private SpaceViewBackground viewBg;
  private string shipModelName;

  public void SetPlanetView(PlanetZoomView aPlanetZoom)
  {
    planetZoomView = aPlanetZoom;
  }

  public ColorSet ShipColors()
  {
    return shipColors;
  }

  public string ShipModelName()
  {
    return shipModelName;
  }

  public void CopyPlanetFromSpaceView(SpaceView aOther)
  {
    planetColors = aOther.planetColors;
    // The old background is detached before Destroy, which only takes effect at the end of the
    // frame, so it stops being a child here at once.
    if (viewBg) {
      viewBg.transform.parent = null;
      Destroy(viewBg.gameObject);
    }
    // Instantiating a component clones its whole GameObject and returns the matching component on
    // the copy.
    viewBg = Instantiate(aOther.viewBg, this.transform.position, this.transform.rotation) as SpaceViewBackground;
    // As in Generate, the clone's own scale is put back after parenting.
    Vector3 origSpaceScale = viewBg.transform.localScale;
    viewBg.transform.parent = this.transform;
    viewBg.transform.localScale = origSpaceScale;
  }

  public void SetShip(ColorSet aOutsideColors, string aOutsideModelName)
  {
    // Get the ship prefab that corresponds to this ViewscreenShip's model name.
    foreach (GameObject prefab in shipPrefabs.prefabs) {
      // Every ship prefab needs a ViewscreenShip component for this lookup. If no model name
      // matches, nothing changes.
      if (prefab.GetComponent<ViewscreenShip>().ModelName() == aOutsideModelName) {
        GameObject currShip = Instantiate(prefab, this.transform.position, Quaternion.identity) as GameObject;
        shipModelName = aOutsideModelName;
        ColorSetSource shipColorSource = GameManager.instance.ShipGen().ColorSource();
        // This writes to the ship generator's shared color source; shipColors is whatever that
        // source returns afterwards.
        shipColorSource.SetColors(aOutsideColors);
        shipColors = shipColorSource.Colors();
        // The previous ship is cleared before the new one is attached, so only one ship sits under
        // the anchor. Only the ship zoom view is regenerated.
        viewBg.ClearShip();
        viewBg.AttachShip(currShip.transform, shipColors);
        shipZoomView.Generate(this);
        break;
      }
    }
  }

  public void Generate()
  {
    // Clean up any old background instances.
    if (viewBg) {
      Destroy(viewBg.gameObject);
    }

    // Make the background.
    GameObject space = Instantiate(spacePrefabs.RandomPrefab(), this.transform.position, 
        this.transform.rotation) as GameObject;
    viewBg = space.GetComponent<SpaceViewBackground>();
    // Parenting keeps world scale by rewriting localScale. Restoring the prefab's own value makes
    // it scale with this view. For example, with this view at 0.5 and the prefab at 1, parenting
    // sets localScale to 2; resetting it to 1 gives half size in the world.
    Vector3 origSpaceScale = viewBg.transform.localScale;
    viewBg.transform.parent = this.transform;
    // Factor out the background's parent's scale.
    viewBg.transform.localScale = origSpaceScale;

    // Generate a ship to display outside.
    GameObject ship = Instantiate(shipPrefabs.RandomPrefab(), 
        this.transform.position, Quaternion.identity) as GameObject;
    shipModelName = ship.GetComponent<ViewscreenShip>().ModelName();

    GameObject planet = Instantiate(planetPrefabs.RandomPrefab(), 
        this.transform.position, Quaternion.identity) as GameObject;
    ColorSetSource shipColorSource = GameManager.instance.ShipGen().ColorSource();
    // The color source is asked for random colors, with the ship generator's outside colors passed
    // as the ones to pick besides.
    shipColorSource.PickRandomColorsBesides(GameManager.instance.ShipGen().OutsideColors());
    shipColors = shipColorSource.Colors();
    planetColors = planetColorSets.RandomColorSet();
    viewBg.AttachShip(ship.transform, shipColors);
    viewBg.AttachPlanet(planet.transform, planetColors);

    // The zoom views run last and receive this view, once the colors and attachments are set.
    planetZoomView.Generate(this);
    shipZoomView.Generate(this);
  }

  public void DisplayPlanet()
  {
    viewBg.DisplayPlanet();
  }
  public void DisplayShip()
  {
    viewBg.DisplayShip();
  }

  public void InstantDisplayPlanet()
  {
    viewBg.InstantDisplayPlanet();
  }
  public void InstantDisplayShip()
  {
    viewBg.InstantDisplayShip();
  }

  public void Crash()
  {
    viewBg.Crash();
  }

  public ColorSet PlanetColors()
  {
    return planetColors;
  }
}

/*
 * Builds the viewscreen close-up of a planet. The detailed colors are looked up from the source
 * planet's color set, and a random style that supports that set is chosen. A random background
 * prefab is placed and planted at its decor points, the result is recolored, and RefreshRenderers
 * is sent. CopyPlanet instead clones another view's background and shares its colors and style.
 * Both methods first replace any existing background.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanetZoomView : ViewscreenView {
	[SerializeField]	private Transform	rootTransform;
	[SerializeField]	private GameObject	planetStylesObject;
	[SerializeField]	private RandomPrefabPool	planetBgPrefabs;
	[SerializeField]	private ColorSetTable	detailedColorSetsTable;

	private PlanetStyle			style;
	private ColorSet			colors;
	private PlanetZoomViewBackground	background;

	//--------------------------------------------------------------

	public void CopyPlanet(PlanetZoomView aOther) {
		if (background) {
			// Detached before Destroy, which only takes effect later in the frame. This keeps the
			// old background out of the GetComponentsInChildren recolor pass.
			background.transform.parent = null;
			Destroy(background.gameObject);
		}
		background = (PlanetZoomViewBackground)Instantiate(aOther.background, transform.position, transform.rotation);
		// Parented and scaled as in Generate.
		Vector3 scale = background.transform.localScale;
		background.transform.parent = rootTransform;
		background.transform.localScale = scale;

		colors = aOther.colors;
		style = aOther.style;

		// The cloned background keeps the other view's coloring, so no recolor pass runs here.
		SendMessage("RefreshRenderers");
	}

	//--------------------------------------------------------------

	public void Generate(SpaceView aSourceView) {
		if (background) {
			background.transform.parent = null;
			Destroy(background.gameObject);
		}

		ColorSet sourcePlanetColors = aSourceView.PlanetColors();
		colors = detailedColorSetsTable.ValueForKey(sourcePlanetColors);
		// A missing entry is only logged, and the recolor pass below then receives that missing
		// value.
		if (!colors) {
			Debug.Log("WARNING: failed to find detail colors for planet zoom view!");
		}

		PlanetStyle[] allStyles = planetStylesObject.GetComponents<PlanetStyle>();
		List<PlanetStyle> supportingStyles = new List<PlanetStyle>();
		foreach (var candidate in allStyles) {
			if (candidate.SupportsBgColorSet(sourcePlanetColors)) {
				supportingStyles.Add(candidate);
			}
		}
		// Returns after the old background has been destroyed, so the view is left with no
		// background. colors is updated, but style keeps its previous value.
		if (0 >= supportingStyles.Count) {
			Debug.Log("FAILED ASSERT: no supporting styles found for planet color set!");
			return;
		}
		style = supportingStyles[Random.Range(0, supportingStyles.Count)];

		background = ((GameObject)Instantiate(planetBgPrefabs.RandomPrefab(), transform.position, transform.rotation)).GetComponent<PlanetZoomViewBackground>();
		// Setting the parent keeps world scale, so the prefab's scale is saved and reapplied as
		// the local scale under rootTransform.
		Vector3 scale = background.transform.localScale;
		background.transform.parent = rootTransform;
		background.transform.localScale = scale;

		foreach (var s in background.decorSpawns) {
			if (Random.Range(0.0f, 1.0f) <= style.PlantPercentage()) {
				// Each plant takes its spawn point's rotation turned 90 degrees about z, then a
				// random local x spin. Its scale is a quarter of the prefab's, applied after
				// parenting to the spawn point.
				Quaternion randomFlipRot = s.rotation;
				Vector3 eulerRot = randomFlipRot.eulerAngles;
				eulerRot.z += 90;
				randomFlipRot.eulerAngles = eulerRot;

				GameObject decorObj = (GameObject)Instantiate(style.PlantPrefabs().RandomPrefab(), s.position, randomFlipRot);
				scale = decorObj.transform.localScale;
				decorObj.transform.parent = s;
				Vector3 eulerLocalRot = decorObj.transform.localEulerAngles;
				eulerLocalRot.x = Random.Range(-180.0f, 180.0f);
				decorObj.transform.localEulerAngles = eulerLocalRot;
				decorObj.transform.localScale = scale * 0.25f;
			}
		}

		// Runs after planting, so the new plants are recolored as well.
		RecolorWithColorSet[] recolorables = rootTransform.GetComponentsInChildren<RecolorWithColorSet>();
		foreach (RecolorWithColorSet r in recolorables) {
			r.Recolor(colors);
		}

		SendMessage("RefreshRenderers");
	}

	//--------------------------------------------------------------

	public PlanetStyle Style() {
		return style;
	}

	public ColorSet Colors() {
		return colors;
	}
}

/*
 * Describes one planet look: the background color sets it suits, the pool of plant prefabs, and
 * the chance that each decor point in the zoom view gets a plant. PlanetZoomView picks a style
 * whose supported sets contain the source planet's colors.
 */
using UnityEngine;

public class PlanetStyle : MonoBehaviour {
	[SerializeField]	private string	styleName;
	[SerializeField]	private ColorSet[]	supportedBgColorSets;
	[SerializeField]	private RandomPrefabPool	plantPrefabs;
	[SerializeField]	private RandomPrefabPool	critterPrefabs;
	/// <summary>
	/// Compared against a random value from 0 to 1 at each decor point, so 0.5 fills about half of
	/// them and 1 fills all.
	/// </summary>
	[SerializeField]	private float	plantPercentage = 0.5f;

	//--------------------------------------------------------------

	public bool SupportsBgColorSet(ColorSet aSet) {
		// Returns true as soon as any listed set compares equal to aSet with ==; an empty list
		// never matches.
		bool supports = false;
		foreach (var set in supportedBgColorSets) {
			if (set == aSet) {
				supports = true;
				break;
			}
		}
		return supports;
	}

	//--------------------------------------------------------------

	public ColorSet[] SupportedBgColorSets() {
		return supportedBgColorSets;
	}

	//--------------------------------------------------------------

	public RandomPrefabPool PlantPrefabs() {
		return plantPrefabs;
	}

	public float PlantPercentage() {
		return plantPercentage;
	}
}

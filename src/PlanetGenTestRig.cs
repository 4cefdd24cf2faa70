/*
 * Generates a planet level at start and again every secsBwGens seconds, using the same style,
 * colors and ship model name each time, so generation results can be watched repeatedly.
 */
using UnityEngine;

public class PlanetGenTestRig : MonoBehaviour {
	[SerializeField]	private PlanetLevelGeneration levelGen;
	[SerializeField]	private PlanetStyle style;
	[SerializeField]	private ColorSet detailColors;
	[SerializeField]	private float secsBwGens;

	private float nextGenTime;

	//--------------------------------------------------------------

	private void Start() {
		levelGen.Generate(style, detailColors, "ship-allied1");
		// If secsBwGens is zero or negative, Update regenerates on every frame.
		nextGenTime = Time.time + secsBwGens;
	}

	//--------------------------------------------------------------

	private void Update() {
		if (Time.time >= nextGenTime) {
			levelGen.Generate(style, detailColors, "ship-allied1");
			nextGenTime = Time.time + secsBwGens;
		}
	}
}

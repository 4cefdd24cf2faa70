using UnityEngine;
using static SceneKit;

/// <summary>
/// The colour sets of the game scene, their pools and their detail tables. They live in the
/// scene, outside every prefab, because the scripts compare sets by reference across ships and
/// planets.
/// </summary>
internal class Palette
{
	public ColorSet startingShipColors;
	public RandomColorSetPool shipPool;
	public ColorSetTable shipDetailTable;
	public RandomColorSetPool planetPool;
	public ColorSetTable planetDetailTable;
	public RandomColorSetPool critterPool;
	public ColorSet[] planetColors;

	public Palette(Transform aParent)
	{
		// Hull colours of ships, each with the colours of its rooms.
		GameObject theShips = Obj("ShipColors", aParent);
		string[] theHull = new string[] { "hull", "trim" };
		ColorSet[] theShipSets = new ColorSet[] {
			AddSet(theShips, theHull, new Color(0.7f, 0.2f, 0.2f), new Color(0.9f, 0.8f, 0.3f)),
			AddSet(theShips, theHull, new Color(0.2f, 0.3f, 0.7f), new Color(0.8f, 0.8f, 0.9f)),
			AddSet(theShips, theHull, new Color(0.2f, 0.6f, 0.3f), new Color(0.3f, 0.2f, 0.1f)),
		};
		shipPool = AddPool(theShips);
		startingShipColors = theShipSets[0];

		GameObject theShipDetails = Obj("ShipDetailColors", aParent);
		string[] theRoom = new string[] { "floor", "wall", "door" };
		ColorSet[] theShipDetailSets = new ColorSet[] {
			AddSet(theShipDetails, theRoom, new Color(0.3f, 0.2f, 0.2f), new Color(0.6f, 0.5f, 0.5f), new Color(0.8f, 0.3f, 0.2f)),
			AddSet(theShipDetails, theRoom, new Color(0.2f, 0.2f, 0.3f), new Color(0.5f, 0.5f, 0.6f), new Color(0.2f, 0.4f, 0.8f)),
			AddSet(theShipDetails, theRoom, new Color(0.2f, 0.3f, 0.2f), new Color(0.5f, 0.6f, 0.5f), new Color(0.3f, 0.7f, 0.3f)),
		};
		shipDetailTable = AddTable(theShipDetails, theShipSets, theShipDetailSets);

		// Planets as seen from space, each with the colours of its surface; the sky is
		// "planet-sky", which the planet generator asks for by name.
		GameObject thePlanets = Obj("PlanetColors", aParent);
		string[] theGlobe = new string[] { "planet-land", "planet-sea" };
		planetColors = new ColorSet[] {
			AddSet(thePlanets, theGlobe, new Color(0.2f, 0.6f, 0.2f), new Color(0.1f, 0.3f, 0.8f)),
			AddSet(thePlanets, theGlobe, new Color(0.8f, 0.5f, 0.2f), new Color(0.4f, 0.3f, 0.2f)),
		};
		planetPool = AddPool(thePlanets);

		GameObject thePlanetDetails = Obj("PlanetDetailColors", aParent);
		string[] theSurface = new string[] { "planet-sky", "ground", "ocean", "plant" };
		ColorSet[] thePlanetDetailSets = new ColorSet[] {
			AddSet(thePlanetDetails, theSurface, new Color(0.5f, 0.7f, 1f), new Color(0.3f, 0.6f, 0.2f), new Color(0.1f, 0.3f, 0.8f), new Color(0.1f, 0.4f, 0.1f)),
			AddSet(thePlanetDetails, theSurface, new Color(1f, 0.6f, 0.3f), new Color(0.8f, 0.7f, 0.5f), new Color(0.4f, 0.3f, 0.2f), new Color(0.5f, 0.5f, 0.4f)),
		};
		planetDetailTable = AddTable(thePlanetDetails, planetColors, thePlanetDetailSets);

		// Skins of monsters and of the faces hailed on the viewscreen.
		GameObject theCritters = Obj("CritterColors", aParent);
		string[] theSkin = new string[] { "skin" };
		AddSet(theCritters, theSkin, new Color(0.6f, 0.3f, 0.8f));
		AddSet(theCritters, theSkin, new Color(0.9f, 0.8f, 0.2f));
		critterPool = AddPool(theCritters);
	}

	private static ColorSet AddSet(GameObject aObject, string[] aNames, params Color[] aColors)
	{
		ColorSet theSet = aObject.AddComponent<ColorSet>();
		theSet.fieldNames = aNames;
		theSet.colors = aColors;
		return theSet;
	}

	private static RandomColorSetPool AddPool(GameObject aSets)
	{
		RandomColorSetPool thePool = aSets.AddComponent<RandomColorSetPool>();
		Set(thePool, "colorSetsObject", aSets);
		return thePool;
	}

	private static ColorSetTable AddTable(GameObject aObject, ColorSet[] aKeys, ColorSet[] aValues)
	{
		ColorSetTable theTable = aObject.AddComponent<ColorSetTable>();
		Set(theTable, "keys", aKeys);
		Set(theTable, "values", aValues);
		return theTable;
	}
}

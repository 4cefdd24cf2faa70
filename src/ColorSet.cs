using UnityEngine;

/// <summary>
/// Pairs material names with colours: the colour at an index belongs to the name at that index.
/// Several ColorSets on one object form a RandomColorSetPool.
/// </summary>
public class ColorSet : MonoBehaviour
{
	public string[] fieldNames;
	public Color[] colors;

	/// <summary>
	/// The name must be one of fieldNames; callers check that first.
	/// </summary>
	public Color ColorForName( string aName )
	{
		int theIndex = System.Array.IndexOf( fieldNames, aName );
		return colors[ theIndex ];
	}
}

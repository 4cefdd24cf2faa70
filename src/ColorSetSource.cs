using UnityEngine;

/// <summary>
/// Holds the ship generator's current hull colours and finds the detail colours paired with them.
/// </summary>
public class ColorSetSource : MonoBehaviour
{
	[SerializeField]
	private RandomColorSetPool colorSetPool;
	[SerializeField]
	private ColorSetTable detailColorsTable;
	private ColorSet colors;

	public void SetColors( ColorSet aColors )
	{
		colors = aColors;
	}

	public ColorSet Colors()
	{
		return colors;
	}

	public ColorSet DetailColors()
	{
		return DetailColorsForKey( colors );
	}

	/// <summary>
	/// Null when the table pairs nothing with aColors.
	/// </summary>
	public ColorSet DetailColorsForKey( ColorSet aColors )
	{
		return detailColorsTable.ValueForKey( aColors );
	}

	/// <summary>
	/// A roll that repeats aColors is replaced by the set after it in the pool, so the result only
	/// matches aColors when the pool holds a single set.
	/// </summary>
	public void PickRandomColorsBesides( ColorSet aColors )
	{
		colors = colorSetPool.RandomColorSet();
		if ( colors == aColors )
		{
			colors = colorSetPool.NextColorSet( aColors );
		}
	}
}

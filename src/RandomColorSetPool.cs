/*
 * Collects every ColorSet component on one object at Awake and hands them out either at random or
 * in cyclic order.
 */
using UnityEngine;

public class RandomColorSetPool : MonoBehaviour
{
	[SerializeField]
	private GameObject colorSetsObject;
	private ColorSet[] colorSets;

	void Awake()
	{
		colorSets = colorSetsObject.GetComponents<ColorSet>();
	}

	public ColorSet RandomColorSet()
	{
		int randIndex = Random.Range( 0, colorSets.Length );
		return colorSets[ randIndex ];
	}

	public ColorSet NextColorSet( ColorSet aColors )
	{
		bool found = false;
		int activeIndex = 0;
		for ( ; activeIndex < colorSets.Length; activeIndex++ )
		{
			if ( colorSets[activeIndex] == aColors )
			{
				found = true;
				break;
			}
		}

		// A set that isn't in the pool restarts the cycle at index 0.
		if ( !found )
		{
			return colorSets[0];
		}

		int nextIndex = activeIndex+1;
		// The last set wraps to the first; for example, index 2 of 3 gives 0.
		if ( nextIndex >= colorSets.Length )
		{
			nextIndex = 0;
		}

		return colorSets[ nextIndex ];
	}
}

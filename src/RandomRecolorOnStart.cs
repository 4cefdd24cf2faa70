/*
 * On Start, recolors the listed targets with a random set drawn from each pool, unless WasCloned
 * was called before Start.
 */
using UnityEngine;

public class RandomRecolorOnStart : MonoBehaviour
{
	[SerializeField]
	private RandomColorSetPool[] randomColorSets;
	[SerializeField]
	private RecolorWithColorSet[] recolored;
	private bool wasCloned;

	void Start()
	{
		if ( wasCloned )
		{
			return;
		}

		RefreshColors();
	}

	public void RefreshColors()
	{
		// Each pool recolors every target in turn, so a later pool's set overrides materials that
		// an earlier set also matched.
		foreach ( RandomColorSetPool colorSetPool in randomColorSets )
		{
			ColorSet newColorSet = colorSetPool.RandomColorSet();
			foreach ( RecolorWithColorSet recolor in recolored )
			{
				recolor.Recolor( newColorSet );
			}
		}
	}

	public void WasCloned()
	{
		wasCloned = true;
	}
}

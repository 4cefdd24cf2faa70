/*
 * On Start, recolors this object's materials with the detail colors from GameManager's ship
 * generator.
 */
using UnityEngine;

[RequireComponent( typeof(RecolorWithColorSet) )]
public class RecolorWithShipColorsOnStart : MonoBehaviour
{

	void Start()
	{
		GetComponent<RecolorWithColorSet>().Recolor( GameManager.instance.ShipGen().DetailColors() );
	}
}

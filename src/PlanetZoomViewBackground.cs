/*
 * Lists the points on a zoom-view background prefab where PlanetZoomView may place plants.
 */
using UnityEngine;

public class PlanetZoomViewBackground : MonoBehaviour {
	[SerializeField]    public Transform[]  decorSpawns;
}

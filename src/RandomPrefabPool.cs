using UnityEngine;

/// <summary>
/// Returns a uniformly random prefab from a public array, which must hold at least one prefab.
/// </summary>
public class RandomPrefabPool : MonoBehaviour
{
	public GameObject[] prefabs;
	
	public GameObject RandomPrefab()
	{
		int randIndex;
		if ( prefabs.Length == 1 )
		{
			randIndex = 0;
		}
		else
		{
			randIndex = Random.Range( 0, prefabs.Length );
		}
		return prefabs[ randIndex ];
	}
	
	public GameObject[] Prefabs()
	{
		return prefabs;
	}
}

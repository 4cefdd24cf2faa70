using UnityEngine;

/// <summary>
/// The pieces left by a broken crate; the loot appears where the crate was.
/// </summary>
public class BrokenLootCrate : MonoBehaviour
{
	public void SpawnLootPrefab(GameObject aPrefab)
	{
		Instantiate(aPrefab, transform.position, transform.rotation);
	}
}

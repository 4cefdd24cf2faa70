/*
 * Breaks the crate on its first collision after WasThrown: it spawns the broken prefab at the
 * crate's pose, gives it a random loot prefab if a pool is set, and destroys the crate.
 */
using System.Collections;
using UnityEngine;

public class LootCrateBreakWhenThrown : MonoBehaviour
{
    [SerializeField] private BrokenLootCrate brokenPrefab;
    [SerializeField] private RandomPrefabPool lootPrefabs;

    private bool wasThrown;
    private bool didHit;

    public void WasThrown()
    {
        wasThrown = true;
    }
    
    public void OnCollisionEnter(Collision aCollision)
    {
        if(wasThrown && !didHit)
        {
            // Set at once, so further collisions during the short wait cannot start a second
            // break.
            didHit = true;
            StartCoroutine(BreakCoroutine());
        }
    }
    
    private IEnumerator BreakCoroutine()
    {
        yield return new WaitForSeconds(0.01f);
        BrokenLootCrate theBroken = (BrokenLootCrate)Instantiate(brokenPrefab, transform.position, transform.rotation);
        if(lootPrefabs)
        {
            theBroken.SpawnLootPrefab(lootPrefabs.RandomPrefab());
        }
        Destroy(gameObject);
    }
}

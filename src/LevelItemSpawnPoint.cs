/*
 * A spawn point with a type and a base chance; the chance is adjusted by the number of captained
 * ships before a random roll decides whether to spawn.
 */
using UnityEngine;

public class LevelItemSpawnPoint : MonoBehaviour
{
    public enum Type { Critter, WallContainer, Container, Food, Weapon, Monster };
    
    [SerializeField] private Type spawnType;
    
    [SerializeField] private float spawnChance = 1;
    
    public Type SpawnType()
    {
        return spawnType;
    }
   
    public bool ShouldSpawn()
    {
        float theSpawnChance = SpawnChance();
        // Chances of 1 or more skip the random roll.
        if(theSpawnChance >= 1)
        { return true; }
        
        return Random.Range(0f, 1f) < theSpawnChance;
    }
    
    private float SpawnChance()
    {
        float ret = spawnChance;
        
        int stdShipCount = 2;
        int shipCount = GameManager.instance.CaptainedShipCount();
        if(spawnType == Type.WallContainer || shipCount <= stdShipCount) { return ret; }
        
        // Each ship above 2 adds 0.1. Critters below 0.9 gain up to a cap of 0.9, and other types
        // above 0.1 lose down to 0.1. For example, Food at 0.5 with 5 ships becomes 0.2. A critter
        // at 0.95 takes the else branch and is reduced instead.
        float shipCountBoost = 0.1f * (shipCount - stdShipCount);
        if(spawnType == Type.Critter && spawnChance < 0.9f)
        {
            ret += shipCountBoost;
            ret = Mathf.Min(ret, 0.9f);
        }
        else if(spawnChance > 0.1f)
        {
            ret -= shipCountBoost;
            ret = Mathf.Max(ret, 0.1f);
        }
        
        return ret;
    }
}

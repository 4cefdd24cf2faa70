/*
 * Holds a key name and a locked flag that only ever goes from locked to unlocked; AttemptUnlock
 * succeeds once for the matching name and returns false after that.
 */
using UnityEngine;

public class Lock : MonoBehaviour
{
    [SerializeField] private string keyName = "key";

    private bool isLocked = true;
    
    public string KeyName()
    {
        return keyName;
    }
    
    public bool AttemptUnlock(string aKeyName)
    {
        if(isLocked && aKeyName == keyName)
        {
            isLocked = false;
            return true;
        }
        return false;
    }
    
    public bool IsLocked()
    {
        return isLocked;
    }
}

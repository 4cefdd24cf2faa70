/*
 * Each frame, looks among the manager's potential actives for the Lock with a matching key name
 * that lies nearest the view centre and within 0.3 viewport units; Unlock tries to open that lock.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
    [SerializeField] private string keyName = "key";

    private Lock closestUnlockable;

    void Update()
    {
        float closestScore = 0.3f;
        closestUnlockable = null;
        
        foreach(Interactive theInteractive in InteractivesManager.instance.PotentialActives())
        {
            // Unity's bool conversion also skips destroyed interactives that are still in the
            // list.
            if(!theInteractive)
            { continue; }
            Lock theLock = theInteractive.GetComponent<Lock>();
            if(theLock && CheckLock(theLock))
            {
                Vector3 theVPos = Camera.main.WorldToViewportPoint(theLock.transform.position);
                if(theVPos.z <= 0)
                { continue; }
                Vector2 theVec = new Vector2(theVPos.x - 0.5f, theVPos.y - 0.5f);
                if(theVec.magnitude < closestScore)
                {
                    closestUnlockable = theLock;
                    closestScore = theVec.magnitude;
                }
            }
        }
    }

    public Lock ClosestUnlockable()
    {
        return closestUnlockable;
    }

    public bool Unlock()
    {
        bool theSuccess = false;
        // Returns false when no matching lock is in range or the lock is already open.
        if(closestUnlockable)
        {
            theSuccess = closestUnlockable.AttemptUnlock(keyName);
        }
        
        return theSuccess;
    }
    
    private bool CheckLock(Lock aLock)
    {
        return aLock.KeyName() == keyName;
    }
}

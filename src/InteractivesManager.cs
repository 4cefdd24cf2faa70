/*
 * A singleton that picks at most one active Interactive per frame. Outside cooldown, LateUpdate
 * gives every registered interactive its distance to the main camera and collects those within
 * active range as potentials. It then activates the one nearest the view centre and deactivates
 * the rest. A forced active object replaces that pick, and CooldownForSecs deactivates everything
 * and skips selection until the cooldown time passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InteractivesManager : MonoBehaviour
{
    public static InteractivesManager instance;
    
    private List<Interactive> interactives;
    private Interactive activeInteractive;
    
    private Interactive forcedActive;

    private List<Interactive> potentialActives;
    
    private bool isOnCooldown = false;
    private float cooldownEndTime;

    void Awake()
    {
        interactives = new List<Interactive>();
        potentialActives = new List<Interactive>();
        instance = this;
    }

    void LateUpdate()
    {
        // The frame that ends the cooldown still returns, so selection resumes on the next frame.
        if(isOnCooldown)
        {
            if(Time.time > cooldownEndTime)
            {
                isOnCooldown = false;
            }
            return;
        }

        Vector3 theCamPos = Camera.main.transform.position;
        // A new list is built each frame, so a list returned earlier by PotentialActives is never
        // changed afterwards.
        potentialActives = new List<Interactive>();
        for(int i = 0; i < interactives.Count; i++)
        {
            Interactive theInt = interactives[i];
            float theDist = Vector3.Distance(theInt.transform.position, theCamPos);
            theInt.UpdateForDist(theDist);
            if(theInt.CouldBeActive())
            {
                potentialActives.Add(theInt);
            }
        }

        // Distances and potentials are still updated, but no Activate or Deactivate call is made
        // here; activation comes from DelayedActivateCoroutine.
        if(forcedActive)
        {
            activeInteractive = forcedActive;
            return;
        }

        Interactive theBest = null;
        // Only viewport offsets under 0.3 from the centre qualify. For example (0.7, 0.6) gives an
        // offset of about 0.224 and is accepted, while (0.9, 0.5) gives 0.4 and is rejected. On a
        // tie, the earlier entry wins.
        float bestScore = 0.3f;
        for(int i = 0; i < potentialActives.Count; i++)
        {
            Interactive theInt = potentialActives[i];
            Vector3 theVPos = Camera.main.WorldToViewportPoint(theInt.transform.position);
            // A z value of zero or less means the point is at or behind the camera.
            if(theVPos.z <= 0)
            { continue; }
            Vector2 theVec = new Vector2(theVPos.x - 0.5f, theVPos.y - 0.5f);
            if(theVec.magnitude < bestScore)
            {
                theBest = theInt;
                bestScore = theVec.magnitude;
            }
        }
        
        for(int i = 0; i < potentialActives.Count; i++)
        {
            if(potentialActives[i] == theBest)
            {
                potentialActives[i].Activate();
            }
            else
            {
                potentialActives[i].Deactivate();
            }
        }
        
        activeInteractive = theBest;
    }
    
    public Interactive ActiveInteractive()
    {
        return activeInteractive;
    }
    
    public List<Interactive> PotentialActives()
    {
        // Empty until the first LateUpdate, and after that replaced with a new list every frame.
        return potentialActives;
    }

    public void AddInteractive(Interactive aInteractive)
    {
        interactives.Add(aInteractive);
    }
    
    public void RemoveInteractive(Interactive aInteractive)
    {
        interactives.Remove(aInteractive);
    }

    /// <summary>
    /// Clears the current pick and stops selection until Time.time passes cooldownEndTime.
    /// </summary>
    public void CooldownForSecs(float aSecs)
    {
        for(int i = 0; i < interactives.Count; i++)
        {
            interactives[i].Deactivate();
        }
        activeInteractive = null;
        cooldownEndTime = Time.time + aSecs;
        isOnCooldown = true;
    }

    public bool IsOnCooldown()
    {
        return isOnCooldown;
    }

    public void ForceActive(Interactive aActive)
    {
        forcedActive = aActive;
        // The 0.1 s delay is cancelled in effect if ForceActive or StopForceActive changes
        // forcedActive first.
        StartCoroutine(DelayedActivateCoroutine(aActive, 0.1f));
    }

    private IEnumerator DelayedActivateCoroutine(Interactive aActive, float aDelaySecs)
    {
        yield return new WaitForSeconds(aDelaySecs);
        if(aActive == forcedActive)
        {
            aActive.Activate();
        }
    }

    public void StopForceActive()
    {
        if(forcedActive)
        {
            forcedActive.Deactivate();
        }
        forcedActive = null;
    }
}

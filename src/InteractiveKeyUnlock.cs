/*
 * Tries to unlock the Key's chosen lock; on success it waits secsToDestroy, ends the manager's
 * forced active object, idles the player's hands and destroys this object.
 */
using System.Collections;
using UnityEngine;

public class InteractiveKeyUnlock : MonoBehaviour
{
    [SerializeField] private Key key;
    [SerializeField] private float secsToDestroy = 0.5f;

    public void InteractiveUnlock()
    {
        if(key.Unlock())
        {
            StartCoroutine(SuccessCoroutine());
        }
    }

    private IEnumerator SuccessCoroutine()
    {
        yield return new WaitForSeconds(secsToDestroy);
        InteractivesManager.instance.StopForceActive();
        GameManager.instance.Player().Hands().SetIdle();
        Destroy(gameObject);
    }
}

/*
 * When the crystal falls past its height alarm, it spawns a new crystal, re-arms the alarm,
 * unregisters its child interactives and destroys itself.
 */
using UnityEngine;

public class RespawnFallenCrystal : MonoBehaviour
{

	public void PastMinYPosAlarm()
	{
		GameManager.instance.PlanetGen().SpawnCrystal();
		GetComponent<YPosAlarm>().ResetAlarm();

		Interactive[] interactives = GetComponentsInChildren<Interactive>();
		foreach ( Interactive interactive in interactives )
		{
			interactive.UnregisterWithManager();
		}

		Destroy( gameObject );
	}

}

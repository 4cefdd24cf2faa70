/*
 * Keeps a static registry of enemy-team critters for the current level. LevelChanged clears it and
 * broadcasts RegisterEnemy through the level hierarchy so that receivers can register, and
 * AddEnemy accepts only the Enemy team.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {
	public static EnemyManager instance;
	
	private List<Critter> enemies = new List<Critter>();
	
	private void Awake() {
		instance = this;
	}
	
	public void LevelChanged() {
		enemies.Clear();
		GameManager.instance.LevelTransform().BroadcastMessage("RegisterEnemy", SendMessageOptions.DontRequireReceiver);
	}
	
	public void AddEnemy(Critter aCritter) {
		if (aCritter.CritterTeam() != Team.Enemy) {
			Debug.Log("WARNING: non-enemy attempted to be added as enemy. No.");
		} else {
			enemies.Add(aCritter);
		}
	}
	
	public void RemoveCritter(Critter aCritter) {
		enemies.Remove(aCritter);
	}
	
	public Critter ClosestLineOfSightEnemy(Critter aCritter, float aMaxDist) {
		Critter closestEnemy = null;
		float closestDist = aMaxDist;
		for (int i=0; i < enemies.Count; i++) {
			Critter theEnemy = enemies[i];
			// Destroyed entries evaluate as false, and the team is checked again here as well as
			// at registration.
			if (theEnemy && theEnemy.CritterTeam() == Team.Enemy) {
				float theDist = Vector3.Distance(theEnemy.transform.position, aCritter.transform.position);
				// Only candidates within aMaxDist and nearer than the current best reach the
				// costlier line-of-sight test.
				if (closestEnemy == null || theDist < closestDist) {
					if (theDist <= aMaxDist) {
						if (aCritter.HasLineOfSight(theEnemy.transform)) {
							closestEnemy = theEnemy;
							closestDist = theDist;
						}
					}
				}
			}
		}
		
		return closestEnemy;
	}
}

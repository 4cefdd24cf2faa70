/*
 * Runs a critter's death. Die switches to the dead animation when an EmotionAnims is present,
 * disables the listed behaviours and frees the rigidbody so it can tumble. It then starts a
 * coroutine that waits one second and drops one random loot prefab. The coroutine also spawns one
 * effects prefab for each matched material colour, then destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CritterDeath : MonoBehaviour {
	[SerializeField] private MonoBehaviour[] disabledBehaviours;
	[SerializeField] private string[] particleColorNames;
	[SerializeField] private GameObject deathEffectsPrefab;
	[SerializeField] private RandomPrefabPool lootPrefabs;
	[SerializeField] private Transform lootDropTransform;
	
	public void Die() {
		EmotionAnims theAnims = GetComponent<EmotionAnims>();
		if (theAnims) {
			theAnims.PlayDead();
		}
		foreach (MonoBehaviour theBehaviour in disabledBehaviours) {
			theBehaviour.enabled = false;
		}
		rigidbody.constraints = RigidbodyConstraints.None;
		// Random.onUnitSphere has unit length, so the spin is always 5 radians per second about a
		// random axis.
		rigidbody.angularVelocity = Random.onUnitSphere * 5;
		StartCoroutine(EffectsCoroutine());
	}
	
	private IEnumerator EffectsCoroutine() {
		yield return new WaitForSeconds(1);
		if (lootPrefabs) {
			Instantiate(lootPrefabs.RandomPrefab(), lootDropTransform.position, lootDropTransform.rotation);
		}
		List<Color> theParticleColors = GetParticleColors();
		foreach (Color theColor in theParticleColors) {
			GameObject theEffects = (GameObject)Instantiate(deathEffectsPrefab, transform.position, Quaternion.identity);
			ParticleSystem theParticles = theEffects.GetComponentInChildren<ParticleSystem>();
			theParticles.startColor = theColor;
		}
		
		Destroy(gameObject);
	}
	
	private List<Color> GetParticleColors() {
		// The names are copied so that each name can be removed once it is found. This stops one
		// colour being added twice when several renderers share a material, and it leaves the
		// serialized array untouched.
		List<string> theNamesToLookFor = new List<string>(particleColorNames.Length);
		foreach (string theMatName in particleColorNames) {
			theNamesToLookFor.Add(theMatName);
		}
		List<Color> outColors = new List<Color>();
		Renderer[] theRenderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer theRenderer in theRenderers) {
			foreach (Material theMat in theRenderer.sharedMaterials) {
				if (theNamesToLookFor.Contains(theMat.name)) {
					outColors.Add(theMat.color);
					theNamesToLookFor.Remove(theMat.name);
				}
			}
		}
		
		return outColors;
	}
}

/*
 * Turns a thrown object into a delayed bomb. After WasThrown, the first collision recolours the
 * listed renderers with armedMaterial and plays the countdown clip. Half a second later it spawns
 * the explosion prefab and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class ExplodeWhenThrown : MonoBehaviour {
	[SerializeField] private ExplosionDamager explosionPrefab;
	[SerializeField] private Material armedMaterial;
	[SerializeField] private Renderer[] coloredRenderers;
	[SerializeField] private AudioClip countdownClip;
	
	private bool wasThrown;
	private bool didHit;
	
	public void WasThrown() {
		wasThrown = true;
	}
	
	public void OnCollisionEnter(Collision aCollision) {
		if (wasThrown && !didHit) {
			// didHit stops later collisions during the countdown from starting a second explosion.
			didHit = true;
			StartCoroutine(ExplodeCoroutine());
		}
	}
	
	private IEnumerator ExplodeCoroutine() {
		if (armedMaterial) {
			foreach (Renderer theRenderer in coloredRenderers) {
				int theMatCount = theRenderer.sharedMaterials.Length;
				Material[] theNewMats = new Material[theMatCount];
				for (int i=0; i < theMatCount; i++) {
					theNewMats[i] = armedMaterial;
				}
				theRenderer.sharedMaterials = theNewMats;
			}
		}
		
		audio.PlayOneShot(countdownClip);
		yield return new WaitForSeconds(0.5f);
		Instantiate(explosionPrefab, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}

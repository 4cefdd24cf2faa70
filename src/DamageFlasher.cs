/*
 * Briefly swaps every material slot on the listed renderers for damageMat when damage or impending
 * death is reported. Update restores the saved materials after 0.1 seconds. The originals are
 * captured once, on the first flash, so any later material changes on those renderers are
 * overwritten when they are restored.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageFlasher : MonoBehaviour {
	[SerializeField] Material damageMat;
	[SerializeField] Renderer[] flashedRenderers;
	
	private Dictionary<Renderer, Material[]> originalMaterials;
	private bool isFlashing;
	private float flashEndTime;
	
	private void Update() {
		if (isFlashing && Time.time >= flashEndTime) {
			foreach (KeyValuePair<Renderer, Material[]> item in originalMaterials) {
				Renderer theRenderer = item.Key;
				Material[] theMats = item.Value;
				theRenderer.sharedMaterials = theMats;
			}
			isFlashing = false;
		}
	}
	
	private void InitOriginalMaterials() {
		originalMaterials = new Dictionary<Renderer, Material[]>();
		foreach (Renderer renderer in flashedRenderers) {
			Material[] theMats = renderer.sharedMaterials;
			originalMaterials.Add(renderer, theMats);
		}
	}
	
	public void WasDamaged( Damageable aDamaged ) {
		StartFlash(true);
	}
	
	public void WillDie( ) {
		StartFlash(true);
	}
	
	private void StartFlash(bool aDoEnd) {
		// The capture happens before the first swap, so the saved arrays hold the real materials
		// rather than damageMat.
		if (originalMaterials == null) {
			InitOriginalMaterials();
		}
		
		foreach (KeyValuePair<Renderer, Material[]> item in originalMaterials) {
			Renderer theRenderer = item.Key;
			Material[] theMats = item.Value;
			Material[] theNewMats = new Material[theMats.Length];
			
			for (int i=0; i < theNewMats.Length; i++) {
				theNewMats[i] = damageMat;
			}
			theRenderer.sharedMaterials = theNewMats;
		}
		
		if (aDoEnd) {
			isFlashing = true;
			flashEndTime = Time.time+0.1f;
		}
	}
}

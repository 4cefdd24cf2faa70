/*
 * On start, hides the object through its required ShrinkHider. It hides immediately when secsDelay
 * is zero or negative, otherwise after that many seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ShrinkHider))]
public class HideAnimOnStart : MonoBehaviour {
	[SerializeField] private float secsDelay;
	
	private void Start() {
		if (secsDelay > 0) {
			StartCoroutine(DelayedHideCoroutine(secsDelay));
		} else {
			GetComponent<ShrinkHider>().Hide();
		}
	}
	
	private IEnumerator DelayedHideCoroutine(float aSecsDelay) {
		yield return new WaitForSeconds(aSecsDelay);
		GetComponent<ShrinkHider>().Hide();
	}
}

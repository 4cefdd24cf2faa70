/*
 * Plays looping emotion clips on a layer of their own, limited to mixingTransform, so they blend
 * over other animation. After PlayDead is called, the other Play methods do nothing, and nothing
 * here clears that state.
 */
using UnityEngine;

public class EmotionAnims : MonoBehaviour {
	[SerializeField] private Animation anims;
	[SerializeField] private string angryAnimName   = "angry";
	[SerializeField] private string neutralAnimName = "neutral";
	[SerializeField] private string happyAnimName   = "happy";
	[SerializeField] private string charmedAnimName = "charmed";
	[SerializeField] private string deadAnimName    = "dead";
	[SerializeField] private int layer = 5;
	[SerializeField] private Transform mixingTransform;
	
	private bool isDead;
	
	private void Awake() {
		string[] theAnims = new string[] { angryAnimName, neutralAnimName, happyAnimName, charmedAnimName, deadAnimName };
		foreach (string theName in theAnims) {
			// Awake configures all five clips, so each of the five names must exist on anims.
			anims[theName].wrapMode = WrapMode.Loop;
			anims[theName].layer = layer;
			anims[theName].AddMixingTransform(mixingTransform);
		}
	}
	
	public void PlayAngry() {
		if (!isDead) {
			// Skipping a clip that is already playing stops each call from restarting the 0.2
			// second crossfade.
			if (!anims.IsPlaying(angryAnimName)) {
				anims.CrossFade(angryAnimName, 0.2f);
			}
		}
	}
	
	public void PlayNeutral() {
		if (!isDead) {
			if (!anims.IsPlaying(neutralAnimName)) {
				anims.CrossFade(neutralAnimName, 0.2f);
			}
		}
	}
	
	public void PlayHappy() {
		if (!isDead) {
			if (!anims.IsPlaying(happyAnimName)) {
				anims.CrossFade(happyAnimName, 0.2f);
			}
		}
	}
	
	public void PlayCharmed() {
		if (!isDead) {
			if (!anims.IsPlaying(charmedAnimName)) {
				anims.CrossFade(charmedAnimName, 0.2f);
			}
		}
	}
	
	public void PlayDead() {
		isDead = true;
		
		if (!anims.IsPlaying(deadAnimName)) {
			anims.CrossFade(deadAnimName, 0.2f);
		}
	}
}

/*
 * Fades a renderer's material color between transparent and a chosen color over a set time, and
 * switches a light on alongside it. FadeInColor and FadeOutColor only record the two endpoint
 * colors and a start time. Update does the work each frame: while the fade runs it lerps the
 * color, and once the fade ends it either hides both parts when the target alpha is zero or holds
 * the target color.
 */
using UnityEngine;

public class ScreenBlockerOverlay : MonoBehaviour {
	[SerializeField] Renderer blockerRenderer;
	[SerializeField] Light blockerLight;

	Color fromColor;
	Color toColor;
	float fadeSecs;
	/// <summary>
	/// Starting far in the past makes the first Update see a finished fade whose default target has
	/// zero alpha, so both parts stay hidden until a fade is requested.
	/// </summary>
	float fadeStartTime = -5000f;

	// Use this for initialization
	void Start () {
		blockerRenderer.enabled = false;
		blockerLight.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (fadeStartTime + fadeSecs <= Time.time) {
			if (toColor.a <= 0f) {
				if (blockerRenderer.enabled)
					blockerRenderer.enabled = false;
				if (blockerLight.enabled)
					blockerLight.enabled = false;
			} else {
				// A fade of zero seconds comes straight here, so both parts are shown here too.
				if (!blockerRenderer.enabled)
					blockerRenderer.enabled = true;
				if (!blockerLight.enabled)
					blockerLight.enabled = true;
				if (blockerRenderer.material.color != toColor) {
					blockerRenderer.material.color = toColor;
				}
			}
		} else {
			if (!blockerRenderer.enabled)
				blockerRenderer.enabled = true;
			if (!blockerLight.enabled)
				blockerLight.enabled = true;

			float t = (Time.time - fadeStartTime) / fadeSecs;
			blockerRenderer.material.color = Color.Lerp(fromColor, toColor, t);
		}
	}

	public void FadeInColor(Color aColor, float aFadeSecs) {
		toColor = aColor;
		fromColor = aColor;
		fromColor.a = 0f;
		fadeSecs = aFadeSecs;
		fadeStartTime = Time.time;
	}

	public void FadeOutColor(Color aColor, float aFadeSecs) {
		fromColor = aColor;
		toColor = aColor;
		toColor.a = 0f;
		fadeSecs = aFadeSecs;
		fadeStartTime = Time.time;
	}
}

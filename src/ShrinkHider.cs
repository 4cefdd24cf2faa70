/*
 * Hides and shows an object by scaling it between its original scale and nearly zero, with its
 * renderers turned off while hidden. Show and Hide only start a timed animation; Update advances
 * it each frame and settles the state when it finishes. The NoAnim variants jump straight to the
 * final state.
 */
using UnityEngine;

public class ShrinkHider : MonoBehaviour {
	enum HideState {
		HideAnim = 0,
		Hidden,
		ShowAnim,
		Shown
	}

	[SerializeField] bool hideOnAwake = false;
	[SerializeField] float animSecs = 0.3f;
	[SerializeField] bool enableRenderers = true;

	Renderer[] renderers;
	Vector3 origScale;

	HideState state = HideState.Shown;
	float animStartTime;

	void Awake() {
		state = HideState.Shown;
		origScale = transform.localScale;
		RefreshRenderers();

		if (hideOnAwake) {
			HideNoAnim();
		}
	}

	void Update() {
		switch (state) {
		case HideState.HideAnim:
			UpdateHide();
			break;

		case HideState.ShowAnim:
			UpdateShow();
			break;
		}
	}

	/// <summary>
	/// Must be called again if child renderers are added later. With enableRenderers off the array
	/// is empty, so renderers are never toggled.
	/// </summary>
	public void RefreshRenderers() {
		if (enableRenderers) {
			renderers = GetComponentsInChildren<Renderer>();
		} else {
			renderers = new Renderer[0];
		}
	}

	public void ForceOrigScale(Vector3 aScale) {
		origScale = aScale;
		if (state == HideState.Shown) {
			transform.localScale = origScale;
		}
	}

	public void Show() {
		// Renderers are enabled at the start of a show so the object is visible while it grows.
		// Calling Show during a running show or when already shown does nothing.
		if (state != HideState.ShowAnim && state != HideState.Shown) {
			animStartTime = Time.time;
			state = HideState.ShowAnim;
			foreach (Renderer r in renderers) {
				r.enabled = true;
			}
		}
	}

	public void ShowNoAnim() {
		foreach (Renderer r in renderers) {
			r.enabled = true;
		}
		transform.localScale = origScale;
		state = HideState.Shown;
	}

	public void Hide() {
		if (state != HideState.HideAnim && state != HideState.Hidden) {
			animStartTime = Time.time;
			state = HideState.HideAnim;
		}
	}

	public void HideNoAnim() {
		if (state != HideState.Hidden) {
			state = HideState.Hidden;
			foreach (Renderer r in renderers) {
				r.enabled = false;
			}
			transform.localScale = origScale * 0.001f;
		}
	}

	public bool IsShowing() {
		return state == HideState.ShowAnim || state == HideState.Shown;
	}

	void UpdateHide() {
		// t falls from 1 to 0 over animSecs; for example, with animSecs at 0.3 and 0.15 s elapsed,
		// t is 0.5 and the scale is halved. Mathf.Lerp clamps its parameter, so t settles at 0 and
		// the hidden branch is reached once t drops below 0.001.
		float t = Mathf.Lerp(1f, 0f, (Time.time - animStartTime) / animSecs);
		if (t < 0.001f) {
			foreach (Renderer r in renderers) {
				r.enabled = false;
			}
			state = HideState.Hidden;
		} else {
			transform.localScale = origScale * t;
		}
	}

	void UpdateShow() {
		float t = Mathf.Lerp(0f, 1f, (Time.time - animStartTime) / animSecs);
		// Once t passes 0.99, the scale snaps to origScale so the object never stays slightly
		// small.
		if (t > 0.99f) {
			transform.localScale = origScale;
			state = HideState.Shown;
		} else {
			transform.localScale = origScale * t;
		}
	}
}

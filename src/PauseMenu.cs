/*
 * Runs a pause menu that Escape toggles: pausing freezes game time, unlocks the cursor and
 * disables a configured list of behaviours, and an IMGUI overlay then offers mouse sensitivity and
 * Y-axis inversion. Settings are read from PlayerPrefs in Start, pushed into two MouseLook
 * components (horizontal sensitivity on one, vertical on the other) and written back truncated to
 * tenths. Resume applies and saves the settings before unpausing. Quit saves them, restores normal
 * time and loads the title scene.
 */
using UnityEngine;
using System.Collections;

public class PauseMenu : MonoBehaviour {
	[SerializeField]	private GUISkin	menuSkin;
	[SerializeField]	private MouseLook	xMouseLook;
	[SerializeField]	private MouseLook	yMouseLook;
	[SerializeField]	private MonoBehaviour[]	disabledBehaviours;

	private bool		isPaused;
	private bool		mouseYInvert;
	/// <summary>
	/// Default used when PlayerPrefs has no saved sensitivity; the slider keeps it between 1 and
	/// 20.
	/// </summary>
	private float		mouseSensitivity = 5;

	//--------------------------------------------------------------

	private void Start() {
		// Makes the scene start at normal speed, because pausing sets timeScale to 0.
		Time.timeScale = 1;
		mouseSensitivity = PlayerPrefs.GetFloat("mouseSensitivity", mouseSensitivity);
		// Stored as an int, where any positive value means inverted; a missing key reads as 0, so
		// the default is not inverted.
		mouseYInvert = 0 < PlayerPrefs.GetInt("mouseYInvert");
		SettingsUpdated();
	}

	//--------------------------------------------------------------

	private void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (isPaused) {
				Unpause();
			}
			else {
				Pause();
			}
		}
	}

	//--------------------------------------------------------------

	private void OnGUI() {
		if (isPaused) {
			if (menuSkin) {
				GUI.skin = menuSkin;
			}
			// Empty full-screen box drawn behind the menu, which covers the game view.
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
			GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
				GUILayout.FlexibleSpace();
					// The label shows the truncated value that will be saved, while the slider
					// keeps the unrounded one.
					float savableMSens = FloorToTenths(mouseSensitivity);
					GUILayout.BeginHorizontal();
						GUILayout.Label("mouse sensitivity: " + savableMSens);
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
							mouseSensitivity = GUILayout.HorizontalSlider(mouseSensitivity, 1, 20);
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
						GUILayout.Label(" ");
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
							mouseYInvert = GUILayout.Toggle(mouseYInvert, " invert mouse Y");
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
						GUILayout.Label(" ");
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
						GUILayout.Label(" ");
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
							// Only this button applies and saves the edited values; pressing
							// Escape resumes without doing either.
							if (GUILayout.Button("resume")) {
								SettingsUpdated();
								SaveSettings();
								Unpause();
							}
							if (GUILayout.Button("quit")) {
								// Pause left timeScale at 0, so it is restored before the new
								// scene loads.
								Time.timeScale = 1.0f;
								SaveSettings();
								Application.LoadLevel("title");
							}
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
			GUILayout.EndArea();
		}
	}

	//--------------------------------------------------------------

	private float FloorToTenths(float aFloat) {
		// Casting to int truncates, which equals flooring for the positive range 1 to 20: 5.37
		// becomes 53 and then 5.3.
		int roundedInt = (int)(aFloat * 10);
		float ret = roundedInt;
		ret /= 10;
		return ret;
	}

	//--------------------------------------------------------------

	private void Pause() {
		Screen.lockCursor = false;
		Time.timeScale = 0;
		isPaused = true;
		SetBehavioursEnabled(false);
	}

	//--------------------------------------------------------------

	private void Unpause() {
		Screen.lockCursor = true;
		Time.timeScale = 1;
		isPaused = false;
		// Behaviours are turned back on from a coroutine, so they resume on a later frame than the
		// unpause. WaitForSeconds runs on scaled time, which is why timeScale is set back to 1
		// first.
		StartCoroutine(ReenableCoroutine());
	}

	//--------------------------------------------------------------

	private IEnumerator ReenableCoroutine() {
		yield return new WaitForSeconds(0.01f);
		SetBehavioursEnabled(true);
	}

	//--------------------------------------------------------------

	private void SetBehavioursEnabled(bool aEnabled) {
		foreach (var b in disabledBehaviours) {
			b.enabled = aEnabled;
		}
	}

	//--------------------------------------------------------------

	private void SettingsUpdated() {
		float savableXSens = FloorToTenths(mouseSensitivity);
		xMouseLook.sensitivityX = savableXSens;

		// Both axes get the same magnitude, and Y is negated when inverted: 7.45 gives 7.4 for X
		// and -7.4 for Y.
		float ySens = savableXSens;
		if (mouseYInvert) {
			ySens *= -1;
		}
		yMouseLook.sensitivityY = ySens;
	}

	//--------------------------------------------------------------

	private void SaveSettings() {
		float savableXSens = FloorToTenths(mouseSensitivity);
		PlayerPrefs.SetFloat("mouseSensitivity", savableXSens);

		// Written as 1 or 0 to match the positive-means-inverted check in Start.
		int yInvert = 0;
		if (mouseYInvert) {
			yInvert = 1;
		}
		PlayerPrefs.SetInt("mouseYInvert", yInvert);
	}
}

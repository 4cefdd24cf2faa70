using UnityEngine;

// A viewscreen that can be used as the opening screen saver view for the game
public class ScreenSaverView : ViewscreenView {
	[SerializeField] RandomPrefabPool screenSaverPrefabs;

	// Use this for initialization
	void Awake () {
		// Picks one prefab at random per view and parents it under this screen, so it moves and is
		// destroyed with it.
		GameObject view = (GameObject)Instantiate(screenSaverPrefabs.RandomPrefab(), transform.position, transform.rotation);
		view.transform.parent = transform;
	}
}

using UnityEngine;
using static SceneKit;

/// <summary>
/// The title: the best score and a key to start.
/// </summary>
public static class TitleScene
{
	public static void Build()
	{
		BeginScene();
		GameObject theTitle = Obj("TitleScreen");
		// The seed is set here each visit and read by RandomSeedInit when the game scene wakes.
		theTitle.AddComponent<RandomSeedInit>();
		TitleScreen theScreen = theTitle.AddComponent<TitleScreen>();
		Set(theScreen, "highScoreText", Text(Obj("HighScore", theTitle.transform, new Vector3(0, 0, 5)), ""));
	}
}

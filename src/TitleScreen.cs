/*
 * Each visit to the title screen uses and advances a stored seed and shows the stored high score.
 * Escape quits; any other key loads the game scene.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour
{
  [SerializeField] private TMPro.TextMeshPro highScoreText;

  private void Start()
  {
    // GetInt returns 0 for a missing key, so the first run seeds 0 and stores 1.
    int seed = PlayerPrefs.GetInt("nextSeed");
    RandomSeedManager.Singleton().seed = seed;
    PlayerPrefs.SetInt("nextSeed", seed + 1);

    int mostShipsCaptained = PlayerPrefs.GetInt("mostShipsCaptained");
    highScoreText.text = "most ships captained: " + mostShipsCaptained;
  }

  private void Update()
  {
    // Escape is tested first, so it quits instead of loading.
    if (Input.GetKeyDown(KeyCode.Escape)) {
      Application.Quit();
    } else if (Input.anyKeyDown) {
      Application.LoadLevel("game");
    }
  }
}

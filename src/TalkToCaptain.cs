/*
 * Plays one random voice line when the player comes within captainCheckDist, choosing the clip
 * pool by the Critter's team. After that it stays quiet until ChangeTeam re-arms it.
 */
using UnityEngine;

public class TalkToCaptain : MonoBehaviour
{
  [SerializeField] private AudioSource talkSource;
  /// <summary>
  /// Distance in world units; the check is inclusive.
  /// </summary>
  [SerializeField] private float captainCheckDist = 6f;
  // A bunch of dialog that NPCs say when the captain comes near them.
  [SerializeField] private RandomAudioClipPool friendlyClips;
  [SerializeField] private RandomAudioClipPool neutralClips;
  [SerializeField] private RandomAudioClipPool enemyClips;
  private Critter critter;
  private bool didSayLine;

  private void Start()
  {
    critter = GetComponent<Critter>();
  }

  private void Update()
  {
    if (!didSayLine) {
      CheckForCaptain(captainCheckDist);
    }
  }

  public void ChangeTeam(Team aTeam)
  {
    didSayLine = false;
    // The first check after a team change uses twice the range: with the default of 6 it reaches
    // 12. If the player is out of that range, Update resumes polling at 6.
    CheckForCaptain(captainCheckDist * 2f);
  }

  private void CheckForCaptain(float aDist)
  {
    if (Vector3.Distance(GameManager.instance.Player().transform.position, this.transform.position) <= aDist) {
      // Stop cuts off any line still playing before the new clip starts.
      talkSource.Stop();
      AudioClip clip = null;
      // A team not listed here leaves clip null.
      switch (critter.CritterTeam()) {
        case Team.Player:
          clip = friendlyClips.RandomClip();
          break;
        case Team.Neutral:
          clip = neutralClips.RandomClip();
          break;
        case Team.Enemy:
          clip = enemyClips.RandomClip();
          break;
      }
      talkSource.clip = clip;
      talkSource.Play();
      didSayLine = true;
    }
  }
}

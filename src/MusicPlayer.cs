/*
 * Registers with GameManager and starts the friendly ship track. A queued change fades the volume
 * linearly to zero over fadeSecs in Update, then a coroutine restores the volume and swaps the
 * clip. playState records the current choice so that repeated requests for the same music are
 * ignored.
 */
using System.Collections;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    [SerializeField] private AudioClip friendlyShipMusic;
    [SerializeField] private AudioClip enemyShipMusic;
    [SerializeField] private AudioClip[] planetMusics;
    [SerializeField] private float fadeSecs = 1f;
    
    private bool isFadingOut = false;
    private float fadeOutStartTime;

    private State playState;

    private float origVolume;
    
    void Start()
    {
        GameManager.instance.SetMusicPlayer(this);
        origVolume = audio.volume;
        PlayMusicForShipTeam(Team.Player);
    }
    
    void Update()
    {
        if(isFadingOut)
        {
            // For example, halfway through a fade the volume is half of origVolume. Lerp clamps
            // past 1, so the volume stays at 0 until the coroutine resets it.
            float theFadePerc = (Time.time - fadeOutStartTime)/fadeSecs;
            audio.volume = Mathf.Lerp(origVolume, 0f, theFadePerc);
        }
    }
    
    public void QueueMusicForShipTeam(Team aTeam)
    {
        // Any team other than Enemy counts as friendly. playState only changes once the new ship
        // track starts, so a second ship request during the fade is not filtered out.
        if((aTeam == Team.Enemy && playState == State.EnemyShip) || (aTeam != Team.Enemy && playState == State.FriendlyShip))
        { return; }

        isFadingOut = true;
        fadeOutStartTime = Time.time;
        StartCoroutine(QueuedShipMusicCoroutine(aTeam));
    }

    private IEnumerator QueuedShipMusicCoroutine(Team aTeam)
    {
        yield return new WaitForSeconds(fadeSecs);
        isFadingOut = false;
        audio.volume = origVolume;
        PlayMusicForShipTeam(aTeam);
    }

    private void PlayMusicForShipTeam(Team aTeam)
    {
        audio.Stop();
        if(aTeam == Team.Enemy)
        {
            playState = State.EnemyShip;
            audio.clip = enemyShipMusic;
        }
        else
        {
            playState = State.FriendlyShip;
            audio.clip = friendlyShipMusic;
        }
        audio.Play();
    }

    public void QueueMusicForPlanet()
    {
        if(playState == State.Planet) { return; }

        // Set immediately, so further planet requests during the fade are ignored.
        playState = State.Planet;
        isFadingOut = true;
        fadeOutStartTime = Time.time;
        StartCoroutine(QueuedPlanetMusicCoroutine());
    }
    
    private IEnumerator QueuedPlanetMusicCoroutine()
    {
        yield return new WaitForSeconds(fadeSecs);
        isFadingOut = false;
        audio.volume = origVolume;
        // Set again, since a ship track queued before this one may have started meanwhile.
        playState = State.Planet;
        audio.Stop();
        // If planetMusics is empty, the music stays stopped.
        if(planetMusics.Length > 0)
        {
            int theRandomIndex = Random.Range(0, planetMusics.Length);
            audio.clip = planetMusics[theRandomIndex];
            audio.Play();
        }
    }
    
    private enum State { FriendlyShip, EnemyShip, Planet };
}

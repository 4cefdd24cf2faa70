/*
 * Registers itself with GameManager on Start, then drives the player's screen tints, teleports and
 * death through a ScreenBlockerOverlay. A teleport fades the screen to white, moves the player one
 * unit above the target once the screen is covered, and fades back. Falling past the height alarm
 * teleports the player above the ground position last recorded by GroundTracker. On death it
 * stores the best ship count in PlayerPrefs, fades in the result text, and after one second any
 * key returns to the title scene.
 */
using UnityEngine;
using System.Collections;

// top-level script for visual effects and character controller stuff on player

public class PlayerGameLogic : MonoBehaviour
{
	[SerializeField]
	private ScreenBlockerOverlay screenBlocker;
	[SerializeField]
	private GameObject teleportEffectsPrefab;
	[SerializeField]
	private TMPro.TextMeshPro scoreText;
	[SerializeField]
	private TextFader deathTextFader;
	[SerializeField]
	private TextFader scoreTextFader;
	[SerializeField]
	private TextFader continueTextFader;
	private PlayerHands hands;
	private GroundTracker groundTracker;
	private YPosAlarm yPosAlarm;
	/// <summary>
	/// Set one second after Die, so key presses are ignored until the death text has started
	/// showing.
	/// </summary>
	private bool acceptingDeathInput;
	private bool isDead;

	void Start()
	{
		GameManager.instance.SetPlayer( this );

		groundTracker = GetComponent<GroundTracker>();
		yPosAlarm = GetComponent<YPosAlarm>();
	}

	void Update()
	{
		if ( acceptingDeathInput && Input.anyKeyDown )
		{
			Application.LoadLevel( "title" );
		}
	}

	public void InstantBlackoutScreen()
	{
		screenBlocker.FadeInColor( Color.black, 0f );
	}

	public void BlackoutScreen()
	{
		screenBlocker.FadeInColor( Color.black, 0.2f );
	}

	public void UnblackoutScreen()
	{
		screenBlocker.FadeOutColor( Color.black, 1f );
	}

	public void SpawnAbovePos( Vector3 aPos )
	{
		Vector3 spawnPos = aPos;
		// The player is placed one unit above the given point, and the ground tracker is then told
		// the position changed.
		spawnPos.y += 1f;
		transform.position = spawnPos;
		groundTracker.UpdateGroundPos();
	}

	public void TeleportAbovePos( Vector3 aPos )
	{
		StartCoroutine( TeleportCoroutine(aPos) );
	}

	private IEnumerator TeleportCoroutine(Vector3 aPos)
	{
		screenBlocker.FadeInColor( Color.white, 1f );

		GameObject theTeleportEffects = (GameObject) Instantiate( teleportEffectsPrefab, transform.position, Quaternion.identity );
		theTeleportEffects.transform.parent = transform;

		// The move happens only after the one-second white fade has covered the screen.
		yield return new WaitForSeconds( 1f );

		ParticleSystem theParticles = theTeleportEffects.GetComponentInChildren<ParticleSystem>();
		// Stopping emission lets the existing particles die out during the two seconds before the
		// effect object is destroyed.
		theParticles.enableEmission = false;
		SpawnAbovePos( aPos );

		screenBlocker.FadeOutColor( Color.white, 1f );

		yield return new WaitForSeconds( 2f );
		Destroy( theTeleportEffects );
	}

	public void WasDamaged( Damageable aDamaged )
	{
		if ( !isDead )
		{
			StartCoroutine( DamageCoroutine() );
		}
	}

	private IEnumerator DamageCoroutine()
	{
		Color theDamageCol = new Color( 1f, 0f, 0f, 0.5f );
		screenBlocker.FadeInColor( theDamageCol, 0.15f );
		yield return new WaitForSeconds( 0.15f );
		// Checked again after the wait because Die may have run in between, and fading out then
		// would undo the black death fade.
		if ( !isDead )
		{
			screenBlocker.FadeOutColor( theDamageCol, 0.15f );
		}
	}

	public void Die()
	{
		isDead = true;
		screenBlocker.FadeInColor( Color.black, 0.2f );

		int capShipCount = GameManager.instance.CaptainedShipCount();
		// GetInt gives 0 when nothing is stored, so any positive count on the first run is a new
		// best; an equal count shows the old best.
		int bestShipCount = PlayerPrefs.GetInt( "mostShipsCaptained" );
		if ( capShipCount > bestShipCount )
		{
			scoreText.text = "ships captained: " + capShipCount + "\n<color=red>new best!</color>";
			PlayerPrefs.SetInt( "mostShipsCaptained", capShipCount );
		}
		else
		{
			scoreText.text = "ships captained: " + capShipCount + "\n<color=#888888>best: " + bestShipCount + "</color>";
		}

		deathTextFader.StartFade();
		scoreTextFader.StartFade();
		StartCoroutine( DeathCoroutine() );
	}

	private IEnumerator DeathCoroutine()
	{
		yield return new WaitForSeconds( 1f );
		acceptingDeathInput = true;
		continueTextFader.StartFade();
	}

	public PlayerHands Hands()
	{
		// Looked up on first use, so callers can reach the hands whether or not Start has run yet.
		if ( !hands )
		{
			hands = GetComponent<PlayerHands>();
		}
		return hands;
	}

	public void PastMinYPosAlarm()
	{
		TeleportAbovePos( groundTracker.LastGroundPos() );
		// The alarm is re-armed after 1.5 seconds, later than the teleport's move at the
		// one-second mark.
		StartCoroutine( YPosAlarmResetCoroutine() );
	}

	private IEnumerator YPosAlarmResetCoroutine()
	{
		yield return new WaitForSeconds( 1.5f );
		yPosAlarm.ResetAlarm();
	}
}

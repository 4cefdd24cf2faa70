/*
 * Holds shared references that other scripts register and fetch through the static instance:
 * music, captain sounds, the player, and the planet and ship generators. It also records whether
 * the player is on the ship or a planet, so LevelTransform returns the matching level root.
 * Entering either place resets the enemy registry and queues matching music. The captained ship
 * count starts at 1.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	private enum PlayerLocation {
		Ship,
		Planet,
	}
	
	public static GameManager instance;
	
	private MusicPlayer musicPlayer;
	private CaptainSounds capSounds;
	private PlayerGameLogic player;
	private PlanetLevelGeneration planetGen;
	private ShipLevelGeneration shipGen;
	private PlayerLocation playerLoc;
	private int captainedShipCount = 1;
	
	private void Awake() {
		// Each GameManager that wakes replaces instance, so lookups reach the most recent one.
		instance = this;
	}
	
	public void SetCapSounds(CaptainSounds aSounds) {
		capSounds = aSounds;
	}
	public CaptainSounds CapSounds() {
		return capSounds;
	}
	
	public void SetMusicPlayer(MusicPlayer aMusicPlayer) {
		musicPlayer = aMusicPlayer;
	}
	public MusicPlayer Music() {
		return musicPlayer;
	}
	
	public void SetPlayer(PlayerGameLogic aPlayer) {
		player = aPlayer;
	}
	public PlayerGameLogic Player() {
		return player;
	}
	
	public void SetPlanetGen(PlanetLevelGeneration aPlanetGen) {
		planetGen = aPlanetGen;
	}
	public PlanetLevelGeneration PlanetGen() {
		return planetGen;
	}
	public void SetShipGen(ShipLevelGeneration aShipGen) {
		shipGen = aShipGen;
	}
	public ShipLevelGeneration ShipGen() {
		return shipGen;
	}
	
	public void PlayerEnteredShip() {
		playerLoc = PlayerLocation.Ship;
		EnemyManager.instance.LevelChanged();
		
		musicPlayer.QueueMusicForShipTeam(shipGen.ShipTeam());
	}
	
	public void PlayerEnteredPlanet() {
		playerLoc = PlayerLocation.Planet;
		EnemyManager.instance.LevelChanged();
		
		musicPlayer.QueueMusicForPlanet();
	}
	
	public Transform LevelTransform() {
		if (playerLoc == PlayerLocation.Ship) {
			if (shipGen) {
				return shipGen.LevelTransform();
			}
		} else if (playerLoc == PlayerLocation.Planet) {
			if (planetGen) {
				return planetGen.LevelTransform();
			}
		} else {
			Debug.Log("WARNING: unhandled player location in LevelTransform()!");
		}
		
		// Returns null when the generator for the current location has not been registered.
		return null;
	}
	
	public void IncrementCaptainedShipCount() {
		captainedShipCount += 1;
	}
	
	public int CaptainedShipCount() {
		return captainedShipCount;
	}
}

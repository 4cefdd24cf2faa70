using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CritterTests
{
	/// <summary>
	/// A monster on the bridge, just out of range, sees the player, closes in, charges 1 s,
	/// fires a shot worth one health point, and waits before the next.
	/// </summary>
	[Fact]
	public void EnemyInSightRunsAtPlayerChargesOneSecondAndFiresAtMostEveryTwo()
	{
		Play.NewGame();
		Transform thePlayer = GameManager.instance.Player().transform;
		Critter theMonster = AddMonster(GameManager.instance.ShipGen().LevelTransform(), thePlayer.position + new Vector3(0, -1, -9.3f));
		float theStartDist = DistToPlayer(theMonster);
		float theCharge = WhenPrinted("[sound] critter-charge", 3);
		Assert.True(DistToPlayer(theMonster) < theStartDist - 1);
		float theShot = WhenPrinted("[sound] critter-shoot", 2);
		Assert.InRange(theShot - theCharge, 0.95f, 1.1f);
		WhenPrinted("HUDHealth: <color=red>////</color>-", 2);
		Assert.Equal(4, PlayerHealth());
		float theNextShot = WhenPrinted("[sound] critter-shoot", 5);
		Assert.True(theNextShot - theShot >= 2);
		// A shot still in flight when its shooter is gone hits all the same.
		UnityEngine.Object.Destroy(theMonster.gameObject);
		WhenPrinted("HUDHealth: <color=red>///</color>--", 2);
		Play.NoErrors();
	}

	[Fact]
	public void PlayerTeamCritterShootsTheClosestEnemyInSight()
	{
		Play.NewGame();
		Transform theLevel = GameManager.instance.ShipGen().LevelTransform();
		Critter theFriend = theLevel.GetComponentInChildren<Critter>();
		Assert.Equal(Team.Player, theFriend.CritterTeam());
		Critter theNear = AddMonster(theLevel, theFriend.transform.position + new Vector3(-3, 0, 0));
		Critter theFar = AddMonster(theLevel, theFriend.transform.position + new Vector3(0, 0, 5));
		EnemyManager.instance.LevelChanged();
		WhenPrinted("[sound] critter-shoot", 3);
		Play.Type("wait 1");
		Assert.Equal(2, theNear.GetComponent<Damageable>().Health());
		Assert.Equal(3, theFar.GetComponent<Damageable>().Health());
	}

	[Fact]
	public void NeutralCritterWandersWithoutWalkingOffAHallFloor()
	{
		Critter theCritter = NeutralShip();
		Transform theHall = Array.Find(GameManager.instance.ShipGen().LevelTransform().GetComponentsInChildren<ShipRoom>(), r => r.name.StartsWith("Hall")).transform;
		theCritter.transform.position = theHall.position + new Vector3(2, 40.1f - theHall.position.y, 0);
		Vector3 theStart = theCritter.transform.position;
		Play.Type("wait 6");
		Assert.Equal(Team.Neutral, theCritter.CritterTeam());
		Assert.True(Vector3.Distance(theStart, theCritter.transform.position) > 1);
		Assert.InRange(theCritter.transform.position.y, 39.9f, 40.2f);
	}

	/// <summary>
	/// Slapping a neutral turns it into a listed enemy and flashes it; its third slap kills
	/// it, and a second later its loot and skin-coloured particles replace it.
	/// </summary>
	[Fact]
	public void SlappedNeutralTurnsEnemyFlashesAndDiesIntoLootAndParticles()
	{
		Critter theCritter = NeutralShip();
		PlaceNear(theCritter);
		Assert.True(Play.Printed("[sound] critter-neutral"));
		Renderer theLook = Child(theCritter.transform, "Model").GetComponent<Renderer>();
		Color theSkin = theLook.sharedMaterials[0].color;
		Act(theCritter, "Left Action");
		Until(() => theCritter.CritterTeam() == Team.Enemy, 2);
		Assert.Contains(theCritter, Enemies());
		Assert.Equal(2, theCritter.GetComponent<Damageable>().Health());
		Assert.Equal("damage", theLook.sharedMaterials[0].name);
		for (int i = 0; i < 2; i++) {
			Play.Type("wait 1");
			Act(theCritter, "Left Action");
			Play.Type("wait 0.6");
		}
		Until(() => theCritter.GetComponentInChildren<Animation>().IsPlaying("dead"), 2);
		Assert.NotEqual(Vector3.zero, theCritter.rigidbody.angularVelocity);
		Assert.DoesNotContain(theCritter, Enemies());
		Vector3 theDrop = theCritter.transform.position;
		Play.Type("wait 1.1");
		Assert.True(theCritter == null);
		Assert.Contains(Live("Food(Clone)"), f => Vector3.Distance(f.transform.position, theDrop) < 2 && f.transform.position.y > 39.9f);
		Assert.Contains(Live("DeathEffects(Clone)"), e => e.GetComponent<ParticleSystem>().startColor == theSkin);
		Play.NoErrors();
	}

	/// <summary>
	/// From the bridge the captain walks east through two doors and south into the
	/// quarters, where the ship's own critter greets him once.
	/// </summary>
	[Fact]
	public void CritterSaysOneFriendlyLineWhenTheCaptainWalksUp()
	{
		Play.NewGame();
		Play.Type("d 6.667", "s 2", "d 0.5", "wait 2");
		Assert.Single(Engine.Output, l => l.Contains("[sound] critter-"));
		Assert.True(Play.Printed("[sound] critter-friendly"));
		Play.NoErrors();
	}

	[Fact]
	public void DoorSlidesOpenForThePlayerAndForACritter()
	{
		Play.NewGame();
		ShipLevelGeneration theShip = GameManager.instance.ShipGen();
		Transform thePlayer = GameManager.instance.Player().transform;
		AutoSlidingDoor theDoor = theShip.NearestDoor(thePlayer.position + new Vector3(10, 0, 0));
		Transform thePanel = Child(theDoor.transform, "Panel");
		float theClosedY = thePanel.position.y;
		Play.Type("d 1.2", "wait 0.5");
		Assert.True(thePanel.position.y > theClosedY + 3.9f);
		Play.Type("a 1.5", "wait 1");
		Assert.Equal(theClosedY, thePanel.position.y, 2);
		Critter theCritter = theShip.LevelTransform().GetComponentInChildren<Critter>();
		theCritter.transform.position = theDoor.transform.position + new Vector3(-2, 0.1f, 0);
		Play.Type("wait 0.6");
		Assert.True(thePanel.position.y > theClosedY + 3.9f);
	}

	/// <summary>
	/// The charm goes into the hand with the critter on it, is thrown with the critter
	/// following, and the critter can't be charmed again.
	/// </summary>
	[Fact]
	public void CharmedCritterRidesTheCharmIntoTheHandAndThroughTheThrow()
	{
		Play.NewGame();
		Critter theCritter = GameManager.instance.ShipGen().LevelTransform().GetComponentInChildren<Critter>();
		PlaceNear(theCritter);
		// Option 2 walks up to the critter by its own setting, whatever option 1's is.
		SceneKit.Set(Child(theCritter.transform, "Interactive").GetComponent<Interactive>(), "option1WalkTo", false);
		Act(theCritter, "Right Action");
		Play.Type("");
		Assert.False(GameManager.instance.Player().GetComponent<FPSInputController>().enabled);
		Until(() => theCritter.IsPlayerCharmed(), 2);
		Play.Type("wait 1");
		CarriedCharm theCharm = Live("CarriedCharm(Clone)")[0].GetComponent<CarriedCharm>();
		Assert.Equal("RightHandCarry", theCharm.transform.parent.name);
		Assert.True(Vector3.Distance(theCharm.transform.position, theCritter.transform.position) < 0.01f);
		Assert.False(Child(theCritter.transform, "Interactive/Charm").GetComponent<RequirementCritterNotPlayerCharmed>().RequirementMet());
		Play.Type("Left Action", "wait 0.5");
		Assert.Null(theCharm.transform.parent);
		Assert.True(Vector3.Distance(theCharm.transform.position, theCritter.transform.position) < 0.01f);
		Assert.True(DistToPlayer(theCritter) > 3);
		Play.NoErrors();
	}

	/// <summary>
	/// A test-built second ship is captured when the player enters its bridge, once.
	/// </summary>
	[Fact]
	public void EnteringAnotherShipsBridgeCapturesItOnce()
	{
		Critter theCritter = NeutralShip();
		ShipLevelGeneration theShip = GameManager.instance.ShipGen();
		GameManager.instance.Player().SpawnAbovePos(theShip.BridgePlayerSpawnPos() + new Vector3(0, 0, -6));
		Play.Type("wait 0.1");
		Assert.True(Play.Printed("2 ships captained"));
		Assert.Equal(Team.Player, theCritter.CritterTeam());
		AudioSource theMusic = GameManager.instance.Music().audio;
		Assert.Equal("music-friendly-ship", theMusic.clip.name);
		// Not fading out toward another track.
		Assert.Equal(1f, theMusic.volume);
		Play.Type("s 1", "w 1", "wait 0.1");
		Assert.Equal(2, GameManager.instance.CaptainedShipCount());
		Play.NoErrors();
	}

	//--------------------------------------------------------------

	/// <summary>
	/// A second ship, as nothing in the game builds one: seed 1 gives one neutral critter.
	/// </summary>
	private static Critter NeutralShip()
	{
		Play.NewGame();
		UnityEngine.Random.seed = 1;
		GameManager.instance.ShipGen().Generate("ship-allied2");
		Play.Type("");
		return GameManager.instance.ShipGen().LevelTransform().GetComponentInChildren<Critter>();
	}

	private static Critter AddMonster(Transform aLevel, Vector3 aPos)
	{
		RandomPrefabPool thePool = Array.Find(GameManager.instance.PlanetGen().GetComponentsInChildren<RandomPrefabPool>(), p => p.name == "Monsters");
		GameObject theMonster = (GameObject)UnityEngine.Object.Instantiate(thePool.RandomPrefab(), aPos, Quaternion.identity);
		theMonster.transform.parent = aLevel;
		return theMonster.GetComponent<Critter>();
	}

	private static void PlaceNear(Critter aCritter)
	{
		Vector3 thePos = aCritter.transform.position + new Vector3(0, -0.1f, -2.5f);
		GameManager.instance.Player().SpawnAbovePos(thePos);
		Play.Type("wait 0.1");
	}

	/// <summary>
	/// Turns the view onto the critter's handle with the mouse, then presses aButton.
	/// </summary>
	private static void Act(Critter aCritter, string aButton)
	{
		Transform theBody = GameManager.instance.Player().transform;
		Transform theEye = Camera.main.transform;
		Vector3 theTo = Child(aCritter.transform, "Interactive").position - theEye.position;
		float theYaw = (float)Math.Atan2(theTo.x, theTo.z) * Mathf.Rad2Deg - theBody.eulerAngles.y;
		float thePitch = -(float)Math.Atan2(theTo.y, new Vector2(theTo.x, theTo.z).magnitude) * Mathf.Rad2Deg;
		float theOldPitch = Turn(theEye.localEulerAngles.x);
		float theXTurn = Turn(theYaw) / theBody.GetComponent<MouseLook>().sensitivityX;
		float theYTurn = (theOldPitch - thePitch) / theEye.GetComponent<MouseLook>().sensitivityY;
		Play.Type(string.Format(System.Globalization.CultureInfo.InvariantCulture, "mouse {0} {1}", theXTurn, theYTurn));
		Play.Type(aButton);
	}

	/// <summary>
	/// Steps frames until aDone holds, at most aMaxSecs.
	/// </summary>
	private static void Until(Func<bool> aDone, float aMaxSecs)
	{
		float theEnd = Time.time + aMaxSecs;
		while (!aDone() && Time.time < theEnd) {
			Play.Type("");
		}
		Assert.True(aDone());
	}

	/// <summary>
	/// An angle brought into -180..180.
	/// </summary>
	private static float Turn(float aDegrees)
	{
		return (float)(Math.IEEERemainder(aDegrees, 360));
	}

	/// <summary>
	/// Steps frames until a line with aText is printed, and gives the time it was.
	/// </summary>
	private static float WhenPrinted(string aText, float aMaxSecs)
	{
		int theSeen = Engine.Output.Count;
		float theEnd = Time.time + aMaxSecs;
		while (Time.time < theEnd) {
			Play.Type("");
			for (; theSeen < Engine.Output.Count; theSeen++) {
				if (Engine.Output[theSeen].Contains(aText)) {
					return Time.time;
				}
			}
		}
		throw new Xunit.Sdk.XunitException("not printed in time: " + aText);
	}

	private static Transform Child(Transform aParent, string aPath)
	{
		foreach (string theName in aPath.Split('/')) {
			Transform theFound = null;
			foreach (Transform theChild in aParent) {
				if (theChild.name == theName && theFound == null) {
					theFound = theChild;
				}
			}
			aParent = theFound;
		}
		return aParent;
	}

	private static float DistToPlayer(Component aThing)
	{
		return Vector3.Distance(aThing.transform.position, GameManager.instance.Player().transform.position);
	}

	private static int PlayerHealth()
	{
		return GameManager.instance.Player().GetComponent<Damageable>().Health();
	}

	private static List<Critter> Enemies()
	{
		return Play.Field<List<Critter>>(EnemyManager.instance, "enemies");
	}

	/// <summary>
	/// The engine keeps every object; only live ones of that name count.
	/// </summary>
	private static List<GameObject> Live(string aName)
	{
		return Play.Live().FindAll(o => o.name == aName);
	}
}

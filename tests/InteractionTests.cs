using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Interactives, keys and locks, carry and throw, from a new game on typed input.
/// </summary>
public class InteractionTests
{
	private static Transform Player()
	{
		return GameManager.instance.Player().transform;
	}

	private static T Live<T>(string aName) where T : Component
	{
		GameObject theFound = Play.Live().Find(o => o.name == aName && o.GetComponent<T>() != null);
		return theFound == null ? null : theFound.GetComponent<T>();
	}

	private static GameObject CratePrefab()
	{
		// Found in the scene, since the generator tells the game manager of itself only at Start.
		return Play.Field<RandomPrefabPool>(Live<ShipLevelGeneration>("ShipGeneration"), "cratePrefabs").prefabs[0];
	}

	/// <summary>
	/// The loot prefab holding T from the crate's loot pool.
	/// </summary>
	private static GameObject Loot<T>() where T : Component
	{
		RandomPrefabPool thePool = Play.Field<RandomPrefabPool>(CratePrefab().GetComponent<LootCrateBreakWhenThrown>(), "lootPrefabs");
		return System.Array.Find(thePool.prefabs, p => p.GetComponent<T>() != null);
	}

	/// <summary>
	/// On the floor 1.2 in front of the player, as a crate would drop it.
	/// </summary>
	private static GameObject DropInFront(GameObject aPrefab)
	{
		return (GameObject)Object.Instantiate(aPrefab, Player().position + Player().forward * 1.2f + Vector3.down, Quaternion.identity);
	}

	/// <summary>
	/// Looks down at the dropped item, picks it up and waits out the cooldown.
	/// </summary>
	private static void PickUp()
	{
		Play.Type("mouse 0 -8", "wait 0.1", "Left Action", "wait 1.1");
	}

	/// <summary>
	/// 2 in front of the quarters' locker, facing it; walking there through the ship is not what
	/// these tests are about.
	/// </summary>
	private static Lock StandBeforeLock()
	{
		Lock theLock = Play.Live().Find(o => o.GetComponent<Lock>() != null).GetComponent<Lock>();
		Player().position = theLock.transform.position + new Vector3(0, -0.5f, -2);
		return theLock;
	}

	private static string HandState()
	{
		return Play.Field<object>(GameManager.instance.Player().Hands(), "state").ToString();
	}

	[Fact]
	public void LookedAtControlIsActiveAndLeftActionRunsOption1WithItsEffects()
	{
		Play.NewGame();
		// Between zoom in and zoom out, both in range, zoom out nearer the screen centre.
		Play.Type("a 0.375", "w 0.4", "wait 0.1");
		Interactive theZoomOut = Live<Interactive>("ZoomOutControl");
		Interactive theZoomIn = Live<Interactive>("ZoomInControl");
		Assert.Equal(theZoomOut, InteractivesManager.instance.ActiveInteractive());
		Assert.True(Play.Field<ShrinkHider>(theZoomOut, "menuHider").IsShowing());
		Assert.True(Play.Field<ShrinkHider>(theZoomIn, "markerHider").IsShowing());
		Assert.False(Play.Field<ShrinkHider>(theZoomIn, "menuHider").IsShowing());

		Play.Type("Left Action");
		Animation theHands = Play.Field<Animation>(GameManager.instance.Player().Hands(), "handAnims");
		Assert.True(theHands.IsPlaying("interact-controls1"));
		GameObject thePulse = Play.Live().Find(o => o.GetComponent<TextPulseAndDie>() != null);
		Assert.Equal("zoom out", thePulse.GetComponent<TextMeshPro>().text);
		Assert.True(InteractivesManager.instance.IsOnCooldown());

		// WalkTo: the player walks up to the control during the cooldown, then the option runs.
		Play.Type("wait 1");
		AudioSource theCaptain = GameManager.instance.CapSounds().audio;
		Assert.True(theCaptain.clip.length <= 1);
		Assert.True(Play.Printed("[sound] " + theCaptain.clip.name));
		Vector3 theGap = theZoomOut.transform.position - Player().position;
		theGap.y = 0;
		Assert.True(theGap.magnitude < 1.1f, "left " + theGap.magnitude);
		Assert.False(thePulse);
		Play.NoErrors();
	}

	[Fact]
	public void UnmetRequirementBlocksOptionShowsItsEffectAndPlaysRefusal()
	{
		Play.NewGame();
		Lock theLock = StandBeforeLock();
		GameObject theKey = DropInFront(Loot<Key>());
		// A key of another name finds no lock to open, so its unlock option is blocked.
		SceneKit.Set(theKey.GetComponent<Key>(), "keyName", "hatch");
		PickUp();
		Play.Type("mouse 0 8", "wait 0.1");
		Renderer theBlocked = Play.Field<Renderer>(theKey.GetComponent<Interactive>(), "option2BlockedEffect");
		Assert.True(theBlocked.enabled);
		Play.Type("Right Action", "wait 1");
		Assert.True(Play.Printed("[sound] action-refused"));
		Assert.True(theLock.IsLocked());
		Assert.True(theKey);
		Assert.Equal(Play.Field<Transform>(GameManager.instance.Player().Hands(), "rightHandCarryTr"), theKey.transform.parent);
		Play.NoErrors();
	}

	/// <summary>
	/// A key there in the game scene's first frame looks for locks before the manager has.
	/// </summary>
	[Fact]
	public void KeyInTheGameScenesFirstFrameRunsWithoutError()
	{
		Play.Title();
		Play.Type("space");
		Object.Instantiate(Loot<Key>(), Vector3.zero, Quaternion.identity);
		Play.Type("wait 0.1");
		Play.NoErrors();
	}

	[Fact]
	public void KeyFromCrateUnlocksItsLockOnceThenIsUsedUp()
	{
		Play.NewGame();
		Lock theLock = StandBeforeLock();
		Renderer theBars = Play.Field<Renderer>(theLock.GetComponentInChildren<HideIfRequirementMet>(), "hidden");
		RequirementUnlocked theUnlocked = theLock.GetComponentInChildren<RequirementUnlocked>();
		GameObject theKey = DropInFront(Loot<Key>());
		PickUp();
		Play.Type("mouse 0 8", "wait 0.1");
		Assert.Equal(theLock, theKey.GetComponent<Key>().ClosestUnlockable());
		Assert.False(theUnlocked.RequirementMet());
		Assert.True(theBars.enabled);

		Play.Type("Right Action", "wait 0.7");
		Assert.False(theLock.IsLocked());
		Assert.True(theUnlocked.RequirementMet());
		Assert.False(theBars.enabled);
		Assert.False(theKey);
		Assert.Equal("Idle", HandState());

		// Once open, a second key of the same name is not used up on it.
		GameObject theSecond = DropInFront(Loot<Key>());
		Play.Type("wait 0.4");
		PickUp();
		Play.Type("mouse 0 8", "wait 0.1");
		Assert.Equal(Play.Field<Transform>(GameManager.instance.Player().Hands(), "rightHandCarryTr"), theSecond.transform.parent);
		Assert.Equal(theLock, theSecond.GetComponent<Key>().ClosestUnlockable());
		Play.Type("Right Action", "wait 1");
		Assert.True(theSecond);
		Play.NoErrors();
	}

	[Fact]
	public void ItemIsCarriedInTheRightHandAndAThrownCrateBreaksIntoLoot()
	{
		Play.NewGame();
		GameObject theCrate = DropInFront(CratePrefab());
		PickUp();
		Assert.Equal("RightHandCarry", theCrate.transform.parent.name);
		Play.Type("mouse 0 4", "wait 0.1", "Left Action", "wait 0.32");
		Assert.Null(theCrate.transform.parent);
		Vector3 theForward = Camera.main.transform.forward;
		Assert.True(Vector3.Dot(theCrate.rigidbody.velocity.normalized, theForward) > 0.99f, "flies " + theCrate.rigidbody.velocity + " looking " + theForward);

		Play.Type("wait 1.5");
		Assert.False(theCrate);
		GameObject theBroken = Play.Live().Find(o => o.GetComponent<BrokenLootCrate>() != null);
		Assert.NotNull(theBroken);
		Assert.Equal(GameManager.instance.ShipGen().DetailColors().ColorForName("wall"), theBroken.renderer.sharedMaterials[0].color);
		// The loot lies where the crate broke.
		Assert.NotNull(Play.Live().Find(o => o.GetComponent<Carriable>() != null && Vector3.Distance(o.transform.position, theBroken.transform.position) < 1.5f));
		Play.NoErrors();
	}

	[Fact]
	public void ThrownExplosiveArmsOnHitThenDamagesAroundButSparesThePlayer()
	{
		Play.NewGame();
		Damageable thePlayer = Player().GetComponent<Damageable>();
		GameObject theCritterPrefab = Play.Field<RandomPrefabPool>(GameManager.instance.ShipGen(), "critterPrefabs").prefabs[0];
		Damageable theCritter = ((GameObject)Object.Instantiate(theCritterPrefab, Player().position + new Vector3(0.4f, -1, 4), Quaternion.identity)).GetComponent<Damageable>();
		// Held in place in the bomb's way, so it stops there with the player in its radius.
		theCritter.rigidbody.isKinematic = true;
		GameObject theBomb = DropInFront(Loot<ExplodeWhenThrown>());
		PickUp();
		Renderer theLook = theBomb.GetComponentInChildren<Renderer>();
		Play.Type("Left Action", "wait 0.3");
		Assert.NotEqual("explosive-armed", theLook.sharedMaterials[0].name);
		int theFrames = 0;
		while (!Play.Printed("[sound] explosive-countdown") && theFrames++ < 120) {
			Play.Type("");
		}
		Assert.Equal("explosive-armed", theLook.sharedMaterials[0].name);
		Play.Type("wait 0.45");
		Assert.True(theBomb);
		Assert.Equal(3, theCritter.Health());
		Play.Type("wait 0.1");
		Assert.False(theBomb);
		Assert.True(!theCritter || theCritter.Health() < 3);
		Assert.Equal(5, thePlayer.Health());
		Play.NoErrors();
	}

	[Fact]
	public void EatingCarriedFoodHealsThePlayerByOneAndRemovesIt()
	{
		Play.NewGame();
		Damageable thePlayer = Player().GetComponent<Damageable>();
		thePlayer.TakeDamage(2);
		GameObject theFood = DropInFront(Loot<HealingItem>());
		PickUp();
		Play.Type("Right Action", "wait 0.1");
		Assert.Equal(4, thePlayer.Health());
		Assert.False(theFood);
		Assert.Equal("Idle", HandState());
		Play.NoErrors();
	}

	[Fact]
	public void CaptainSoundIsSilentWhenNoClipFitsTheAction()
	{
		Play.NewGame();
		int thePrinted = Engine.Output.Count;
		GameManager.instance.CapSounds().BeganActionWithLength(0.1f);
		Assert.Equal(thePrinted, Engine.Output.Count);
	}

	[Fact]
	public void NothingIsActiveBehindTheCameraOrDuringTheCooldown()
	{
		Play.NewGame();
		Play.Type("a 0.25", "w 0.333", "wait 0.1");
		Assert.NotNull(InteractivesManager.instance.ActiveInteractive());
		// Turned around, the control is still in range but behind the camera.
		Play.Type("mouse 36 0", "wait 0.1");
		Assert.Null(InteractivesManager.instance.ActiveInteractive());
		Play.Type("mouse -36 0", "wait 0.1", "Left Action");
		Assert.Null(InteractivesManager.instance.ActiveInteractive());
		Play.Type("wait 0.9");
		Assert.Null(InteractivesManager.instance.ActiveInteractive());
		Play.Type("wait 0.2");
		Assert.NotNull(InteractivesManager.instance.ActiveInteractive());
	}

	[Fact]
	public void AnotherTeamsBlastHurtsThePlayerAndBreaksCratesInReach()
	{
		Play.NewGame();
		Damageable thePlayer = Player().GetComponent<Damageable>();
		GameObject theCrate = DropInFront(CratePrefab());
		ExplosionDamager theBlastPrefab = Play.Field<ExplosionDamager>(Loot<ExplodeWhenThrown>().GetComponent<ExplodeWhenThrown>(), "explosionPrefab");
		ExplosionDamager theEnemyBlast = (ExplosionDamager)Object.Instantiate(theBlastPrefab, Player().position, Quaternion.identity);
		SceneKit.Set(theEnemyBlast, "team", Team.Enemy);
		Play.Type("wait 0.2");
		Assert.True(thePlayer.Health() < 5);
		Assert.False(theCrate);
	}
}

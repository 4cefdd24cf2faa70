using UnityEngine;
using static SceneKit;

/// <summary>
/// The prefabs of what lies, walks or flies about in a level: loot, crates, critters and their
/// shots, and the planet's crystal.
/// </summary>
internal class ItemPrefabs
{
	public GameObject food;
	public GameObject explosive;
	public GameObject key;
	public GameObject crate;
	public GameObject critter;
	public GameObject monster;
	public GameObject crystal;

	public ItemPrefabs()
	{
		// Built before the crate, which takes these three as its loot.
		food = BuildFood();
		explosive = BuildExplosive();
		key = BuildKey();
		crate = BuildCrate(new GameObject[] { food, explosive, key });

		// One projectile and one charm prefab serve both critter kinds, so a change to either
		// shows on both.
		GameObject theProjectile = BuildProjectile();
		GameObject theCharm = BuildCharm();
		// Critters and monsters differ here only in name and team, and both drop food.
		critter = BuildCritter("Critter", Team.Neutral, theProjectile, theCharm, food);
		monster = BuildCritter("Monster", Team.Enemy, theProjectile, theCharm, food);
		crystal = BuildCrystal();
	}

	/// <summary>
	/// Option 1 carries and throws at once: no walk, and the hands show the carry clip rather
	/// than a busy one. Option 2 is used on the item in the hand, so there is nothing to walk to.
	/// </summary>
	private static Interactive CarryInteractive(GameObject aItem, GameObject aOption2, string aLabel2)
	{
		// The item itself is the option 1 object, so carrying acts on the item and not on a
		// separate child.
		Interactive theInteractive = MakeInteractive(aItem, aItem, "carry/throw", aOption2, aLabel2);
		Set(theInteractive, "option1BusyHands", false);
		Set(theInteractive, "option1WalkTo", false);
		Set(theInteractive, "option2WalkTo", false);
		return theInteractive;
	}

	private static GameObject BuildFood()
	{
		GameObject theFood = Item("Food", new Vector3(0.4f, 0.3f, 0.4f), "food");
		theFood.AddComponent<HealingItem>();
		CarryInteractive(theFood, Actions(theFood.transform, "Eat", theFood, "HealPlayer"), "eat");
		return Prefab(theFood);
	}

	private static GameObject BuildExplosive()
	{
		// The blast is built first because the exploder is given its ExplosionDamager rather than
		// the object.
		GameObject theBlast = Effects("Explosion", 1);
		theBlast.AddComponent<ExplosionDamager>();

		GameObject theExplosive = Item("Explosive", new Vector3(0.4f, 0.4f, 0.4f), "explosive");
		ExplodeWhenThrown theExploder = theExplosive.AddComponent<ExplodeWhenThrown>();
		Set(theExploder, "explosionPrefab", theBlast.GetComponent<ExplosionDamager>());
		Set(theExploder, "armedMaterial", Mat("explosive-armed"));
		// This relies on the item's first child holding its renderer. Only that renderer takes the
		// armed material.
		Set(theExploder, "coloredRenderers", new Renderer[] { theExplosive.transform.GetChild(0).GetComponent<Renderer>() });
		Set(theExploder, "countdownClip", Clip("explosive-countdown", 0.5f));
		theExplosive.AddComponent<DamagingItem>();
		CarryInteractive(theExplosive, null, null);
		return Prefab(theExplosive);
	}

	/// <summary>
	/// Option 2 unlocks the lock it is pointed at, when there is one.
	/// </summary>
	private static GameObject BuildKey()
	{
		GameObject theKeyObject = Item("Key", new Vector3(0.3f, 0.1f, 0.15f), "key");
		Key theKey = theKeyObject.AddComponent<Key>();
		Set(theKeyObject.AddComponent<InteractiveKeyUnlock>(), "key", theKey);
		GameObject theUnlock = Actions(theKeyObject.transform, "Unlock", theKeyObject, "InteractiveUnlock");
		Set(theUnlock.AddComponent<RequirementKeyCanUnlock>(), "reqKey", theKey);
		CarryInteractive(theKeyObject, theUnlock, "unlock");
		return Prefab(theKeyObject);
	}

	private static GameObject BuildCrate(GameObject[] aLoot)
	{
		// The broken crate comes first because the breaker refers to it.
		GameObject theBroken = Obj("BrokenCrate");
		theBroken.AddComponent<BrokenLootCrate>();
		// Its boards take the wall colour of the ship, wherever it breaks.
		Look(theBroken, "wall");
		theBroken.AddComponent<RecolorWithShipColorsOnStart>();
		// The boards are removed 3 seconds after the crate breaks.
		Set(theBroken.AddComponent<SelfDestruct>(), "lifeSeconds", 3f);
		Prefab(theBroken);

		GameObject theCrate = Item("Crate", new Vector3(0.8f, 0.8f, 0.8f), "crate");
		LootCrateBreakWhenThrown theBreaker = theCrate.AddComponent<LootCrateBreakWhenThrown>();
		Set(theBreaker, "brokenPrefab", theBroken.GetComponent<BrokenLootCrate>());
		Set(theBreaker, "lootPrefabs", Pool(theCrate.transform, "Loot", aLoot));
		theCrate.AddComponent<DamagingItem>();
		// A crate that falls off the level is gone for good.
		theCrate.AddComponent<DestroyOnYAlarm>();
		CarryInteractive(theCrate, null, null);
		return Prefab(theCrate);
	}

	private static GameObject BuildProjectile()
	{
		GameObject theProjectile = Obj("Projectile");
		// Without gravity, a shot flies straight on from where it is fired.
		theProjectile.AddComponent<Rigidbody>().useGravity = false;
		BoxCollider theCollider = theProjectile.AddComponent<BoxCollider>();
		// As a trigger, it reports an overlap instead of bouncing off what it hits.
		theCollider.isTrigger = true;
		theCollider.size = new Vector3(0.3f, 0.3f, 0.3f);
		Look(theProjectile, "projectile");
		Set(theProjectile.AddComponent<Projectile>(), "hitEffects", Effects("HitEffects", 1));
		// A shot that hits nothing would otherwise fly on for good.
		Set(theProjectile.AddComponent<SelfDestruct>(), "lifeSeconds", 5f);
		return Prefab(theProjectile);
	}

	/// <summary>
	/// What the player carries in place of a charmed critter.
	/// </summary>
	private static GameObject BuildCharm()
	{
		GameObject theCharm = Item("CarriedCharm", new Vector3(0.3f, 0.3f, 0.3f), "charm");
		theCharm.AddComponent<CarriedCharm>();
		CarryInteractive(theCharm, null, null);
		return Prefab(theCharm);
	}

	private static GameObject BuildCrystal()
	{
		GameObject theCrystal = Item("Crystal", new Vector3(0.4f, 0.8f, 0.4f), "crystal");
		// Falling off the planet's rooms trips it well before the fall gets long.
		Set(theCrystal.AddComponent<YPosAlarm>(), "minYPos", -10f);
		theCrystal.AddComponent<RespawnFallenCrystal>();
		CarryInteractive(theCrystal, null, null);
		return Prefab(theCrystal);
	}

	/// <summary>
	/// A critter: body and brain on the root, the animated model below it, an interactive to slap
	/// it (option 1) and to charm it (option 2).
	/// </summary>
	private static GameObject BuildCritter(string aName, Team aTeam, GameObject aProjectile, GameObject aCharm, GameObject aLoot)
	{
		GameObject theRoot = Obj(aName);
		// Frozen rotation keeps physics from tipping the critter over.
		theRoot.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		BoxCollider theCollider = theRoot.AddComponent<BoxCollider>();
		// A centre of 0.5 with a height of 1 spans y 0 to 1, so the root's origin is at the feet.
		theCollider.center = new Vector3(0, 0.5f, 0);
		theCollider.size = new Vector3(0.8f, 1, 0.8f);
		AudioSource theVoice = theRoot.AddComponent<AudioSource>();

		GameObject theModel = Obj("Model", theRoot.transform);
		MeshRenderer theLook = Look(theModel, "skin", "eyes");
		Animation theAnims = Anims(theModel, "walk", "run", "idle", "angry", "neutral", "happy", "charmed", "dead", "charge-attack", "fire-attack");
		// Both the attack and the emotion clips are given this as their mixing transform.
		Transform theUpperBody = Obj("UpperBody", theModel.transform, new Vector3(0, 0.5f, 0)).transform;
		// It sits 0.6 up and 0.5 ahead under the model, so it turns with the model.
		Transform theFirePoint = Obj("FirePoint", theModel.transform, new Vector3(0, 0.6f, 0.5f)).transform;
		// The aim target and the loot drop hang off the root at mid-body height, not off the
		// model.
		Obj("AimTarget", theRoot.transform, new Vector3(0, 0.5f, 0)).AddComponent<AimTarget>();
		Transform theLootDrop = Obj("LootDrop", theRoot.transform, new Vector3(0, 0.5f, 0)).transform;

		Damageable theDamageable = theRoot.AddComponent<Damageable>();
		// The team is given separately to the damageable, the critter and the ranged attack, and
		// all three must take aTeam.
		Set(theDamageable, "team", aTeam);
		Set(theDamageable, "maxHealth", 3);
		Critter theCritter = theRoot.AddComponent<Critter>();
		Set(theCritter, "team", aTeam);

		CritterMovement theMovement = theRoot.AddComponent<CritterMovement>();
		Set(theMovement, "modelTransform", theModel.transform);
		Set(theMovement, "anims", theAnims);

		RangedAttack theAttack = theRoot.AddComponent<RangedAttack>();
		Set(theAttack, "chargeEffectsPrefab", Effects("ChargeEffects", 1));
		Set(theAttack, "projectilePrefab", aProjectile.GetComponent<Projectile>());
		Set(theAttack, "chargeClip", Clip("critter-charge", 1));
		Set(theAttack, "shootClip", Clip("critter-shoot", 0.5f));
		Set(theAttack, "modelTransform", theModel.transform);
		Set(theAttack, "fireTransform", theFirePoint);
		Set(theAttack, "attackAnims", theAnims);
		Set(theAttack, "mixingTransform", theUpperBody);
		Set(theAttack, "team", aTeam);
		Set(theRoot.AddComponent<CritterViolence>(), "rangedAttack", theAttack);

		EmotionAnims theEmotions = theRoot.AddComponent<EmotionAnims>();
		Set(theEmotions, "anims", theAnims);
		Set(theEmotions, "mixingTransform", theUpperBody);

		TalkToCaptain theTalk = theRoot.AddComponent<TalkToCaptain>();
		Transform theLines = Obj("Lines", theRoot.transform).transform;
		Set(theTalk, "talkSource", theVoice);
		Set(theTalk, "friendlyClips", ClipPool(theLines, "Friendly", Clip("critter-friendly", 1.5f)));
		Set(theTalk, "neutralClips", ClipPool(theLines, "Neutral", Clip("critter-neutral", 1.5f)));
		Set(theTalk, "enemyClips", ClipPool(theLines, "Enemy", Clip("critter-enemy", 1.5f)));

		CritterDeath theDeath = theRoot.AddComponent<CritterDeath>();
		// Only these three stop on death, so a new behaviour that must stop too belongs in this
		// list.
		Set(theDeath, "disabledBehaviours", new MonoBehaviour[] { theMovement, theAttack, theTalk });
		// This matches the "skin" material name given to Look above.
		Set(theDeath, "particleColorNames", new string[] { "skin" });
		Set(theDeath, "deathEffectsPrefab", Effects("DeathEffects", 2));
		Set(theDeath, "lootPrefabs", Pool(theRoot.transform, "Loot", aLoot));
		Set(theDeath, "lootDropTransform", theLootDrop);

		theRoot.AddComponent<Slappable>();
		Set(theRoot.AddComponent<PlayerCharmableCritter>(), "carriedCharmPrefab", aCharm.GetComponent<CarriedCharm>());
		theRoot.AddComponent<HittableByThrownItems>();
		theRoot.AddComponent<DoorOpener>();
		DamageFlasher theFlasher = theRoot.AddComponent<DamageFlasher>();
		Set(theFlasher, "damageMat", Mat("damage"));
		Set(theFlasher, "flashedRenderers", new Renderer[] { theLook });
		// Monsters take the planet's monster colours through this.
		theRoot.AddComponent<RecolorWithColorSet>();

		// The handle sits at 1.3, above the top of the 1-high collider.
		GameObject theHandle = Obj("Interactive", theRoot.transform, new Vector3(0, 1.3f, 0));
		GameObject theSlap = Actions(theHandle.transform, "Slap", theRoot, "TakeSlapDamage");
		Set(theSlap.AddComponent<RequirementCritterNotPlayerCharmed>(), "critter", theCritter);
		GameObject theCharmOption = Actions(theHandle.transform, "Charm", theRoot, "PlayerCharmCritter");
		// Charm carries both requirements, while slap carries only the not-charmed one.
		Set(theCharmOption.AddComponent<RequirementCritterNotEnemy>(), "critter", theCritter);
		Set(theCharmOption.AddComponent<RequirementCritterNotPlayerCharmed>(), "critter", theCritter);
		MakeInteractive(theHandle, theSlap, "slap", theCharmOption, "charm");
		return Prefab(theRoot);
	}
}

using UnityEngine;

/// <summary>
/// The critter's brain: each frame it picks what to do from its team and drives movement, attacks
/// and emotions. Enemies go for the player, player-team critters go for enemies, neutrals wander.
/// </summary>
public class Critter : MonoBehaviour {
	[SerializeField] private Team team = Team.Neutral;
	[SerializeField] private float sightDist = 15;
	
	private CritterMovement movement;
	private CritterViolence violence;
	private EmotionAnims emotions;
	private bool isCharmed;
	
	/// <summary>
	/// Cached in Awake, because a freshly spawned critter gets ChangeTeam before its Start.
	/// </summary>
	private void Awake() {
		movement = GetComponent<CritterMovement>();
		violence = GetComponent<CritterViolence>();
		emotions = GetComponent<EmotionAnims>();
	}
	
	private void Update() {
		// A charmed critter follows its charm, so it does nothing of its own.
		if (isCharmed) {
			emotions.PlayCharmed();
			return;
		}
		
		if (team == Team.Enemy) {
			emotions.PlayAngry();
			Transform thePlayer = GameManager.instance.Player().transform;
			if (Vector3.Distance(thePlayer.position, transform.position) <= sightDist && HasLineOfSight(thePlayer)) {
				GoFor(thePlayer);
			} else {
				movement.Wander();
			}
		} else if (team == Team.Player) {
			Critter theEnemy = EnemyManager.instance.ClosestLineOfSightEnemy(this, sightDist);
			if (theEnemy) {
				emotions.PlayAngry();
				GoFor(theEnemy.transform);
			} else {
				emotions.PlayHappy();
				movement.Wander();
			}
		} else {
			emotions.PlayNeutral();
			movement.Wander();
		}
	}
	
	/// <summary>
	/// Stands still to attack when it can, and keeps standing until the attack and its wait are
	/// over; otherwise runs toward the target to get in range.
	/// </summary>
	private void GoFor(Transform aTarget) {
		if (violence.CanAttack(aTarget.position)) {
			movement.Idle();
			violence.DoAttack(aTarget);
		} else if (IsMidAttack()) {
			movement.Idle();
		} else {
			movement.RunToward(aTarget.position);
		}
	}
	
	/// <summary>
	/// Asking about our own position takes distance out of CanAttack, leaving only whether the
	/// attack is ready.
	/// </summary>
	private bool IsMidAttack() {
		return !violence.CanAttack(transform.position);
	}
	
	public Team CritterTeam() {
		return team;
	}
	
	/// <summary>
	/// Casts from half a unit up, roughly eye height, so the floor under the critter does not block.
	/// Colliders of this critter or of the target, and triggers, do not block the view.
	/// </summary>
	public bool HasLineOfSight(Transform aTarget) {
		Vector3 theEyePos = transform.position + (Vector3.up * 0.5f);
		Vector3 theToTarget = aTarget.position - theEyePos;
		RaycastHit[] theHits = Physics.RaycastAll(theEyePos, theToTarget, theToTarget.magnitude);
		foreach (RaycastHit theHit in theHits) {
			Transform theHitTransform = theHit.collider.transform;
			if (!theHit.collider.isTrigger && !theHitTransform.IsChildOf(transform) && !theHitTransform.IsChildOf(aTarget)) {
				return false;
			}
		}
		
		return true;
	}
	
	public void CharmedByPlayer() {
		isCharmed = true;
		violence.CancelAttack();
		movement.Idle();
	}
	
	public bool IsPlayerCharmed() {
		return isCharmed;
	}
	
	/// <summary>
	/// Keeps the EnemyManager's list in step with the team. Leaving the list first means a critter
	/// told Enemy twice is still listed once.
	/// </summary>
	public void ChangeTeam(Team aTeam) {
		EnemyManager.instance.RemoveCritter(this);
		// AddEnemy checks CritterTeam, so the team is set before it.
		team = aTeam;
		if (team == Team.Enemy) {
			EnemyManager.instance.AddEnemy(this);
		}
		// An attack begun against the old team's target would otherwise still fire.
		violence.CancelAttack();
	}
	
	/// <summary>
	/// Answers EnemyManager.LevelChanged's broadcast.
	/// </summary>
	public void RegisterEnemy() {
		if (team == Team.Enemy) {
			EnemyManager.instance.AddEnemy(this);
		}
	}
	
	public void HandleHitByThrownItem(Carriable aItem) {
		Damageable theDamageable = GetComponent<Damageable>();
		DamagingItem theDamaging = aItem.GetComponent<DamagingItem>();
		HealingItem theHealing = aItem.GetComponent<HealingItem>();
		if (theDamaging) {
			theDamaging.Damage(theDamageable);
		} else if (theHealing) {
			theHealing.Heal(theDamageable);
		}
	}
	
	/// <summary>
	/// Damageable sends this at zero health; CritterDeath handles the body.
	/// </summary>
	public void Die() {
		EnemyManager.instance.RemoveCritter(this);
		// Disabling stops Update, so a dead critter no longer moves or attacks.
		enabled = false;
	}
}

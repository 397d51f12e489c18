/*
 * Runs a single enemy's life: the Start coroutine loops forever, and each time the enemy can see
 * the player it moves for a random time, turns to face the player, fires, then waits. TakeDamage
 * lowers HP through the HP property, whose setter calls Die the moment HP reaches zero, so
 * everything TakeDamage must record for Die has to be set before HP changes. Die spawns effects
 * and loot, turns child sprites into loose physics pieces and destroys the enemy. When JPS is on
 * and the enemy has been alarmed, FixedUpdate also steers the motor, following a path from
 * Pathfinder once the player is out of range. Update runs timed item drops and the health bar, and
 * collisions deal touch damage at most once per damageInterval.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


using Rotorz.FreeScripts;
using PathologicalGames;
using Rotorz.PixelCameraKit;

using TileSystem;

/// <summary>
/// Implements Damageable so bullets and explosions can call TakeDamage. Most tuning comes from
/// serialized fields. Start overwrites several of them at runtime: moveSpeed, timeMoveBetweenShots,
/// and delayInSecondsBetweenShots when the enemy fires a player weapon.
/// </summary>
public class GenericEnemy : MonoBehaviour, Damageable {

	/// <summary>
	/// Fetched in Awake. Both the AI loop in Start and the JPS methods steer the enemy only by
	/// setting its TargetVelocity.
	/// </summary>
	private SimpleMotor _motor;

	//HEALTH METER

	[SerializeField] protected bool showHealthMeter = false;
	/// <summary>
	/// When showHealthMeter is on, Update sets this object's local X scale to HP divided by
	/// startingHP.
	/// </summary>
	[SerializeField] protected GameObject healthMeterGameObject;
	private float percentHP;

	//THIS WILL ALLOW THE ENEMY TO BE CLASSIFIED AS A STATCIONARY ENEMY AND DISABLE MOVEMENT
	[SerializeField] protected bool isEnemyStationary = false;

	//EXPERIENCE (XP) FOR TAKING ENEMY OUT
	
	[Space(20)]
	[SerializeField] protected int XpPlayerEasy;
	/// <summary>
	/// The eight XP values are picked by currentDifficulty: 1 gives Easy, 3 Hard, 4 Impossible, and
	/// any other value, including 0 and 2, gives Medium.
	/// </summary>
	[SerializeField] protected int XpPlayerMedium;
	[SerializeField] protected int XpPlayerHard;
	[SerializeField] protected int XpPlayerImpossible;
	[SerializeField] protected int XpSidekickEasy;
	[SerializeField] protected int XpSidekickMedium;
	[SerializeField] protected int XpSidekickHard;
	[SerializeField] protected int XpSidekickImpossible;
	/// <summary>
	/// When set and xpNumberPrefab is assigned, Die spawns the number from the "Projectiles" pool
	/// and passes it XpAmountOnDeath.
	/// </summary>
	[SerializeField] protected bool ShowXpNumberPrefabOnDeath = false;
	[SerializeField] protected GameObject xpNumberPrefab;
	/// <summary>
	/// Rewritten by SetXpNumber on every hit, so it shows the XP for whoever hit last. A hit from
	/// anyone other than "Player" or "Sidekick" leaves the earlier value, which is 0 if no such hit
	/// came first.
	/// </summary>
	private int XpAmountOnDeath;

	[Space(20)]
	[SerializeField] protected GameObject healthBoostPrefab;

	 //DEATH AND BLOOD
	[SerializeField] protected bool isBloodPrefabPooled;
	/// <summary>
	/// The pooled flags here choose between spawning from PoolManager's "Projectiles" pool and
	/// Instantiate. The Instantiate path sets its own Destroy timer, the pooled path does not.
	/// </summary>
	[SerializeField] protected GameObject bloodPrefab;
	[SerializeField] protected bool isDeathPrefabPooled;
	[SerializeField] protected GameObject deathPrefab;

	

	
	//ENEMY AGGRESSION
	[Space(20)]
	[SerializeField] protected bool isEnemyAggressive = false;
	/// <summary>
	/// Only checked when isEnemyAggressive is false. AlarmMe sets aggressive to true, so once an
	/// armed enemy is alarmed this flag no longer changes its movement.
	/// </summary>
	[SerializeField] protected bool isEnemyDefensive = false;
	[Space(20)]
	[SerializeField] protected bool seeThroughObjects = false;
	/// <summary>
	/// When true, a blocked-but-see-through or direct hit on the player still needs the player
	/// closer than maxDisatanceEnemyCanSeePlayer. A ray that hits nothing skips this check.
	/// </summary>
	[SerializeField] protected bool enemyVisionLimitedToDistanceOfPlayer = true;
	/// <summary>
	/// Awake overwrites the initializer with twice maxDisatanceEnemyCanSeePlayer, and AlarmMe
	/// copies it into the vision range. A range of 10 becomes 20 after an alarm, and further alarms
	/// keep it at 20.
	/// </summary>
	private float maxDistanceEnhanced = 1.23f;
	/// <summary>
	/// The flag below is set only by AlarmMe's armed branch. It lets FixedUpdate use JPS and stops
	/// Alarm triggers from alarming the enemy again.
	/// </summary>
	[Space(20)]
	private bool thisEnemyHasAlreadyBeenAlarmed = false;

	//SOUND ALARM
	[SerializeField] protected bool soundAlarmWhenHit = false;
	/// <summary>
	/// Used only when soundAlarmWhenHit is on. Each hit spawns one alarm object at the enemy's
	/// position.
	/// </summary>
	[SerializeField] protected bool isSoundAlarmPrefabPooled;
	[SerializeField] protected GameObject soundAlarmPrefab;
	
	// ENEMY GIBLETS AND EXPLODING BODY PARTS
	[Space(20)]
	[SerializeField] protected bool leaveDeadBodyBehind = true;
	/// <summary>
	/// When true, Die adds DestroyBodyPartsAfterSomeRandomTimeOut to each loose body part.
	/// </summary>
	[SerializeField] protected bool bodyPartsDisappearAfterSomeTime = true;

	/// <summary>
	/// Read by Die when it tints the loose parts. The hit flash in changeColorOnTakeDamage sets red
	/// in both of its branches.
	/// </summary>
	[SerializeField] protected bool dontMakeExplodedPartsRed = false; //THIS WILL MAKE BODY PART NORMAL COLORS, NOT RED

	/// <summary>
	/// The giblets and head prefabs are always spawned from the "Projectiles" pool, whatever the
	/// pooled flags say.
	/// </summary>
	[SerializeField] protected bool leaveGibletsBehind = true;
	[SerializeField] protected GameObject gibletsPrefab;

	[SerializeField] protected bool leaveHeadBehind = false;
	[SerializeField] protected GameObject headPrefab;

	//THIS WILL ALLOW SPECIAL ENEMIES TO BE RENDERED INSTEAD OF THIS ENEMY OBJECT
	//ACTS AS PARENT FOR ENEMIES WITH THIER OWN ANIMATIONS. FOR EXAMPLE, KNIGHT ENEMY CHARACTER PREFAB CONTAINS THIS CODE SCRIPT ON PARENT
		//AND KNIGHT CHARACTER ANIMATION OBJECT IS ASSIGNED HERE.
	[Space(20)]
	[SerializeField] protected GameObject legacyCharacter;

	//KILLS

	[Space(20)]
	[SerializeField] protected bool addToKillTotalOnDeath = false;
	/// <summary>
	/// Read from PlayerPrefs "difficulty" in Start. Until then, or when the key is absent, it is 0,
	/// which selects the Medium XP and speed values.
	/// </summary>
	private int currentDifficulty;

	


	[Space(20)]
	[Header("-------------------- BASIC")]
	[Space(20)]
	[SerializeField] protected int startingHP = 2;

	/// <summary>
	/// How long, in seconds, the sprites stay red after a hit before changeColorOnTakeDamage resets
	/// them to white.
	/// </summary>
	[SerializeField] protected float timeObjectTurnsRedOnTakeDamage = .05f;

	/// <summary>
	/// Lifetime of a non-pooled death effect. Pooled death effects are not given a timer here.
	/// </summary>
	[SerializeField] protected float timeTillDestroyDeathPrefab = 1f;

	/// <summary>
	/// Radius of the SphereCollider that Die adds to each loose body part. The drag below goes on
	/// that part's Rigidbody.
	/// </summary>
	[SerializeField] protected float radiusOfTheDeadBodyPartsCollider = 0.1f;
	[SerializeField] protected float dragOnBodyParts = 1f;

	
	/// <summary>
	/// Played only by the plain single-bullet shot, not by the multi-shot or player-weapon paths.
	/// </summary>
	[SerializeField] protected AudioClip shootSfx;

	//ENEMY MOVEMENT
	[Space(20)]
	[Header("-------------------- MOVEMENT")]
	[Space(20)]
	[SerializeField] protected float turnRate = 90;
	/// <summary>
	/// Start replaces this with 0 for stationary enemies, or with a random value between min and
	/// max speed, then multiplies it by the difficulty modifier. With min 4, max 6 and a hard
	/// modifier of 1.5 it ends between 6 and 9. An unarmed enemy doubles it on every hit.
	/// </summary>
	[SerializeField] protected float moveSpeed = 5;


	[SerializeField] protected float minMoveSpeed = 5;
	[SerializeField] protected float maxMoveSpeed = 5;

	/// <summary>
	/// Multipliers applied once in Start, chosen by currentDifficulty the same way as the XP
	/// values.
	/// </summary>
	[SerializeField] protected float easyMoveSpeedModifier = 1;
	[SerializeField] protected float mediumMoveSpeedModifier = 1;
	[SerializeField] protected float hardMoveSpeedModifier = 1;
	[SerializeField] protected float impossibleMoveSpeedModifier = 1;

	/// <summary>
	/// Vision range used by canSeePlayer. Awake doubles it into maxDistanceEnhanced before any
	/// alarm can raise it.
	/// </summary>
	[SerializeField] protected float maxDisatanceEnemyCanSeePlayer = 10;
	[SerializeField] protected float timeToWaitBeforeFacingPlayer = 0.25f;
	/// <summary>
	/// Each frame of movement, a ray this long is cast along the chosen direction against
	/// wallLayerMask. A hit stops the enemy for that frame.
	/// </summary>
	[SerializeField] protected float wallStopDistance = 1;
	/// <summary>
	/// A mask value of 1 covers only layer 0.
	/// </summary>
	[SerializeField] protected LayerMask wallLayerMask = 1;
	/// <summary>
	/// Used only by multi-shot. The muzzle's rotation is turned further with each bullet, and this
	/// code never resets it.
	/// </summary>
	[SerializeField] protected Transform muzzle;
	[Space(20)]
	[Header("-------------------- SHOOTING")]
	[Space(20)]
	[SerializeField] protected bool shoots = true;
	/// <summary>
	/// Above 1, the non-player-weapon path fires a spread of this many bullets. At 1 or below it
	/// fires a single bullet.
	/// </summary>
	[SerializeField] protected int bulletsToShoot = 1;
	[SerializeField] protected bool useMultiShotDelay = true;
	[SerializeField] protected float multiShotDelay = 0.5f;
	[SerializeField] protected SpriteRenderer mainSpriteforMultiShotColorChange;

	[SerializeField] protected AudioClip[] speakSFX;
	/// <summary>
	/// Each bullet in a spread turns the muzzle by multiShotRadius / bulletsToShoot degrees before
	/// firing. With 90 and 3 bullets that is 30° per shot, 90° over the volley.
	/// </summary>
	[SerializeField] protected float multiShotRadius;
	[SerializeField] protected Bullet bulletPrefab;
	[TooltipAttribute("'Time Move Between Shots' is the length in seconds the enemy will attempt to move towards the player, if within sight and agressive. For something like rapid-fire machinegun, this should be very small like 0.05 - note: this is further affected by each weapon's fire rate")]
	[SerializeField] public float timeMoveBetweenShots
		;
	[SerializeField] protected float timeMoveBetweenShotsMin = 0.125f;
	[SerializeField] protected float timeMoveBetweenShotsMax = 1;
	/// <summary>
	/// Wait after each attack cycle. setFireRate overwrites it from the weapon's fire rate when
	/// enemyFiresPlayerWeapon is on.
	/// </summary>
	[SerializeField] protected float delayInSecondsBetweenShots = 0.5f;
	[Space(20)]
	[Header("-------------------- DAMAGE")]
	[Space(20)]
	[SerializeField] protected int damageInflictedOnTouch = 1;
	/// <summary>
	/// Minimum seconds between touch damages. The timer below starts at 0, so touch damage can only
	/// happen once this much time has passed since spawn.
	/// </summary>
	public float damageInterval = 2.0f;
	private float secondsSinceLastDamage;
	public bool playFireAnimationOnTouch = false;

	//ENEMY DROPS
	[Space(20)]
	[Header("-------------------- DROPS")]
	[Space(20)]
	[SerializeField] protected bool dropItemAfterSomeTime = false;
	/// <summary>
	/// When false, Update drops the timed item once and then clears keepRepeatingTheItemDrop.
	/// </summary>
	[SerializeField] protected bool repeatDropingItem = false;
	[SerializeField] protected bool isDropItemPrefabPooled;
	[SerializeField] protected GameObject dropItemAfterSomeTimePrefab;
	/// <summary>
	/// Seconds between timed drops. Update drops on the first frame the counter exceeds this value,
	/// then resets the counter to 0.
	/// </summary>
	[SerializeField] protected float secondsItemInSeconds = 5.0f;
	private float secondsSinceLastItemDrop = 0;
	private bool keepRepeatingTheItemDrop = true;
	[SerializeField] protected bool dropItemOnDeath = false;
	[SerializeField] protected bool isDropItemDeathPrefabPooled;
	[SerializeField] protected GameObject dropItemOnDeathPrefab;
	/// <summary>
	/// Percent chance. Die rolls an integer from 1 to 100 and drops when this is at least the roll,
	/// so 25 drops on rolls 1–25, 0 never drops and 100 always drops.
	/// </summary>
	[SerializeField] protected int chanceToDropItemOnDeath = 25;

	//ENEMY SPAWN POINTS
	[Space(20)]
	[Header("-------------------- SPAWN POINTS")]
	[Space(20)]
	[SerializeField] protected bool enemyFiresPlayerWeapon = false;
	/// <summary>
	/// The centre point fires every player-weapon shot. The shotgun adds the two centre-side
	/// points, and the super shotgun adds all four side points.
	/// </summary>
	[SerializeField] protected Transform bulletSpawnPointLeft;
	[SerializeField] protected Transform bulletSpawnPointLeftCenter;
	[SerializeField] protected Transform bulletSpawnPoint;
	[SerializeField] protected Transform bulletSpawnPointRightCenter;
	[SerializeField] protected Transform bulletSpawnPointRight;
	
	[Space(20)]
	public bool isBrassBitPrefabPooled;
	[SerializeField] protected GameObject brassBit;
	[SerializeField] protected Transform brassSpawnPoint;
	/// <summary>
	/// On the pooled path, bullets are looked up by prefab name in the pool's prefabs table and the
	/// LevelControl fired counters are bumped. The Instantiate path bumps no counter.
	/// </summary>
	public bool isBulletPrefabsPooled;

	//WEAPONS

	[Space(20)]
	[Header("-------------------- WEAPONS")]
	[Space(20)]
	[SerializeField] protected bool enemyHasNoWeapons = false;
	public WeaponType weaponType = WeaponType.Gun;
	/// <summary>
	/// Copied from weaponType in Start and used by setFireRate and the firing switch. Changing
	/// weaponType after Start has no effect.
	/// </summary>
	private WeaponType currentWeaponType;
	
	/// <summary>
	/// When set, each player-weapon shot adds camera shake of weaponCameraShake lasting
	/// lengthOfCameraShakeInSeconds.
	/// </summary>
	public bool enemyHasWeaponKickBack = false;
	public float weaponCameraShake;
	public float lengthOfCameraShakeInSeconds;
	
		//GUN
	public float gunFireRate = 0.5f;
	[SerializeField] protected Bullet gunBulletPrefab;
	[SerializeField] protected AudioSource gunFireSFX;
		//MACHINE GUN
	[SerializeField] protected Bullet machineGunBulletPrefab;
	[SerializeField] protected AudioSource machineGunFireSFX;
	public float machineGunFireRate = 0.1f;
		//SHOTGUN
	[SerializeField] protected Bullet shotgunBulletPrefab;
	[SerializeField] protected AudioSource shotgunFireSFX;
	public float shotgunFireRate = 0.5f;
		//SUPER SHOTGUN
	[SerializeField] protected Bullet superShotgunBulletPrefab;
	[SerializeField] protected AudioSource superShotgunFireSFX;
	public float superShotgunFireRate = 0.5f;
		//ROCKET LAUNCHER
	[SerializeField] protected Bullet rocketLauncherBulletPrefab;
	[SerializeField] protected AudioSource rocketLauncherFireSFX;
	public float rocketLauncherFireRate = 0.5f;
		//FLAMETHROWER
	[SerializeField] protected Bullet flamethrowerBulletPrefab;
	[SerializeField] protected AudioSource flamethrowerFireSFX;
	public float flamethrowerFireRate = 0.1f;
	/// <summary>
	/// Flame, grenade and lightning shots are rotated about Z by a random angle in [-arc, arc]
	/// degrees on top of the spawn point's rotation.
	/// </summary>
	public float flameArc = 30;
		//GRENADE
	[SerializeField] protected Bullet grenadeBulletPrefab;
	[SerializeField] protected AudioSource grenadeFireSFX;
	public float grenadeFireRate = 0.5f;
	public float grenadeArc = 30;
		//LIGHTNING
	[SerializeField] protected Bullet lightningBulletPrefab;
	[SerializeField] protected AudioSource lightningFireSFX;
	public float lightningFireRate = 0.5f;
	public float lightningArc = 15;
		//KNIFE
	public float knifeKickBack;
	[SerializeField] protected Bullet knifeBulletPrefab;
	[SerializeField] protected AudioSource knifeFireSFX;
	public float knifeFireRate = 0.1f;
		//CHAINSAW
	public float chainsawKickBack;
	[SerializeField] protected Bullet chainsawBulletPrefab;
	[SerializeField] protected AudioSource chainsawFireSFX;
	public float chainsawFireRate = 0.25f;

	[Space(20)]
	[Header("-------------------- JPS")]
	[Space(20)]
	[SerializeField] public bool useJPS = false;
	/// <summary>
	/// In the JPS non-navigating step, a player farther than this distance triggers a path search.
	/// </summary>
	public float maximumRangeFromPlayer = 6;
	public float interruptNavigatingToPlayerWithinRange = 3;
	/// <summary>
	/// Speed given to the motor while following path waypoints.
	/// </summary>
	public float navigatingToPlayerSpeed = 5;
	/// <summary>
	/// Lets JPS run without the enemy being alarmed first.
	/// </summary>
	public bool alwaysUseJPS = false;
	private bool isNavigatingToPlayer;
	/// <summary>
	/// Waypoints filled by Pathfinder.FindPath. Element 0 is always the next target, and reached
	/// points are removed from the front.
	/// </summary>
	private List<Vector3> _pathToPlayer = new List<Vector3>();
	/// <summary>
	/// Saved on every hit so Die can push the loose body parts along the direction of the killing
	/// blow.
	/// </summary>
	protected Vector3 lastDamageVelocity;

	/// <summary>
	/// whatTypeOfBullet picks which kill counters rise: 1 bullet, 2 rocket, 3 grenade, 4 flame, 5
	/// knife, 6 mine, 7 explosion. 0 or any other value counts none. Only codes 1–5 have per-player
	/// and per-sidekick counters.
	/// </summary>
	public void TakeDamage(Vector3 position, Vector3 velocity, int damageReceived, string whoDidTheDamage = "Nobody", int whatTypeOfBullet = 0)
	{
		// Already dead and waiting for the deferred Destroy: later hits in the same frame count
		// nothing.
		if(HP <= 0){
			return;
		}
		
		// The blood effect is placed one unit along -Z from the hit point.
		if(isBloodPrefabPooled){
			PoolManager.Pools["Projectiles"].Spawn(bloodPrefab, position - Vector3.forward, transform.rotation);
		}else{
			GameObject bloodClone = Instantiate(bloodPrefab, position - Vector3.forward, transform.rotation);
			Destroy(bloodClone, 1);
		}

		if (soundAlarmWhenHit) {
			if(isSoundAlarmPrefabPooled){
				PoolManager.Pools["Projectiles"].Spawn(soundAlarmPrefab, transform.position, Quaternion.identity);
			}else{
				GameObject alarmClone = Instantiate(soundAlarmPrefab, transform.position, Quaternion.identity);
				Destroy(alarmClone, 1);
			}
		}

		// Has to run before HP changes, because setting HP to 0 calls Die straight away and Die
		// reads XpAmountOnDeath.
		SetXpNumber(whoDidTheDamage);


		// Runs on every hit. An unarmed enemy doubles moveSpeed each time, so 5 becomes 10 and
		// then 20 after two hits.
		AlarmMe ();
		
		// Also has to come before the HP change, since Die uses it for the force on the body
		// parts.
		lastDamageVelocity = velocity;

		// Setting HP to 0 here calls Die inside the setter. Die's Destroy only takes effect at the
		// end of the frame, so the kill counting below still runs.
		int potentialHP = HP - damageReceived;
		if(potentialHP < 0)
		{
			HP = 0;
		}
		else
		{
			HP = potentialHP;
		}

		if (HP <= 0) { //Player Killed this Enemy!//Something Killed this enemy that way the player can still take credit
			if(whatTypeOfBullet == 1){
				LevelControl.IncrementEnemyDeathsByBulletTotal();
			}else if(whatTypeOfBullet == 2){
				LevelControl.IncrementEnemyDeathsByRocketsTotal();
			}else if(whatTypeOfBullet == 3){
				LevelControl.IncrementEnemyDeathsByGrenadesTotal();
			}else if(whatTypeOfBullet == 4){
				LevelControl.IncrementEnemyDeathsByFlamesTotal();
			}else if(whatTypeOfBullet == 5){
				LevelControl.IncrementEnemyDeathsByKnifeTotal();
			}else if(whatTypeOfBullet == 6){
				LevelControl.IncrementEnemyDeathsByMineTotal();
			}else if(whatTypeOfBullet == 7){
				LevelControl.IncrementEnemyDeathsByExplosionTotal();
			}

			if(whoDidTheDamage == "Player"){
			
				if(whatTypeOfBullet == 1){
					LevelControl.IncrementPlayerBulletsKillsTotal();
				}else if(whatTypeOfBullet == 2){
					LevelControl.IncrementPlayerRocketsKillsTotal();
				}else if(whatTypeOfBullet == 3){
					LevelControl.IncrementPlayerGrenadesKillsTotal();
				}else if(whatTypeOfBullet == 4){
					LevelControl.IncrementPlayerFlamesKillsTotal();
				}else if(whatTypeOfBullet == 5){
					LevelControl.IncrementPlayerKnifeKillsTotal();
				}
				
				
				// XP is added to the total here, separately from XpAmountOnDeath, which only feeds
				// the floating number.
				if(currentDifficulty == 4){
					LevelControl.IncrementXPTotal(XpPlayerImpossible);
				}else if(currentDifficulty == 3){
					LevelControl.IncrementXPTotal(XpPlayerHard);
				}else if(currentDifficulty == 1){
					LevelControl.IncrementXPTotal(XpPlayerEasy);
				}else{
					LevelControl.IncrementXPTotal(XpPlayerMedium);
				}
				

			}else if(whoDidTheDamage == "Sidekick"){
				
				if(whatTypeOfBullet == 1){
					LevelControl.IncrementSidekickBulletsKillsTotal();
				}else if(whatTypeOfBullet == 2){
					LevelControl.IncrementSidekickRocketsKillsTotal();
				}else if(whatTypeOfBullet == 3){
					LevelControl.IncrementSidekickGrenadesKillsTotal();
				}else if(whatTypeOfBullet == 4){
					LevelControl.IncrementSidekickFlamesKillsTotal();
				}else if(whatTypeOfBullet == 5){
					LevelControl.IncrementSidekickKnifeKillsTotal();
				}

				if(currentDifficulty == 4){
					LevelControl.IncrementXPTotal(XpSidekickImpossible);
				}else if(currentDifficulty == 3){
					LevelControl.IncrementXPTotal(XpSidekickHard);
				}else if(currentDifficulty == 1){
					LevelControl.IncrementXPTotal(XpSidekickEasy);
				}else{
					LevelControl.IncrementXPTotal(XpSidekickMedium);
				}

			}

		}

		// Starts the red flash. It also runs on the lethal hit, after Die has already been called.
		StartCoroutine(changeColorOnTakeDamage());
	}

	/// <summary>
	/// Raises HP by HealthBoost but never above startingHP. With startingHP 2, HP 1 and a boost of
	/// 5, 6 is clamped to 2. The boost effect only spawns when HP was not already full. A negative
	/// boost that brings HP to 0 or below goes through the setter and calls Die.
	/// </summary>
	public void EnemyReceiveHealth(int HealthBoost){

		int potentialHP = HP + HealthBoost;

		if(HP != startingHP && healthBoostPrefab != null){
			Instantiate(healthBoostPrefab, transform.position - Vector3.forward, Quaternion.identity);
		}

		if(potentialHP > startingHP){
			HP = startingHP;
		}else{
			HP = potentialHP;
		}
	}

	/// <summary>
	/// Only records the amount to show when the enemy dies. The actual XP is added in TakeDamage.
	/// Names other than the exact strings "Player" and "Sidekick" leave the stored amount
	/// unchanged.
	/// </summary>
	public void SetXpNumber(string whoDidTheDamage){
		
		if(whoDidTheDamage == "Player"){
			
			
			if(currentDifficulty == 4){
				XpAmountOnDeath = XpPlayerImpossible;
			}else if(currentDifficulty == 3){
				XpAmountOnDeath = XpPlayerHard;
			}else if(currentDifficulty == 1){
				XpAmountOnDeath = XpPlayerEasy;
			}else{
				XpAmountOnDeath = XpPlayerMedium;
			}
			
			
		}else if(whoDidTheDamage == "Sidekick"){
			
			if(currentDifficulty == 4){
				XpAmountOnDeath = XpSidekickImpossible;
			}else if(currentDifficulty == 3){
				XpAmountOnDeath = XpSidekickHard;
			}else if(currentDifficulty == 1){
				XpAmountOnDeath = XpSidekickEasy;
			}else{
				XpAmountOnDeath = XpSidekickMedium;
			}

			
		}

	}

	/// <summary>
	/// An armed enemy gets the doubled vision range, turns aggressive and sees through objects. An
	/// unarmed enemy only speeds up, and its alarmed flag stays false, so later Alarm triggers keep
	/// calling this.
	/// </summary>
	public void AlarmMe(){

		if(!enemyHasNoWeapons){
			maxDisatanceEnemyCanSeePlayer = maxDistanceEnhanced;
			isEnemyAggressive = true;
			seeThroughObjects = true;
			thisEnemyHasAlreadyBeenAlarmed = true;
		}else{
			moveSpeed = moveSpeed * 2;
		}
	}

	/// <summary>
	/// Tints every child sprite red except those tagged DestroyThisBodyPartOnDeath, waits
	/// timeObjectTurnsRedOnTakeDamage, then sets the same sprites to white rather than back to
	/// their earlier colours.
	/// </summary>
	IEnumerator changeColorOnTakeDamage(){
		SpriteRenderer[] spriteRendererComponents = GetComponentsInChildren<SpriteRenderer>();
		
		foreach(SpriteRenderer spriteRenderer in spriteRendererComponents){
			
			if(!spriteRenderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath")){
				if(!dontMakeExplodedPartsRed){
					spriteRenderer.color = Color.red;
				}else{
					spriteRenderer.color = Color.red;
				}
			}
			
		}

		yield return new WaitForSeconds(timeObjectTurnsRedOnTakeDamage);

		foreach(SpriteRenderer spriteRenderer in spriteRendererComponents){
			if(!spriteRenderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath")){
				spriteRenderer.color = Color.white;
			}
		}
	}
	
	/// <summary>
	/// The setter clamps negatives to 0 and calls Die every time a value of 0 is assigned. Writing
	/// _hp directly skips both. The HP &lt;= 0 guard in TakeDamage is what keeps Die from running
	/// twice.
	/// </summary>
	protected int HP
	{
		get { return _hp; }
		set {
			//clamp health to never go below 0
			_hp = Mathf.Max(0, value);

			if(_hp == 0)
			{
				Die();
			}
		}
	}

	
	/// <summary>
	/// Called from the HP setter. It spawns effects and loot, frees the body parts, and finally
	/// queues the enemy's own Destroy.
	/// </summary>
	public void Die ()
	{

		if(isDeathPrefabPooled){
			PoolManager.Pools["Projectiles"].Spawn(deathPrefab, transform.position - Vector3.forward, Quaternion.identity);
		}else{
			GameObject deathClone = Instantiate(deathPrefab, transform.position - Vector3.forward, Quaternion.identity);
			Destroy(deathClone, timeTillDestroyDeathPrefab);
		}

		if(xpNumberPrefab != null && ShowXpNumberPrefabOnDeath == true){

			Transform xpNumberClone = PoolManager.Pools["Projectiles"].Spawn(xpNumberPrefab, transform.position, Quaternion.identity);
			xpNumberClone.gameObject.GetComponent<XpNumber>().UpdateGetXP(XpAmountOnDeath);
			
		}

		if(addToKillTotalOnDeath){
			LevelControl.IncrementKillTotal();
		}

		if(dropItemOnDeath){
			
			// Range with two ints excludes the upper bound, so the roll is 1 to 100.
			int deadEnemyDropItemChance = UnityEngine.Random.Range(1, 101);
			if (chanceToDropItemOnDeath >= deadEnemyDropItemChance) {
				
				if(isDropItemDeathPrefabPooled){
					PoolManager.Pools["Projectiles"].Spawn(dropItemOnDeathPrefab, transform.position - Vector3.forward, Quaternion.identity);
				}else{
					Instantiate(dropItemOnDeathPrefab, transform.position - Vector3.forward, Quaternion.identity);
				}
				
				secondsSinceLastItemDrop = 0;
			}
			
		}

		if(leaveDeadBodyBehind == true){
			// Runs over every child sprite without a Shadow component and not tagged
			// DestroyThisBodyPartOnDeath.
			SpriteRenderer[] spriteRendererComponents = GetComponentsInChildren<SpriteRenderer>();

			foreach(SpriteRenderer spriteRenderer in spriteRendererComponents){
				
				if(spriteRenderer.GetComponent<Shadow>() == null && !spriteRenderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath")){
					
					// Range(0, 3) yields 0, 1 or 2, so about one part in three is destroyed. That
					// Destroy is deferred, so the rest of this iteration still configures the
					// part.
					int deadEnemyLeaveBodyInPieces = UnityEngine.Random.Range(0, 3);
					if (deadEnemyLeaveBodyInPieces > 1) {
						Destroy(spriteRenderer.gameObject);
					}

					// Unparenting lets the part outlive the Destroy(gameObject) at the end of Die
					// and move on its own Rigidbody.
					spriteRenderer.transform.parent = null;
					spriteRenderer.GetComponent<Renderer>().enabled = true;
					
					SphereCollider col = (SphereCollider)spriteRenderer.gameObject.AddComponent(typeof(SphereCollider));
					col.radius = radiusOfTheDeadBodyPartsCollider;
					Rigidbody bodyPart = (Rigidbody)spriteRenderer.gameObject.AddComponent(typeof(Rigidbody));
					

					bodyPart.gameObject.layer = LayerMask.NameToLayer("Brass");
					bodyPart.angularDrag = 1;
					bodyPart.drag = dragOnBodyParts;
					// Only Z rotation stays free, so pieces spin flat in the 2D plane.
					bodyPart.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
					// A random direction of length 10, plus ten times the last hit's velocity. A
					// hit velocity of (1,0,0) adds a push of 10 along +X.
					bodyPart.AddForce(UnityEngine.Random.onUnitSphere * -10  + (lastDamageVelocity * 10));	
					 
					
					// Parts tagged BlownOffHead always stay white, whatever
					// dontMakeExplodedPartsRed says.
					if (spriteRenderer.gameObject.CompareTag("BlownOffHead")){
						spriteRenderer.color = Color.white;
					}else if(!dontMakeExplodedPartsRed){
						spriteRenderer.color = Color.red;
					}else{
						spriteRenderer.color = Color.white;
					}

					if(bodyPartsDisappearAfterSomeTime == true){
						spriteRenderer.gameObject.AddComponent<DestroyBodyPartsAfterSomeRandomTimeOut>();
					}
					
				}
			}

		}

		if(leaveGibletsBehind == true){
			PoolManager.Pools["Projectiles"].Spawn(gibletsPrefab, transform.position - Vector3.forward, Quaternion.identity);
		}
		if(leaveHeadBehind == true){
			PoolManager.Pools["Projectiles"].Spawn(headPrefab, transform.position - Vector3.forward, Quaternion.identity);
		}

		// Unity destroys the object at the end of the frame, so code still running in this frame
		// can finish.
		Destroy(gameObject);

	}

	/// <summary>
	/// Casts from the enemy to the player, limited to their distance, with no layer mask. No hit
	/// means a clear line and returns true, without applying the distance limit. Example: a player
	/// 50 units away with nothing between them counts as seen.
	/// </summary>
	protected bool canSeePlayer
	{
		get
		{
			if(Player.Current == null)
			{
				return false;
			}

			Vector3 weaponToPlayer = Player.Current.transform.position - transform.position;

			var hit = new RaycastHit();
			if(!Physics.Raycast(transform.position, weaponToPlayer, out hit, weaponToPlayer.magnitude))
			{
				return true;
			}

			// A hit on something other than the player counts as seen only with seeThroughObjects,
			// which AlarmMe turns on.
			if(hit.collider.transform == Player.Current.transform || seeThroughObjects){

				if(enemyVisionLimitedToDistanceOfPlayer){
					return weaponToPlayer.magnitude < maxDisatanceEnemyCanSeePlayer;
				}else{
					return true;
				}
				
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Turns toward the player at most turnRate degrees per second. At 90 and 60 frames per second
	/// that is 1.5° a frame. The animator's Moving flag stays true while any angle remains.
	/// </summary>
	protected void FacePlayer()
	{
		Quaternion targetRotation = transform.rotation;
		if(Player.Current != null)
		{
			targetRotation = transform.GetLookAt2DRotation(Player.Current.transform.position);
			
		}

		float remainingAngle = Quaternion.Angle(targetRotation, transform.rotation);

		if(_animator != null)
			_animator.SetBool("Moving", remainingAngle > 0);

		transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, turnRate * Time.deltaTime);
	}

	/// <summary>
	/// Backing field for HP. Assignments here bypass the clamp and the call to Die.
	/// </summary>
	protected int _hp;
	private Animator _animator;
	private AudioSource _audio;
	private Rigidbody _rigidbody;

	private void Awake()
	{
		_animator = GetComponent<Animator>();
		_audio = GetComponent<AudioSource>();
		_rigidbody = GetComponent<Rigidbody>();
		_motor = GetComponent<SimpleMotor>();
		// Sets the alarmed vision range to twice the inspector range, ahead of Start and any hit.
		maxDistanceEnhanced = maxDisatanceEnemyCanSeePlayer * 2;
	}

	/// <summary>
	/// Caches the WaitForSeconds and rebuilds it only when delayInSecondsBetweenShots changes. The
	/// stored value starts at 0, so a delay of 0 never builds one, and the yield of null waits a
	/// single frame.
	/// </summary>
	private object _delayInSecondsBetweenShotsEntry;
	private float _delayInSecondsBetweenShotsEntryValue;
	private object DelayInSecondsBetweenShotsEntry
	{
		get
		{
			if ( _delayInSecondsBetweenShotsEntryValue != delayInSecondsBetweenShots ) {
				_delayInSecondsBetweenShotsEntryValue = delayInSecondsBetweenShots;
				_delayInSecondsBetweenShotsEntry = new WaitForSeconds(delayInSecondsBetweenShots);
			}
			return _delayInSecondsBetweenShotsEntry;
		}
	}
	/// <summary>
	/// Same caching for the delay between bullets of a multi-shot.
	/// </summary>
	private object _multiShotDelayEntry;
	private float _multiShotDelayEntryValue;
	private object MultiShotDelayEntry
	{
		get
		{
			if ( _multiShotDelayEntryValue != multiShotDelay ) {
				_multiShotDelayEntryValue = multiShotDelay;
				_multiShotDelayEntry = new WaitForSeconds(multiShotDelay);
			}
			return _multiShotDelayEntry;
		}
	}

	/// <summary>
	/// Unity runs this as a coroutine. Setup finishes first, then the loop lasts for the enemy's
	/// lifetime, yielding at least one frame per pass.
	/// </summary>
	IEnumerator Start()
	{
		if(isEnemyStationary){
			moveSpeed = 0;
		}else{
			moveSpeed = UnityEngine.Random.Range(minMoveSpeed, maxMoveSpeed);
		}
		
		
		currentDifficulty = PlayerPrefs.GetInt("difficulty");

		if(currentDifficulty == 4){
			moveSpeed = moveSpeed * impossibleMoveSpeedModifier;
		}else if(currentDifficulty == 3){
			moveSpeed = moveSpeed * hardMoveSpeedModifier;
		}else if(currentDifficulty == 1){
			moveSpeed = moveSpeed * easyMoveSpeedModifier;
		}else{
			moveSpeed = moveSpeed * mediumMoveSpeedModifier;
		}
		
		// Assigned here and not in Awake. A startingHP of 0 would call Die right away.
		HP = startingHP;

		if(enemyFiresPlayerWeapon){
			currentWeaponType = weaponType;
			// Replaces delayInSecondsBetweenShots with the chosen weapon's fire rate before the
			// first shot.
			setFireRate();
		}

		while(true)
		{
			
			if(canSeePlayer)
			{

				Vector3 targetPosition = transform.position;
				if(Player.Current != null)
				{
					// Despite its name this holds the offset from the enemy to the player, not a
					// position.
					targetPosition = (Player.Current.transform.position - transform.position);
				}

				Vector3 dir = (Vector3)UnityEngine.Random.insideUnitCircle + transform.up;
				 	
				if(isEnemyAggressive){ //ATTACK PLAYER
					// The random point in the unit circle plus the offset to the player points
					// mostly at the player. An offset of (5,0) with a random (0.3,0.4) gives
					// (5.3,0.4), which normalizes to about (0.997,0.075).
					dir = ((Vector3)UnityEngine.Random.insideUnitCircle - (targetPosition * -1f)).normalized;
				}else if(isEnemyDefensive){ //RUN AWAY FROM PLAYER
					// Subtracting twice the offset points away from the player, with the random
					// part mattering less as the player gets farther away.
					dir = ((Vector3)UnityEngine.Random.insideUnitCircle - (targetPosition * 2)).normalized;
				}else{ //RANDOM ROAMING THE AREA & DESTROYING TILES
					// Wanders roughly along the enemy's current up direction with random sideways
					// drift.
					dir = ((Vector3)UnityEngine.Random.insideUnitCircle + transform.up).normalized;
				}

				timeMoveBetweenShots = UnityEngine.Random.Range(timeMoveBetweenShotsMin, timeMoveBetweenShotsMax);

				if(isEnemyStationary){
					// A range of 0 to 0 is always 0, so a stationary enemy skips the movement loop
					// and goes straight to facing and shooting.
					timeMoveBetweenShots = UnityEngine.Random.Range(0f, 0f);
				}
				
				//Move
				float timeSpentMoving = 0;
				// Each frame re-checks for a wall along dir, keeps turning toward the player, then
				// yields. Elapsed time is added after the yield.
				while(timeSpentMoving < timeMoveBetweenShots)
				{
					
					// Stops the motor and shows idle for this frame only. The direction is not
					// rechosen until the next pass of the loop.
					if(Physics.Raycast(transform.position, dir, wallStopDistance, wallLayerMask))
					{ //if not moving

						
						if(_motor != null)
						{	_motor.TargetVelocity = Vector3.zero;
						}

						if(_animator != null)
							_animator.SetBool("Moving", false);

						if(_audio != null)
							_audio.enabled = false;

						if(legacyCharacter != null){
							legacyCharacter.GetComponent<Animation>().CrossFade("Idle");
						}
						
					}
					else
					{ // if moving
						
						if(_motor != null)
						{	_motor.TargetVelocity = dir * moveSpeed;
						}

						if(_animator != null)
							_animator.SetBool("Moving", true);

						if(_audio != null)
							_audio.enabled = true;

						if(legacyCharacter != null){
							legacyCharacter.GetComponent<Animation>().CrossFade("Walk");
						}
						
					}

				
					FacePlayer();

					yield return null;
				
					timeSpentMoving += Time.deltaTime;

				}
				

				// Stops walking before the facing phase, so the enemy turns and shoots while
				// standing still.
				if(_animator != null)
					_animator.SetBool("Moving", false);

				if(_audio != null)
					_audio.enabled = false;

				if(legacyCharacter != null){
					legacyCharacter.GetComponent<Animation>().CrossFade("Idle");
				}
				
				if(_motor != null)
				{	_motor.TargetVelocity = Vector3.zero;
				}
				
				//Point at player
				float timeSpentFacing = 0;
				// Keeps turning for timeToWaitBeforeFacingPlayer seconds. FacePlayer may not reach
				// the exact angle in that time.
				while(timeSpentFacing < timeToWaitBeforeFacingPlayer)
				{
					
					FacePlayer();

					yield return null;
				
					timeSpentFacing += Time.deltaTime;

				}

				if(shoots)
				{
					if(enemyFiresPlayerWeapon){

						if(_animator != null){
							// The knife gets its own trigger, flamethrower and grenade get none,
							// and every other weapon uses the shared Fire trigger.
							if(currentWeaponType == WeaponType.Knife){
								_animator.SetTrigger("FireKnife");
							}else if(currentWeaponType != WeaponType.Flamethrower && currentWeaponType != WeaponType.Grenade){
								_animator.SetTrigger(AnimatorPropertyKeys.Fire);
							}
						}
						
						if(legacyCharacter != null){
							legacyCharacter.GetComponent<Animation>().CrossFade("Dagger Strike 1");
						}
						
						switch(currentWeaponType)
						{
							case WeaponType.Gun:
							gunFireSFX.Play();
							
							if(isBulletPrefabsPooled){
								// The pooled path finds the prefab registered in the pool under
								// the bullet prefab's name.
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[gunBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
								LevelControl.IncrementEnemyBulletsFiredTotal();
							}else{
								Instantiate(gunBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}
							
							break;
							
							case WeaponType.MachineGun:
							
							machineGunFireSFX.Play();
							
							if(isBulletPrefabsPooled){
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[machineGunBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
								LevelControl.IncrementEnemyBulletsFiredTotal();
							}else{
								Instantiate(machineGunBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}
							
							break;
							
							case WeaponType.Shotgun:
							shotgunFireSFX.Play();
							
							if(isBulletPrefabsPooled){
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
								// Three counts, one each for the centre pellet and the two side
								// pellets fired after the switch. The super shotgun counts five
								// for its centre pellet and four side pellets.
								LevelControl.IncrementEnemyBulletsFiredTotal();LevelControl.IncrementEnemyBulletsFiredTotal();LevelControl.IncrementEnemyBulletsFiredTotal();
							}else{
								Instantiate(shotgunBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}
							
							
							break;
							
							case WeaponType.SuperShotgun:
							superShotgunFireSFX.Play();
							
							if(isBulletPrefabsPooled){
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
								LevelControl.IncrementEnemyBulletsFiredTotal();LevelControl.IncrementEnemyBulletsFiredTotal();LevelControl.IncrementEnemyBulletsFiredTotal();LevelControl.IncrementEnemyBulletsFiredTotal();LevelControl.IncrementEnemyBulletsFiredTotal();
							}else{
								Instantiate(superShotgunBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}
							
							break;
							
							case WeaponType.RocketLauncher:
							
							rocketLauncherFireSFX.Play();
							
							if(isBulletPrefabsPooled){
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[rocketLauncherBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
								LevelControl.IncrementEnemyRocketsFiredTotal();
							}else{
								Instantiate(rocketLauncherBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}
							
							
							break;
							
							case WeaponType.Knife:

							knifeFireSFX.Play();

							if(isBulletPrefabsPooled){
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[knifeBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
								LevelControl.IncrementEnemyKnifeStabsTotal();
							}else{
								Instantiate(knifeBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}
							
							
							break;

							case WeaponType.Chainsaw:

							chainsawFireSFX.Play();

							if(isBulletPrefabsPooled){
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[chainsawBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}else{
								Instantiate(chainsawBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}
							
							break;
							
							case WeaponType.Flamethrower:
							
							// With a delay under 0.1 s, the sound plays with a probability of
							// delay / 0.1. At 0.05 about half the flames play it. At 0.1 s or more
							// every shot plays it.
							if(delayInSecondsBetweenShots < 0.1f){ //THis is to prevent the firing of every single flamethrower particle at the same time, so only certain particles will play sound
								float randomFlamethrowerSoundFrequency = UnityEngine.Random.Range(0, 0.1f);
								if(randomFlamethrowerSoundFrequency < delayInSecondsBetweenShots){
									flamethrowerFireSFX.Play();
								}
							}else{
								flamethrowerFireSFX.Play();
							}

							Quaternion flameRot = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-flameArc, flameArc));
							Quaternion flameSpawnRot = bulletSpawnPoint.rotation * flameRot;
							
							if(isBulletPrefabsPooled){
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[flamethrowerBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, flameSpawnRot);
								LevelControl.IncrementEnemyFlamesFiredTotal();
							}else{
								Instantiate(flamethrowerBulletPrefab, bulletSpawnPoint.position, flameSpawnRot);
							}
							
							
							break;
							
							
							case WeaponType.Grenade:

							grenadeFireSFX.Play();

							Quaternion grenadeRot = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-grenadeArc, grenadeArc));
							Quaternion grenadeSpawnRot = bulletSpawnPoint.rotation * grenadeRot;

							if(isBulletPrefabsPooled){
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[grenadeBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, grenadeSpawnRot);
								LevelControl.IncrementEnemyGrenadesThrownTotal();
							}else{
								Instantiate(grenadeBulletPrefab, bulletSpawnPoint.position, grenadeSpawnRot);
							}
							
							break;

							case WeaponType.Lightning:

							lightningFireSFX.Play();
							
							Quaternion lightningRot = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-lightningArc, lightningArc));
							Quaternion lightningSpawnRot = bulletSpawnPoint.rotation * lightningRot;
							
							if(isBulletPrefabsPooled){
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[lightningBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, lightningSpawnRot);
							}else{
								Instantiate(lightningBulletPrefab, bulletSpawnPoint.position, lightningSpawnRot);
							}
							
							break;
							
							default:
							Debug.LogError(String.Format("Unexpected weapon type '{0}'.", currentWeaponType));
							break;
						}

						// The side pellets are fired here after the centre pellet from the switch.
						// They bump no counters, because the switch already counted them.
						if(currentWeaponType == WeaponType.Shotgun){

							if(isBulletPrefabsPooled){
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
							}else{
								Instantiate(shotgunBulletPrefab, bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
								Instantiate(shotgunBulletPrefab, bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
							}
							
							
						}
						
						if(currentWeaponType == WeaponType.SuperShotgun){

							if(isBulletPrefabsPooled){
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPointLeft.position, bulletSpawnPointLeft.rotation);
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPointRight.position, bulletSpawnPointRight.rotation);
							}else{
								Instantiate(superShotgunBulletPrefab, bulletSpawnPointLeft.position, bulletSpawnPointLeft.rotation);
								Instantiate(superShotgunBulletPrefab, bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
								Instantiate(superShotgunBulletPrefab, bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
								Instantiate(superShotgunBulletPrefab, bulletSpawnPointRight.position, bulletSpawnPointRight.rotation);
							}
						}

						if(enemyHasWeaponKickBack){
							CameraController.AddScreenShakeOverTime(weaponCameraShake, lengthOfCameraShakeInSeconds);
						}
						
					}else if(bulletsToShoot > 1)
					{
						// Each bullet turns the muzzle, spawns at the enemy's own position along
						// the muzzle's rotation and, if enabled, waits multiShotDelay before the
						// next one.
						for(int i = 0; i < bulletsToShoot; i++)
						{

							muzzle.transform.Rotate( new Vector3(0, 0, (multiShotRadius / bulletsToShoot) ) );

							Instantiate(bulletPrefab,transform.position,muzzle.transform.rotation);

							if(useMultiShotDelay){
								yield return MultiShotDelayEntry;
							}

							if(mainSpriteforMultiShotColorChange != null){ // THIS WILL MAKE THE MAIN SPRITE FLASH RED, FOR EFFECT
								// Alternates the main sprite's colour per bullet: even indexes
								// red, odd white.
								mainSpriteforMultiShotColorChange.color = (i % 2 == 0) ? Color.red : Color.white;
							}

							if(speakSFX.Length > 0){
								AudioSource.PlayClipAtPoint(speakSFX[UnityEngine.Random.Range(0,speakSFX.Length)], this.transform.position);
							}
						}
						// Always ends the volley white, whatever colour the last bullet left.
						if(mainSpriteforMultiShotColorChange != null){ // THIS WILL MAKE THE MAIN SPRITE FLASH RED, then white, then stay white
							mainSpriteforMultiShotColorChange.color = Color.white;
						}

					}else{
						Instantiate(bulletPrefab, transform.position, transform.rotation);

						if(shootSfx != null){
							AudioSource.PlayClipAtPoint(shootSfx, this.transform.position);
						}
					}
				}

				// The wait after each full cycle. For player weapons this is the weapon's fire
				// rate.
				yield return DelayInSecondsBetweenShotsEntry;
				
			}
			else
			{ //if no player, stop moving

				// With no player in sight the enemy stands idle and the check repeats on the next
				// frame.
				if(_motor != null)
				{	_motor.TargetVelocity = Vector3.zero;
				}

				if(_animator != null)
					_animator.SetBool("Moving", false);

				if(_audio != null)
					_audio.enabled = false;

				if(legacyCharacter != null){
					legacyCharacter.GetComponent<Animation>().CrossFade("Idle");
				}
			}
			
			// Makes each pass take at least a frame, so zero delays cannot lock up the game.
			yield return null;
		}
	}	

	/// <summary>
	/// Maps the current weapon to its fire rate. A type not listed keeps the existing delay.
	/// </summary>
	private void setFireRate(){

		switch(currentWeaponType){

		case WeaponType.Gun:
			delayInSecondsBetweenShots = gunFireRate;
			break;
		case WeaponType.MachineGun:
			delayInSecondsBetweenShots = machineGunFireRate;
			break;
		case WeaponType.Shotgun:
			delayInSecondsBetweenShots = shotgunFireRate;
			break;
		case WeaponType.SuperShotgun:
			delayInSecondsBetweenShots = superShotgunFireRate;
			break;
		case WeaponType.RocketLauncher:
			delayInSecondsBetweenShots = rocketLauncherFireRate;
			break;
		case WeaponType.Flamethrower:
			delayInSecondsBetweenShots = flamethrowerFireRate;
			break;
		case WeaponType.Grenade:
			delayInSecondsBetweenShots = grenadeFireRate;
			break;
		case WeaponType.Lightning:
			delayInSecondsBetweenShots = lightningFireRate;
			break;
		case WeaponType.Knife:
			delayInSecondsBetweenShots = knifeFireRate;
			break;
		case WeaponType.Chainsaw:
			delayInSecondsBetweenShots = chainsawFireRate;
			break;
		}
	}

	/// <summary>
	/// JPS steering only starts after an alarm, or straight away with alwaysUseJPS. It runs
	/// alongside the Start loop, and both set the motor's TargetVelocity.
	/// </summary>
	private void FixedUpdate()
	{
		if(useJPS){
			if(thisEnemyHasAlreadyBeenAlarmed || alwaysUseJPS){

				if( isNavigatingToPlayer )
				{
					FixedUpdate_WhilstNavigatingToPlayer();
				}
				else
				{
					FixedUpdate_WhilstNotNavigatingToPlayer();
				}
			}
		}
	}

	/// <summary>
	/// Steers toward waypoint 0. Once within 3 units it removes that point and moves on to the
	/// next. Emptying the list ends navigation and hands control back to the wandering step.
	/// </summary>
	private void FixedUpdate_WhilstNavigatingToPlayer()
	{
		if( Player.Current == null)
		{
			return;
		}

		Vector3 currentPosition = transform.position;
		Vector3 nextStep = _pathToPlayer[0];

		if(Vector3.Distance(currentPosition, nextStep) < 3f )
		{
			_pathToPlayer.RemoveAt(0);
			if(_pathToPlayer.Count == 0)
			{
				isNavigatingToPlayer = false;
				return;
			}
			nextStep = _pathToPlayer[0];
		}

		Vector3 direction = (nextStep - currentPosition).normalized;

		// Clears any spin so physics contacts do not turn the enemy while it follows the path.
		_rigidbody.angularVelocity = Vector3.zero;
		_motor.TargetVelocity = direction * navigatingToPlayerSpeed;

	}

	/// <summary>
	/// Sets the same aggressive, defensive or roaming direction as the Start loop on every physics
	/// step. It also starts a path search when the player is farther than maximumRangeFromPlayer.
	/// </summary>
	private void FixedUpdate_WhilstNotNavigatingToPlayer()
	{
		if( Player.Current == null)
		{
			return;
		}

			Vector3 currentPosition = transform.position;
			Vector3 currentPlayerPosition = Player.Current.transform.position;
			Vector3 toPlayer = currentPlayerPosition - currentPosition;

		Vector3 dir = (Vector3)UnityEngine.Random.insideUnitCircle + transform.up; 
		if(isEnemyAggressive){ //ATTACK PLAYER
			dir = ((Vector3)UnityEngine.Random.insideUnitCircle - (toPlayer * -1f)).normalized;
		}else if(isEnemyDefensive){ //RUN AWAY FROM PLAYER
			dir = ((Vector3)UnityEngine.Random.insideUnitCircle - (toPlayer * 2)).normalized;
		}else{ //RANDOM ROAMING THE AREA & DESTROYING TILES
			dir = ((Vector3)UnityEngine.Random.insideUnitCircle + transform.up).normalized;
		}
		
			_motor.TargetVelocity = dir * moveSpeed;
			
			if(_animator != null){
				_animator.SetBool("Moving", true);
			}
			
			if( Vector3.Distance(currentPosition, currentPlayerPosition) > maximumRangeFromPlayer )
			{
				// FindPath's bool result becomes the navigating flag. On success the first
				// waypoint is dropped and the rest are followed by
				// FixedUpdate_WhilstNavigatingToPlayer.
				isNavigatingToPlayer = Pathfinder.FindPath(currentPosition, currentPlayerPosition, _pathToPlayer);
				if(isNavigatingToPlayer)
				{			
					_pathToPlayer.RemoveAt(0);
				}
			}
	}

	/// <summary>
	/// Places the enemy on the player's position and ends path following.
	/// </summary>
	private void TeleportToPlayer()
	{
		transform.position = Player.Current.transform.position;
		isNavigatingToPlayer = false;
	}

	private void Update()
	{
		// Cleared every frame so collisions never leave the enemy spinning.
		_rigidbody.angularVelocity = Vector3.zero;

		secondsSinceLastDamage += Time.deltaTime;

		if(dropItemAfterSomeTime && keepRepeatingTheItemDrop) { // HANDLE SPAWNING WORMS AND OTHER STUFF AFTERWARDS
			
			// Counts up only while no drop happens. With 5 seconds, the drop comes on the first
			// frame the count passes 5, then the count restarts from 0.
			if(secondsSinceLastItemDrop > secondsItemInSeconds) { // If time is up, reset timer and spawn bad joke
				
				if(isDropItemPrefabPooled){
					PoolManager.Pools["Projectiles"].Spawn(dropItemAfterSomeTimePrefab, transform.position - Vector3.forward, Quaternion.identity);
				}else{
					Instantiate(dropItemAfterSomeTimePrefab, transform.position - Vector3.forward, Quaternion.identity);
				}
				
				secondsSinceLastItemDrop = 0;
				
				if(!repeatDropingItem){
					keepRepeatingTheItemDrop = false;
				}
				
			} else {//Else just continue to count forward
				
				secondsSinceLastItemDrop += Time.deltaTime;//Increment seconds passed
				
			}
		}

		if(showHealthMeter == true){
			// Fraction of health left. HP 1 of a starting 4 scales the bar to 0.25 on X.
			percentHP = ((HP * 1.0f)/(startingHP * 1.0f));

			if(healthMeterGameObject != null){
				healthMeterGameObject.transform.localScale = new Vector3(percentHP,1,1);
			}else{
				// Logs on every frame for as long as the meter is enabled but unassigned.
				Debug.Log("Hiding Enemy health meter because it was not assigned.");
			}
		}

	}

	/// <summary>
	/// Reuses the knife trigger as the touch attack animation when enabled.
	/// </summary>
	private void PlayTouchDamageAnimation(){
		if(playFireAnimationOnTouch && _animator != null){
			_animator.SetTrigger("FireKnife");
		}
	}

	void OnCollisionEnter(Collision collisionInfo)
	{
		// Once the interval has passed, the timer restarts after any collision, matching tag or
		// not. For example, a wall contact also pushes back the next touch damage.
		if (secondsSinceLastDamage > damageInterval){ 
			
			if(collisionInfo.gameObject.CompareTag("Player") && damageInflictedOnTouch > 0)
			{
				collisionInfo.gameObject.GetComponent<Player>().TakeDamage( transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Enemy", 0 );

				PlayTouchDamageAnimation();
			}else if(collisionInfo.gameObject.CompareTag("Sidekick") && damageInflictedOnTouch > 0)
			{
				collisionInfo.gameObject.GetComponent<Sidekick>().TakeDamage( transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Enemy", 0 );
				
				PlayTouchDamageAnimation();
			}else if(collisionInfo.gameObject.CompareTag("ArmorShard") && damageInflictedOnTouch > 0)
			{
				// Armor shards are damaged with the attacker name "Nobody" instead of "Enemy".
				collisionInfo.gameObject.GetComponent<ArmorShardDamager>().TakeDamage( transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody", 0 );
				
				PlayTouchDamageAnimation();
			}
			
			secondsSinceLastDamage = 0f;
		}
	}

	/// <summary>
	/// Same check as OnCollisionEnter, so an enemy that stays in contact deals damage again every
	/// damageInterval seconds.
	/// </summary>
	void OnCollisionStay(Collision collisionInfo)
	{
		if (secondsSinceLastDamage > damageInterval){ 
			
			if(collisionInfo.gameObject.CompareTag("Player") && damageInflictedOnTouch > 0)
			{
				collisionInfo.gameObject.GetComponent<Player>().TakeDamage( transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Enemy", 0 );

				PlayTouchDamageAnimation();
			}else if(collisionInfo.gameObject.CompareTag("Sidekick") && damageInflictedOnTouch > 0)
			{
				collisionInfo.gameObject.GetComponent<Sidekick>().TakeDamage( transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Enemy", 0 );
				
				PlayTouchDamageAnimation();
			}else if(collisionInfo.gameObject.CompareTag("ArmorShard") && damageInflictedOnTouch > 0)
			{
				collisionInfo.gameObject.GetComponent<ArmorShardDamager>().TakeDamage( transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody", 0 );
				
				PlayTouchDamageAnimation();
			}
			
			secondsSinceLastDamage = 0f;
		}
	}

	void OnCollisionExit(Collision collisionInfo)
	{
		
	}

	//THIS CODE NOT NECESARY FOR TIGHTEN LASER TRIGGERED ENEMIES (THIS CODE WOULD CAUSE MULTIPLE ENEMIES TO BE TRIGGERED)
	void OnTriggerEnter(Collider colliderInfo)
	{
		// Only the first Alarm trigger alarms an armed enemy. An unarmed one is never marked as
		// alarmed, so every Alarm trigger doubles its speed again.
		if(colliderInfo.gameObject.CompareTag("Alarm") && !thisEnemyHasAlreadyBeenAlarmed)
		{
			AlarmMe ();
		}
	}
}

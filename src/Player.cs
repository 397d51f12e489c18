/*
 * Each frame, Update reads InControl input to decide whether to fire. It gates shots by a
 * per-weapon interval, counts down the static power-up timers, and then calls UpdateInput to place
 * the reticule and turn the player toward it. FixedUpdate drives the SimpleMotor from the left
 * stick and picks legacy animations. Awake sets up the shared state in order: it sets the static
 * Current, reads the saved skill points from PlayerPrefs, and derives HP from startingHP and
 * difficulty. TakeDamage subtracts armour and sets HP, whose setter plays hurt feedback and calls
 * Die at zero. Much state is static so other scripts can change power-ups and weapons without a
 * reference, and it outlives the destroyed instance.
 */
using UnityEngine;
using System.Collections;
using Rotorz.FreeScripts;
using Rotorz.PixelCameraKit;
using PathologicalGames;
using InControl;

/// <summary>
/// Implements Damageable, so projectiles and enemies deliver hits through TakeDamage; only the
/// instance whose Awake ran last is reachable through Current.
/// </summary>
public class Player : MonoBehaviour, Damageable {

	// Static instance of the Player class
	private static Player s_Current;

	// Motor component enables smooth movement and rotation
	private SimpleMotor _motor;

	//BASIC player stuff

	#region Inspector
	[Space(0f, order = 0)]
	[Header("-------------------- BASIC", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField] protected float moveSpeed = 8f;
	/// <summary>
	/// Base health from the inspector; SetPlayerSkillPointBonuses adds the skill-one bonus to it in
	/// place, and Awake then scales it by difficulty into HP and maxHP.
	/// </summary>
	[SerializeField] protected int startingHP;
	/// <summary>
	/// Multiplies the mouse viewport point before it is converted to world space; at 1 the point is
	/// unchanged.
	/// </summary>
	[SerializeField] protected float ugly64x64JamHack = 1f;
	#endregion

	/// <summary>
	/// Read from the PlayerPrefs key "difficulty" in Awake; only 1, 3 and 4 choose special
	/// multipliers, and every other value uses the normal one.
	/// </summary>
	private int currentDifficulty;
	/// <summary>
	/// Index that picks which saved skill keys are read, e.g. 2 reads "player2Skill1" through
	/// "player2Skill5".
	/// </summary>
	private int currentPlayerSelected;

	#region Inspector
	[SerializeField] protected GameObject legacyCharacter;
	/// <summary>
	/// Length in seconds of each red phase in flashHurt; each white phase is a fixed 0.033 seconds.
	/// </summary>
	[SerializeField] protected float timeObjectTurnsRedOnTakeDamage = 0.05f;
	/// <summary>
	/// Redrawn every Update as a straight line along the player's facing.
	/// </summary>
	[SerializeField] protected LineRenderer lineRenderer;
	#endregion

	//Skill point bonuses!!
	#region Inspector	
	[Space(10f, order = 0)]
	[Header("-------------------- SKILL POINT BONUSES", order = 1)]
	[Space(5f, order = 2)]
	#endregion
	public int SkillHpPerSkillPoint;
	/// <summary>
	/// Armour per point; the product with skill two is truncated to int, so 3 points at 0.5 gives
	/// 1, not 1.5.
	/// </summary>
	public float SkillArmorPerSkillPoint;
	/// <summary>
	/// A fraction per point; the total is the share of fireRate removed in AddFireRateBonus, e.g.
	/// 0.05 per point with 4 points removes 20%.
	/// </summary>
	public float SkillFireRatePerSkillPoint;
	/// <summary>
	/// Damage per point; the product with skill four is truncated to int and published statically
	/// for bullets.
	/// </summary>
	public float SkillDamagePerSkillPoint;
	/// <summary>
	/// Valor per point; the total stays a float and is published statically for sidekicks.
	/// </summary>
	public float SkillValorPerSkillPoint;

	/// <summary>
	/// Raw point counts from PlayerPrefs; a missing key reads as 0, so an unsaved skill gives no
	/// bonus.
	/// </summary>
	int playerSkill1;
	int playerSkill2;
	int playerSkill3;
	int playerSkill4;
	int playerSkill5;

	/// <summary>
	/// Points times the per-point value; skills two and four are truncated to int, and the others
	/// keep their fractions.
	/// </summary>
	int playerSkill1TotalBonus;
	int playerSkill2TotalBonus;
	float playerSkill3TotalBonus;
	int playerSkill4TotalBonus;
	float playerSkill5TotalBonus;

	/// <summary>
	/// Static copies so projectiles and sidekicks can read the bonuses without a Player reference.
	/// </summary>
	public static int playerSkill4TotalBonusForBullets;
	public static float playerSkill5TotalBonusForSidekicks;

	/// <summary>
	/// Set to true at the end of SetPlayerSkillPointBonuses; nothing in this class sets it back to
	/// false.
	/// </summary>
	public static bool playerBonusesHaveBeenSetup = false;

	//Spawn points!!!!!
	#region Inspector	
	[Space(10f, order = 0)]
	[Header("-------------------- SPAWN POINTS", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField] protected ParticleSystem muzzleSmoke;
	/// <summary>
	/// The centre point is used by every weapon; the two centre-side points add the extra shotgun
	/// pellets, and all four side points add the super shotgun pellets.
	/// </summary>
	[SerializeField] protected Transform bulletSpawnPointLeft;
	[SerializeField] protected Transform bulletSpawnPointLeftCenter;
	[SerializeField] protected Transform bulletSpawnPoint;
	[SerializeField] protected Transform bulletSpawnPointRightCenter;
	[SerializeField] protected Transform bulletSpawnPointRight;
	/// <summary>
	/// Blood appears here only when a hit gets through the armour.
	/// </summary>
	[SerializeField] protected Transform bloodSpawnPoint;
	[SerializeField] protected Transform brassSpawnPoint;
	#endregion

	//Prefabs!!
	#region Inspector	
	[Space(10f, order = 0)]
	[Header("-------------------- PREFABS", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField] protected bool isBloodPrefabPooled = false;
	/// <summary>
	/// When pooled, blood comes from the "Projectiles" pool; otherwise it is instantiated and
	/// destroyed after one second.
	/// </summary>
	[SerializeField] protected GameObject bloodPrefab;
	[SerializeField] protected bool isDeathPrefabPooled = false;
	[SerializeField] protected GameObject deathPrefab;
	[SerializeField] protected GameObject brassBit;
	#endregion

	//SOUND EFFECTS!!!!!!
	#region Inspector	
	[Space(10f, order = 0)]
	[Header("-------------------- SOUND FX", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField] protected AudioClip[] hurtSFX;
	/// <summary>
	/// Plays a random clip from hurtSFX whenever the HP setter sees a lower value.
	/// </summary>
	[SerializeField] protected AudioSource hurtSource;
	#endregion

	//DAMAGE!!!!!
	#region Inspector	
	[Space(10f, order = 0)]
	[Header("-------------------- TOUCH DAMAGE", order = 1)]
	[Space(5f, order = 2)]
	public static int maxHP;
	/// <summary>
	/// Damage the player deals to enemies and props on contact; at zero, contact deals nothing and
	/// the touch timer stops counting.
	/// </summary>
	[SerializeField] protected int damageInflictedOnTouch;
	#endregion
	/// <summary>
	/// Starts at 0, so the first contact damage can only happen after damageInterval seconds of
	/// counting in Update.
	/// </summary>
	private float secondsSinceLastDamage = 0;
	/// <summary>
	/// Minimum seconds between touch hits, e.g. 2 allows at most one hit every two seconds while in
	/// contact.
	/// </summary>
	public float damageInterval = 2f;

	//POWER UPS!!!
	public static bool rapidFireEnabled = false;
	/// <summary>
	/// Each power-up uses the same three parts: an enabled flag and a length, set by whoever grants
	/// it, and an elapsed counter that Update advances and resets on expiry.
	/// </summary>
	public static float lengthOfRapidFireInSeconds = 0f;
	public static float secondsSinceRapidFireBegan = 0f;
	/// <summary>
	/// Divides fireRate while rapid fire is on, e.g. 0.5 seconds with a rate of 2 gives a shot
	/// every 0.25 seconds.
	/// </summary>
	public static float adjustableFireRate = 1f;

	public static bool rapidSpeedEnabled = false;
	public static float lengthOfRapidSpeedInSeconds = 0f;
	public static float secondsSinceRapidSpeedBegan = 0f;
	/// <summary>
	/// Multiplies the motor's TargetSpeed in FixedUpdate while rapid speed is on.
	/// </summary>
	public static float adjustableSpeedRate = 1f;

	public static bool invincibilityEnabled = false;
	public static float lengthOfInvincibilityInSeconds = 0f;
	/// <summary>
	/// While enabled, TakeDamage ignores every hit.
	/// </summary>
	public static float secondsSinceInvincibilityBegan = 0f;

	public static bool playerScaleEnabled = false;
	/// <summary>
	/// Applied to x and y only; z keeps defaultPlayerScale.
	/// </summary>
	public static float newPlayerScale = 1f;
	public static float lengthOfPlayerScaleInSeconds = 0f;
	public static float secondsSincePlayerScaleBegan = 0f;
	public static float defaultPlayerScale = 1f;

	/// <summary>
	/// Granted by setting currentWeaponType together with this flag; on expiry Update restores
	/// defaultWeaponType.
	/// </summary>
	public static bool changeWeaponEnabled = false;
	public static float lengthOfChangeWeaponInSeconds = 0f;
	public static float secondsSinceChangeWeaponBegan = 0f;

	//WEAPONS!!!!
	private float nextFire;
	/// <summary>
	/// Seconds between shots for the current weapon after the skill bonus; setFireRate reloads it
	/// from the per-weapon value before every shot, so the bonus never compounds.
	/// </summary>
	private float fireRate = 0.5f;
	/// <summary>
	/// Guard that lets the body of Die run only once, even though the HP setter can call Die
	/// repeatedly at zero HP.
	/// </summary>
	private bool stopDoingThis = false;

	#region Inspector	
	/// <summary>
	/// weaponType is the inspector's starting weapon; SetPlayerWeapon copies it into
	/// defaultWeaponType and currentWeaponType.
	/// </summary>
	[Space(10f, order = 0)]
	[Header("-------------------- WEAPONS", order = 1)]
	[Space(5f, order = 2)]
	public WeaponType weaponType;
	private WeaponType defaultWeaponType;
	/// <summary>
	/// The weapon actually fired; it is static so power-up pickups can swap it during play.
	/// </summary>
	public static WeaponType currentWeaponType;

	//BULLETS!!!!
	[SerializeField] protected Bullet bulletPrefab;
	[SerializeField] protected AudioSource gunFireSFX;
	/// <summary>
	/// Each weapon block pairs a fire interval in seconds, read by setFireRate, with a kick-back
	/// that Fire multiplies by transform.up and passes to CameraController.AddScreenShake.
	/// </summary>
	[Space(10, order = 0)]
	public float gunFireRate = 0.5f;
	public float gunKickBack = 0.1f;	
	
	//MACHINE GUNS!!
	[SerializeField] protected Bullet machineGunBulletPrefab;
	[SerializeField] protected AudioSource machineGunFireSFX;
	[Space(10, order = 0)]
	public float machineGunFireRate = 0.1f;
	public float machineGunKickBack = 0.1f;	

	//SHOTGUNS!!!
	[SerializeField] protected Bullet shotgunBulletPrefab;
	[SerializeField] protected AudioSource shotgunFireSFX;
	[Space(10, order = 0)]
	public float shotgunFireRate = 0.5f;
	public float shotgunKickBack = 0.2f;

	//SUPER SHOTGUNS!!
	[SerializeField] protected Bullet superShotgunBulletPrefab;
	[SerializeField] protected AudioSource superShotgunFireSFX;
	[Space(10, order = 0)]
	public float superShotgunFireRate = 0.5f;
	public float superShotgunKickBack = 0.3f;

	//ROCKET LAUNCHER!!
	[SerializeField] protected Bullet rocketLauncherBulletPrefab;
	[SerializeField] protected AudioSource rocketLauncherFireSFX;
	[Space(10, order = 0)]
	public float rocketLauncherFireRate = 0.5f;
	public float rocketLauncherKickBack = 0.1f;

	//FLAME THROWER!!
	[SerializeField] protected Bullet flamethrowerBulletPrefab;
	[SerializeField] protected AudioSource flamethrowerFireSFX;
	[Space(10, order = 0)]
	public float flamethrowerFireRate = 0.1f;
	/// <summary>
	/// Half-width in degrees of the random spread, e.g. 30 spreads flames over a 60 degree cone
	/// around the spawn point's rotation.
	/// </summary>
	public float flameArc = 30f;
	public float flamethrowerKickBack;

	//GRENADE LAUNCHER!!
	[SerializeField] protected Bullet grenadeBulletPrefab;
	[SerializeField] protected AudioSource grenadeFireSFX;
	[Space(10, order = 0)]
	public float grenadeFireRate = 0.5f;
	public float grenadeKickBack = 0.1f;
	/// <summary>
	/// Half-width in degrees of the random throw angle, applied the same way as flameArc.
	/// </summary>
	public float grenadeArc = 30f;

	//LIGHTNING!!
	[SerializeField] protected Bullet lightningBulletPrefab;
	[SerializeField] protected AudioSource lightningFireSFX;
	[Space(10, order = 0)]
	public float lightningFireRate = 0.5f;
	public float lightningKickBack = 0.1f;
	/// <summary>
	/// Half-width in degrees of the random lightning angle.
	/// </summary>
	public float lightningArc = 15f;

	//KNIFE!!!
	[SerializeField] protected Bullet knifeBulletPrefab;
	[SerializeField] protected AudioSource knifeFireSFX;
	[Space(10, order = 0)]
	public float knifeFireRate = 0.1f;
	public float knifeKickBack;	
	
	//CHAINSAW!!!
	[SerializeField] protected Bullet chainsawBulletPrefab;
	[SerializeField] protected AudioSource chainsawFireSFX;
	[Space(10, order = 0)]
	public float chainsawFireRate = 0.25f;
	public float chainsawKickBack;
	#endregion

	#region Inspector	
	/// <summary>
	/// The reticule is detached from the player in Start so it can be placed freely in world space
	/// each frame.
	/// </summary>
	[Space(10f, order = 0)]
	[Header("-------------------- RETICLE", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField] protected Transform reticule;
	#endregion
	/// <summary>
	/// Scales the mouse's world position before the offset from the player is taken.
	/// </summary>
	public float reticleMultiplier = 1f;
    /// <summary>
    /// Every frame UpdateInput forces the reticule onto this z plane.
    /// </summary>
    public float reticleZ = -1f;
    /// <summary>
    /// Length in world units of the aiming line drawn along transform.up.
    /// </summary>
    public float lineLength = 8f;

	/// <summary>
	/// Recorded on each hit that gets through the armour; Die adds ten times this to the push on
	/// each body part.
	/// </summary>
	protected Vector3 lastDamageVelocity;

    #region Reticule Mode
    /// <summary>
    /// Selects whether UpdateInput follows the mouse or moves the reticule with the right stick.
    /// </summary>
    private enum ReticuleMode {
        MouseInput,
        AnalogueInput
    }

    private ReticuleMode _reticuleMode;
    /// <summary>
    /// Reticule position relative to the player; it persists between frames, so stick input
    /// accumulates and the reticule stays put when the stick is released.
    /// </summary>
    private Vector2 _reticuleOffset;

    /// <summary>
    /// Right-stick dead zone; beyond it the stick both moves the reticule and counts as firing in
    /// Update.
    /// </summary>
    [SerializeField]
    private float _minimumAnalogueThreshold = 0.35f;

    /// <summary>
    /// Maximum radius of the reticule from the player in stick mode.
    /// </summary>
    [SerializeField]
    private float _maximumAnalogueDistanceToReticule = 4f;

    /// <summary>
    /// World units per second the reticule moves at full stick deflection.
    /// </summary>
    [SerializeField]
    private float _analogueReticuleMovementSpeed = 100f;

    /// <summary>
    /// Mouse offsets are clamped to this many times the shorter side of the viewport.
    /// </summary>
    [SerializeField]
    private float _finalMouseLimiter = 1.4f;

    /// <summary>
    /// Copied from _minimumAnalogueThreshold in Start so other scripts can read the same dead zone.
    /// </summary>
    [HideInInspector]
    public float _minimumAnalogueThresholdForSidekick;
    #endregion

	/// <summary>
	/// Backing value for HP; the setter is the only place that changes it.
	/// </summary>
	protected int _hp;
	protected Animator animator;
 
	#region Accessors and Mutators
	// Retrieves current static instance of Player class
	public static Player Current {
 		// Null until some Player's Awake runs; static methods such as SetPlayerWeapon depend on
 		// it.
 		get { return s_Current; }
	}

	// Retrieves the reticule's transform instance
	public Transform ReticuleTransform {
		get { return reticule; }
	}
	#endregion

	#region Damage stuff
	/// <summary>
	/// All damageable objects are required to implement this function. Called by bullets and such.
	/// </summary>
	/// <param name="position">Game world position that the player was hit at.</param>
	/// <param name="velocity">Direction that damage was delivered in (and the strength of the impact).</param>
	/// <param name="damageReceived">Amount of damage dealt to the player before the player's armor bonus is subtracted.</param>
	public void TakeDamage(Vector3 position, Vector3 velocity, int damageReceived, string whoDidTheDamage = "Nobody", int whatTypeOfBullet = 0) {
		//if invincibile or already dead-> don't do anything, otherwise...
		if(HP > 0 && !invincibilityEnabled && !LevelControl.isLevelComplete && !GameObject.FindWithTag("MainCamera").GetComponent<CameraMovement>().IsMoving) {
			// Damage is attenuated by the player's skill two bonus
			damageReceived -= playerSkill2TotalBonus;
			// Hits are ignored once dead, while invincible, after the level is complete, or while
			// the main camera's CameraMovement reports moving. Otherwise the skill-two armour is
			// subtracted first, e.g. 10 damage against armour 3 leaves 7. Damage of 0 or less after armour
			// does nothing: no blood, no sound, no HP change.
			if (damageReceived > 0){ 
			
				//using poolmanager
				if(isBloodPrefabPooled)
				{
					// Blood is taken from the "Projectiles" pool.
					PoolManager.Pools["Projectiles"].Spawn(bloodPrefab, bloodSpawnPoint.position, bloodSpawnPoint.rotation);
				}
				//NOT using poolmanager
				else
				{		
					GameObject clone = Instantiate(bloodPrefab, bloodSpawnPoint.position, bloodSpawnPoint.rotation);
					// A non-pooled copy is removed after one second.
					Destroy(clone, 1f);
				}
			
				this.lastDamageVelocity = velocity;
				// Clamped at zero before it reaches the setter, so HP never receives a negative
				// value from here.
				int newHP = HP - damageReceived;
				if(newHP < 0) HP = 0; else HP = newHP; //never fall below zero.
				// By this point the setter has already called Die, which queues Destroy and calls
				// LevelControl.GameOver. Unity runs Destroy at the end of the frame, so the
				// statistics below are still recorded.
				if (HP <= 0) {
					// The damage codes map to death tallies: 0 touch, 1 bullet, 2 rocket, 3
					// grenade, 4 flames, 5 knife, 6 mine, 7 explosion. Any other code records no
					// death statistic.
					Debug.Log("Killed by " + whoDidTheDamage);
					//increment CASES!!
					if(whatTypeOfBullet == 0)
						LevelControl.IncrementPlayerDeathsByEnemyTouchTotal();
					else if(whatTypeOfBullet == 1)
						LevelControl.IncrementPlayerDeathsByBulletTotal();						
					else if(whatTypeOfBullet == 2)
						LevelControl.IncrementPlayerDeathsByRocketsTotal();
					else if(whatTypeOfBullet == 3)
						LevelControl.IncrementPlayerDeathsByGrenadesTotal();
					else if(whatTypeOfBullet == 4)
						LevelControl.IncrementPlayerDeathsByFlamesTotal();
					else if(whatTypeOfBullet == 5)
						LevelControl.IncrementPlayerDeathsByKnifeTotal();
					else if(whatTypeOfBullet == 6)
						LevelControl.IncrementPlayerDeathsByMineTotal();
					else if(whatTypeOfBullet == 7)
						LevelControl.IncrementPlayerDeathsByExplosionTotal();
				
					// The same damage code chooses the game over text.
					LevelControl.SetGameOverText(whatTypeOfBullet);
										
					//increment ENEMY DAMAGER CASES!!
					if(whoDidTheDamage == "Enemy"){				
						// Enemy kill tallies count only when the source string is exactly "Enemy"
						// and the code is 0 to 5; the default "Nobody" records none.
						if(whatTypeOfBullet == 0)
							LevelControl.IncrementEnemyTouchedKillsTotal();
						else if(whatTypeOfBullet == 1)
							LevelControl.IncrementEnemyBulletsKillsTotal();						
						else if(whatTypeOfBullet == 2)
							LevelControl.IncrementEnemyRocketsKillsTotal();
						else if(whatTypeOfBullet == 3)
							LevelControl.IncrementEnemyGrenadesKillsTotal();
						else if(whatTypeOfBullet == 4)
							LevelControl.IncrementEnemyFlamesKillsTotal();
						else if(whatTypeOfBullet == 5)
							LevelControl.IncrementEnemyKnifeKillsTotal();				
					}				
				}//end HP <= 0;
			}else{ /*do nothing if bullet didn't pierce the armor on the player */}
		}
	}

	// The player's current health
	public int HP {
		get { return _hp; }
		set { 
			// Feedback triggers only when the new value is below the old one, so healing or
			// setting the same value plays no sound and no flash.
			if (value < _hp) {
				// We've taken damage - so play sound & "flash."
				hurtSource.clip = hurtSFX[Random.Range(0, hurtSFX.Length)];
				hurtSource.Play();
				StartCoroutine(flashHurt());
			}
			// Clamped at zero; every assignment that ends at zero calls Die, even when HP was
			// already zero.
			_hp = Mathf.Max(0, value); //never fall below zero.
			if(_hp == 0) { Die(); }
		}
	}

	// Turn sprite red for a few frames
	protected IEnumerator flashHurt() {
		// The renderers are captured once, so the loop keeps tinting them even if Die detaches
		// them mid-flash.
		SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
		// Five red and white cycles; with the default 0.05 seconds each cycle lasts 0.083 seconds,
		// about 0.42 seconds in all.
		for(int i=0; i<5; i++){
			//set color to red!
			foreach(SpriteRenderer spriteRenderer in renderers){
				// Parts tagged DestroyThisBodyPartOnDeath keep their own colour during the flash.
				if(!spriteRenderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath"))
					spriteRenderer.color = Color.red;
			}
			yield return new WaitForSeconds(timeObjectTurnsRedOnTakeDamage);
					
			//set color back to white!
			foreach(SpriteRenderer spriteRenderer in renderers){
				if(!spriteRenderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath"))
					spriteRenderer.color = Color.white;
			}
			yield return new WaitForSeconds(0.033f);
		}
	}
		

	// Kill the player
	protected void Die() {	
		//turn off any powerups which might be turned on!!
		lengthOfChangeWeaponInSeconds = 0f;
		// Zeroing the lengths makes the next Player Update that finds a power-up enabled take its
		// expiry branch; player scale is not touched here.
		lengthOfRapidFireInSeconds = 0f;
		lengthOfInvincibilityInSeconds = 0f;
		lengthOfRapidSpeedInSeconds = 0f;	
		//Reset Keys
		KeyInventory.ResetAllKeys();
	

		// Everything inside runs on the first call only, because the HP setter calls Die on every
		// assignment of zero.
		if(!stopDoingThis){
			stopDoingThis = true;
			Debug.Log("------------------DIED!");
			//SPAWN DEATH EXPLOSION!
			Instantiate(deathPrefab, transform.position - Vector3.forward, Quaternion.identity);
			// Shake strength and duration are passed as the first and second arguments to
			// AddScreenShakeOverTime.
			CameraController.AddScreenShakeOverTime(0.5f, 1f);
			foreach(SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>()){
				// Every child sprite without a Shadow component, except the parts tagged
				// DestroyThisBodyPartOnDeath, is detached and becomes a loose physics body on the
				// "Brass" layer, spinning only around z.
				if(!spriteRenderer.GetComponent<Shadow>() && !spriteRenderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath")){
					spriteRenderer.transform.parent = null;
					spriteRenderer.gameObject.AddComponent(typeof(SphereCollider));
					Rigidbody rb = (Rigidbody)spriteRenderer.gameObject.AddComponent(typeof(Rigidbody));	
					rb.gameObject.layer = LayerMask.NameToLayer("Brass");
					rb.angularDrag = 1f;
					rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;	
					// Each part is pushed by a random direction of length 100 plus ten times the
					// last damage velocity.
					rb.AddForce(Random.onUnitSphere * 100f + lastDamageVelocity*10f);
					spriteRenderer.color = Color.red;
			
				}
			
			}
		
			// Unity destroys the object at the end of the frame, so the code below still runs.
			Destroy(gameObject);
			rapidFireEnabled = true;
			adjustableFireRate = 0.000666f;
			lengthOfRapidFireInSeconds = 666f;
		
			// The level is told the game is over only once, guarded by stopDoingThis.
			LevelControl.GameOver();
		}
	
	}
	
	#endregion

	private void OnEnable() {
		// Don't let anything obscure the custom cross hair
		Cursor.visible = false;
	}

	private void OnDisable() {
		// Make sure mouse is visible at all times in editor
		Cursor.visible = true;
	}
/// <summary>
/// Runs in this order: aiming line, firing, touch timer, the power-up timers, and finally
/// UpdateInput. The line is drawn from the rotation left by the previous frame's UpdateInput.
/// </summary>
void Update()
    {
		var inputDevice = InputManager.ActiveDevice;

		//draw the aiming line in front of the player
		lineRenderer.SetPosition(0, lineRenderer.transform.position);
		lineRenderer.SetPosition(1, lineRenderer.transform.position + transform.up * lineLength);
		
		// Action1, either trigger, or pushing the right stick past its dead zone all fire, so
		// aiming with the stick also shoots.
		if (inputDevice.Action1.IsPressed || inputDevice.LeftTrigger.IsPressed || inputDevice.RightTrigger.IsPressed || inputDevice.RightStick.Value.magnitude > _minimumAnalogueThreshold) {
			// Fire a shot on time		
			if (Time.time > nextFire) {	
				//update fire rate since power ups...
				setFireRate();
				//determine if player has powered up fire rate!
				if(rapidFireEnabled){
					// e.g. a 0.5 second interval at adjustableFireRate 4 allows the next shot
					// after 0.125 seconds.
					nextFire = Time.time + fireRate/Player.adjustableFireRate;
				}else{
					nextFire = Time.time + fireRate;
				}
				Fire();
			}
		}
				
		//update damage overtime
		if(damageInflictedOnTouch > 0){
			// Counts up only while touch damage is on; the collision handlers reset it to zero.
			secondsSinceLastDamage += Time.deltaTime;
		}				
		
		
		//speed check
		if(rapidSpeedEnabled){
			//check to see if current power up should still last!
			if(lengthOfRapidSpeedInSeconds > secondsSinceRapidSpeedBegan){
				// Each power-up expires once elapsed time reaches its length; the timer then
				// clears the flag and restores defaults.
				secondsSinceRapidSpeedBegan += Time.deltaTime;
			}else{
				rapidSpeedEnabled = false;			
				adjustableSpeedRate = 1f;
				// After expiry the length goes back to 5 seconds and the elapsed counter to zero,
				// ready for the next grant.
				lengthOfRapidSpeedInSeconds = 5f;
				secondsSinceRapidSpeedBegan = 0f;
			}	
		}
		
		//fire rate check
		if(rapidFireEnabled){					
			//check to see if current power up should still last!
			if(lengthOfRapidFireInSeconds > secondsSinceRapidFireBegan){			
				secondsSinceRapidFireBegan += Time.deltaTime;
			}else{
				rapidFireEnabled = false;			
				adjustableFireRate = 1f;
				lengthOfRapidFireInSeconds = 5f;
				secondsSinceRapidFireBegan = 0f;
			}	
		}
		
		//invincibility check
		if(invincibilityEnabled){
			//check to see if current power up should still last!
			if(lengthOfInvincibilityInSeconds > secondsSinceInvincibilityBegan){
				secondsSinceInvincibilityBegan += Time.deltaTime;
			}else{
				invincibilityEnabled = false;
				// Expiry destroys the first object found with the tag "Damager".
				GameObject damagerBubble = GameObject.FindWithTag("Damager");
				Destroy(damagerBubble);
				//reset all the little settings back to default!
				lengthOfInvincibilityInSeconds = 0f;
				secondsSinceInvincibilityBegan = 0f;
			}	
		}
		
		//player size check
		if(playerScaleEnabled){
			// The scale is applied only on the first frame after enabling, while the elapsed
			// counter is still exactly zero.
			if(secondsSincePlayerScaleBegan == 0f){
				this.transform.localScale = new Vector3(newPlayerScale, newPlayerScale, defaultPlayerScale);
			}			
			
			//check to see if current power up should still last!
			if(lengthOfPlayerScaleInSeconds > secondsSincePlayerScaleBegan){
				secondsSincePlayerScaleBegan += Time.deltaTime;
			}else{
				this.transform.localScale = new Vector3(defaultPlayerScale, defaultPlayerScale, defaultPlayerScale);
				playerScaleEnabled = false;			
				newPlayerScale = 1f;
				lengthOfPlayerScaleInSeconds = 5f;
				secondsSincePlayerScaleBegan = 0f;
			}	
		}			

		//change weapon check
		if(changeWeaponEnabled){
			//check to see if current power up should still last!
			if(lengthOfChangeWeaponInSeconds > secondsSinceChangeWeaponBegan){
				secondsSinceChangeWeaponBegan += Time.deltaTime;
			}else{				
				// fireRate catches up with the restored weapon at the next shot, because Update
				// calls setFireRate before each Fire.
				currentWeaponType = defaultWeaponType; 
				changeWeaponEnabled = false;
			
				//reset all the little settings back to default!
				lengthOfChangeWeaponInSeconds = 0f;
				secondsSinceChangeWeaponBegan = 0f;
			}	
		}				 

        // Reticule and facing update last, after firing and the timers.
        UpdateInput();
	}

	/// <summary>
	/// Reads the saved points and turns them into bonuses, e.g. 3 HP points at 10 each adds 30 to
	/// startingHP. startingHP is changed in place, so each further call adds the bonus again.
	/// </summary>
	public void SetPlayerSkillPointBonuses()
	{		
		//add up skill points!		
		currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");

		playerSkill1 = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Skill1");
		playerSkill2 = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Skill2");
		playerSkill3 = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Skill3");
		playerSkill4 = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Skill4");
		playerSkill5 = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Skill5");
		Debug.Log("playerSkill5 = " + playerSkill5);		
		
		//calculate all the bonuses!
		playerSkill1TotalBonus = playerSkill1 * SkillHpPerSkillPoint;
		playerSkill2TotalBonus = (int)(playerSkill2 * SkillArmorPerSkillPoint);
		playerSkill3TotalBonus = playerSkill3 * SkillFireRatePerSkillPoint;
		playerSkill4TotalBonus = (int)(playerSkill4 * SkillDamagePerSkillPoint);
		playerSkill5TotalBonus = playerSkill5 * SkillValorPerSkillPoint;
		Debug.Log("playerSkill5TotalBonus = " + playerSkill5TotalBonus);
		//apply the bonuses to the player!
		startingHP = startingHP + playerSkill1TotalBonus;
		
		// The damage and valor totals are published to the statics for bullets and sidekicks.
		playerSkill4TotalBonusForBullets = playerSkill4TotalBonus;	
		playerSkill5TotalBonusForSidekicks = playerSkill5TotalBonus;	
		
		playerBonusesHaveBeenSetup = true;
		Debug.Log ("Player Bonuses have been setup!");
	}

	/// <summary>
	/// Must run straight after setFireRate loads the base interval, e.g. 0.5 with a 0.2 bonus gives
	/// 0.4. A bonus of 1 or more drives fireRate to zero or below, so a shot fires every frame.
	/// </summary>
	private void AddFireRateBonus()
	{
		//modify fireRate with skill3 bonus
		fireRate = fireRate - (fireRate * playerSkill3TotalBonus);			
	}
    
	/// <summary>
	/// s_Current is set first so static helpers work; skill bonuses are applied before HP, so
	/// difficulty scales the boosted startingHP.
	/// </summary>
	private void Awake()
    {
		s_Current = this;
		//initialize user's player instance!
		_motor = GetComponent<SimpleMotor>();
						
		//apply bonuses from previous level!
		SetPlayerSkillPointBonuses();
		
		//if... we are on EASY difficulty, HEALTH IS INCREASED THE MODIFIER (1.6) so like the Player is tougher!
		currentDifficulty = PlayerPrefs.GetInt("difficulty");								
		// e.g. startingHP 120 gives 192 on easy, 108 on 3, 72 on 4 and 156 otherwise, each
		// truncated by the int cast. The HP setter calls Die if the result is 0.
		if(currentDifficulty == 1){
			HP = (int)(startingHP * 1.6f); //easy
			maxHP = (int)(startingHP * 1.6f); //easy
		}else if(currentDifficulty == 3){
			HP = (int)(startingHP * 0.9f); //hard!
			maxHP = (int)(startingHP * 0.9f); //hard!			
		}else if(currentDifficulty == 4){
			HP = (int)(startingHP * 0.6f); //HARD!
			maxHP = (int)(startingHP * 0.6f); //HARD!	
		}else{
			// The default branch also covers difficulty 2 and a missing key, which reads as 0.
			HP = (int)(startingHP * 1.3f); //normal!
			maxHP = (int)(startingHP * 1.3f); //normal!			
		}
		Debug.Log ("Adjusted Player HP=" + HP);

		//reset power ups
		rapidFireEnabled = false;

    }

    /// <summary>
    /// Start runs after every Awake, so Current is set before SetPlayerWeapon reads it.
    /// </summary>
    private void Start()
    {
        // Cache animator
        animator = GetComponent<Animator>();
        // Separate the reticule from this game object as it needs to be a root object
 		reticule.parent = null;
		
		// Sets default and current weapon from the inspector choice and loads the matching fire
		// interval.
		SetPlayerWeapon();

        // Publishes the dead zone for sidekicks.
        _minimumAnalogueThresholdForSidekick = _minimumAnalogueThreshold;
	}


	//Player's Weapon Stuff!!!
	public static void SetPlayerWeapon()
	{
		// Needs Current to be non-null; it overwrites currentWeaponType with weaponType, replacing
		// any weapon set by a power-up.
		Debug.Log (Player.Current.weaponType);
		Player.Current.defaultWeaponType = Player.Current.weaponType;
		currentWeaponType = Player.Current.weaponType;
		Debug.Log("DefaultWeaponType=" + Player.Current.defaultWeaponType);
		Player.Current.setFireRate();		
	}

	//this is necessary so we can update the type of weapon in the middle of play when we receive a power up!
	private void setFireRate()
	{
		// Loads the chosen weapon's base interval and then applies the skill-three reduction.
		switch(currentWeaponType)
		{
			case WeaponType.Gun:
				fireRate = gunFireRate;				
            	break;
            case WeaponType.MachineGun:
				fireRate = machineGunFireRate;
                break;			
            case WeaponType.Shotgun:
				fireRate = shotgunFireRate;				
                break;			
            case WeaponType.SuperShotgun:
				fireRate = superShotgunFireRate;
                break;			
            case WeaponType.RocketLauncher:
				fireRate = rocketLauncherFireRate;
                break;
			case WeaponType.Flamethrower:
				fireRate = flamethrowerFireRate;
                break;            
			case WeaponType.Grenade:
				fireRate = grenadeFireRate;
                break;
			case WeaponType.Lightning:
				fireRate = lightningFireRate;
                break;
			case WeaponType.Knife:
				fireRate = knifeFireRate;
                break;			
			case WeaponType.Chainsaw:
				fireRate = chainsawFireRate;
                break;
            default:
               Debug.LogError (string.Format ("Unexpected gun type '{0}.", currentWeaponType));
               break;
		}
		
		AddFireRateBonus();
	}

/// <summary>
/// Physics step: drives the motor from the left stick, then picks a legacy animation.
/// </summary>
private void FixedUpdate()
{
    var inputDevice = InputManager.ActiveDevice;
    
    // Update movement using SimpleMotor component
    var moveDirection = inputDevice.LeftStick.Value;
    
    // Stick deflection of 0.4 or less counts as no input and sets the target speed to zero.
    if (moveDirection.magnitude > 0.4f)
    { 
        // Movement input
        _motor.TargetVelocity = moveDirection * moveSpeed;
    }
    else
    {
        // Simple backup in case the stop input doesn't work between devices/keyboard
        _motor.TargetSpeed = 0f;
    }

    // Set the speed for the target velocity
    if (rapidSpeedEnabled)
    {
        // Rapid speed scales whatever TargetSpeed the motor holds after the assignment above.
        _motor.TargetSpeed *= adjustableSpeedRate;
    }
    
	// The Animator's moving flag follows the motor.
	animator.SetBool(AnimatorPropertyKeys.Moving, _motor.IsMoving);

	// bug fix, for some reason this gets messed up randomly, this might be a temporary fix
	GetComponent<Rigidbody>().angularVelocity = Vector3.zero; 

	// Legacy animation priority: moving, then firing input, then idle; each step is skipped when
	// no legacy character is assigned.
	if (_motor.IsMoving)
	{
		if (legacyCharacter != null)
		{
            if (rapidSpeedEnabled)
            {
                legacyCharacter.GetComponent<Animation>().CrossFade("Run");
            }
			else
            {
				legacyCharacter.GetComponent<Animation>().CrossFade("Walk");
			}
		}
	}
    else if (inputDevice.Action1.IsPressed || inputDevice.LeftTrigger.IsPressed || inputDevice.RightTrigger)
	{
		if (legacyCharacter != null)
		{
			legacyCharacter.GetComponent<Animation>().CrossFade("Dagger Strike 1");
		}
	}else{
		if (legacyCharacter != null)
		{
			//turn idle on when player stops firing!
			legacyCharacter.GetComponent<Animation>().CrossFade("Idle");
		}
	}
}
	
	//----------------------------------------------
	//------------------ UPDATE --------------------
	//----------------------------------------------

    private void UpdateInput()
    {
        // Mouse movement beyond 0.2 on an axis wins the mode over the stick in the same frame;
        // with neither, the previous mode stays.
        InputDevice inputDevice = InputManager.ActiveDevice;

        // Are we using the mouse input?
        if (Mathf.Abs(Input.GetAxis("Mouse X")) > 0.2f || Mathf.Abs(Input.GetAxis("Mouse Y")) > 0.2f)
        {
            _reticuleMode = ReticuleMode.MouseInput;
        } else if (inputDevice.RightStick.Value.magnitude > 0.2f)
        {
            _reticuleMode = ReticuleMode.AnalogueInput;
        }

        // The following vector is based on units in the game world, 16 unit scale by default.
        // It is used to know the size of the viewport.
        Vector2 viewportSize = PixelCamera.MainInstance.ViewportSizeInWorld;
        // The shorter viewport side bounds the mouse offset, e.g. a 16 by 9 viewport gives 9,
        // limited to 12.6 at the default limiter.
        float viewPortWorld = Mathf.Min(viewportSize.x, viewportSize.y);

        switch (_reticuleMode)
        {
            // Move the reticule to the mouse
            case ReticuleMode.MouseInput:
            // Default shares the mouse path, so the mode's initial value also follows the mouse.
            default:
                // take mouse position
                Vector3 mousePosInViewportUnits = Camera.main.ScreenToViewportPoint(Input.mousePosition) * ugly64x64JamHack;
                // convert into world space position
                Vector3 worldPosition = Camera.main.ViewportToWorldPoint(mousePosInViewportUnits) * reticleMultiplier;

                // The offset is recomputed from scratch each frame in mouse mode.
                _reticuleOffset = worldPosition - transform.position;

                // Longer offsets keep their direction and are cut to the limit length.
                if (_reticuleOffset.magnitude >= viewPortWorld * _finalMouseLimiter)
                {
                    _reticuleOffset = _reticuleOffset.normalized * viewPortWorld * _finalMouseLimiter;
                }
                break;

            // Move the reticule using the right stick
            case ReticuleMode.AnalogueInput:
                // Below the dead zone the offset is left as it is. At full deflection and 60
                // frames per second it moves about 1.67 units per frame, capped at a radius of 4.
                if (inputDevice.RightStick.Value.magnitude > _minimumAnalogueThreshold)
                {
                    _reticuleOffset += inputDevice.RightStick.Value * _analogueReticuleMovementSpeed * Time.deltaTime;
                    if (_reticuleOffset.magnitude >= _maximumAnalogueDistanceToReticule)
                    {
                        _reticuleOffset = _reticuleOffset.normalized * _maximumAnalogueDistanceToReticule;
                    }
                }
                break;
        }

        // The reticule sits at player position plus offset, on the reticleZ plane.
        Vector3 pos = transform.position + (Vector3)_reticuleOffset;
        // Force position of reticule on world plane
        pos.z = reticleZ;
        // Update reticule position
        reticule.position = pos;

        // Rotate the object to the new trajectory
        transform.rotation = TransformExt.GetLookAt2DRotation(transform, pos);
    }

	/// <summary>
	/// Shared firing effects first: 10 smoke particles, then the animation trigger. Knife uses its
	/// own trigger, and flamethrower and grenade trigger none.
	/// </summary>
	private void Fire() {

		//create muzzle smoke
		muzzleSmoke.Emit(10);
		//start firing anim transition
		if (currentWeaponType == WeaponType.Knife) {
			animator.SetTrigger(AnimatorPropertyKeys.FireKnife);
		} else if (currentWeaponType != WeaponType.Flamethrower && currentWeaponType != WeaponType.Grenade) {
			animator.SetTrigger(AnimatorPropertyKeys.Fire);
		}

        //GUN!!
        switch(currentWeaponType) {
        	case WeaponType.Gun:
				//play gun fire sfx
				gunFireSFX.Play();
				CameraController.AddScreenShake(transform.up * gunKickBack);
				//using poolmanager
				Transform bullet = PoolManager.Pools["Projectiles"].prefabs[bulletPrefab.name];
				PoolManager.Pools["Projectiles"].Spawn(bullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);

				//stats - fired a bullet
				LevelControl.IncrementPlayerBulletsFiredTotal();
            	break;
            case WeaponType.MachineGun:
				//play machine gun fire sfx
				machineGunFireSFX.Play();
				CameraController.AddScreenShake(transform.up * machineGunKickBack);
				//using poolmanager
				Transform bulletMG = PoolManager.Pools["Projectiles"].prefabs[machineGunBulletPrefab.name];
				PoolManager.Pools["Projectiles"].Spawn(bulletMG, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
				//stats - fired a machine gun bullet
				LevelControl.IncrementPlayerBulletsFiredTotal();
                break;			
            // Shotgun: the centre pellet here plus two more after the switch make three pellets,
            // matching the three bullets counted.
            case WeaponType.Shotgun:
				//play shotgun sfx
				shotgunFireSFX.Play();
				CameraController.AddScreenShake(transform.up * shotgunKickBack);
				//using poolmanager
				Transform shotgunBullet = PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name];
				PoolManager.Pools["Projectiles"].Spawn(shotgunBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
				
				//stats - fired a shotgun bullet
				LevelControl.IncrementPlayerBulletsFiredTotal();				
				LevelControl.IncrementPlayerBulletsFiredTotal();
				LevelControl.IncrementPlayerBulletsFiredTotal();				
                break;			
            // Super shotgun: one centre pellet here plus four side pellets after the switch make
            // five, matching the five counted. The side pellets use superShotgunBulletPrefab too.
            case WeaponType.SuperShotgun:
				//play super shotgun sfx
				superShotgunFireSFX.Play();
				CameraController.AddScreenShake(transform.up * superShotgunKickBack);
				//using poolmanager
				Transform superShotgunBullet = PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name];
				PoolManager.Pools["Projectiles"].Spawn(superShotgunBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
				
				//stats - fired a super shotgun bullet
				LevelControl.IncrementPlayerBulletsFiredTotal();				
				LevelControl.IncrementPlayerBulletsFiredTotal();
				LevelControl.IncrementPlayerBulletsFiredTotal();
				LevelControl.IncrementPlayerBulletsFiredTotal();
				LevelControl.IncrementPlayerBulletsFiredTotal();
                break;			
            case WeaponType.RocketLauncher:
				//play rocket launcher sfx
				rocketLauncherFireSFX.Play();
				CameraController.AddScreenShake(transform.up * rocketLauncherKickBack);
				//using poolmanager
				Transform rocketBullet = PoolManager.Pools["Projectiles"].prefabs[rocketLauncherBulletPrefab.name];
				PoolManager.Pools["Projectiles"].Spawn(rocketBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
				//stats - fired a rocket
				LevelControl.IncrementPlayerRocketsFiredTotal();
                break;

			// Knife and chainsaw projectiles are instantiated, not taken from the pool.
			case WeaponType.Knife:
				//play knife sfx
				knifeFireSFX.Play();
				CameraController.AddScreenShake(transform.up * knifeKickBack);
				//put the knife where the bullets come out
				Instantiate(knifeBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
				
                //stats- increase knife stab count
				LevelControl.IncrementPlayerKnifeStabsTotal();
				break;	
				
			case WeaponType.Chainsaw:				
				//play chainsaw sfx
				chainsawFireSFX.Play();
				CameraController.AddScreenShake(transform.up * chainsawKickBack);
				//put the chainsaw where the bullets come out
				Instantiate(chainsawBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);												
				break;	

			// Below a 0.1 second interval the sound plays with probability fireRate / 0.1, e.g.
			// 0.05 plays on about half the shots.
			case WeaponType.Flamethrower:
				//play flamethrower sfx, less often at very high fire rates
				if(fireRate < 0.1) {
					float chanceToPlay = UnityEngine.Random.Range(0f, 0.1f);
					if(chanceToPlay < fireRate) {
						flamethrowerFireSFX.Play();
					}
				}
				else {
					flamethrowerFireSFX.Play();
				}
				CameraController.AddScreenShake(transform.up * flamethrowerKickBack);
				//randomize the flames!
				Quaternion randomFlameAngle = Quaternion.Euler( 0, 0, UnityEngine.Random.Range(-flameArc,flameArc) );
				Quaternion newFlameRotation = bulletSpawnPoint.rotation * randomFlameAngle;				
				//using poolmanager
				Transform flameBullet = PoolManager.Pools["Projectiles"].prefabs[flamethrowerBulletPrefab.name];
				PoolManager.Pools["Projectiles"].Spawn(flameBullet, bulletSpawnPoint.position, newFlameRotation);

				//stats - incrememnt flame fire	
				LevelControl.IncrementPlayerFlamesFiredTotal();
				break;	
				
			case WeaponType.Grenade:
				//play grenade sfx
				grenadeFireSFX.Play();
				CameraController.AddScreenShake(transform.up * grenadeKickBack);
				//randomize the grendades thrown!
				Quaternion randomGrenadeAngle = Quaternion.Euler( 0, 0, UnityEngine.Random.Range(-grenadeArc,grenadeArc) );
				Quaternion newGrenadeRotation = bulletSpawnPoint.rotation * randomGrenadeAngle;
				//using poolmanager
				Transform grenadeBullet = PoolManager.Pools["Projectiles"].prefabs[grenadeBulletPrefab.name];
				PoolManager.Pools["Projectiles"].Spawn(grenadeBullet, bulletSpawnPoint.position, newGrenadeRotation);
				//stats - incrememnt grenades thrown
				LevelControl.IncrementPlayerGrenadesThrownTotal();
				break;
				
			// Lightning uses the same random spread as flames, within plus or minus lightningArc.
			case WeaponType.Lightning:
				//play lightning sfx
				lightningFireSFX.Play();
				CameraController.AddScreenShake(transform.up * lightningKickBack);
				//randomize the lightning!
				Quaternion randomLightningAngle = Quaternion.Euler( 0, 0, UnityEngine.Random.Range(-lightningArc,lightningArc) );
				Quaternion newLightningRotation = bulletSpawnPoint.rotation * randomLightningAngle;				

				//using poolmanager
				Transform lightningBullet = PoolManager.Pools["Projectiles"].prefabs[lightningBulletPrefab.name];
				PoolManager.Pools["Projectiles"].Spawn(lightningBullet, bulletSpawnPoint.position, newLightningRotation);
				
				break;
        }

        //SHOTGUN
        if (currentWeaponType == WeaponType.Shotgun) {
				//using poolmanager
				Transform shotgunBullet = PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name];
				// The two extra shotgun pellets come from the left-centre and right-centre points,
				// each with that point's rotation.
				PoolManager.Pools["Projectiles"].Spawn(shotgunBullet, bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
				PoolManager.Pools["Projectiles"].Spawn(shotgunBullet, bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
        }

        //SUPERSHOTGUN!!!
        if (currentWeaponType == WeaponType.SuperShotgun) {

				//using poolmanager
				Transform superShotgunBullet = PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name];
				// The super shotgun adds pellets from all four side points.
				PoolManager.Pools["Projectiles"].Spawn(superShotgunBullet, bulletSpawnPointLeft.position, bulletSpawnPointLeft.rotation);
				PoolManager.Pools["Projectiles"].Spawn(superShotgunBullet, bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
				PoolManager.Pools["Projectiles"].Spawn(superShotgunBullet, bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
				PoolManager.Pools["Projectiles"].Spawn(superShotgunBullet, bulletSpawnPointRight.position, bulletSpawnPointRight.rotation);
        }     

	}
    
    
    	//Handle collision!!
	private void OnCollisionEnter(Collision collisionInfo) {
		
		// When the interval has passed, the player deals touch damage to an "Enemy" through
		// GenericEnemy or to a "Prop" through Sandbag. The timer resets after any collision that
		// passes the interval, whatever it hit.
		if(secondsSinceLastDamage > damageInterval){
			if (collisionInfo.gameObject.CompareTag("Enemy") && damageInflictedOnTouch > 0) {
				collisionInfo.gameObject.GetComponent<GenericEnemy>().TakeDamage(this.transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody");
			}else if (collisionInfo.gameObject.CompareTag("Prop") && damageInflictedOnTouch > 0) {
				collisionInfo.gameObject.GetComponent<Sandbag>().TakeDamage(this.transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody");
			}			
			//added a timer back in on the player, so the player dies on contact, but not instantly
			secondsSinceLastDamage = 0f;	
		}
		
		
	}
	
		//Handle collision!!
	private void OnCollisionStay(Collision collisionInfo) {
		// Same rule as OnCollisionEnter, repeated while contact lasts, so a held contact deals
		// damage once per damageInterval.
		if(secondsSinceLastDamage > damageInterval){
			if (collisionInfo.gameObject.CompareTag("Enemy") && damageInflictedOnTouch > 0) {
				collisionInfo.gameObject.GetComponent<GenericEnemy>().TakeDamage(this.transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody");
			}else if (collisionInfo.gameObject.CompareTag("Prop") && damageInflictedOnTouch > 0) {
				collisionInfo.gameObject.GetComponent<Sandbag>().TakeDamage(this.transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch, "Nobody");
			}
			//added a timer back in on the player, so the player dies on contact, but not instantly
			secondsSinceLastDamage = 0f;	
		}
		
	}
    
}

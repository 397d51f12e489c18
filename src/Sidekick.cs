using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InControl;
using Rotorz.FreeScripts;
using PathologicalGames;
using TileSystem;

/// <summary>
/// Companion that copies the player's stick movement and aim and fires its own weapon. It walks
/// back along a tile path when too far away, or teleports if no path is found. It can start as a
/// prisoner freed by touch, and awards or costs XP on rescue and death.
/// </summary>
public class Sidekick : MonoBehaviour ,Damageable {
	
	private Rigidbody _rigidbody;
	private SimpleMotor _motor;
	
	[Space(0), Header("-------------------- BASIC" , order=1), Space(5, order=2)]
	[SerializeField] protected bool sidekickHasNoWeapons;
	[SerializeField] protected int startingHP;
	private int currentDifficulty;
	[SerializeField] protected LineRenderer lineRenderer;
	[SerializeField] protected float moveSpeed = 5f;
	
	[SerializeField] protected float timeObjectTurnsRedOnTakeDamage = 0.05f;
	[SerializeField] protected float timeTillDestroyDeathPrefab = 1f;
	
	
	
	
	
	
	
	[Space(10), Header("-------------------- TOUCH DAMAGE" , order=1), Space(5, order=2)]

	public int maxHP = 10;


	public float damageInterval = 2f;

	public float reticleMultiplier = 1f;
	public float reticleZ = -1f;
	public float lineLength = 8f;

	public static float adjustableFireRate = 1f;
	private float fireRate = 0.5f;
	public static float adjustableSpeedRate = 1f;
	public static float newPlayerScale = 1f;
	public static float defaultPlayerScale = 1f;


	[Space(10), Header("-------------------- XP GAIN BY FREEING PRISONERS" , order=1), Space(5, order=2)]
	[SerializeField] protected int XpGainFreeSidekickEasy;
	[SerializeField] protected int XpGainFreeSidekickMedium;
	[SerializeField] protected int XpGainFreeSidekickHard;
	[SerializeField] protected int XpGainFreeSidekickImpossible;
	[SerializeField] protected int XpLossDeadSidekickEasy;
	[SerializeField] protected int XpLossDeadSidekickMedium;
	[SerializeField] protected int XpLossDeadSidekickHard;
	[SerializeField] protected int XpLossDeadSidekickImpossible;
	[SerializeField] protected bool ShowXpNumberPrefab;
	[SerializeField] protected GameObject xpNumberPrefab;
	private int XpAmountOnRescue;
	private int XpAmountOnDeath;





	[Space(10), Header("-------------------- SPAWN POINTS" , order=1), Space(5, order=2)]
	[SerializeField] protected ParticleSystem muzzleSmoke;
	[SerializeField] protected Transform bulletSpawnPointLeft;
	[SerializeField] protected Transform bulletSpawnPointLeftCenter;
	[SerializeField] protected Transform bulletSpawnPoint;
	[SerializeField] protected Transform bulletSpawnPointRightCenter;
	[SerializeField] protected Transform bulletSpawnPointRight;
	[SerializeField] protected Transform brassSpawnPoint;	





	[Space(10), Header("-------------------- PREFABS" , order=1), Space(5, order=2)]
	[SerializeField] protected GameObject sidekickGunGameObject;
	[SerializeField] protected bool isBloodPrefabPooled;
	[SerializeField] protected GameObject bloodPrefab;
	[SerializeField] protected bool isDeathPrefabPooled;
	[SerializeField] protected GameObject deathPrefab;
	public bool isBrassBitPrefabPooled;
	[SerializeField] protected GameObject brassBit;
	public bool isBulletPrefabsPooled;




	

	[Space(10), Header("-------------------- SOUND FX" , order=1), Space(5, order=2)]
	[SerializeField] protected AudioClip[] hurtSFX;
	[SerializeField] protected AudioSource hurtSource;





	
	
	[Space(10), Header("-------------------- WEAPONS" , order=1), Space(5, order=2)]
	public WeaponType weaponType;
	private WeaponType defaultWeaponType;
	private WeaponType currentWeaponType;
		[SerializeField] protected Bullet bulletPrefab;
		[SerializeField] protected AudioSource gunFireSFX;
		public float gunFireRate = 0.5f;
		public float gunKickBack = 0.1f;
	
		[SerializeField] protected Bullet machineGunBulletPrefab;
		[SerializeField] protected AudioSource machineGunFireSFX;
		[Space(10)]
		public float machineGunFireRate = 0.1f;
		public float machineGunKickBack = 0.1f;

		[SerializeField] protected Bullet shotgunBulletPrefab;
		[SerializeField] protected AudioSource shotgunFireSFX;
		[Space(10)]
		public float shotgunFireRate = 0.5f;
		public float shotgunKickBack = 0.2f;
		
		[SerializeField] protected Bullet superShotgunBulletPrefab;
		[SerializeField] protected AudioSource superShotgunFireSFX;
		[Space(10)]
		public float superShotgunFireRate = 0.5f;
		public float superShotgunKickBack = 0.3f;

		[SerializeField] protected Bullet rocketLauncherBulletPrefab;
		[SerializeField] protected AudioSource rocketLauncherFireSFX;
		[Space(10)]
		public float rocketLauncherFireRate = 0.5f;		
		public float rocketLauncherKickBack = 0.1f;

		[SerializeField] protected Bullet flamethrowerBulletPrefab;
		[SerializeField] protected AudioSource flamethrowerFireSFX;
		[Space(10)]
		public float flamethrowerFireRate = 0.1f;
		public float flamethrowerKickBack = 0;
		public float flameArc = 30f;

		[SerializeField] protected Bullet grenadeBulletPrefab;
		[SerializeField] protected AudioSource grenadeFireSFX;
		[Space(10)]
		public float grenadeFireRate = 0.5f;
		public float grenadeKickBack = 0.1f;
		public float grenadeArc = 30f;

		[SerializeField] protected Bullet lightningBulletPrefab;
		[SerializeField] protected AudioSource lightningFireSFX;
		[Space(10)]
		public float lightningFireRate = 0.5f;
		public float lightningKickBack = 0.1f;
		public float lightningArc = 15f;

		private float nextFire;
	






	
	[Space(10), Header("-------------------- PRISONER" , order=1), Space(5, order=2)]
	public bool isPrisoner;
	private bool sidekickHasBeenFreedByPlayerTouch = false;
	[SerializeField] protected GameObject prisonerFreedPrefab;
	[SerializeField] protected GameObject prisonerPopupPrefab;
	[SerializeField] protected AudioSource prisonerFreedSFX;
	[HideInInspector] public bool sidekickIsFree = true;	//...unless a prisoner and not yet freed...
	public bool sidekickHasMadeItToTheExit = false;







	
	[Space(10), Header("-------------------- HEALTH METER" , order=1), Space(5, order=2)]
	[SerializeField] protected bool showHealthMeter;
	[SerializeField] protected GameObject healthMeterGameObject;
	float percentHP;
	
	
	
	
	
	
	
	
	bool playerIsActive = false;
	public float maximumRangeFromPlayer = 6f;
	bool isNavigatingToPlayer;
	public float interruptNavigatingToPlayerWithinRange = 3f;	//...within this range of the player, player can manually touch stick to cancel navigating.
	List<Vector3> _pathToPlayer = new List<Vector3>();	//...tile path to player when sidekick is far away and navigating to player.
	public float navigatingToPlayerSpeed = 5f;//...speed sidekick moves at when navigating to player (note moveSpeed is for normal movement).
	
	
	
	
	
	
	
	[Space(10), Header("-------------------- GAME OVER IS OVER IF THIS SIDEKICK DIES?" , order=1), Space(5, order=2)]
	public bool gameIsOverIfThisSidekickDies;
	
	
	
	
	
	
	
	protected Vector3 lastDamageVelocity;
	protected int _hp;
	/// <summary>
	/// The last Sidekick to run Awake. With several sidekicks in a scene, Transform and StaticHP
	/// refer only to that one.
	/// </summary>
	protected static Sidekick instance;
	protected Animator animator ;

	
	private float secondsSinceLastDamage = 0f;
	public static bool rapidFireEnabled = false;
	public static float lengthOfRapidFireInSeconds;
	private float secondsSinceRapidFireBegan = 0f;

	public static bool rapidSpeedEnabled = false;
	public static float lengthOfRapidSpeedInSeconds;
	private float secondsSinceRapidSpeedBegan = 0f;
	
	public static bool invincibilityEnabled = false;
	public static float lengthOfInvincibilityInSeconds;
	private float secondsSinceInvincibilityBegan = 0f;

	public static bool playerScaleEnabled = false;
	public static float lengthOfPlayerScaleInSeconds;
	private float secondsSincePlayerScaleBegan = 0f;

	public static bool changeWeaponEnabled = false;
	public static float lengthOfChangeWeaponInSeconds;
	private float secondsSinceChangeWeaponBegan= 0f;


	public static Transform Transform
	{
		get
		{
			// Unity's null check also returns null after the instance has been destroyed.
			if (instance == null)
			{
				return null;
			}
			
			return instance.transform;
		}
	}
	
	public void TakeDamage(Vector3 position, Vector3 velocity, int damageReceived, string whoDidTheDamage = "Nobody", int whatTypeOfBullet=0)
	{
		//if not dead, not invincible, and not level complete and not camera moving
		if (HP > 0 && !Player.invincibilityEnabled && !LevelControl.isLevelComplete && !GameObject.FindWithTag("MainCamera").GetComponent<CameraMovement>().IsMoving)
		{


		if (isBloodPrefabPooled){ 
			// Spawned one unit toward negative Z from the hit point.
			PoolManager.Pools["Projectiles"].Spawn(bloodPrefab, position - Vector3.forward, Quaternion.identity);
		}else{
			GameObject bloodClone = GameObject.Instantiate(bloodPrefab, position - Vector3.forward, Quaternion.identity);
			GameObject.Destroy(bloodClone, 1.0f);
		}
		
		lastDamageVelocity = velocity;
		
		int hpAfterDamage = HP - damageReceived;

		
		if (hpAfterDamage < 0)
		{
			HP = 0;
		}
		else
		{
			HP = hpAfterDamage;
		}
			if (HP <= 0){
				Debug.Log("Killed by "+whoDidTheDamage);
				XPLossOnDeath();
				//Increment Sidekick Deaths by sidekicks damage type...
				if (whatTypeOfBullet==0){
					LevelControl.IncrementSidekickDeathsByEnemyTouchTotal();
				}else if (whatTypeOfBullet==1){
					LevelControl.IncrementSidekickDeathsByBulletTotal();
				}else if (whatTypeOfBullet==2){
					LevelControl.IncrementSidekickDeathsByRocketsTotal();
				}else if (whatTypeOfBullet==3){
					LevelControl.IncrementSidekickDeathsByGrenadesTotal();
				}else if (whatTypeOfBullet==4){
					LevelControl.IncrementSidekickDeathsByFlamesTotal();
				}else if (whatTypeOfBullet==5){
					LevelControl.IncrementSidekickDeathsByKnifeTotal();
				}else if (whatTypeOfBullet==6){
					LevelControl.IncrementSidekickDeathsByMineTotal();
				}else if (whatTypeOfBullet==7){
					LevelControl.IncrementSidekickDeathsByExplosionTotal();
				}
				//Increment Enemy Kills by sidekicks attack type
				//...only applies for certain attacks that can be destroyed/deactivated by the sidekick...
				if (whoDidTheDamage=="Enemy"){
					if (whatTypeOfBullet==0){
						LevelControl.IncrementEnemyTouchedKillsTotal();
					}else if (whatTypeOfBullet==1){
						LevelControl.IncrementEnemyBulletsKillsTotal();
					}else if (whatTypeOfBullet==2){
						LevelControl.IncrementEnemyRocketsKillsTotal();
					}else if (whatTypeOfBullet==3){
						LevelControl.IncrementEnemyGrenadesKillsTotal();
					}else if (whatTypeOfBullet==4){
						LevelControl.IncrementEnemyFlamesKillsTotal();
					}else if (whatTypeOfBullet==5){
						LevelControl.IncrementEnemyKnifeKillsTotal();
					}
				}
			}
	}
	}
	
	public int StaticHP
	{
		get { return instance.HP; }
		set { instance.HP = value; }
	}
	
	public int HP
	{
		get
		{
			return _hp;
		}
		set
		{
			// Only a drop in HP plays a hurt clip and flashes red. Raising HP or resetting it to
			// the same value is silent.
			if (value < _hp)
			{
				hurtSource.clip = hurtSFX[UnityEngine.Random.Range(0,hurtSFX.Length)];
					hurtSource.Play();
					StartCoroutine(flashHurt());
			}
			// Any value at or below zero runs Die right here. TakeDamage's death bookkeeping after
			// setting HP therefore runs after Die. Object.Destroy is deferred, so that code still
			// executes this frame.
			_hp = Mathf.Max(0, value);

			if (_hp == 0)
			{
				Die();
			}
		}
	}
	
	protected IEnumerator flashHurt()	{

		SpriteRenderer[] spriteRendererComponents = GetComponentsInChildren<SpriteRenderer>();

		// Five flashes, each red for timeObjectTurnsRedOnTakeDamage and then white for 0.033 s.
		// With the default 0.05 that is about 0.42 s. Each hit starts its own coroutine, so
		// flashes can overlap.
		for (int i = 0; i < 5; i++)
		{
			foreach (SpriteRenderer renderer in spriteRendererComponents) {
			// Parts tagged DestroyThisBodyPartOnDeath keep their colour here and are skipped when
			// the body breaks apart.
			if (!renderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath")){
				renderer.color = Color.red;
			}
			}
			yield return new WaitForSeconds(timeObjectTurnsRedOnTakeDamage);
			foreach (SpriteRenderer renderer in spriteRendererComponents) {
				if (!renderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath")){	
					renderer.color = Color.white;
				}
			}
			yield return new WaitForSeconds(0.033f);
		}
	}

	
	protected void Die() {
		

				if (isDeathPrefabPooled){ 
					PoolManager.Pools["Projectiles"].Spawn(deathPrefab, transform.position - Vector3.forward, Quaternion.identity);
				}else{
					GameObject deathClone = GameObject.Instantiate(deathPrefab, transform.position - Vector3.forward, Quaternion.identity);
					GameObject.Destroy(deathClone, this.timeTillDestroyDeathPrefab);
				}
		
		CameraController.AddScreenShakeOverTime(0.5f, 1.0f);
		SpriteRenderer[] spriteRendererComponents = GetComponentsInChildren<SpriteRenderer>();

		foreach (SpriteRenderer renderer in spriteRendererComponents)
		{
			if (!renderer.GetComponent<Shadow>() && !renderer.gameObject.CompareTag("DestroyThisBodyPartOnDeath"))
			{
				// Picks 0, 1 or 2, so about one piece in three is destroyed. Destroy is deferred
				// to the end of the frame, so the rest of this block still detaches that piece and
				// gives it physics.
				int shouldDestroyComponent = UnityEngine.Random.Range(0, 3);

				if (shouldDestroyComponent > 1)
				{
					GameObject.Destroy(renderer.gameObject);
				}
				
				// Unparenting must happen before the Destroy of this gameObject further down, or
				// every body piece would be removed with it.
				renderer.transform.parent = null;
				renderer.gameObject.AddComponent(typeof(SphereCollider));
				Rigidbody body = renderer.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
				body.gameObject.layer = LayerMask.NameToLayer("Brass");
				body.angularDrag = 1f;
				// Pieces may spin only about Z, keeping sprites facing the camera plane.
				body.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
				// Each piece flies in a random direction with a push along the last hit. Example:
				// a random (0,1,0) and a hit velocity of (2,0,0) give a force of (20,100,0).
				body.AddForce((UnityEngine.Random.onUnitSphere * 100f) + (lastDamageVelocity * 10f));
				renderer.color = Color.red;
			}
		}
		//If the game ends when this sidekick dies, game over...
		if (gameIsOverIfThisSidekickDies){
			// Runs before this object is destroyed, while the instance is still valid.
			LevelControlPlaceScriptOnTouchToWinObject.instance.CallGameOverFromSidekick();
		}
		
		Object.Destroy(gameObject);
	}
	
	
	private void SetUpStartingHP(){
		// _hp starts at 0, so a startingHP of 0 or less calls Die at Awake. maxHP mirrors
		// startingHP so the health meter reads full after a reset.
		HP = startingHP;
		maxHP = startingHP;
		if (showHealthMeter){
		}
	}	
	private void Awake(){
		instance = this;
		
		SetUpStartingHP();
		
		_rigidbody = GetComponent<Rigidbody>();
		_motor = GetComponent<SimpleMotor>();

    }
	
	private void Start (){
		animator = GetComponent<Animator>();
		defaultWeaponType = weaponType;
		currentWeaponType = weaponType;
		setFireRate();
		
		// A missing key reads as 0, which falls through to the Medium amounts in the XP methods.
		currentDifficulty = PlayerPrefs.GetInt("difficulty");
		
		
		// A prisoner starts unarmed and with its health meter hidden until it is freed.
		if (isPrisoner == true){
			sidekickGunGameObject.SetActive(false);
			if (healthMeterGameObject != null){
				healthMeterGameObject.transform.parent.gameObject.SetActive(false);
			}
		}
		if (isPrisoner == true) {
			gameObject.layer = 18;
			sidekickIsFree = false;
		}
	}

	public void SetSidekickSkillPointBonuses(){
		// The result is truncated toward zero, and it compounds if this is called more than once.
		startingHP = (int) (startingHP *(1f+Player.playerSkill5TotalBonusForSidekicks));
	}

	void setFireRate(){
		switch (currentWeaponType) {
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
                default:
                        Debug.LogError(string.Format("Unexpected gun type '{0}.", currentWeaponType));
                        break;
            }
    }

	
	
	private void FixedUpdate(){
		//...below -Fixed Update- outlines what to do depending what stage of game the fixed method is occuring in, to cover 
		//	MANY different states that need to be covered - IE - is the sidekick already freed byt the player hitting it, should the sidekick be navigating to player,
		//	should the player be under player control, or, has the sidekick made it to the exit...?

		if (sidekickHasMadeItToTheExit == true){
			FixedUpdate_WhilstHasReachedExit();
		}else 
		if (isPrisoner == true  && sidekickHasBeenFreedByPlayerTouch == false){
			FixedUpdate_WhilstHeldPrisoner();
		}else	
		if(isNavigatingToPlayer){
			FixedUpdate_WhilstNavigatingToPlayer();
		}else{
			FixedUpdate_WhilstUnderPlayerControl();
		}
		
	}
	
	//.removes any sense of the sidekick running towards the exit and removes the ability for the sidekick to
	//	fire at all if the sidekick has reached the exit...
	void FixedUpdate_WhilstHasReachedExit(){
	   //...nothing...
		return;
	}
	//... does nothing whilst still captive...
	void FixedUpdate_WhilstHeldPrisoner() {
		//...nothing...
		return;
	}
	//... if navigating to player after straying too far away, moves along the found tile path towards the player...
	void FixedUpdate_WhilstNavigatingToPlayer(){
		InputDevice inputDevice = InputManager.ActiveDevice;

    	if (Player.Current == null) {
			return;
		}

		Vector3 sidekickPosition = transform.position;
		// Relies on the list holding at least one point whenever isNavigatingToPlayer is true.
		Vector3 nextTilePosition = _pathToPlayer[0];

		//...if the initial tile found was close enough, remove it and attempt to find next nearest tile to navigate to..
		if (Vector3.Distance(sidekickPosition, nextTilePosition) < 3f) {
			_pathToPlayer.RemoveAt(0);
			
			if (_pathToPlayer.Count == 0) {
				isNavigatingToPlayer = false;
				return;
			} else {
				nextTilePosition = _pathToPlayer[0];
			}
		}
		//if the sidekick is inside a solid tile, teleport to the player instead...
		if (Pathfinder.IsPointSolid(sidekickPosition)) {
			TeleportToPlayer();
			return;
		}

		//work out the direction using the remaining found tile to navigate to and the current position of this sidekick...
		Vector3 direction = (nextTilePosition - sidekickPosition).normalized;
		_rigidbody.angularVelocity = Vector3.zero;
		_motor.TargetVelocity = (direction * navigatingToPlayerSpeed);

		//check to see if the sidekick making it close enough to the player tile that player/sidekick joystick input will be able to override...
		if (Vector3.Distance(sidekickPosition, Player.Current.transform.position) <= interruptNavigatingToPlayerWithinRange) {
			//if the left stick position has been pressed by player, override follow player...
			if (!Mathf.Approximately(inputDevice.LeftStickX, 0) || !Mathf.Approximately(inputDevice.LeftStickY, 0)) {
				isNavigatingToPlayer = false;
				return;
			}
		}
	}
	
	
	
	//...this is where the majority of transformations happen to make the sidekick move to where the player has moved
	//	to via mouse/keyboard input (as opposed to player freeing this sidekick via player directly bumping into this sidekick)...
	void FixedUpdate_WhilstUnderPlayerControl() {		

		//NOTE - InControl for WASD's joystick is named differently than InControl for mouse input...you need to use 
		// 		InputManager.ActiveDevice.LeftStick.Value instead of mouse commands or WASD joystick doesn't do anything in InControl!!
		if (Player.Current == null) {
			return;
		}
		
		Vector3 sidekickPosition = transform.position;
		Vector3 playerPosition = Player.Current.transform.position;
		InputDevice inputDevice = InputManager.ActiveDevice;
		//sidekick's move input is the same input that the player needs to use to move...
		Vector2 moveInput = inputDevice.LeftStick.Value;


		//...using new rapidspeed + adjustableSpeedrate adjustable scripting...
		if (rapidSpeedEnabled){
			// Example: stick (1,0), moveSpeed 5 and adjustableSpeedRate 1.5 give a target velocity
			// of (7.5,0).
			_motor.TargetVelocity =moveInput * moveSpeed*adjustableSpeedRate;
			_rigidbody.angularVelocity = Vector3.zero;	
		}else{
			_motor.TargetVelocity =moveInput * moveSpeed;
			_rigidbody.angularVelocity = Vector3.zero;
		}
						 
		animator.SetBool(AnimatorPropertyKeys.Moving, _motor.IsMoving);
		//...handles position updates...
		if (Vector3.Distance(sidekickPosition, playerPosition) > maximumRangeFromPlayer) {
			isNavigatingToPlayer = Pathfinder.FindPath(sidekickPosition, playerPosition, _pathToPlayer);

			//...if it's found that the sidekick should be navigating to the player...
			if (isNavigatingToPlayer) {
				// Drops the first point FindPath returned. The next navigation tick reads
				// _pathToPlayer[0], so at least one point must remain.
				_pathToPlayer.RemoveAt(0); //...removes the pathfinder path's initial/first tile...
			} else {
				// With no path found, the sidekick jumps straight to the player.
				TeleportToPlayer();
			}
		}
	}
	private void TeleportToPlayer() {
		transform.position = Player.Current.transform.position;
		isNavigatingToPlayer = false;	
	}
	
	

	
	
	
		private void Update()
		{

		if (playerIsActive == false && Player.Current != null && Player.playerBonusesHaveBeenSetup == true){
			playerIsActive = true;
			// Runs once, gated by playerIsActive. The bonus must be applied before SetUpStartingHP
			// so both HP and maxHP take the boosted value. Example: startingHP 10 and a bonus of
			// 0.25 give (int)12.5 = 12.
			SetSidekickSkillPointBonuses();
			SetUpStartingHP();
		}
		
		InputDevice inputDevice = InputManager.ActiveDevice;
	
		lineRenderer.SetPosition(0, lineRenderer.transform.position);
		lineRenderer.SetPosition(1, lineRenderer.transform.position + transform.up * lineLength);

		// Turns to face the player's reticule every frame, prisoners included, while there is a
		// player.
		if (Player.Current != null) {
			transform.rotation = TransformExt.GetLookAt2DRotation(transform, Player.Current.ReticuleTransform.position);
		}
		
		//adding this if statement to stop this sidekick firing till it has been freed by the player...
		if (Player.Current != null && (isPrisoner == false || sidekickHasBeenFreedByPlayerTouch == true)){
		//this doesn't ONLY need to cover mouse LB anymore - it can also cover joystick, mouse RB or actual keypress LB...
		if (inputDevice.Action1.IsPressed || inputDevice.LeftTrigger.IsPressed || inputDevice.RightTrigger.IsPressed
			|| inputDevice.RightStick.Value.magnitude > Player.Current._minimumAnalogueThresholdForSidekick) {

			if (Time.time > nextFire) {
				// Re-read before every shot so a weapon change takes effect on the next shot.
				setFireRate();
				//...for a temporary power up...
				if (rapidFireEnabled){
					// Example: fireRate 0.5 with adjustableFireRate 2 gives a 0.25 s gap.
					// adjustableFireRate must stay above zero; a float division by zero gives
					// infinity and firing would stop.
					nextFire = Time.time + (fireRate/adjustableFireRate);	
				}else{
					nextFire = Time.time + fireRate;
				}
				if (sidekickHasNoWeapons==false){
				Fire();
				}
				}
			}
		}

		secondsSinceLastDamage += Time.deltaTime;
		

		//...using new rapidspeed + adjustableSpeedrate adjustable scripting...
		//...temporary power up code...

		//if powerup is activated...
		if (rapidSpeedEnabled == true){
			//and time period of the power up has not been passed as yet...
			if (lengthOfRapidSpeedInSeconds > secondsSinceRapidSpeedBegan){
				//increment time power up has been actve
				secondsSinceRapidSpeedBegan += Time.deltaTime;
			}else{
				//if time period has passed, reset bools back to original state and update player speed back to original state as appropriate...
				rapidSpeedEnabled = false;
				adjustableSpeedRate = 1f;
				// The duration is reset to 5 here, but invincibility and weapon change reset
				// theirs to 0. Whatever enables a power-up should set its length explicitly.
				lengthOfRapidSpeedInSeconds = 5f;
				secondsSinceRapidSpeedBegan = 0f;
			}
		}
		
		//...for a temporary power up...
		if (rapidFireEnabled == true){
			if (lengthOfRapidFireInSeconds > secondsSinceRapidFireBegan){
				secondsSinceRapidFireBegan+= Time.deltaTime;
			}else{
				rapidFireEnabled = false;
				adjustableFireRate = 1f;
				lengthOfRapidFireInSeconds = 5f;
				secondsSinceRapidFireBegan= 0f;
			}	
		}
		if (invincibilityEnabled == true){
			//...for a temporary power up...
			if (lengthOfInvincibilityInSeconds > secondsSinceInvincibilityBegan){
				secondsSinceInvincibilityBegan+= Time.deltaTime;
			}else{
				invincibilityEnabled = false;
				// Removes only the first object tagged "Damager" that is found. Nothing happens if
				// there is none.
				GameObject damagerSphere = GameObject.FindWithTag("Damager");
				Object.Destroy(damagerSphere);
				lengthOfInvincibilityInSeconds = 0f;
				secondsSinceInvincibilityBegan= 0f;
			}	
		}
		
		// Each sidekick counts its own time; one that finds the effect ended by another sidekick
		// still restores itself.
		if (playerScaleEnabled == true || secondsSincePlayerScaleBegan > 0f){
			//...for a temporary power up...
			if (secondsSincePlayerScaleBegan == 0f){
				//if power up has just started, set what scale sidekick should become while power up is active....
				transform.localScale = new Vector3(newPlayerScale, newPlayerScale, defaultPlayerScale);
			}
			if (playerScaleEnabled && lengthOfPlayerScaleInSeconds > secondsSincePlayerScaleBegan){
				secondsSincePlayerScaleBegan+= Time.deltaTime;
			}else{
				//for when the power up has ended at this point of code - reset back to the default size...
				transform.localScale = new Vector3(defaultPlayerScale, defaultPlayerScale, defaultPlayerScale);
				playerScaleEnabled = false;
				newPlayerScale = 1f;
				lengthOfPlayerScaleInSeconds = 5f;
				secondsSincePlayerScaleBegan= 0f;
			}	
		}
		
				if (changeWeaponEnabled == true || secondsSinceChangeWeaponBegan > 0f){
			//...for a temporary power up...
			if (changeWeaponEnabled && lengthOfChangeWeaponInSeconds > secondsSinceChangeWeaponBegan){
				secondsSinceChangeWeaponBegan+= Time.deltaTime;
			}else{
				// Reverts to the weapon captured in Start, not to the current value of the public
				// weaponType.
				currentWeaponType = defaultWeaponType;
				changeWeaponEnabled = false;
				lengthOfChangeWeaponInSeconds = 0f;
				secondsSinceChangeWeaponBegan= 0f;
			}	
		}
		
		//...any visible on screen health bar change to this sidekick in terms of percentage HP updates...
		if (showHealthMeter){
			// Example: HP 6 and maxHP 10 give an X scale of 0.6. It is capped at 1 in case HP
			// exceeds maxHP.
			percentHP = (HP*1f/maxHP*1f);
			if (percentHP > 1f){percentHP = 1f;}
			if (healthMeterGameObject != null){
				healthMeterGameObject.transform.localScale = new Vector3(percentHP, 1.0f,1.0f);
			}
			}
		}
	
	

	
	private void Fire(){
		muzzleSmoke.Emit(10);
		// Flamethrower and grenade do not trigger the fire animation.
		if (currentWeaponType != WeaponType.Flamethrower && currentWeaponType != WeaponType.Grenade) {
			animator.SetTrigger(AnimatorPropertyKeys.Fire);
			}
		
			switch (currentWeaponType) {
					case (WeaponType.Gun): 
							gunFireSFX.Play();
							CameraController.AddScreenShake(transform.up * gunKickBack);
							//...new version with pooling of prefabs work...
							if (isBulletPrefabsPooled){ 
								// Gun, machine gun, shotgun and super shotgun look up "<name>
								// (Pooled)" in the pool. The other weapons look up the plain
								// prefab name. Pool entries must match these keys exactly.
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[bulletPrefab.name+" (Pooled)"];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
								LevelControl.IncrementSidekickBulletsFiredTotal();
							}else{
								Object.Instantiate(bulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}
							break;
					case (WeaponType.MachineGun): 
							machineGunFireSFX.Play();
							CameraController.AddScreenShake(transform.up * machineGunKickBack);
							//...new version with pooling of prefabs work...
							if (isBulletPrefabsPooled){ 
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[machineGunBulletPrefab.name+" (Pooled)"];
							PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							LevelControl.IncrementSidekickBulletsFiredTotal();
							}else{
							Object.Instantiate(machineGunBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}
							break;
					case (WeaponType.Shotgun): 
							shotgunFireSFX.Play();
							CameraController.AddScreenShake(transform.up * shotgunKickBack);
							//...new version with pooling of prefabs work...
							if (isBulletPrefabsPooled){ 
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name+" (Pooled)"];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
								// The shotgun fires three shells in total, one here and two in the
								// block below the switch, so it is counted three times. Only
								// pooled shots are counted.
								LevelControl.IncrementSidekickBulletsFiredTotal();
								LevelControl.IncrementSidekickBulletsFiredTotal();
								LevelControl.IncrementSidekickBulletsFiredTotal();
							}else{
									Object.Instantiate(shotgunBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}
							break;
					case (WeaponType.SuperShotgun): 
							superShotgunFireSFX.Play();
							CameraController.AddScreenShake(transform.up * superShotgunKickBack);
							//...new version with pooling of prefabs work...			
							if (isBulletPrefabsPooled){ 
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name+" (Pooled)"]; 
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
								// Five shells in total, one here and four below, so five counts.
								LevelControl.IncrementSidekickBulletsFiredTotal();
								LevelControl.IncrementSidekickBulletsFiredTotal();
								LevelControl.IncrementSidekickBulletsFiredTotal();
								LevelControl.IncrementSidekickBulletsFiredTotal();
								LevelControl.IncrementSidekickBulletsFiredTotal();
							}else{
									Object.Instantiate(superShotgunBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}
							break;
					case (WeaponType.RocketLauncher): 
							rocketLauncherFireSFX.Play();
							CameraController.AddScreenShake(transform.up * rocketLauncherKickBack);
							//...new version with pooling of prefabs work...
						if (isBulletPrefabsPooled){ 
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[rocketLauncherBulletPrefab.name];
							PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							    LevelControl.IncrementSidekickRocketsFiredTotal();
							}else{
								Object.Instantiate(rocketLauncherBulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
							}
							break;
			case (WeaponType.Flamethrower):
				//...reduces SFX based on higher fire rate levels...
				if (fireRate < 0.1){
					float chanceToPlay = UnityEngine.Random.Range(0f,0.1f);
					if (chanceToPlay < fireRate){
						flamethrowerFireSFX.Play();
					}
				}else{
				flamethrowerFireSFX.Play();
				}
			CameraController.AddScreenShake(transform.up * flamethrowerKickBack);
				// Spread is uniform within plus or minus flameArc degrees about Z. Example: 30
				// gives a 60 degree cone.
				Quaternion randomRotationFlamethrower = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-flameArc, flameArc));
				Quaternion rotationFlamethrower = bulletSpawnPoint.rotation * randomRotationFlamethrower;

							//...new version with pooling of prefabs work...
				if (isBulletPrefabsPooled){ 
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[flamethrowerBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, rotationFlamethrower);
								LevelControl.IncrementSidekickFlamesFiredTotal();
							}else{
								Object.Instantiate(flamethrowerBulletPrefab, bulletSpawnPoint.position, rotationFlamethrower);
							}
							break;
					case (WeaponType.Grenade):
							grenadeFireSFX.Play();
							//adding random rotation to the throw
			CameraController.AddScreenShake(transform.up * grenadeKickBack);
				Quaternion randomRotationGrenade = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-grenadeArc, grenadeArc));
				Quaternion rotationGrenade = bulletSpawnPoint.rotation * randomRotationGrenade;					
							//...new version with pooling of prefabs work...
							if (isBulletPrefabsPooled){ 
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[grenadeBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, rotationGrenade);
								LevelControl.IncrementSidekickGrenadesThrownTotal();
							}else{
								Object.Instantiate(grenadeBulletPrefab, bulletSpawnPoint.position, rotationGrenade);
							}
							break;
					case (WeaponType.Lightning):
							lightningFireSFX.Play();
							CameraController.AddScreenShake(transform.up * lightningKickBack);
					Quaternion randomRotationLightning = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-lightningArc, lightningArc));
					Quaternion rotationLightning = bulletSpawnPoint.rotation * randomRotationLightning;						
							//...new version with pooling of prefabs work...
							if (isBulletPrefabsPooled){ 
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[lightningBulletPrefab.name];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPoint.position, rotationLightning);
							}else{
							Object.Instantiate(lightningBulletPrefab, bulletSpawnPoint.position, rotationLightning);
							}
							break;
			}
		//---<QUICKFIX GUNS>---
		if (currentWeaponType == WeaponType.Shotgun) {
			//...new version with pooling of prefabs work...
			if (isBulletPrefabsPooled){ 
								Transform pooledBullet = PoolManager.Pools["Projectiles"].prefabs[shotgunBulletPrefab.name+" (Pooled)"];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
			}else{
			Object.Instantiate(shotgunBulletPrefab, bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
			Object.Instantiate(shotgunBulletPrefab, bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
			}
		}
		if (currentWeaponType == WeaponType.SuperShotgun) {
			//...new version with pooling of prefabs work...			
			if (isBulletPrefabsPooled){ 
								Transform pooledBullet =  PoolManager.Pools["Projectiles"].prefabs[superShotgunBulletPrefab.name+" (Pooled)"];
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPointLeft.position, bulletSpawnPointLeft.rotation);
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
								PoolManager.Pools["Projectiles"].Spawn(pooledBullet, bulletSpawnPointRight.position, bulletSpawnPointRight.rotation);
			}else{
			Object.Instantiate(superShotgunBulletPrefab, bulletSpawnPointLeft.position, bulletSpawnPointLeft.rotation);
			Object.Instantiate(superShotgunBulletPrefab, bulletSpawnPointLeftCenter.position, bulletSpawnPointLeftCenter.rotation);
			Object.Instantiate(superShotgunBulletPrefab, bulletSpawnPointRightCenter.position, bulletSpawnPointRightCenter.rotation);
			Object.Instantiate(superShotgunBulletPrefab, bulletSpawnPointRight.position, bulletSpawnPointRight.rotation);
			}
		}
		
		//---</QUICKFIX GUNS>---
		}
	
	
		
	
	private void XPGainOnFreed(){
		
		// Difficulty 4, 3 and 1 select Impossible, Hard and Easy. Every other value uses Medium.
		if (currentDifficulty == 4){
			LevelControl.IncrementXPTotal(XpGainFreeSidekickImpossible);
			XpAmountOnRescue = XpGainFreeSidekickImpossible;
		}else if (currentDifficulty == 3){
			LevelControl.IncrementXPTotal(XpGainFreeSidekickHard);
			XpAmountOnRescue = XpGainFreeSidekickHard;
		}else if (currentDifficulty == 1){
			LevelControl.IncrementXPTotal(XpGainFreeSidekickEasy);
			XpAmountOnRescue = XpGainFreeSidekickEasy;
		}else{
			LevelControl.IncrementXPTotal(XpGainFreeSidekickMedium);
			XpAmountOnRescue = XpGainFreeSidekickMedium;

		}
	
		if (xpNumberPrefab!= null && ShowXpNumberPrefab){
			// Drawn from the "Projectiles" pool, which must contain xpNumberPrefab.
			Transform xpNumberClone = PoolManager.Pools["Projectiles"].Spawn(xpNumberPrefab, transform.position, Quaternion.identity);
			xpNumberClone.gameObject.GetComponent<XpNumber>().UpdateGetXP(XpAmountOnRescue);
		}
	}
	
	
		private void XPLossOnDeath(){
		
		if (currentDifficulty == 4){
			// The loss amount is taken away through the same call as the rescue reward.
			LevelControl.IncrementXPTotal(-XpLossDeadSidekickImpossible);
			XpAmountOnDeath = XpLossDeadSidekickImpossible;
		}else if (currentDifficulty == 3){
			LevelControl.IncrementXPTotal(-XpLossDeadSidekickHard);
			XpAmountOnDeath = XpLossDeadSidekickHard;
		}else if (currentDifficulty == 1){
			LevelControl.IncrementXPTotal(-XpLossDeadSidekickEasy);
			XpAmountOnDeath = XpLossDeadSidekickEasy;
		}else{
			LevelControl.IncrementXPTotal(-XpLossDeadSidekickMedium);
			XpAmountOnDeath = XpLossDeadSidekickMedium;

		}
	
		if (xpNumberPrefab!= null && ShowXpNumberPrefab){
			Transform xpNumberClone = PoolManager.Pools["Projectiles"].Spawn(xpNumberPrefab, transform.position, Quaternion.identity);
			xpNumberClone.gameObject.GetComponent<XpNumber>().UpdateLoseXP(XpAmountOnDeath);
		}
	}
	
	
	private void OnCollisionEnter(Collision collisionInfo){

		if (isPrisoner == true && sidekickHasBeenFreedByPlayerTouch == false){
			if (collisionInfo.gameObject.CompareTag("Player")){ 
			// Set first so the same prisoner is rescued, and rewarded, only once.
			sidekickHasBeenFreedByPlayerTouch = true;
			sidekickIsFree = true;
			gameObject.layer = 11;
			
		
			XPGainOnFreed();
			LevelControl.IncrementRescueTotal();	
			
			GameObject prisonerFreed = Object.Instantiate(prisonerFreedPrefab, transform.position - Vector3.forward, Quaternion.identity);
			if (prisonerPopupPrefab != null){
				// Activates the referenced object itself rather than a copy.
				prisonerPopupPrefab.SetActive(true);
			}
			Object.Destroy(prisonerFreed, 1.0f);
			prisonerFreedSFX.Play();	
		// A sidekick configured without weapons stays unarmed after being freed.
		if (sidekickHasNoWeapons == false){
			sidekickGunGameObject.SetActive(true);
			}
			if (healthMeterGameObject != null){
				healthMeterGameObject.transform.parent.gameObject.SetActive(true);
			}
			}else if (collisionInfo.gameObject.CompareTag("Sidekick") && collisionInfo.gameObject.GetComponent<Sidekick>().isPrisoner == false){
			sidekickHasBeenFreedByPlayerTouch = true;
			sidekickIsFree = true;

			gameObject.layer = 11;
			
		
			XPGainOnFreed();
			LevelControl.IncrementRescueTotal();	
			
			GameObject prisonerFreed = Object.Instantiate(prisonerFreedPrefab, transform.position - Vector3.forward, Quaternion.identity);
			if (prisonerPopupPrefab != null){
				prisonerPopupPrefab.SetActive(true);
			}
			Object.Destroy(prisonerFreed, 1.0f);
			prisonerFreedSFX.Play();	
		if (sidekickHasNoWeapons == false){
			sidekickGunGameObject.SetActive(true);
			}
			if (healthMeterGameObject != null){
				healthMeterGameObject.transform.parent.gameObject.SetActive(true);
			}
			}
			//allow sidekick to chain together freeing of more prisoners...
			else if (collisionInfo.gameObject.CompareTag("Sidekick") && collisionInfo.gameObject.GetComponent<Sidekick>().sidekickHasBeenFreedByPlayerTouch == true){ 
			sidekickHasBeenFreedByPlayerTouch = true;
			sidekickIsFree = true;

			gameObject.layer = 11;
			
		
			XPGainOnFreed();
			LevelControl.IncrementRescueTotal();	
			
			GameObject prisonerFreed = Object.Instantiate(prisonerFreedPrefab, transform.position - Vector3.forward, Quaternion.identity);
			if (prisonerPopupPrefab != null){
				prisonerPopupPrefab.SetActive(true);
			}
			Object.Destroy(prisonerFreed, 1.0f);
			prisonerFreedSFX.Play();	
		if (sidekickHasNoWeapons == false){
			sidekickGunGameObject.SetActive(true);
			}
			if (healthMeterGameObject != null){
				healthMeterGameObject.transform.parent.gameObject.SetActive(true);
			}
			}
		}	
				
	}
	
	
	
	
	private void OnCollisionStay(Collision collisionInfo){
	}	
	private void OnCollisionExit(Collision collisionInfo){
				
	}
	
}

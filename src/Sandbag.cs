/*
 * Damageable target that loses HP to hits, awards XP by difficulty to whoever lands the killing
 * hit, and on death spawns effects, rolls item drops, can scatter its sprites as physics debris,
 * and destroys itself. TakeDamage spawns blood and an optional alarm, then lowers HP through the
 * HP setter. That setter calls Die the moment HP reaches zero, so Die runs before the XP code
 * later in the same TakeDamage call. Update runs a timed item drop and stops rotation. The
 * collision callbacks hurt touching players, sidekicks and armor shards at most once per
 * damageInterval.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class Sandbag : MonoBehaviour, Damageable {
	
	#region SerializeField's

	/// <summary>
	/// Copied into HP in Start. A value of 0 or less makes Die run right there, since the setter
	/// clamps to 0 and then dies.
	/// </summary>
	[SerializeField] protected int startingHP = 2;
	
	/// <summary>
	/// When set, TakeDamage still spawns blood and the alarm and records the velocity, but HP, XP
	/// and the red flash are all skipped.
	/// </summary>
	[SerializeField] protected bool isIndestructible;

	/// <summary>
	/// Read from the PlayerPrefs key difficulty on the killing hit. 4 picks the Impossible amounts,
	/// 3 Hard and 1 Easy. Any other value picks Medium, including the default 0 when the key is
	/// missing.
	/// </summary>
	private int currentDifficulty;
	#endregion
	
	
	#region Earn XP?
	
	[Space(0f, order = 0)]
	[Header("-------------------- XP", order = 1)]
	[Space(5f, order = 2)]

	[SerializeField] protected bool EarnXpOnDeath;

	[SerializeField] protected int XpPlayerEasy;
	[SerializeField] protected int XpPlayerMedium;
	[SerializeField] protected int XpPlayerHard;
	[SerializeField] protected int XpPlayerImpossible;

	[SerializeField] protected int XpSidekickEasy;
	[SerializeField] protected int XpSidekickMedium;
	[SerializeField] protected int XpSidekickHard;
	[SerializeField] protected int XpSidekickImpossible;


	[SerializeField] protected bool ShowXpNumberPrefabOnDeath;
	[SerializeField] protected GameObject xpNumberPrefab;
	private int XpAmountOnRescue;
	/// <summary>
	/// Stays 0 until a killing hit by Player or Sidekick with EarnXpOnDeath set.
	/// </summary>
	private int XpAmountOnDeath;

	#endregion

	#region Damage Effects
	[SerializeField] protected bool isBloodPrefabPooled;
	[SerializeField] protected GameObject bloodPrefab;
	#endregion
	
	#region Death Effects
	
	[SerializeField] protected bool isDeathPrefabPooled;
	[SerializeField] protected GameObject deathPrefab;
	
	#endregion
	
	
	
	#region AI
	
	
	[Space(0f, order = 0)]
	[Header("-------------------- AI", order = 1)]
	[Space(5f, order = 2)]
	
	// Should the line of sight to the player ignore objects in between?
	[SerializeField] protected bool seeThroughObjects;

	// On their deaths, should their bodyparts stay around, sitting in the same place they died, or disappear right away?
	[SerializeField] protected bool leaveDeadBodyBehind;

	// On their deaths, should their bodyparts disappear after some random amount of time?
	[SerializeField] protected bool bodyPartsDisappearAfterSomeTime;

	// On their deaths, should their body parts stay the color they sold in the game instead of turning red?
	[SerializeField] protected bool dontMakeExplodedPartsRed;
	#endregion
	
	
	#region Damage On Touch
	/// <summary>
	/// Counted up in Update and reset by the collision callbacks. Contact damage only happens once
	/// it exceeds damageInterval.
	/// </summary>
	private float secondsSinceLastDamage = 0;
	[SerializeField] protected int damageInflictedOnTouch = 1;

	// this is the amount of time the enemy has to wait until it can inflict its damage again.
	public float damageInterval = 2; // 2 seconds...
	#endregion
	
	#region Miscellaneous
	[Space(0f, order = 0)]
	[Header("-------------------- MISC", order = 1)]
	[Space(5f, order = 2)]
	[SerializeField] protected float wallStopDistance = 1.0f; //The distance in front of wall objects I should stop
	[SerializeField] protected LayerMask wallLayerMask = 1;
	[SerializeField] protected float timeObjectTurnsRedOnTakeDamage = 0.05f;
	[SerializeField] protected float timeTillDestroyDeathPrefab = 1;
	
	[SerializeField] protected float radiusOfTheDeadBodyPartsCollider = 0.1f;
	
	[SerializeField] protected float dragOnBodyParts = 1;
	
	[SerializeField] protected Color defaultSpriteColor = new Color32(255, 255, 255, 255);
	#endregion
	

	
	#region DROP ITEM AFTER SOME TIME
	/// <summary>
	/// Shared timer: Update counts it toward secondsItemInSeconds, and a successful death drop also
	/// resets it to 0.
	/// </summary>
	private float secondsSinceLastItemDrop = 0;
	
	[Space(10f, order = 0)]
	[Header("-------------------- DROP ITEMS AFTER SOME TIME", order = 1)]
	[Space(10f, order = 2)]
	
	[SerializeField] protected bool dropItemAfterSomeTime;

	[SerializeField] protected bool repeatDropingItem = false;
	[SerializeField] protected bool isDropItemPrefabPooled;
	[SerializeField] protected GameObject dropItemAfterSomeTimePrefab;
	[SerializeField] protected float secondsItemInSeconds = 5;
	/// <summary>
	/// Cleared after the first timed drop when repeatDropingItem is false, which stops the timed
	/// drop for good.
	/// </summary>
	private bool keepRepeatingTheItemDrop = true;

	#endregion
	
	#region DROP ITEM ON DEATH
	[Space(10f, order = 0)]
	[Header("-------------------- DROP ITEM ON DEATH", order = 1)]
	[Space(10f, order = 2)]

	
	[SerializeField] protected bool dropItemOnDeath;
	
	
	[SerializeField] protected bool isDropItemDeathPrefabPooled;
	[SerializeField] protected GameObject dropItemOnDeathPrefab;

	[SerializeField] protected int chanceToDropItemOnDeath = 25;

	#endregion
	
	#region DROP RANDOM ITEM FROM LIST ON DEATH
	
	
	
	[Space(10f, order = 0)]
	[Header("-------------------- DROP RANDOM ITEM FROM LIST ON DEATH", order = 1)]
	[Space(10f, order = 2)]
	
	// This should always be paired with DROP ITEM ON DEATH Being TRUE
	[SerializeField] protected bool dropRandomItemOnDeath;

	// This should always be paired with chanceToDropItemOnDeath
	[SerializeField] protected int chanceToDropRandomItemOnDeath = 25 ;
	[SerializeField] protected bool isRandomDropItemsDeathPrefabPooled;
	[SerializeField] protected GameObject[] dropRandomItemsOnDeathPrefab;
	#endregion
	
	#region SOUND ALARM WHEN ATTACKED
	/// <summary>
	/// Public but hidden from the Inspector. This class only sets it, on any hit while
	/// soundAlarmWhenHit is on.
	/// </summary>
	[HideInInspector] public bool thisSandbagHasAlreadyBeenAlarmed = false;

	[Space(10f, order = 0)]
	[Header("-------------------- SOUND ALARM", order = 1)]
	[Space(10f, order = 2)]
	
	[SerializeField] protected bool soundAlarmWhenHit = false;
	[SerializeField] protected bool isSoundAlarmPrefabPooled;
	[SerializeField] protected GameObject soundAlarmPrefab;

	#endregion

	/// <summary>
	/// Velocity of the most recent hit, stored before HP changes so Die can push the scattered body
	/// parts along it.
	/// </summary>
	protected Vector3 lastDamageVelocity;
	
	protected int _hp;
	protected Animator animator;
	private Rigidbody _rigidbody;

	/// <summary>
	/// Effects come first and run on every hit, even on an indestructible or already dead sandbag;
	/// only the HP branch is guarded. The source string picks the XP table: Player or Sidekick earn
	/// XP, while the default Nobody or any other value earns none.
	/// </summary>
	public void TakeDamage(Vector3 position, Vector3 velocity, int damageReceived, string whoDidTheDamage = "Nobody", int whatTypeOfBullet = 0)
	{

		if (isBloodPrefabPooled) {
			// position - Vector3.forward spawns the effect one unit lower on z than the hit point.
			// The death effect and the drops use the same offset from this object's position.
			PoolManager.Pools["Projectiles"].Spawn(bloodPrefab, position - Vector3.forward, Quaternion.identity);
		}
		else {
			var blood = GameObject.Instantiate(bloodPrefab, position - Vector3.forward, Quaternion.identity);
			Destroy (blood, 1f);
		}

		if (soundAlarmWhenHit) {
			if (isSoundAlarmPrefabPooled) {
				PoolManager.Pools ["Projectiles"].Spawn (soundAlarmPrefab, transform.position, Quaternion.identity);
			} else {
				var alarm = GameObject.Instantiate (soundAlarmPrefab, transform.position, Quaternion.identity);
				Destroy (alarm, 1f);
			}
			thisSandbagHasAlreadyBeenAlarmed = true;
		}

		lastDamageVelocity = velocity;
		// A sandbag already at zero is dead and waiting for the deferred Destroy.
		if(!isIndestructible && HP > 0){
			// Example: HP 2 and 5 damage gives -3, stored as 0, which makes the setter call Die.
			int newHP = HP - damageReceived;
			if (newHP < 0)
			{
				HP = 0;
			}
			else
			{
				HP = newHP;
			}

			// By this point the setter has already run Die, which scheduled Destroy for the end of
			// the frame, so the XP and flash code below still runs.
			if (HP <= 0 && EarnXpOnDeath) {
			
				currentDifficulty = PlayerPrefs.GetInt ("difficulty");
				if (whoDidTheDamage == "Player") {

					if (currentDifficulty == 4) {
						LevelControl.IncrementXPTotal (XpPlayerImpossible);
						XpAmountOnDeath = XpPlayerImpossible;
					} else if (currentDifficulty == 3) {
						LevelControl.IncrementXPTotal (XpPlayerHard);
						XpAmountOnDeath = XpPlayerHard;
					} else if (currentDifficulty == 1) {
						LevelControl.IncrementXPTotal (XpPlayerEasy);
						XpAmountOnDeath = XpPlayerEasy;
					} else {
						LevelControl.IncrementXPTotal (XpPlayerMedium);
						XpAmountOnDeath = XpPlayerMedium;
					}
				}else if (whoDidTheDamage == "Sidekick") {
					if (currentDifficulty == 4) {
						LevelControl.IncrementXPTotal (XpSidekickImpossible);
						XpAmountOnDeath = XpSidekickImpossible;
					} else if (currentDifficulty == 3) {
						LevelControl.IncrementXPTotal (XpSidekickHard);
						XpAmountOnDeath = XpSidekickHard;
					} else if (currentDifficulty == 1) {
						LevelControl.IncrementXPTotal (XpSidekickEasy);
						XpAmountOnDeath = XpSidekickEasy;
					} else {
						LevelControl.IncrementXPTotal (XpSidekickMedium);
						XpAmountOnDeath = XpSidekickMedium;
					}
				}
			}


			// While the sandbag survives a hit, XpAmountOnDeath is still 0, so the number only
			// spawns on the killing hit. It always comes from the Projectiles pool, whatever the
			// other pooling flags say.
			if (xpNumberPrefab != null && XpAmountOnDeath > 0 && ShowXpNumberPrefabOnDeath) {
				var xpNum = PoolManager.Pools["Projectiles"].Spawn(xpNumberPrefab, transform.position, Quaternion.identity);
				xpNum.gameObject.GetComponent<XpNumber>().UpdateGetXP(XpAmountOnDeath);
			}

			// Runs on every hit that passed the HP guard, including the killing one.
			StartCoroutine(changeColorOnTakeDamage());
		}


	}

	/// <summary>
	/// Tints every child sprite except those tagged DestroyThisBodyPartOnDeath and waits
	/// timeObjectTurnsRedOnTakeDamage seconds. It then looks the renderers up again and sets them
	/// to defaultSpriteColor.
	/// </summary>
	IEnumerator changeColorOnTakeDamage()
	{
		foreach (var rend in GetComponentsInChildren<SpriteRenderer>()) {
			if (!rend.gameObject.CompareTag ("DestroyThisBodyPartOnDeath") ) {
				if (!dontMakeExplodedPartsRed)
					rend.color = Color.red;
				else
					rend.color = Color.red;
			}
		}
		yield return new WaitForSeconds(timeObjectTurnsRedOnTakeDamage);
		foreach (var rend in GetComponentsInChildren<SpriteRenderer>()) {
			if (!rend.gameObject.CompareTag ("DestroyThisBodyPartOnDeath")) {
				rend.color = defaultSpriteColor;
			}
		}
	}
	
	/// <summary>
	/// The setter clamps negatives to 0 and calls Die on every assignment that ends at 0.
	/// TakeDamage's HP &gt; 0 guard keeps a dead sandbag from dying twice.
	/// </summary>
	protected int HP
	{
		get { return _hp; }
		set
		{
			_hp = Mathf.Max(0, value);
			if (_hp == 0)
			{
				Die();
			}
		}
	}
	
	/// <summary>
	/// Spawns the death effect, rolls at most one drop, can break child sprites off as loose
	/// physics parts, then destroys this object. A non-pooled death effect is destroyed after
	/// timeTillDestroyDeathPrefab seconds.
	/// </summary>
	public void Die()
	{
		#region GOOP DROP
		if (isDeathPrefabPooled) {
			PoolManager.Pools["Projectiles"].Spawn(deathPrefab, transform.position - Vector3.forward, Quaternion.identity);
		}
		else {
			var clone = GameObject.Instantiate(deathPrefab, transform.position - Vector3.forward, Quaternion.identity);
			Destroy (clone, timeTillDestroyDeathPrefab);
		}
		#endregion
		
		
		
		#region DROP STUFF
		if (dropItemOnDeath || dropRandomItemOnDeath) {

			// The random list wins when both drop flags are set. The roll for it uses
			// chanceToDropRandomItemOnDeath and the isRandomDropItemsDeathPrefabPooled flag. An
			// empty list makes the index lookup throw.
			if (dropRandomItemOnDeath) {
				// roll is 1 to 100 inclusive. A chance of 25 drops on 25 of the 100 values, 0
				// never drops, and 100 or more always drops.
				int roll = Random.Range (1, 101);
				if (chanceToDropRandomItemOnDeath >= roll) {
					
					if (isRandomDropItemsDeathPrefabPooled) {
						PoolManager.Pools["Projectiles"].Spawn(dropRandomItemsOnDeathPrefab[Random.Range(0, dropRandomItemsOnDeathPrefab.Length)], transform.position - Vector3.forward, Quaternion.identity);
					}
					else {
						GameObject.Instantiate(dropRandomItemsOnDeathPrefab[Random.Range(0, dropRandomItemsOnDeathPrefab.Length)], transform.position - Vector3.forward, Quaternion.identity);
					}

					secondsSinceLastItemDrop = 0;
				}
			} else if (dropItemOnDeath) {

				int roll = Random.Range (1, 101);
				// Same 1 to 100 roll as the random list, checked against chanceToDropItemOnDeath.
				if (chanceToDropItemOnDeath >= roll) {
					
					if (isDropItemDeathPrefabPooled) {
						PoolManager.Pools["Projectiles"].Spawn(dropItemOnDeathPrefab, transform.position - Vector3.forward, Quaternion.identity);
					}
					else {
						GameObject.Instantiate(dropItemOnDeathPrefab, transform.position - Vector3.forward, Quaternion.identity);
					}
					secondsSinceLastItemDrop = 0;
				}
			}

		}
		#endregion

		#region Body Drop?
		
		
		
		if (leaveDeadBodyBehind) {
			foreach (var rend in GetComponentsInChildren<SpriteRenderer>()) {
				// Shadow sprites and parts tagged DestroyThisBodyPartOnDeath stay as children, so
				// they go with the final Destroy.
				if (!rend.GetComponent<Shadow>()  && !rend.gameObject.CompareTag("DestroyThisBodyPartOnDeath"))
				{
					// roll is 0, 1 or 2, so about one part in three (roll 2) is marked for
					// Destroy. Destroy is deferred, so the rest of this loop body still runs on it
					// this frame.
					int roll = Random.Range(0, 3);
					if (roll > 1) {
						Destroy(rend.gameObject);
					}
					// Unparenting keeps the part alive after the Destroy(gameObject) below.
					rend.transform.parent = null;
					var sphereCollider = rend.gameObject.AddComponent(typeof(SphereCollider)) as SphereCollider;
					sphereCollider.radius = radiusOfTheDeadBodyPartsCollider;
					var bodyPart = rend.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;

					bodyPart.gameObject.layer = LayerMask.NameToLayer("Brass");
					bodyPart.angularDrag = 1;
					bodyPart.drag = dragOnBodyParts;
					// Freeze rotation on the X and Y axis
					bodyPart.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
					// Random.onUnitSphere has length 1, so the push is 10 in a random direction
					// plus ten times the last hit velocity. A hit velocity of (3,0,0) adds
					// (30,0,0).
					bodyPart.AddForce(Random.onUnitSphere * (-10) + lastDamageVelocity * 10);
					if (!dontMakeExplodedPartsRed)
						rend.color = Color.red;
					else
						rend.color = Color.white;
					
					if (bodyPartsDisappearAfterSomeTime) {
						rend.gameObject.AddComponent<DestroyBodyPartsAfterSomeRandomTimeOut>();
					}
					
				}
			}
		}
		
		
		#endregion

		// Deferred to the end of the frame, so code after the HP assignment in TakeDamage still
		// runs.
		Destroy(gameObject);
	}
	
	
	
	/// <summary>
	/// True when the ray to Player.Current hits nothing within that distance, hits an object with a
	/// Player component, or when seeThroughObjects is set. It is false only when something else
	/// blocks the ray.
	/// </summary>
	protected bool canSeePlayer
	{
		get
		{
			var vectorToTarget = Player.Current.transform.position - transform.position;
			RaycastHit rayHit;
			if (Physics.Raycast(transform.position, vectorToTarget, out rayHit, vectorToTarget.magnitude))
			{
				if (rayHit.collider.gameObject.GetComponent<Player>() || seeThroughObjects)
				{
					return true;
				}
				return false;
			}
			return true;
		}
	}
	

	// Use this for initialization
	private void Start()
	{
		// Goes through the setter, so Die also runs here if startingHP is 0 or less.
		HP = startingHP;
		animator = GetComponent<Animator>();
		_rigidbody = GetComponent<Rigidbody>();

	}
	private void Update()
	{
		secondsSinceLastDamage += Time.deltaTime;
		if (_rigidbody != null)
		{
			// Zeroed every frame so collisions cannot leave the sandbag spinning.
			_rigidbody.angularVelocity = Vector3.zero;
		}
		
		if ( dropItemAfterSomeTime && keepRepeatingTheItemDrop) {
			// Strictly greater: with secondsItemInSeconds 5, the drop comes on the first frame
			// after the timer passes 5. On the frame it drops, the timer is reset instead of
			// advanced.
			if (secondsSinceLastItemDrop > secondsItemInSeconds) {
				
				if (isDropItemPrefabPooled) {
					PoolManager.Pools["Projectiles"].Spawn(dropItemAfterSomeTimePrefab, transform.position - Vector3.forward, Quaternion.identity);
				}
				else {
					GameObject.Instantiate(dropItemAfterSomeTimePrefab, transform.position - Vector3.forward, Quaternion.identity);
				}

				
				secondsSinceLastItemDrop = 0;
				if (!repeatDropingItem) {
					keepRepeatingTheItemDrop = false;
				}
			} else {
				secondsSinceLastItemDrop += Time.deltaTime;
			}
		}
	}
	
	
	private void OnCollisionEnter(Collision collisionInfo)
	{

		// Any collision after the interval resets the timer, even with an object that takes no
		// damage, so a wall bump also restarts the wait. Example: damageInterval 2 allows at most
		// one touch hit every 2 s, across Enter and Stay together.
		if (secondsSinceLastDamage > damageInterval) {
			if (collisionInfo.gameObject.CompareTag ("Player") && damageInflictedOnTouch > 0) {
				Debug.Log ("Damage Enemy Touched Player!!!");
				collisionInfo.gameObject.GetComponent<Player> ().TakeDamage (transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch);
			} else if (collisionInfo.gameObject.CompareTag ("Sidekick") && damageInflictedOnTouch > 0) {
				Debug.Log ("Damage Enemy Touched Sidekick!!!");
				collisionInfo.gameObject.GetComponent<Sidekick> ().TakeDamage (transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch);
			}else if (collisionInfo.gameObject.CompareTag ("ArmorShard") && damageInflictedOnTouch > 0) {
				Debug.Log ("Damage Enemy Touched Sidekick!!!");
				collisionInfo.gameObject.GetComponent<ArmorShardDamager> ().TakeDamage (transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch);
			}
			secondsSinceLastDamage = 0;
		}
	}

	/// <summary>
	/// Repeats the Enter logic on each physics step of contact, so a player resting against the
	/// sandbag is hit again once the interval passes.
	/// </summary>
	private void OnCollisionStay(Collision collisionInfo)
	{
		if (secondsSinceLastDamage > damageInterval) {
			if (collisionInfo.gameObject.CompareTag ("Player") && damageInflictedOnTouch > 0) {
				Debug.Log ("Damage Enemy Touched Player!!!");
				collisionInfo.gameObject.GetComponent<Player> ().TakeDamage (transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch);
			} else if (collisionInfo.gameObject.CompareTag ("Sidekick") && damageInflictedOnTouch > 0) {
				Debug.Log ("Damage Enemy Touched Sidekick!!!");
				collisionInfo.gameObject.GetComponent<Sidekick> ().TakeDamage (transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch);
			}else if (collisionInfo.gameObject.CompareTag ("ArmorShard") && damageInflictedOnTouch > 0) {
				Debug.Log ("Damage Enemy Touched Sidekick!!!");
				collisionInfo.gameObject.GetComponent<ArmorShardDamager> ().TakeDamage (transform.position, collisionInfo.relativeVelocity, damageInflictedOnTouch);
			}
			secondsSinceLastDamage = 0;
		}
	}
	private void OnCollisionExit(Collision collisionInfo)
	{
	}
}

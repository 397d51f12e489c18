// Builds the objects of the "Boot" and "KickAss-Levels" scenes as Unity would load them from the
// scene files, with their serialized fields set as the inspector would.
using System;
using PathologicalGames;
using Rotorz.FreeScripts;
using Rotorz.PixelCameraKit;
using TileSystem;
using UnityEngine;

public static class Level
{
	/// <summary>
	/// Index i here, in bulletFields and in sfxFields stands for the same weapon, in WeaponType
	/// order. For example, index 4 is the rocket and 8 the knife.
	/// </summary>
	public static readonly string[] BulletNames = { "Bullet", "MachineGunBullet", "ShotgunPellet", "SuperShotgunPellet", "Rocket", "Flame", "Grenade", "Lightning", "Knife", "Chainsaw" };
	/// <summary>
	/// Shooter field names that Arm sets, matched by index to BulletNames and sfxFields.
	/// </summary>
	static readonly string[] bulletFields = { "bulletPrefab", "machineGunBulletPrefab", "shotgunBulletPrefab", "superShotgunBulletPrefab", "rocketLauncherBulletPrefab", "flamethrowerBulletPrefab", "grenadeBulletPrefab", "lightningBulletPrefab", "knifeBulletPrefab", "chainsawBulletPrefab" };
	static readonly string[] sfxFields = { "gunFireSFX", "machineGunFireSFX", "shotgunFireSFX", "superShotgunFireSFX", "rocketLauncherFireSFX", "flamethrowerFireSFX", "grenadeFireSFX", "lightningFireSFX", "knifeFireSFX", "chainsawFireSFX" };

	public static void Boot()
	{
		// A root object at the origin that carries only the two listed components.
		Make("Boot", Vector3.zero, typeof(LimitResolution), typeof(TargetFrameRate60));
	}

	public static void KickAssLevels()
	{
		MainCamera();
		Make("LevelControl", Vector3.zero, typeof(LevelControl));
		Hud();
		// The player's ten bullets are built once and shared. Pool holds eight of them and
		// PlayerSpawn wires all ten into the player prefab, so the pool holds the same objects the
		// player fires.
		Bullet[] bullets = Bullets("Player");
		Pool(bullets);
		// A 40 by 40 cell grid whose lower left corner is at (-20, -20).
		Grid(-20, -20, 40, 40);
		PlayerSpawn(bullets);

		// The enemy fires the first bullet of its own set, the gun bullet marked "Enemy". Bullet
		// skips other Enemy-tagged objects, so these shots only hurt the player side.
		Add<GenericEnemy>(Body("Enemy", "Enemy", new Vector3(3f, 6f, 0f)),
			"isEnemyStationary", true, "bloodPrefab", Prop("Blood"), "deathPrefab", Prop("Explosion"), "gibletsPrefab", Prop("Giblets"),
			"bulletPrefab", Bullets("Enemy")[0], "muzzle", Make("Muzzle", Vector3.zero).transform, "delayInSecondsBetweenShots", 1f,
			"XpPlayerEasy", 10, "XpPlayerMedium", 10, "XpPlayerHard", 20, "XpPlayerImpossible", 30);
		Add<Sandbag>(Body("Sandbag", "Prop", new Vector3(-4f, 3f, 0f)),
			"bloodPrefab", Prop("Dust"), "deathPrefab", Prop("Explosion"), "EarnXpOnDeath", true, "XpPlayerMedium", 5);
		// A prisoner sidekick to the right, beyond the speed pickup at x 1.5.
		Sidekick(new Vector3(4f, 0f, 0f), true);
		PowerUp<PowerUpSpeed>(new Vector3(1.5f, 0f, 0f), "_lengthOfPowerupInSeconds", 5f);
		// The spawner's prefab is a crate built as a Sandbag body. It waits one second and spawns
		// at most once.
		Add<PrefabSpawner>(Make("Crate Spawner", new Vector3(-4f, -3f, 0f)),
			"delayUntilSpawnerBecomesActiveInSeconds", 1f, "maximumSpawnCount", 1,
			"prefab", Prefab(Add<Sandbag>(Body("Crate", "Prop", Vector3.zero), "bloodPrefab", Prop("Dust"), "deathPrefab", Prop("Explosion")).gameObject).transform);
	}

	/// <summary>The main camera: CameraController, CameraMovement and PixelCamera.</summary>
	public static GameObject MainCamera()
	{
		// Placed at z -10, in front of the z 0 plane where every object of this level sits.
		GameObject camera = Make("Main Camera", new Vector3(0f, 0f, -10f), typeof(Camera), typeof(CameraMovement), typeof(PixelCamera));
		camera.tag = "MainCamera";
		// cam refers to the Camera component that Make added just above.
		Add<CameraController>(camera, "cam", camera.GetComponent<Camera>(), "followPlayer", true);
		return camera;
	}

	public static HUD Hud()
	{
		GameObject hud = Make("HUD", Vector3.zero);
		// Name and Rank are children of HUD, each with a TextMesh. They become the two fields that
		// SetupPlayerUI writes.
		return Add<HUD>(hud, "playerNameText", Make("Name", Vector3.zero, hud.transform, typeof(TextMesh)).GetComponent<TextMesh>(),
			"playerRankText", Make("Rank", Vector3.zero, hud.transform, typeof(TextMesh)).GetComponent<TextMesh>());
	}

	/// <summary>The "Projectiles" pool holding the pooled bullets (all but knife and chainsaw).</summary>
	public static SpawnPool Pool(Bullet[] bullets)
	{
		// Eight slots for indexes 0 to 7, gun through lightning. Knife and chainsaw, at 8 and 9,
		// are left out, since Bullets gives them the destroy timer. The bullets array must hold at
		// least eight entries.
		Transform[] held = new Transform[8];
		for (int i = 0; i < held.Length; i++) held[i] = bullets[i].transform;
		return Add<SpawnPool>(Make("Projectiles", Vector3.zero), "poolName", "Projectiles", "heldPrefabs", held);
	}

	public static SpawnPlayerOnStartLevel PlayerSpawn(Bullet[] bullets)
	{
		GameObject spawn = Make("Player Spawn", Vector3.zero, typeof(SpriteRenderer));
		// One prefab and one name, paired by index.
		return Add<SpawnPlayerOnStartLevel>(spawn, "playerPrefabs", new[] { Player(bullets).transform }, "playerNames", new[] { "Anarchist" });
	}

	public static GameObject Make(string name, Vector3 position, params Type[] components)
	{
		// A null parent leaves the object at the root of the scene.
		return Make(name, position, null, components);
	}

	public static GameObject Make(string name, Vector3 position, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.parent = parent;
		// Set after parenting, so position is relative to the parent, or in world space when there
		// is no parent.
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>Adds a component and sets its serialized fields from name and value pairs.</summary>
	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		T component = go.AddComponent<T>();
		// fields alternates names and values, so Add<HUD>(go, "a", x, "b", y) makes two Host.Set
		// calls. An odd count throws at the last name, and a name that is not a string fails the
		// cast.
		for (int i = 0; i < fields.Length; i += 2) Host.Set(component, (string)fields[i], fields[i + 1]);
		return component;
	}

	public static GameObject Prefab(GameObject go) { return Host.Prefab(go); }

	/// <summary>
	/// An empty object with only a name, made a prefab. It is used for effect prefabs such as
	/// Blood, Explosion and Dust.
	/// </summary>
	public static GameObject Prop(string name) { return Prefab(new GameObject(name)); }

	/// <summary>A tagged body with a rigidbody, a collider, a sprite and its shadow.</summary>
	public static GameObject Body(string name, string tag, Vector3 position)
	{
		// The body holds the physics, motion and animation components, and its visuals sit in the
		// two children below.
		GameObject body = Make(name, position, typeof(Rigidbody), typeof(SphereCollider), typeof(SimpleMotor), typeof(Animator));
		body.tag = tag;
		// Both children sit at the body's origin, and only the second carries the Shadow marker.
		Make("Sprite", Vector3.zero, body.transform, typeof(SpriteRenderer));
		Make("Shadow", Vector3.zero, body.transform, typeof(SpriteRenderer), typeof(Shadow));
		return body;
	}

	/// <summary>One bullet prefab per weapon, in WeaponType order, fired by owner.</summary>
	public static Bullet[] Bullets(string owner)
	{
		Bullet[] bullets = new Bullet[BulletNames.Length];
		for (int i = 0; i < bullets.Length; i++)
		{
			GameObject bullet = Prefab(new GameObject(BulletNames[i], typeof(Rigidbody), typeof(SphereCollider)));
			SphereCollider collider = bullet.GetComponent<SphereCollider>();
			// A small trigger, so a hit arrives in Bullet as OnTriggerEnter rather than as a
			// physical collision.
			collider.radius = 0.1f;
			collider.isTrigger = true;
			// Damage code by index, matching Bullet's list. Index 4 (rocket) gives 2, 5 (flame)
			// gives 4, 6 (grenade) gives 3, 8 and 9 (knife, chainsaw) give 5, and the rest, 0 to 3
			// and 7 (lightning), give 1.
			bullets[i] = Add<Bullet>(bullet, "whoDidTheDamage", owner, "whatTypeOfBullet", i == 4 ? 2 : i == 5 ? 4 : i == 6 ? 3 : i >= 8 ? 5 : 1);
			// Only the player's first eight bullets, the same ones Pool holds, get the despawn
			// timer. Every other bullet, including every enemy and sidekick bullet, gets the
			// destroy timer, set to 0.2 seconds for knife and chainsaw.
			if (owner == "Player" && i < 8) Add<DespawnAfterSomeTimeOut>(bullet, "DespawnInSeconds", 1f);
			else Add<DestroyAfterSomeTimeOut>(bullet, "DestroyInSeconds", i < 8 ? 1f : 0.2f);
		}
		return bullets;
	}

	/// <summary>A player prefab with the parts, prefabs and sounds that Player reads.</summary>
	public static GameObject Player(Bullet[] bullets)
	{
		GameObject player = Prefab(Body("Player", "Player", Vector3.zero));
		player.AddComponent<LineRenderer>();
		AudioSource sound = player.AddComponent<AudioSource>();
		// hurtSource and, through Arm, every fire sound share this one AudioSource. The reticule
		// is a child of the player, and blood and brass both spawn at the player's own transform.
		Player script = Add<Player>(player, "startingHP", 100, "moveSpeed", 5f, "damageInflictedOnTouch", 1,
			"lineRenderer", player.GetComponent<LineRenderer>(), "muzzleSmoke", player.AddComponent<ParticleSystem>(),
			"bloodPrefab", Prop("Blood"), "deathPrefab", Prop("Explosion"), "hurtSFX", new[] { new AudioClip() }, "hurtSource", sound,
			"reticule", Make("Reticule", Vector3.zero, player.transform).transform,
			"bloodSpawnPoint", player.transform, "brassSpawnPoint", player.transform);
		// Arm must run after Add, since it writes spawn points, bullets and sounds into the Player
		// component created above.
		Arm(script, player, bullets, sound);
		return player;
	}

	/// <summary>A sidekick, prisoner or free, armed with a gun.</summary>
	public static Sidekick Sidekick(Vector3 position, bool isPrisoner)
	{
		// Unlike the player, the sidekick is built straight into the scene rather than as a
		// prefab.
		GameObject body = Body("Sidekick", "Sidekick", position);
		body.AddComponent<LineRenderer>();
		AudioSource sound = body.AddComponent<AudioSource>();
		// prisonerFreedSFX and hurtSource are the same AudioSource, which Arm also uses for the
		// fire sounds.
		Sidekick sidekick = Add<Sidekick>(body, "startingHP", 10, "isPrisoner", isPrisoner,
			"lineRenderer", body.GetComponent<LineRenderer>(), "muzzleSmoke", body.AddComponent<ParticleSystem>(),
			"sidekickGunGameObject", Make("Gun", Vector3.zero, body.transform), "prisonerFreedPrefab", Prop("Freed"), "prisonerFreedSFX", sound,
			"bloodPrefab", Prop("Blood"), "deathPrefab", Prop("Explosion"), "hurtSFX", new[] { new AudioClip() }, "hurtSource", sound,
			"XpGainFreeSidekickEasy", 50, "XpGainFreeSidekickMedium", 50, "XpGainFreeSidekickHard", 75, "XpGainFreeSidekickImpossible", 100);
		// A fresh set of ten bullets marked "Sidekick", of which Arm uses only the first eight.
		Arm(sidekick, body, Bullets("Sidekick"), sound);
		return sidekick;
	}

	static void Arm(Component shooter, GameObject body, Bullet[] bullets, AudioSource sound)
	{
		string[] points = { "bulletSpawnPointLeft", "bulletSpawnPointLeftCenter", "bulletSpawnPoint", "bulletSpawnPointRightCenter", "bulletSpawnPointRight" };
		for (int i = 0; i < points.Length; i++)
		{
			// x is (i - 2) * 0.2, giving -0.4, -0.2, 0, 0.2 and 0.4, all 0.8 up. The z turn (2 -
			// i) * 10 gives 20, 10, 0, -10 and -20 degrees, so the outer points tilt outward and
			// bullets, which fly along their up, fan out.
			Transform point = Make(points[i], new Vector3((i - 2) * 0.2f, 0.8f, 0f), body.transform).transform;
			point.localRotation = Quaternion.Euler(0f, 0f, (2 - i) * 10f);
			Host.Set(shooter, points[i], point);
		}
		// A Player gets all ten weapons and sounds, while any other shooter gets only indexes 0 to
		// 7, leaving its knife and chainsaw fields unset. bullets must be at least as long as the
		// loop bound.
		for (int i = 0; i < (shooter is Player ? bullets.Length : 8); i++)
		{
			Host.Set(shooter, bulletFields[i], bullets[i]);
			Host.Set(shooter, sfxFields[i], sound);
		}
	}

	public static T PowerUp<T>(Vector3 position, params object[] fields) where T : PowerUp
	{
		// Named after the power-up type, for example PowerUpSpeed.
		GameObject pickup = Make(typeof(T).Name, position, typeof(SphereCollider));
		// A trigger, so PowerUp's OnTriggerEnter offers the pickup to whatever enters it.
		pickup.GetComponent<SphereCollider>().isTrigger = true;
		return Add<T>(pickup, fields);
	}

	/// <summary>A tile grid of passable tiles from its lower left corner.</summary>
	public static TileGrid Grid(float x, float y, int columns, int rows)
	{
		// columns and rows are set before the loop below fills the cells.
		TileGrid grid = Add<TileGrid>(Make("Tile Grid", new Vector3(x, y, 0f)), "columns", columns, "rows", rows);
		for (int row = 0; row < rows; row++)
		{
			// Row comes first. Each cell gets its own TileData, so no cell is left null, which
			// matters because Pathfinder treats a null tile as impassable.
			for (int column = 0; column < columns; column++) grid.SetTile(row, column, new TileData());
		}
		return grid;
	}
}

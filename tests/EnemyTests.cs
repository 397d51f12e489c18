/*
 * Tests GenericEnemy chasing, sight, firing, death bookkeeping, alarms, healing, timed drops,
 * contact damage and grid pathfinding. Each test builds a scene through the Level helpers and
 * advances simulated time with Host. Scene adds a camera, pooled enemy bullets, a 40 by 40 tile
 * grid starting at (−20, −20), and a player. Enemy adds the component with its prefab references,
 * then writes name/value pairs into fields by reflection. Assertions read enemy fields and
 * LevelControl's static counters, which GameTest puts back to their first values before each test.
 */
using System.Collections.Generic;
using System.Linq;
using Rotorz.FreeScripts;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	static Player Scene(Vector3 at)
	{
		Player p = null;
		Host.Build(() =>
		{
			Level.MainCamera();
			Level.Pool(Level.Bullets("Enemy"));
			Level.Grid(-20, -20, 40, 40);
			p = Object.Instantiate(Level.Player(Level.Bullets("Player")), at, Quaternion.identity).GetComponent<Player>();
		});
		return p;
	}

	/// <summary>
	/// fields alternates a field name with its value. The pairs are written after Level.Add within
	/// the same build, so they override anything Add set.
	/// </summary>
	static GenericEnemy Enemy(Vector3 at, params object[] fields)
	{
		GenericEnemy e = null;
		Host.Build(() =>
		{
			GameObject body = Level.Body("Enemy", "Enemy", at);
			e = Level.Add<GenericEnemy>(body, "bloodPrefab", Level.Prop("Blood"), "deathPrefab", Level.Prop("Explosion"), "gibletsPrefab", Level.Prop("Giblets"),
				"bulletPrefab", Level.Bullets("Enemy")[0], "muzzle", Level.Make("Muzzle", Vector3.zero, body.transform).transform);
			for (int i = 0; i < fields.Length; i += 2) Host.Set(e, (string)fields[i], fields[i + 1]);
		});
		return e;
	}

	/// <summary>
	/// Only active objects are counted, so pooled instances that were switched off do not inflate
	/// the totals.
	/// </summary>
	static int Count(string name) { return Host.All<GameObject>().Count(g => g.name == name && g.activeInHierarchy); }

	[Fact]
	public void J10_EnemyWalksAtThePlayerTurnsToItAndShoots()
	{
		Player p = Scene(new Vector3(6f, 0f, 0f));
		// A turn rate of 3600 makes turning effectively instant. Equal min and max move times give
		// a fixed 0.5 s move phase, so the checks can fall at 0.5 s, 0.8 s and 1.3 s.
		GenericEnemy e = Enemy(Vector3.zero, "isEnemyAggressive", true, "turnRate", 3600f, "timeMoveBetweenShotsMin", 0.5f, "timeMoveBetweenShotsMax", 0.5f, "delayInSecondsBetweenShots", 5f);
		int hp = p.HP;
		Host.Seconds(0.5f);
		Assert.InRange(e.transform.position.x, 2f, 3f);
		Host.Seconds(0.3f);
		Assert.True(Vector3.Dot(e.transform.up, (p.transform.position - e.transform.position).normalized) > 0.999f);
		Host.Seconds(0.5f);
		Assert.Equal(hp - 1, p.HP);
	}

	[Fact]
	public void J10_SightEndsAtTheVisionLimitAndAtCollidersBetween()
	{
		// The player stands 12 units from the far enemy, which the test expects to be outside
		// default sight. The sphere wall at (12, 4) sits exactly between the hidden enemy at (12,
		// 8) and the player.
		Scene(new Vector3(12f, 0f, 0f));
		Host.Build(() => Level.Make("Wall", new Vector3(12f, 4f, 0f), typeof(SphereCollider)));
		GenericEnemy far = Enemy(Vector3.zero, "isEnemyAggressive", true);
		GenericEnemy hidden = Enemy(new Vector3(12f, 8f, 0f), "isEnemyAggressive", true);
		Host.Seconds(1f);
		Assert.Equal(Vector3.zero, far.transform.position);
		Assert.Equal(new Vector3(12f, 8f, 0f), hidden.transform.position);
		Assert.Empty(Host.All<Bullet>());
		// AlarmMe and seeThroughObjects each lift one of the two limits. After one more second
		// both enemies should have moved and fired.
		far.AlarmMe();
		Host.Set(hidden, "seeThroughObjects", true);
		Host.Seconds(1f);
		Assert.NotEqual(Vector3.zero, far.transform.position);
		Assert.NotEqual(new Vector3(12f, 8f, 0f), hidden.transform.position);
		Assert.NotEmpty(Host.All<Bullet>());
	}

	[Fact]
	public void J10_WithoutAPlayerTheEnemyWaits()
	{
		// Scene is never called, so there is no player. Even at speed 9 the enemy should neither
		// move nor fire.
		GenericEnemy e = Enemy(Vector3.zero, "minMoveSpeed", 9f, "maxMoveSpeed", 9f);
		Host.Seconds(1f);
		Assert.Equal(Vector3.zero, e.transform.position);
		Assert.Empty(Host.All<Bullet>());
	}

	[Theory]
	[InlineData(1, false, 2f)]
	[InlineData(2, false, 3f)]
	[InlineData(3, false, 4f)]
	[InlineData(4, false, 5f)]
	[InlineData(4, true, 0f)]
	public void J10_SpeedByDifficultyAndStationaryStays(int difficulty, bool stationary, float speed)
	{
		PlayerPrefs.SetInt("difficulty", difficulty);
		Scene(new Vector3(6f, 0f, 0f));
		// With min and max speed both 1, the target speed equals the difficulty's modifier. For
		// example, difficulty 3 picks the hard modifier, 4, which must be the velocity magnitude.
		// A stationary enemy must report 0 and stay at the origin.
		GenericEnemy e = Enemy(Vector3.zero, "isEnemyStationary", stationary, "minMoveSpeed", 1f, "maxMoveSpeed", 1f,
			"easyMoveSpeedModifier", 2f, "mediumMoveSpeedModifier", 3f, "hardMoveSpeedModifier", 4f, "impossibleMoveSpeedModifier", 5f);
		Host.Seconds(0.1f);
		Assert.Equal(speed, e.GetComponent<SimpleMotor>().TargetVelocity.magnitude, 3);
		Assert.Equal(stationary, e.transform.position == Vector3.zero);
	}

	[Theory]
	[InlineData(true, -1f, 0f)]
	[InlineData(false, 0f, 1f)]
	public void J10_DefensiveFleesAndOthersRoamAlongTheirUp(bool defensive, float x, float y)
	{
		Scene(new Vector3(6f, 0f, 0f));
		GenericEnemy e = Enemy(Vector3.zero, "isEnemyDefensive", defensive);
		Host.Seconds(0.1f);
		// The player is at +x, so a defensive enemy should end up toward −x. Others should move
		// along their own up, which is +y at the identity rotation. A dot product above 0.7 allows
		// about 45 degrees of spread.
		Assert.True(Vector3.Dot(e.transform.position.normalized, new Vector3(x, y, 0f)) > 0.7f);
	}

	[Fact]
	public void J10_MultishotFansBulletsFromTheMuzzle()
	{
		Scene(new Vector3(0f, 30f, 0f));
		// The player is 30 units above, so sight is raised to 40. Three bullets over a 90 degree
		// fan should sit 30, 60 and 90 degrees from the enemy's facing.
		GenericEnemy e = Enemy(Vector3.zero, "isEnemyStationary", true, "maxDisatanceEnemyCanSeePlayer", 40f, "bulletsToShoot", 3, "multiShotRadius", 90f, "multiShotDelay", 0.1f,
			"speakSFX", new[] { new AudioClip() }, "delayInSecondsBetweenShots", 5f);
		Host.Seconds(0.7f);
		// Quaternion.Angle is rounded to whole degrees, so small float error cannot break the
		// sequence comparison.
		Assert.Equal(new[] { 30.0, 60, 90 }, Host.All<Bullet>().Select(b => System.Math.Round(Quaternion.Angle(e.transform.rotation, b.transform.rotation))));
		Assert.Equal(3, Host.ClipsPlayedAtPoint.Count);
	}

	[Theory]
	[InlineData(WeaponType.Shotgun, true, "Fire", 3)]
	[InlineData(WeaponType.Knife, false, "FireKnife", 0)]
	[InlineData(WeaponType.Knife, false, null, 0)]
	public void J10_EnemyFiresAPlayerWeaponAtItsRate(WeaponType weapon, bool pooled, string trigger, int counted)
	{
		Scene(new Vector3(0f, 30f, 0f));
		Bullet[] bullets = Level.Bullets("Enemy");
		GenericEnemy e = Enemy(Vector3.zero, "isEnemyStationary", true, "maxDisatanceEnemyCanSeePlayer", 40f, "seeThroughObjects", true, "enemyFiresPlayerWeapon", true, "weaponType", weapon, "isBulletPrefabsPooled", pooled,
			"delayInSecondsBetweenShots", 50f, "shotgunFireRate", 0.2f, "knifeFireRate", 0.2f,
			"shotgunBulletPrefab", bullets[2], "knifeBulletPrefab", bullets[8]);
		// Clearing the animator reference checks that firing still works without an animator, and
		// that no trigger is counted.
		if (trigger == null) Host.Set(e, "_animator", null);
		AudioSource sound = e.gameObject.AddComponent<AudioSource>();
		Transform muzzle = e.transform.Find("Muzzle");
		foreach (string f in new[] { "shotgunFireSFX", "knifeFireSFX" }) Host.Set(e, f, sound);
		// All three spawn points are set to the muzzle, so every shotgun pellet can spawn.
		foreach (string f in new[] { "bulletSpawnPoint", "bulletSpawnPointLeftCenter", "bulletSpawnPointRightCenter" }) Host.Set(e, f, muzzle);
		Host.Seconds(0.3f);
		// A shotgun shot should give three bullets and add 3 to enemyBulletsFiredTotal. A knife
		// attack should give one bullet and leave the counter at 0.
		Assert.Equal(counted == 0 ? 1 : 3, Host.All<Bullet>().Count);
		Assert.Equal(counted, LevelControl.enemyBulletsFiredTotal);
		Host.Seconds(0.5f);
		// At a 0.2 s fire rate, two triggers are expected after 0.8 s of simulated time.
		Assert.Equal(trigger == null ? 0 : 2, Host.TriggerCount(e.GetComponent<Animator>(), trigger ?? "FireKnife"));
	}

	[Fact]
	public void J11_PlayerBulletKillsTheEnemy()
	{
		Scene(new Vector3(0f, -5f, 0f));
		GameObject xp = Level.Prefab(new GameObject("Xp", typeof(TextMesh)));
		Level.Add<XpNumber>(xp, "xpText", xp.GetComponent<TextMesh>());
		GenericEnemy e = Enemy(new Vector3(0f, 3f, 0f), "startingHP", 1, "isEnemyStationary", true, "shoots", false, "XpPlayerMedium", 10,
			"ShowXpNumberPrefabOnDeath", true, "xpNumberPrefab", xp, "addToKillTotalOnDeath", true);
		Transform shadow = e.transform.Find("Shadow");
		Host.Frame();
		// The bullet starts at (0, 1), between the player at y −5 and the one-HP enemy at y 3.
		Object.Instantiate(Level.Bullets("Player")[0], new Vector3(0f, 1f, 0f), Quaternion.identity);
		Host.Seconds(0.2f);
		// This uses Unity's overloaded equality, so a destroyed enemy and its captured shadow
		// compare equal to null.
		Assert.True(e == null);
		// No difficulty is stored, and the test expects the medium player XP table, which gives
		// 10.
		Assert.Equal(10, LevelControl.xpTotal);
		Assert.Equal(1, LevelControl.playerBulletsKillsTotal);
		Assert.Equal(1, LevelControl.enemyDeathsByBulletTotal);
		Assert.Equal(1, LevelControl.killTotal);
		Assert.Equal("+10 XP", Host.All<XpNumber>().Single().GetComponent<TextMesh>().text);
		Assert.Equal(1, Count("Giblets(Clone)"));
		Assert.True(shadow == null);
		var parts = Host.All<DestroyBodyPartsAfterSomeRandomTimeOut>();
		Assert.NotEmpty(parts);
		// Every body part should be detached from its parent, carry a Rigidbody and be tinted red.
		Assert.All(parts, b => Assert.True(b.transform.parent == null && b.GetComponent<Rigidbody>() != null && b.GetComponent<SpriteRenderer>().color == Color.red));
	}

	[Theory]
	[InlineData(1, "Player", 1, "enemyDeathsByBulletTotal", "playerBulletsKillsTotal", 1)]
	[InlineData(3, "Player", 2, "enemyDeathsByRocketsTotal", "playerRocketsKillsTotal", 3)]
	[InlineData(4, "Player", 3, "enemyDeathsByGrenadesTotal", "playerGrenadesKillsTotal", 4)]
	[InlineData(2, "Player", 4, "enemyDeathsByFlamesTotal", "playerFlamesKillsTotal", 2)]
	[InlineData(0, "Player", 5, "enemyDeathsByKnifeTotal", "playerKnifeKillsTotal", 2)]
	[InlineData(1, "Sidekick", 1, "enemyDeathsByBulletTotal", "sidekickBulletsKillsTotal", 10)]
	[InlineData(3, "Sidekick", 2, "enemyDeathsByRocketsTotal", "sidekickRocketsKillsTotal", 30)]
	[InlineData(4, "Sidekick", 3, "enemyDeathsByGrenadesTotal", "sidekickGrenadesKillsTotal", 40)]
	[InlineData(2, "Sidekick", 4, "enemyDeathsByFlamesTotal", "sidekickFlamesKillsTotal", 20)]
	[InlineData(2, "Sidekick", 5, "enemyDeathsByKnifeTotal", "sidekickKnifeKillsTotal", 20)]
	[InlineData(2, "Player", 6, "enemyDeathsByMineTotal", null, 2)]
	[InlineData(2, "Nobody", 7, "enemyDeathsByExplosionTotal", null, 0)]
	public void J11_KillCountsByAttackerCodeAndDifficulty(int difficulty, string who, int code, string death, string kill, int xp)
	{
		PlayerPrefs.SetInt("difficulty", difficulty);
		Scene(new Vector3(0f, -5f, 0f));
		GenericEnemy e = Enemy(Vector3.zero, "startingHP", 1, "shoots", false, "XpPlayerEasy", 1, "XpPlayerMedium", 2, "XpPlayerHard", 3, "XpPlayerImpossible", 4,
			"XpSidekickEasy", 10, "XpSidekickMedium", 20, "XpSidekickHard", 30, "XpSidekickImpossible", 40);
		Host.Frame();
		// The second hit comes after death, and it must not count again, since every counter is
		// expected to be exactly 0 or 1.
		e.TakeDamage(Vector3.zero, Vector3.up, 5, who, code);
		e.TakeDamage(Vector3.zero, Vector3.up, 5, who, code);
		// This reflects over every public static int field of LevelControl except xpTotal. Every
		// counter not named in the row must still be 0.
		var counters = typeof(LevelControl).GetFields().Where(f => f.FieldType == typeof(int) && f.Name != "xpTotal");
		foreach (var f in counters) Assert.Equal(f.Name == death || f.Name == kill ? 1 : 0, (int)f.GetValue(null));
		Assert.Equal(xp, LevelControl.xpTotal);
	}

	[Fact]
	public void J11_DropOnDeathByChance()
	{
		Scene(new Vector3(0f, -5f, 0f));
		GameObject drop = Level.Prop("Drop");
		// A 0% chance at x −3 and a 100% chance at x +3 mean exactly one drop, on the positive
		// side.
		GenericEnemy[] e = { Enemy(new Vector3(-3f, 0f, 0f), "chanceToDropItemOnDeath", 0), Enemy(new Vector3(3f, 0f, 0f), "chanceToDropItemOnDeath", 100) };
		Host.Frame();
		foreach (GenericEnemy x in e)
		{
			Host.Set(x, "dropItemOnDeath", true);
			Host.Set(x, "dropItemOnDeathPrefab", drop);
			x.TakeDamage(Vector3.zero, Vector3.zero, 9);
		}
		Host.Frame();
		Assert.True(Host.All<GameObject>().Single(g => g.name == "Drop(Clone)").transform.position.x > 0f);
	}

	[Fact]
	public void J11_HitAlarmsArmedEnemyAndItsAlarmSpeedsUpUnarmedOnes()
	{
		Scene(new Vector3(0f, -8f, 0f));
		GameObject alarm = Level.Prefab(new GameObject("Alarm", typeof(SphereCollider)));
		alarm.tag = "Alarm";
		// The trigger sphere has radius 5, so it reaches the unarmed enemy 3 units from the armed
		// one.
		alarm.GetComponent<SphereCollider>().isTrigger = true;
		alarm.GetComponent<SphereCollider>().radius = 5f;
		GenericEnemy armed = Enemy(Vector3.zero, "startingHP", 10, "shoots", false, "soundAlarmWhenHit", true, "soundAlarmPrefab", alarm);
		GenericEnemy unarmed = Enemy(new Vector3(3f, 0f, 0f), "enemyHasNoWeapons", true, "minMoveSpeed", 2f, "maxMoveSpeed", 2f);
		Host.Frame();
		for (int hit = 1; hit <= 2; hit++)
		{
			armed.TakeDamage(Vector3.zero, Vector3.zero, 1);
			Host.Frames(2);
			// Each alarm should double the unarmed speed: 2 becomes 4, then 8, which is 2 · (1 <<
			// hit).
			Assert.Equal(2f * (1 << hit), Host.Get<float>(unarmed, "moveSpeed"));
		}
		Assert.True(Host.Get<bool>(armed, "isEnemyAggressive"));
		Assert.Equal(20f, Host.Get<float>(armed, "maxDisatanceEnemyCanSeePlayer"));
		// A direct hit on the unarmed enemy doubles its speed again to 16, with no frame in
		// between.
		unarmed.TakeDamage(Vector3.zero, Vector3.zero, 1);
		Assert.Equal(16f, Host.Get<float>(unarmed, "moveSpeed"));
	}

	[Fact]
	public void J11_HealingIsCappedAndTheMeterShowsHealth()
	{
		Scene(new Vector3(0f, -5f, 0f));
		GenericEnemy e = Enemy(Vector3.zero, "startingHP", 4, "shoots", false, "showHealthMeter", true, "healthBoostPrefab", Level.Prop("Boost"));
		Transform meter = Level.Make("Meter", Vector3.zero, e.transform).transform;
		Host.Set(e, "healthMeterGameObject", meter.gameObject);
		Host.Frame();
		e.TakeDamage(Vector3.zero, Vector3.zero, 3);
		Host.Frame();
		// Taking 3 damage from 4 HP leaves 1/4, so the meter scale is 0.25.
		Assert.Equal(0.25f, meter.localScale.x);
		// Both heals together would pass the maximum, so the meter must stop at 1. Only one Boost
		// instance is expected to stay active.
		e.EnemyReceiveHealth(10);
		e.EnemyReceiveHealth(1);
		Host.Frame();
		Assert.Equal(1f, meter.localScale.x);
		Assert.Equal(1, Count("Boost(Clone)"));
	}

	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 2)]
	public void J11_DropsAfterSomeTime(bool repeat, int drops)
	{
		Scene(new Vector3(0f, -5f, 0f));
		Enemy(Vector3.zero, "shoots", false, "dropItemAfterSomeTime", true, "repeatDropingItem", repeat, "isDropItemPrefabPooled", repeat,
			"dropItemAfterSomeTimePrefab", Level.Prop("Worm"), "secondsItemInSeconds", 1f);
		// With a 1 s drop timer, nothing has dropped at 0.9 s. By 3 s, one worm has dropped
		// without repeat and two with pooled repeat.
		Host.Seconds(0.9f);
		Assert.Equal(0, Count("Worm(Clone)"));
		Host.Seconds(2.1f);
		Assert.Equal(drops, Count("Worm(Clone)"));
	}

	[Theory]
	[InlineData("Player")]
	[InlineData("Sidekick")]
	[InlineData("ArmorShard")]
	public void J12_TouchHurtsAfterTheInterval(string tag)
	{
		Player p = Scene(new Vector3(0f, -8f, 0f));
		Component target = p;
		Host.Build(() =>
		{
			if (tag == "Sidekick") target = Level.Sidekick(Vector3.zero, true);
			if (tag != "ArmorShard") return;
			target = Level.Add<ArmorShardDamager>(Level.Make("Shard", Vector3.zero, typeof(SphereCollider)), "hitPoints", 10);
			target.tag = tag;
		});
		// At 0.8 units the target touches the enemy. The test expects no damage at 1.9 s and one
		// point lost by 2.1 s.
		target.transform.position = new Vector3(0.8f, 0f, 0f);
		Enemy(Vector3.zero, "isEnemyStationary", true, "shoots", false, "startingHP", 100);
		string hp = tag == "ArmorShard" ? "hitPoints" : "_hp";
		int start = Host.Get<int>(target, hp);
		Host.Seconds(1.9f);
		Assert.Equal(start, Host.Get<int>(target, hp));
		Host.Seconds(0.2f);
		Assert.Equal(start - 1, Host.Get<int>(target, hp));
		// Out of reach, the target must not lose HP. When it comes back, it is hurt on the very
		// next frame because the interval has already passed.
		target.transform.position = new Vector3(9f, 0f, 0f);
		Host.Seconds(2.5f);
		Assert.Equal(start - 1, Host.Get<int>(target, hp));
		target.transform.position = new Vector3(0.8f, 0f, 0f);
		Host.Frame();
		Assert.Equal(start - 2, Host.Get<int>(target, hp));
	}

	[Fact]
	public void J13_FarPlayerGivesAPathAroundTheWallAndTheEnemyFollowsIt()
	{
		Player p = Scene(new Vector3(5.5f, -5.5f, 0f));
		TileSystem.TileGrid grid = Host.All<TileSystem.TileGrid>()[0];
		// Tile (row, column) maps row to y and column to x. With the grid origin at (−20, −20),
		// this builds a wall at x 0 to 1 from y −20 up to 5. Any path has to go over y 5.
		for (int row = 0; row < 25; row++) grid.GetTile(row, 20).solid = true;
		GenericEnemy e = Enemy(new Vector3(-5.5f, -5.5f, 0f), "isEnemyStationary", true, "shoots", false, "maxDisatanceEnemyCanSeePlayer", 20f, "useJPS", true, "alwaysUseJPS", true);
		List<Vector3> path = new List<Vector3>();
		Assert.True(Pathfinder.FindPath(e.transform.position, p.transform.position, path));
		Assert.All(path, point => Assert.True(Pathfinder.IsPointPassable(point)));
		Assert.Contains(path, point => point.y > 5f);
		float top = -9f;
		for (int frame = 0; frame < 480; frame++)
		{
			Host.Frame();
			// The enemy's highest y is tracked only while it is still left of the wall. Its rising
			// above 2 shows it followed the detour rather than pressing into the wall.
			if (e.transform.position.x < 1f) top = Mathf.Max(top, e.transform.position.y);
		}
		Assert.True(top > 2f);
		Assert.True(Vector3.Distance(e.transform.position, p.transform.position) < 3f);
	}

	[Fact]
	public void J13_NavigatesOnlyOnceAlarmedAndWhenFar()
	{
		Scene(Vector3.zero);
		GenericEnemy far = Enemy(new Vector3(-10f, 0f, 0f), "isEnemyStationary", true, "shoots", false, "useJPS", true);
		GenericEnemy near = Enemy(new Vector3(4f, 0f, 0f), "isEnemyStationary", true, "shoots", false, "useJPS", true, "alwaysUseJPS", true);
		Host.Seconds(1f);
		// The enemy does not move during the TakeDamage call itself, only over the following half
		// second.
		far.TakeDamage(Vector3.zero, Vector3.zero, 1);
		Assert.Equal(-10f, far.transform.position.x);
		Host.Seconds(0.5f);
		Assert.True(far.transform.position.x > -9f);
		// The near enemy always uses JPS, but being 4 units away it must stay put.
		Assert.Equal(4f, near.transform.position.x);
	}

	[Fact]
	public void J13_PathfinderNeverCutsCornersNorEndsOnSolidOrOffGrid()
	{
		TileSystem.TileGrid grid = null;
		// This is a 4 by 4 grid with its origin at (0, 0), with tile row 0, column 1 (x 1 to 2, y
		// 0 to 1) made solid.
		Host.Build(() => grid = Level.Grid(0f, 0f, 4, 4));
		grid.GetTile(0, 1).solid = true;
		List<Vector3> path = new List<Vector3>();
		Vector3 start = new Vector3(0.5f, 0.5f, 0f);
		Assert.True(Pathfinder.FindPath(start, new Vector3(1.5f, 1.5f, 0f), path));
		// The diagonal would clip the solid tile's corner, so the path goes up first. The start
		// point is included in the path.
		Assert.Equal(new[] { start, new Vector3(0.5f, 1.5f, 0f), new Vector3(1.5f, 1.5f, 0f) }, path);
		// A solid target fails and leaves the path list empty. A target off the grid also fails.
		Assert.False(Pathfinder.FindPath(start, new Vector3(1.5f, 0.5f, 0f), path));
		Assert.Empty(path);
		Assert.False(Pathfinder.FindPath(start, new Vector3(9f, 9f, 0f), path));
	}
}

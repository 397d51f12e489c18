/*
 * Covers spawn effects that run on timers, triggers or a power-up: the shuriken ring, the shrapnel
 * grenade, delayed instantiation, trigger spawns and version-text parenting. Clones finds live
 * copies by Unity's "(Clone)" suffix. Scenes are built with Host.Build and advanced with frames or
 * seconds at 60 frames per second, so 1 s timers fire on frame 60 or 61.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class SpawnEffectTests : GameTest
{
	static List<GameObject> Clones(string name) { return Host.All<GameObject>().FindAll(g => g.name == name + "(Clone)"); }

	[Fact]
	public void J26_ShurikenRingOfFiveAroundThePlayerHurtsEnemies()
	{
		GameObject ring = Level.Prefab(Level.Make("Ring", Vector3.zero, typeof(Rigidbody), typeof(SphereCollider)));
		Level.Add<Shurikens>(ring, "centerPoint", Level.Make("Center", Vector3.zero, ring.transform).transform, "shurikenPrefab", Level.Prop("Star").transform, "damageInflicted", 2);
		// The ring sits on layer 9 and the player on layer 10. Ignoring collisions between those
		// layers keeps the ring's Rigidbody and collider from hitting the player.
		ring.layer = 9;
		Physics.IgnoreLayerCollision(9, 10);
		GenericEnemy enemy = null;
		PlayerHurtTests.Scene(() => enemy = Level.Add<GenericEnemy>(Level.Body("Enemy", "Enemy", new Vector3(0.5f, 0f, 0f)), "isEnemyStationary", true, "shoots", false, "startingHP", 5,
			"bloodPrefab", Level.Prop("Blood"), "deathPrefab", Level.Prop("Explosion")));
		Player player = PlayerHurtTests.P;
		player.gameObject.layer = 10;
		Host.Build(() => Level.PowerUp<PowerUpShuriken>(Vector3.zero, "_damagerPrefab", ring));
		Host.Seconds(0.3f);
		// The enemy at x 0.5 starts at 5 hp. One hit of 2 within 0.3 s leaves 3.
		Assert.Equal(3, Host.Get<int>(enemy, "_hp"));
		List<GameObject> stars = Clones("Star");
		Assert.Equal(5, stars.Count);
		for (int i = 0; i < 5; i++)
		{
			Assert.True((Vector2)stars[i].transform.position == Vector2.zero);
			// Five stars are expected at the center, turned 72 degrees apart starting at 72, each
			// within 1 degree.
			Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0f, 0f, 72f * (i + 1)), stars[i].transform.rotation), 1);
		}
		player.transform.position = Vector3.left;
		Host.Frame();
		// After the player moves, the ring clone is expected to follow to (-1, 0) within a frame.
		Assert.True((Vector2)Clones("Ring")[0].transform.position == new Vector2(-1f, 0f));
	}

	[Fact]
	public void J27_ShrapnelWarnsThenSpawnsBothPrefabs()
	{
		GameObject shard1 = Level.Prop("Shard1"), shard2 = Level.Prop("Shard2");
		ShrapnelExplodeAfterSomeTime kept = null, killed = null;
		Host.Build(() =>
		{
			kept = Shrapnel(new Vector3(1f, 2f, 0f), shard1, shard2, false);
			killed = Shrapnel(Vector3.zero, shard1, shard2, true);
		});
		SpriteRenderer sprite = kept.GetComponent<SpriteRenderer>();
		// warnBlink 0.5 against a 1 s delay means the sprite is still white at frame 30 and tinted
		// (red kept at 1, green below 0.9) at 31. The first shards appear on frame 60, not 59.
		Host.Frames(30);
		Assert.Equal(Color.white, sprite.color);
		Host.Frame();
		Assert.True(sprite.color.g < 0.9f && sprite.color.r == 1f);
		Host.Frames(28);
		Assert.Empty(Clones("Shard1"));
		Host.Frame();
		Assert.False(killed);
		Assert.True(kept);
		// Ordering by descending x puts the kept grenade's (1, 2, 0) before the killed one's
		// origin. Each grenade spawns both shard kinds at its own position.
		foreach (GameObject shard in new[] { shard1, shard2 }) Assert.Equal(new[] { new Vector3(1f, 2f, 0f), Vector3.zero }, Clones(shard.name).Select(c => c.transform.position).OrderByDescending(p => p.x));
		Host.Seconds(2f);
		Assert.Equal(2, Clones("Shard2").Count);
	}

	/// <summary>
	/// Min and max are equal for both delay and frequency, so timing is fixed at 1 s.
	/// </summary>
	static ShrapnelExplodeAfterSomeTime Shrapnel(Vector3 at, GameObject shard1, GameObject shard2, bool kill)
	{
		return Level.Add<ShrapnelExplodeAfterSomeTime>(Level.Make("Grenade", at, typeof(SpriteRenderer)), "myPrefabs1", shard1.transform, "myPrefabs2", shard2.transform,
			"minDelayUntilSpawnerBecomesActive", 1f, "maxDelayUntilSpawnerBecomesActive", 1f, "minSpawnFrequency", 1f, "maxSpawnFrequency", 1f,
			"warnBlink", 0.5f, "maximumSpawnCount", 2, "killGameObject", kill);
	}

	[Fact]
	public void J28_SpawnsAfterTheDelayFromThePoolOrByInstantiate()
	{
		GameObject pooled = Level.Prop("Smoke"), plain = Level.Prop("Fire");
		SpawnPool pool = null;
		Host.Build(() =>
		{
			pool = Level.Add<SpawnPool>(Level.Make("Projectiles", Vector3.zero), "poolName", "Projectiles");
			Level.Add<InstantiateAfterXSeconds>(Level.Make("A", Vector3.up), "afterDeathPrefab", pooled, "isAfterDeathPrefabPooled", true, "afterXSeconds", 1f);
			Level.Add<InstantiateAfterXSeconds>(Level.Make("B", Vector3.right), "afterDeathPrefab", plain, "afterXSeconds", 1f);
			Level.Add<InstantiateAfterXSeconds>(Level.Make("C", Vector3.zero), "afterXSeconds", 1f);
		});
		Transform used = pool.Spawn(pooled, Vector3.zero, Quaternion.identity);
		// Despawning right away leaves one inactive Smoke in the pool. The delayed pooled spawn is
		// expected to reuse that same Transform.
		pool.Despawn(used, 0f);
		Host.Frames(60);
		// Nothing is spawned through frame 60. On frame 61 A's pooled Smoke and B's instantiated
		// Fire appear at their spawner's x and y with z -1. C, which has no prefab, adds nothing.
		Assert.False(used.gameObject.activeSelf);
		Assert.Empty(Clones("Fire"));
		Host.Frame();
		Assert.True(used.gameObject.activeSelf);
		Assert.Equal(new Vector3(0f, 1f, -1f), used.position);
		Assert.Single(Clones("Smoke"));
		Assert.Equal(new Vector3(1f, 0f, -1f), Assert.Single(Clones("Fire")).transform.position);
	}

	[Fact]
	public void J28_SpawnsOnEachTriggerEntryAndUnderTheNamedParent()
	{
		GameObject box = null, visitor = null, holder = null;
		Host.Build(() =>
		{
			box = Level.Make("Box", Vector3.zero, typeof(SphereCollider));
			Level.Add<InstantiateOnCollide>(box, "myPrefab", Level.Prop("Spark"));
			visitor = Level.Body("Visitor", "Enemy", Vector3.left * 5f);
			holder = Level.Make("Instantiate Version Text Box Here", Vector3.zero);
			holder.transform.localScale = Vector3.one * 2f;
			Level.Add<InstantiateVersionTextBox>(Level.Make("Version", Vector3.zero), "myPrefab", Level.Prop("Text"));
		});
		Host.Frame();
		// A plain SphereCollider is expected to be made a trigger by InstantiateOnCollide.
		Assert.True(box.GetComponent<Collider>().isTrigger);
		Assert.Empty(Clones("Spark"));
		// Each enter-and-leave cycle adds exactly one Spark, so two entries give two.
		for (int i = 1; i <= 2; i++)
		{
			visitor.transform.position = Vector3.zero;
			Host.Frame();
			visitor.transform.position = Vector3.left * 5f;
			Host.Frame();
			Assert.Equal(i, Clones("Spark").Count);
		}
		Transform text = Assert.Single(Clones("Text")).transform;
		// The text is placed under the object with exactly this name. It is expected to keep local
		// scale one even though that parent is scaled by 2.
		Assert.Same(holder.transform, text.parent);
		Assert.Equal(Vector3.one, text.localScale);
	}
}

/*
 * Drives the spawner family through simulated time and counts what appears. Spawner builds one
 * object at At, adds the component type and applies field pairs. RandomSpawner adds fixed 1 s
 * delay and interval fields for the two randomized spawner types. Clones counts only
 * active-in-hierarchy copies, so despawned pooled objects drop out of the counts. Static
 * ResetSpawners calls between stages are expected to let a capped spawner refill its destroyed
 * clones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class SpawnerTests : GameTest
{
	static readonly Vector3 At = new Vector3(2f, 3f, 0f);

	/// <summary>
	/// Returns a prefab whose clones are named name + "(Clone)".
	/// </summary>
	static Transform Kind(string name) { return Level.Prefab(Level.Make(name, Vector3.zero)).transform; }

	static List<GameObject> Clones(string name) { return Host.All<GameObject>().FindAll(g => g.activeInHierarchy && g.name == name + "(Clone)"); }

	static Component Spawner(Type type, params object[] fields)
	{
		Component c = null;
		Host.Build(() =>
		{
			c = Level.Make(type.Name, At).AddComponent(type);
			// Fields are set in order, so a later pair overrides an earlier pair with the same
			// name.
			for (int i = 0; i < fields.Length; i += 2) Host.Set(c, (string)fields[i], fields[i + 1]);
		});
		return c;
	}

	/// <summary>A PrefabSpawnerNew or PrefabSpawnerMultiplePrefabs of kind that starts after 1 s and ticks each second.</summary>
	static Component RandomSpawner(Type type, string kind, params object[] fields)
	{
		// The caller's fields come first, so the appended defaults override any same-named delay
		// or frequency the caller passes. PrefabSpawnerNew takes one Transform in "prefab", while
		// PrefabSpawnerMultiplePrefabs takes an array in "prefabsToSpawn". With spawn points off,
		// clones stay at At.
		return Spawner(type, fields.Concat(new object[] { "movePrefabsToSpawnPoints", false, "minDelayUntilSpawnerBecomesActiveInSeconds", 1f, "maxDelayUntilSpawnerBecomesActiveInSeconds", 1f,
			"minSpawnFrequencyInSeconds", 1f, "maxSpawnFrequencyInSeconds", 1f,
			type == typeof(PrefabSpawnerNew) ? "prefab" : "prefabsToSpawn", type == typeof(PrefabSpawnerNew) ? (object)Kind(kind) : new[] { Kind(kind) } }).ToArray());
	}

	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual); }

	[Fact]
	public void J21_PrefabSpawnerSpawnsAfterDelayEachIntervalUpToCap()
	{
		Component s = Spawner(typeof(PrefabSpawner), "delayUntilSpawnerBecomesActiveInSeconds", 2f, "spawnFrequencyInSeconds", 1f, "maximumSpawnCount", 2, "prefab", Kind("Crate"));
		// A 2 s delay is 120 frames, so nothing exists after 119 and one Crate appears at At on
		// frame 120.
		Host.Frames(119);
		Assert.Empty(Clones("Crate"));
		Host.Frame();
		Assert.Equal(At, Assert.Single(Clones("Crate")).transform.position);
		Host.Seconds(2f);
		Assert.Equal(2, Clones("Crate").Count);
		// With the cap of 2 reached, destroying a clone does not bring a replacement within a
		// second.
		Object.Destroy(Clones("Crate")[0]);
		Host.Seconds(1f);
		Assert.Equal(2, Clones("Crate").Count);

		// After the reset a destroyed clone is replaced, but only after two more seconds.
		// Destroying the spawner is then expected to remove its clones within a frame.
		PrefabSpawner.ResetSpawners();
		Object.Destroy(Clones("Crate")[0]);
		Host.Seconds(1f);
		Assert.Single(Clones("Crate"));
		Host.Seconds(1f);
		Assert.Equal(2, Clones("Crate").Count);
		Object.Destroy(s.gameObject);
		Host.Frame();
		Assert.Empty(Clones("Crate"));
	}

	[Fact]
	public void J21_PowerUpAndMinMaxSpawnersPickFromListUpToCap()
	{
		// A fixed seed makes the picks repeatable, so both Speed and Health appear. Starting at 2
		// s with a 1 s interval, six power-ups exist by 8 s. SpawnMinMax with min 2 and max 3 is
		// expected to hold 2 Cash.
		Random.InitState(1);
		Component p = Spawner(typeof(PowerUpSpawner), "delayUntilSpawnerBecomesActiveInSeconds", 2f, "spawnFrequencyInSeconds", 1f, "maximumSpawnCount", 6, "myPrefabs", new[] { Kind("Speed"), Kind("Health") });
		Spawner(typeof(SpawnMinMax), "delayUntilSpawnerBecomesActiveInSeconds", 2f, "spawnFrequencyInSeconds", 1f, "minSpawnCount", 2, "maxSpawnCount", 3, "myPrefabs", new[] { Kind("Cash") });
		Host.Seconds(8f);
		Assert.Equal(6, Clones("Speed").Count + Clones("Health").Count);
		Assert.NotEmpty(Clones("Speed"));
		Assert.NotEmpty(Clones("Health"));
		Assert.Equal(2, Clones("Cash").Count);

		PowerUpSpawner.ResetSpawners();
		SpawnMinMax.ResetSpawners();
		Object.Destroy(Clones("Speed")[0]);
		Object.Destroy(Clones("Cash")[0]);
		Host.Seconds(1f);
		Assert.Equal(5, Clones("Speed").Count + Clones("Health").Count);
		Assert.Single(Clones("Cash"));
		Host.Seconds(1f);
		Assert.Equal(6, Clones("Speed").Count + Clones("Health").Count);
		Assert.Equal(2, Clones("Cash").Count);
		Object.Destroy(p.gameObject);
		Host.Frame();
		Assert.Empty(Clones("Speed"));
		Assert.Empty(Clones("Health"));
	}

	[Fact]
	public void J22_PrefabSpawnerNewRollsDelayAndIntervalAndMovesToSpawnPoints()
	{
		Vector3[] points = { new Vector3(5f, 0f, 0f), new Vector3(-5f, 1f, 0f) };
		Component s = Spawner(typeof(MoveMeToSpawnPoints), "spawnIdentifierPrefab", Kind("Marker").gameObject,
			"spawnPoints", new[] { Level.Make("P1", points[0]).transform, Level.Make("P2", points[1]).transform });
		PrefabSpawnerNew n = null;
		Host.Build(() => n = Level.Add<PrefabSpawnerNew>(s.gameObject, "minDelayUntilSpawnerBecomesActiveInSeconds", 1f, "maxDelayUntilSpawnerBecomesActiveInSeconds", 3f,
			"minSpawnFrequencyInSeconds", 0.5f, "maxSpawnFrequencyInSeconds", 1.5f, "prefab", Kind("Crate")));
		// Delay and interval are read back after the roll, 1 to 3 s and 0.5 to 1.5 s. Each spawn
		// is expected within one frame of its due time, at one of the two points, with a Marker
		// placed at the same spot.
		float delay = n.delayUntilSpawnerBecomesActiveInSeconds, every = n.spawnFrequencyInSeconds;
		Assert.InRange(delay, 1f, 3f);
		Assert.InRange(every, 0.5f, 1.5f);
		foreach (float due in new[] { delay, delay + every })
		{
			int count = Clones("Crate").Count;
			while (Clones("Crate").Count == count) Host.Frame();
			Assert.InRange(Time.time - due, 0f, 1.01f / 60f);
			Vector3 spawned = Clones("Crate")[count].transform.position;
			Assert.Contains(spawned, points);
			Assert.Equal(spawned, Clones("Marker")[count].transform.position);
		}
	}

	[Theory]
	[InlineData(typeof(PrefabSpawnerNew))]
	[InlineData(typeof(PrefabSpawnerMultiplePrefabs))]
	public void J22_RandomSpawnersKeepLifetimeCapTimeWindowAndWaitForAlarm(Type type)
	{
		Sandbag bag = null;
		Host.Build(() => bag = Level.Add<Sandbag>(Level.Body("Sandbag", "Prop", new Vector3(9f, 9f, 0f)), "bloodPrefab", Level.Prop("Dust"),
			"soundAlarmWhenHit", true, "soundAlarmPrefab", Level.Prop("Alarm"), "isIndestructible", true));
		// Three spawners with different stop rules run together. The lifetime cap stops Life at 3.
		// The 1.5 s window after a 1 s delay allows 2 Window spawns. Alarm waits until the sandbag
		// is hit and then spawns one within 1.1 s.
		foreach (object[] f in new[] {
			new object[] { "Life", "stopSpawningAtLifetimeMax", true, "lifetimeMaxSpawned", 3 },
			new object[] { "Window", "stopSpawningAfterTime", true, "minLengthOfSpawningInSeconds", 1.5f, "maxLengthOfSpawningInSeconds", 1.5f },
			new object[] { "Alarm", "startSpawningOnlyIfGameobjectIsAlarmed", true, "gameobjectThatGetsAlarmed", bag.gameObject } })
		{
			RandomSpawner(type, (string)f[0], f.Skip(1).ToArray());
		}
		// Called through reflection because the type varies by row and the method may be
		// non-public.
		type.GetMethod("ResetSpawners", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
		Host.Seconds(6f);
		Assert.Equal(3, Clones("Life").Count);
		Assert.Equal(2, Clones("Window").Count);
		Assert.Empty(Clones("Alarm"));
		bag.TakeDamage(Vector3.zero, Vector3.zero, 1, "Player");
		Host.Seconds(1.1f);
		Assert.Single(Clones("Alarm"));
	}

	[Theory]
	[InlineData(typeof(PrefabSpawnerNew))]
	[InlineData(typeof(PrefabSpawnerMultiplePrefabs))]
	public void J22_TimeWindowIsDrawnOnceSoSpawningStopsForGood(Type type)
	{
		// The 0 to 20 s window is drawn once, and the cap of 30 is not reached within 22 s.
		RandomSpawner(type, "Crate", "stopSpawningAfterTime", true, "minLengthOfSpawningInSeconds", 0f, "maxLengthOfSpawningInSeconds", 20f, "maximumSpawnCount", 30);
		List<int> counts = new List<int>();
		for (int i = 0; i < 22; i++)
		{
			Host.Seconds(1f);
			counts.Add(Clones("Crate").Count);
		}
		// stopped is the first second whose count equals the final count. The counts up to it must
		// rise exactly 1, 2, 3 and so on. For example, if spawning stops after the fifth crate,
		// counts read 1, 2, 3, 4, 5, 5 and stopped is 4, so a pause or restart fails.
		int stopped = counts.FindIndex(c => c == counts[counts.Count - 1]);
		Assert.Equal(Enumerable.Range(1, stopped + 1), counts.Take(stopped + 1));
	}

	[Fact]
	public void J22_MultiplePrefabsSpawnerSpawnsPooledFromJPSOnAtSpawnPoint()
	{
		Vector3 point = new Vector3(6f, 6f, 0f);
		// The pool is named "JPSOn", the name the pooled multi-prefab spawner is expected to spawn
		// from.
		Host.Build(() => Level.Add<SpawnPool>(Level.Make("Pool", Vector3.zero), "poolName", "JPSOn"));
		Component s = Spawner(typeof(MoveMeToSpawnPoints), "spawnIdentifierPrefab", Kind("Marker").gameObject, "spawnPoints", new[] { Level.Make("P", point).transform });
		Host.Build(() => Level.Add<PrefabSpawnerMultiplePrefabs>(s.gameObject, "isSpawnedPrefabPooled", true, "spawnWithRandomRotation", false, "maximumSpawnCount", 8,
			"prefabsToSpawn", new[] { Kind("Ninja"), Kind("Robot") }, "minDelayUntilSpawnerBecomesActiveInSeconds", 1f, "maxDelayUntilSpawnerBecomesActiveInSeconds", 1f));
		Host.Seconds(1f);
		Assert.Single(Clones("Marker"));
		Host.Seconds(30f);
		List<GameObject> all = Clones("Ninja");
		Assert.NotEmpty(all);
		Assert.NotEmpty(Clones("Robot"));
		all.AddRange(Clones("Robot"));
		// With a cap of 8, seven active clones are expected after 30 s, all at the single spawn
		// point with identity rotation since random rotation is off. After one is despawned back
		// into the pool, eight are active 10 s later.
		Assert.Equal(7, all.Count);
		foreach (GameObject g in all)
		{
			Assert.Equal(point, g.transform.position);
			Assert.Equal(Quaternion.identity, g.transform.rotation);
		}
		PoolManager.Pools["JPSOn"].Despawn(all[0].transform, 0f);
		Assert.False(all[0].activeSelf);
		Host.Seconds(10f);
		Assert.Equal(8, Clones("Ninja").Count + Clones("Robot").Count);
	}

	[Fact]
	public void J23_BurstSpawnersReleaseItemsSpawnDelayApart()
	{
		// The shared burst settings give a first burst at 1 s, repeated every 2 s, of 3 to 4 items
		// released 0.1 s (6 frames) apart.
		object[] f = { "delayUntilSpawnerBecomesActiveInSeconds", 1f, "spawnFrequencyInSeconds", 2f, "minSpawn", 3, "maxSpawn", 4, "spawnDelay", 0.1f };
		Spawner(typeof(SpawnFromList), f.Concat(new object[] { "myPrefabs", new[] { Kind("Gem") }, "randomizeZRotation", true }).ToArray());
		Spawner(typeof(SpawnFromList), f.Concat(new object[] { "myPrefabs", new[] { Kind("Ruby") }, "stopSpawningAtLifetimeMax", true, "lifetimeMaxSpawned", 2 }).ToArray());
		Component cash = Spawner(typeof(SpawnCash), f.Concat(new object[] { "myPrefabs", new[] { Kind("Coin") } }).ToArray());
		cash.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
		Host.Seconds(1f);
		Assert.Single(Clones("Coin"));
		Assert.Single(Clones("Ruby"));
		// Coins appear at frames 60, 66 and 72. The count holds at 3 through frame 179 and reaches
		// 4 at frame 180, the 3 s second burst. So the first burst held three.
		Host.Frames(6);
		Assert.Equal(2, Clones("Coin").Count);
		Host.Frames(6);
		Assert.Equal(3, Clones("Gem").Count);
		Host.Frames(107);
		Assert.Equal(3, Clones("Coin").Count);
		Host.Frame();
		Assert.Equal(4, Clones("Coin").Count);
		Assert.Equal(4, Clones("Gem").Count);
		Host.Seconds(2f);
		Assert.Equal(3, Clones("Ruby").Count);
		// Coins copy the spawner's 30 degree rotation, while randomized gems must not all share
		// one z angle.
		foreach (GameObject c in Clones("Coin")) Assert.Equal(cash.transform.rotation, c.transform.rotation);
		List<float> turns = Clones("Gem").ConvertAll(g => g.transform.eulerAngles.z);
		Assert.True(turns.Exists(z => z != turns[0]));
	}

	[Fact]
	public void J24_EdgeSpawnersFollowThePlayerAndSpawnAtAnEdgeByChance()
	{
		Player p = CameraTests.Scene(new Vector3(30f, 5f, 0f));
		object[] f = { "delayUntilSpawnerBecomesActiveInSeconds", 1f, "spawnFrequencyInSeconds", 1f, "minSpawnY", 10, "maxSpawnY", 20, "chanceOfChoppaSpawning" };
		// f ends with the chance field's name, so each call appends its own chance value. A chance
		// of 0 must never spawn.
		Component edge = Spawner(typeof(SpawnChoppas), f.Concat(new object[] { 1f, "prefabChoppa", Kind("Choppa").gameObject }).ToArray());
		Spawner(typeof(SpawnChoppasAllRelativeToPlayer), f.Concat(new object[] { 1f, "prefabChoppa", Kind("Heli").gameObject }).ToArray());
		Spawner(typeof(SpawnChoppas), f.Concat(new object[] { 0f, "prefabChoppa", Kind("Never").gameObject }).ToArray());
		Host.Seconds(10f);
		// SpawnChoppas is expected to move its own object onto the player at (30, 5).
		Assert.Equal(p.transform.position, edge.transform.position);
		Assert.Empty(Clones("Never"));
		foreach (string name in new[] { "Choppa", "Heli" })
		{
			List<GameObject> all = Clones(name);
			Assert.Equal(10, all.Count);
			// Both kinds make 10 spawns in 10 s, at x plus or minus 80. For Choppa that x is taken
			// from 0, for Heli from the player's 30. Spawns are at z 0 and y 15 to 24, the left
			// side turned 180 degrees, with a uniform scale of 0.8 to 1.2.
			float x0 = name == "Heli" ? 30f : 0f;
			Assert.Contains(all, g => g.transform.position.x == x0 - 80f);
			Assert.Contains(all, g => g.transform.position.x == x0 + 80f);
			foreach (GameObject g in all)
			{
				Vector3 at = g.transform.position, size = g.transform.localScale;
				bool left = at.x == x0 - 80f;
				Assert.True(left || at.x == x0 + 80f);
				Assert.Equal(Quaternion.Euler(0f, 0f, left ? 180f : 0f), g.transform.rotation);
				Assert.InRange(at.y, 15f, 24f);
				Assert.Equal(0f, at.z);
				Assert.InRange(size.x, 0.8f, 1.2f);
				Assert.Equal(new Vector3(size.x, size.x, size.x), size);
			}
		}
	}

	[Fact]
	public void J25_RingSpawnersPlaceCopiesEvenlyOnTheCircleUnderTheirParent()
	{
		Transform[] hubs = new Transform[4];
		Host.Build(() =>
		{
			GameObject orb = Kind("Orb").gameObject;
			for (int i = 0; i < 4; i++)
			{
				GameObject go = Level.Make("Ring", new Vector3(i, -5f, 0f));
				// Rings 0 and 1 use SpawnAround, rings 2 and 3 SpawnAroundAndRotate. Ring i makes
				// 3 + i copies at radius 2. Even rings parent to a separate Hub, and odd rings to
				// themselves.
				Component c = go.AddComponent(i < 2 ? typeof(SpawnAround) : typeof(SpawnAroundAndRotate));
				Host.Set(c, "prefab", orb);
				Host.Set(c, "amount", 3 + i);
				Host.Set(c, "offsetAmount", 2f);
				hubs[i] = i % 2 == 0 ? Level.Make("Hub", new Vector3(i * 10f, 2f, 0f)).transform : go.transform;
				if (i % 2 == 0) Host.Set(c, "parent", hubs[i]);
			}
		});
		Host.Frame();
		for (int i = 0; i < 4; i++)
		{
			Transform hub = hubs[i];
			Assert.Equal(3 + i, hub.childCount);
			for (int j = 0; j < hub.childCount; j++)
			{
				Transform t = hub.GetChild(j);
				// Copy j sits at 360 * j / n degrees from up around the parent. For ring 1 (n = 4)
				// the offsets are (0, 2), (-2, 0), (0, -2) and (2, 0). Only ring 2 is expected to
				// face its hub, and every other ring keeps identity rotation.
				Near(hub.position + Quaternion.Euler(0f, 0f, 360f * j / (3 + i)) * Vector3.up * 2f, t.position);
				if (i == 2) Near((hub.position - t.position).normalized, t.forward);
				else Assert.Equal(Quaternion.identity, t.rotation);
			}
		}
	}
}

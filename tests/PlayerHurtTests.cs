/*
 * Drives a Player through damage, death and contact with enemies and props in a scene built by
 * Scene, which PowerUpTests also reuses through P and the Enemy helper. Hit feeds damage straight
 * into Player.TakeDamage. Results are read back from the player, the static LevelControl counters
 * and private fields fetched with Host.Get. Sum totals every LevelControl counter matching a name
 * pattern, so a death test can check that exactly one counter moved.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayerHurtTests : GameTest
{
	/// <summary>
	/// Set by the most recent Scene call; PowerUpTests imports it with using static and reads the
	/// player through it.
	/// </summary>
	internal static Player P;

	/// <summary>
	/// Field overrides are written onto the prefab before Instantiate, so the instance starts with
	/// them. The more callback runs last inside the build to add extra objects. One frame is
	/// stepped after building, before the caller reads P.
	/// </summary>
	internal static void Scene(Action more = null, params object[] playerFields)
	{
		Host.Build(() =>
		{
			Level.MainCamera();
			Bullet[] b = Level.Bullets("Player");
			Level.Pool(b);
			GameObject prefab = Level.Player(b);
			// playerFields holds alternating entries: the field name at i and its value at i + 1,
			// so it needs an even count.
			for (int i = 0; i < playerFields.Length; i += 2) Host.Set(prefab.GetComponent<Player>(), (string)playerFields[i], playerFields[i + 1]);
			P = Object.Instantiate(prefab).GetComponent<Player>();
			more?.Invoke();
		});
		Host.Frame();
	}

	/// <summary>
	/// Builds a stationary GenericEnemy at the given position, with its effect prefabs, the first
	/// enemy bullet and a muzzle filled in.
	/// </summary>
	internal static GenericEnemy Enemy(Vector3 at)
	{
		return Level.Add<GenericEnemy>(Level.Body("Enemy", "Enemy", at), "isEnemyStationary", true, "bloodPrefab", Level.Prop("Blood"),
			"deathPrefab", Level.Prop("Explosion"), "gibletsPrefab", Level.Prop("Giblets"), "bulletPrefab", Level.Bullets("Enemy")[0], "muzzle", Level.Make("Muzzle", at).transform);
	}

	/// <summary>
	/// Every hit comes from the origin in direction +x; who names the killer and code selects the
	/// kind of death, as the J05 theory lays out.
	/// </summary>
	static void Hit(int damage, string who = "Nobody", int code = 0) { P.TakeDamage(Vector3.zero, Vector3.right, damage, who, code); }

	/// <summary>
	/// Adds up the public static int counters of LevelControl whose names start with prefix and end
	/// with suffix, reading each through reflection with a null target.
	/// </summary>
	static int Sum(string prefix, string suffix)
	{
		int sum = 0;
		foreach (FieldInfo f in typeof(LevelControl).GetFields())
		{
			if (f.Name.StartsWith(prefix) && f.Name.EndsWith(suffix)) sum += (int)f.GetValue(null);
		}
		return sum;
	}

	[Fact]
	public void J04_BulletsPassTheirOwnSide()
	{
		GenericEnemy enemy = null;
		// Turning "shoots" off means only the two bullets planted below can change either HP.
		Scene(() => Host.Set(enemy = Enemy(new Vector3(0f, 3f, 0f)), "shoots", false));
		int hp = P.HP, enemyHP = Host.Get<int>(enemy, "_hp");
		// The sidekick bullet starts below the player, and the enemy bullet starts above the
		// enemy, turned 180° about z. Each must pass its own side and hit the other, so player and
		// enemy each lose exactly one HP.
		Object.Instantiate(Level.Bullets("Sidekick")[0], new Vector3(0f, -1.5f, 0f), Quaternion.identity);
		Object.Instantiate(Level.Bullets("Enemy")[0], new Vector3(0f, 6f, 0f), Quaternion.Euler(0f, 0f, 180f));
		Host.Seconds(0.5f);
		Assert.Equal(hp - 1, P.HP);
		Assert.Equal(enemyHP - 1, Host.Get<int>(enemy, "_hp"));
	}

	[Fact]
	public void J05_PlayerHurtThenKilledOnce()
	{
		// Three points in skill 2, with SkillArmorPerSkillPoint set to 1, give the armor behind
		// the expected 123 after a 10-point hit.
		PlayerPrefs.SetInt("player0Skill2", 3);
		Scene(null, "SkillArmorPerSkillPoint", 1f);
		// KeyInventory's static key list gets a key here so the death can be shown to empty it.
		List<string> keys = Host.Get<List<string>>(typeof(KeyInventory), "keys");
		keys.Add("Red");
		Transform sprite = P.transform.Find("Sprite"), shadow = P.transform.Find("Shadow");
		GameObject head = Level.Make("Head", Vector3.zero, P.transform, typeof(SpriteRenderer));
		// The tagged head must stay parented to the player at death and be destroyed with it a
		// frame later.
		head.tag = "DestroyThisBodyPartOnDeath";

		Hit(10);
		Assert.Equal(123, P.HP);
		Assert.Equal(Color.red, sprite.GetComponent<SpriteRenderer>().color);
		Assert.Equal(Color.white, head.GetComponent<SpriteRenderer>().color);
		// Neither a 3-point hit nor 50-point hits may change HP while invincible, after level
		// completion or while the camera moves.
		Hit(3);
		Player.invincibilityEnabled = true;
		Hit(50);
		Player.invincibilityEnabled = false;
		LevelControl.isLevelComplete = true;
		Hit(50);
		LevelControl.isLevelComplete = false;
		Camera.main.GetComponent<CameraMovement>().IsMoving = true;
		Hit(50);
		Camera.main.GetComponent<CameraMovement>().IsMoving = false;
		Assert.Equal(123, P.HP);

		// Code 2 from "Enemy" is a rocket kill. Setting HP to 0 afterwards must not count the
		// death again or spawn a second explosion.
		Hit(500, "Enemy", 2);
		P.HP = 0;
		Assert.Equal(0, P.HP);
		Assert.Equal(1, LevelControl.playerDeathsByRocketsTotal);
		Assert.Equal(1, LevelControl.enemyRocketsKillsTotal);
		Assert.Equal("BLOWN UP BY A ROCKET", LevelControl.gameOverText);
		Assert.True(LevelControl.isGameOver);
		Assert.Single(Host.All<GameObject>().FindAll(g => g.name.StartsWith("Explosion")));
		Assert.Empty(keys);
		// At death the sprite is detached and given a Rigidbody. The player, head and shadow are
		// gone only after the next frame, and the sprite survives.
		Assert.True(sprite.parent == null);
		Assert.NotNull(sprite.GetComponent<Rigidbody>());
		Assert.True(head.transform.parent == P.transform);
		Host.Frame();
		Assert.True(P == null && head == null && shadow == null);
		Assert.False(sprite == null);
	}

	[Theory]
	[InlineData(0, "Enemy", "playerDeathsByEnemyTouchTotal", "enemyTouchedKillsTotal")]
	[InlineData(1, "Enemy", "playerDeathsByBulletTotal", "enemyBulletsKillsTotal")]
	[InlineData(3, "Enemy", "playerDeathsByGrenadesTotal", "enemyGrenadesKillsTotal")]
	[InlineData(4, "Enemy", "playerDeathsByFlamesTotal", "enemyFlamesKillsTotal")]
	[InlineData(5, "Enemy", "playerDeathsByKnifeTotal", "enemyKnifeKillsTotal")]
	[InlineData(6, "Enemy", "playerDeathsByMineTotal", null)]
	[InlineData(7, "Enemy", "playerDeathsByExplosionTotal", null)]
	[InlineData(9, "Enemy", null, null)]
	[InlineData(1, "Nobody", "playerDeathsByBulletTotal", null)]
	public void J05_DeathCountedByDamageCodeAndKiller(int code, string who, string death, string kill)
	{
		Scene();
		Hit(500, who, code);
		// Checking the sums proves no other death or kill counter moved. Code 9 counts nothing,
		// and a "Nobody" killer counts the death but no enemy kill.
		Assert.Equal(death == null ? 0 : 1, Sum("playerDeathsBy", "Total"));
		if (death != null) Assert.Equal(1, Host.Get<int>(typeof(LevelControl), death));
		Assert.Equal(kill == null ? 0 : 1, Sum("enemy", "KillsTotal"));
		if (kill != null) Assert.Equal(1, Host.Get<int>(typeof(LevelControl), kill));
		// The plain "GAME OVER" text must appear exactly when no death counter applies.
		Assert.Equal(death == null, LevelControl.gameOverText == "GAME OVER");
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void J06_TouchedEnemyOrPropTakesDamageAfterTheInterval(bool enemy)
	{
		Component target = null;
		Scene(() => target = enemy ? Enemy(new Vector3(0.8f, 0f, 0f))
			: Level.Add<Sandbag>(Level.Body("Sandbag", "Prop", new Vector3(0.8f, 0f, 0f)), "bloodPrefab", Level.Prop("Dust"), "deathPrefab", Level.Prop("Explosion")));
		// The target sits 0.8 units from the player so they touch. The first touch damage lands by
		// frame 110 and the second within 20 more frames, and HP must then hold at 1 for another
		// 100 frames.
		Host.Frames(110);
		Assert.Equal(2, Host.Get<int>(target, "_hp"));
		Host.Frames(20);
		Assert.Equal(1, Host.Get<int>(target, "_hp"));
		Host.Frames(100);
		Assert.Equal(1, Host.Get<int>(target, "_hp"));
	}
}

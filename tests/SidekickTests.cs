/*
 * Sidekick tests, plus the scene helpers that SandbagTests also uses. Scene builds a camera, HUD,
 * player bullets, a pool, a 40 by 40 grid starting at -20 and the player spawn. It runs the
 * caller's additions in the same build and then steps one frame so Player.Current exists. Kick
 * places a sidekick on the x axis and applies field pairs through Host.Set. Motion is read from
 * SimpleMotor.TargetVelocity, where the tests expect a base speed of 5.
 */
using System.Collections.Generic;
using PathologicalGames;
using Rotorz.FreeScripts;
using TileSystem;
using UnityEngine;
using Xunit;

public class SidekickTests : GameTest
{
	/// <summary>
	/// Reassigned by every Scene call, so these only hold the current test's objects after Scene
	/// has run.
	/// </summary>
	internal static TileGrid grid;
	internal static SpawnPool pool;
	internal static Player prefab;

	/// <summary>A level with the player at the origin on a 40 by 40 grid; more adds the rest.</summary>
	internal static void Scene(System.Action more)
	{
		Host.Build(() =>
		{
			Level.MainCamera();
			Level.Hud();
			Bullet[] b = Level.Bullets("Player");
			pool = Level.Pool(b);
			grid = Level.Grid(-20, -20, 40, 40);
			prefab = Level.PlayerSpawn(b).playerPrefabs[0].GetComponent<Player>();
			more();
		});
		// The extra frame lets the player spawn before tests read Player.Current.
		Host.Frame();
	}

	internal static Sidekick Kick(float x, bool prisoner, params object[] f)
	{
		Sidekick s = Level.Sidekick(new Vector3(x, 0f, 0f), prisoner);
		// f alternates field name and value and must have an even length.
		for (int i = 0; i < f.Length; i += 2) Host.Set(s, (string)f[i], f[i + 1]);
		return s;
	}

	internal static GameObject XpPrefab()
	{
		// The TextMesh is wired into xpText, so tests can read the shown text, for example "+5
		// XP", from the spawned XpNumber.
		GameObject g = Level.Make("Xp", Vector3.zero, typeof(TextMesh));
		Level.Add<XpNumber>(g, "xpText", g.GetComponent<TextMesh>());
		return Level.Prefab(g);
	}

	/// <summary>
	/// Counts every object with exactly this name. Copies made by Instantiate carry Unity's
	/// "(Clone)" suffix.
	/// </summary>
	internal static int Named(string name) { return Host.All<GameObject>().FindAll(g => g.name == name).Count; }

	static Vector2 Velocity(Sidekick s) { return s.GetComponent<SimpleMotor>().TargetVelocity; }

	static bool Navigating(Sidekick s) { return Host.Get<bool>(s, "isNavigatingToPlayer"); }

	[Fact]
	public void J14_SidekickCopiesTheLeftStick()
	{
		Sidekick s = null;
		Scene(() => s = Kick(3f, false));
		Host.SetStick("LeftStick", new Vector2(1f, 0f));
		Host.Frames(30);
		// Full right stick gives velocity (5, 0). After 30 frames (0.5 s), a sidekick starting at
		// x 3 should be near 5.5.
		Assert.Equal(new Vector2(5f, 0f), Velocity(s));
		Assert.InRange(s.transform.position.x, 5f, 6f);
		// These rapid-speed settings are static, and rate 2 doubles the velocity to 10 on the next
		// frame.
		Sidekick.rapidSpeedEnabled = true;
		Sidekick.lengthOfRapidSpeedInSeconds = 5f;
		Sidekick.adjustableSpeedRate = 2f;
		Host.Frame();
		Assert.Equal(new Vector2(10f, 0f), Velocity(s));
	}

	[Fact]
	public void J14_FarSidekickWalksAPathAroundAWallAndTeleportsOutOfIt()
	{
		Sidekick s = null;
		Scene(() =>
		{
			s = Kick(10f, false);
			// An 11-tile solid wall blocks the straight line from the sidekick to the player.
			for (int row = 15; row < 26; row++) grid.GetTile(row, 25).solid = true;
		});
		List<Vector3> path = Host.Get<List<Vector3>>(s, "_pathToPlayer");
		Assert.True(Navigating(s));
		// The computed path must avoid solid tiles and detour below y -5. After 30 frames the
		// sidekick heads for path[0] at speed 5. By 90 frames navigation has ended within 0.5 of
		// the player.
		Assert.DoesNotContain(path, p => Pathfinder.IsPointSolid(p));
		Assert.Contains(path, p => p.y < -5f);
		Host.Frames(30);
		Assert.True((Vector2)(path[0] - s.transform.position).normalized * 5f == Velocity(s));
		Assert.True(s.transform.position.y < -1f && Navigating(s));
		Host.Frames(60);
		Assert.False(Navigating(s));
		Assert.True(Vector3.Distance(s.transform.position, Player.Current.transform.position) < 0.5f);
	}

	[Fact]
	public void J14_SidekickWithNoPathTeleportsToThePlayer()
	{
		Sidekick s = null;
		// x 30 lies outside the grid, which spans -20 to 20, so no path exists. The sidekick is
		// expected at the player's position immediately, with no navigation.
		Scene(() => s = Kick(30f, false));
		Assert.False(Navigating(s));
		Assert.Equal(Player.Current.transform.position, s.transform.position);
	}

	[Fact]
	public void J14_StickCancelsNavigatingNearThePlayer()
	{
		Sidekick s = null;
		// With a preset path whose first point is (2, 10), a sidekick at (2, 0) moves straight up
		// at 5. Stick input then stops navigating but leaves both path points in the list.
		Scene(() => s = Kick(2f, false, "isNavigatingToPlayer", true, "_pathToPlayer", new List<Vector3> { new Vector3(2f, 10f, 0f), Vector3.up }));
		Assert.Equal(new Vector2(0f, 5f), Velocity(s));
		Host.SetStick("LeftStick", Vector2.right);
		Host.Frame();
		Assert.False(Navigating(s));
		Assert.Equal(2, Host.Get<List<Vector3>>(s, "_pathToPlayer").Count);
	}

	[Fact]
	public void J14_WithoutAPlayerTheSidekickWaits()
	{
		Sidekick s = null;
		// Without Scene there is no player, and the sidekick is expected not to move at all.
		Host.Build(() => { Level.MainCamera(); s = Kick(3f, false); });
		Host.Frames(10);
		Assert.Equal(new Vector3(3f, 0f, 0f), s.transform.position);
	}

	[Fact]
	public void J14_PrisonerAndSidekickAtTheExitStayPut()
	{
		Sidekick p = null, e = null;
		// A prisoner and a sidekick that has reached the exit both ignore the stick.
		Scene(() => { p = Kick(10f, true); e = Kick(-10f, false, "sidekickHasMadeItToTheExit", true); });
		Host.SetStick("LeftStick", Vector2.up);
		Host.Frames(10);
		Assert.Equal(new Vector3(10f, 0f, 0f), p.transform.position);
		Assert.Equal(new Vector3(-10f, 0f, 0f), e.transform.position);
	}

	[Fact]
	public void J15_FreeSidekickFacesTheReticuleAndFiresWithThePlayer()
	{
		Sidekick s = null, p = null;
		Scene(() => { s = Kick(3f, false); p = Kick(-3f, true); });
		Host.SetControl("Action1", true);
		Host.Frames(60);
		Transform reticule = Player.Current.ReticuleTransform;
		// Both the free sidekick and the prisoner are expected to turn their up axis toward the
		// reticule, within 1e-3.
		foreach (Sidekick k in new[] { s, p }) Assert.True(Vector2.Distance(k.transform.up, ((Vector2)(reticule.position - k.transform.position)).normalized) < 1e-3f);
		List<Bullet> shots = Host.All<Bullet>().FindAll(b => Host.Get<string>(b, "whoDidTheDamage") == "Sidekick");
		// 60 frames of held fire yield exactly two Sidekick bullets. Only the free sidekick's
		// muzzle smoke emits, 20 particles in total.
		Assert.Equal(2, shots.Count);
		Assert.Equal(20, Host.Emitted(Host.Get<ParticleSystem>(s, "muzzleSmoke")));
		Assert.Equal(0, Host.Emitted(Host.Get<ParticleSystem>(p, "muzzleSmoke")));
	}

	[Fact]
	public void J15_PooledShotgunSpawnsPelletsByTheirPooledName()
	{
		Scene(() =>
		{
			Kick(3f, false, "isBulletPrefabsPooled", true, "weaponType", WeaponType.Shotgun);
			Transform pellet = Level.Bullets("Sidekick")[2].transform;
			pellet.gameObject.name = "ShotgunPellet (Pooled)";
			// The pooled pellet prefab, index 2 of the sidekick bullets, is renamed with "
			// (Pooled)" and appended to the pool's held prefabs. One frame of shotgun fire then
			// spawns three clones by that name and counts three bullets fired.
			pool.heldPrefabs = new List<Transform>(pool.heldPrefabs) { pellet }.ToArray();
		});
		Host.SetControl("Action1", true);
		Host.Frame();
		Assert.Equal(3, Named("ShotgunPellet (Pooled)(Clone)"));
		Assert.Equal(3, LevelControl.sidekickBulletsFiredTotal);
	}

	[Fact]
	public void J15_SkillFiveRaisesHpOnceAndTheMeterShowsHp()
	{
		PlayerPrefs.SetInt("player0Skill5", 2);
		Sidekick s = null;
		Transform bar = null;
		Scene(() =>
		{
			Host.Set(prefab, "SkillValorPerSkillPoint", 0.125f);
			bar = Level.Make("Bar", Vector3.zero, Level.Make("Meter", Vector3.zero).transform).transform;
			s = Kick(3f, false, "showHealthMeter", true, "healthMeterGameObject", bar.gameObject);
		});
		Host.Frames(10);
		// Two points in skill 5 at 0.125 each lift HP from the 10 seen in other tests to 12, and
		// it stays 12 after 10 frames. Taking 3 leaves 9 of 12, so the bar's x scale is 0.75.
		Assert.Equal(12, s.HP);
		Assert.Equal(12, s.maxHP);
		s.TakeDamage(Vector3.zero, Vector3.zero, 3);
		Host.Frame();
		Assert.Equal(0.75f, bar.localScale.x);
	}

	/// <summary>
	/// rescuer 0 is the player, 1 a free sidekick and 2 another prisoner. With Easy at 25 the
	/// expected XP is 25, 50, 75 and 100 for difficulties 1, 0, 3 and 4.
	/// </summary>
	[Theory]
	[InlineData(0, 3, 75)]
	[InlineData(1, 4, 100)]
	[InlineData(2, 1, 25)]
	[InlineData(0, 0, 50)]
	public void J16_TouchFreesAPrisonerOnce(int rescuer, int difficulty, int xp)
	{
		PlayerPrefs.SetInt("difficulty", difficulty);
		Sidekick p = null, f = null;
		GameObject meter = null;
		Scene(() =>
		{
			meter = Level.Make("Meter", Vector3.zero);
			p = Kick(2f, true, "XpGainFreeSidekickEasy", 25, "healthMeterGameObject", Level.Make("Bar", Vector3.zero, meter.transform));
			if (rescuer > 0) f = Kick(-2f, rescuer == 2, "XpGainFreeSidekickEasy", 25);
		});
		GameObject gun = Host.Get<GameObject>(p, "sidekickGunGameObject");
		Assert.False(gun.activeSelf || meter.activeSelf || p.sidekickIsFree);
		// Layer 18 is expected while imprisoned, and 11 once freed.
		Assert.Equal(18, p.gameObject.layer);
		Transform toucher = rescuer == 0 ? Player.Current.transform : f.transform;
		// A prisoner rescuer must be freed first by the player standing on it. That counts as its
		// own rescue, which is why rescues is 2 in that case.
		if (rescuer == 2)
		{
			Player.Current.transform.position = toucher.position;
			Host.Frame();
		}
		// Touching twice checks that a prisoner is freed, and pays out, only once.
		for (int i = 0; i < 2; i++)
		{
			toucher.position = p.transform.position;
			Host.Frame();
			toucher.position = new Vector3(-2f, 3f, 0f);
			Host.Frame();
		}
		int rescues = rescuer == 2 ? 2 : 1;
		Assert.True(gun.activeSelf && meter.activeSelf && p.sidekickIsFree);
		Assert.Equal(11, p.gameObject.layer);
		Assert.Equal(rescues, LevelControl.rescueTotal);
		Assert.Equal(rescues * xp, LevelControl.xpTotal);
		Assert.Equal(rescues, Named("Freed(Clone)"));
	}

	[Fact]
	public void J17_SidekickKilledLosesXpAndEndsTheGame()
	{
		PlayerPrefs.SetInt("difficulty", 3);
		LevelControl.xpTotal = 100;
		Sidekick s = null;
		Bullet rocket = null;
		Scene(() =>
		{
			s = Kick(3f, false, "gameIsOverIfThisSidekickDies", true, "XpLossDeadSidekickHard", 30, "ShowXpNumberPrefab", true, "xpNumberPrefab", XpPrefab());
			Level.Make("Exit", Vector3.zero, typeof(LevelControlPlaceScriptOnTouchToWinObject));
			rocket = Level.Bullets("Enemy")[4];
			Host.Set(rocket, "damageInflicted", 20);
		});
		// Difficulty 3 selects XpLossDeadSidekickHard. Taking 4 leaves 6 of 10, plays the hurt
		// sound and tints red. The 20-damage rocket then kills the sidekick, taking XP from 100 to
		// 70, showing "-30 XP", ending the game and counting one rocket death and kill.
		s.TakeDamage(Vector3.zero, Vector3.zero, 4, "Enemy", 1);
		Assert.Equal(6, s.HP);
		Assert.True(Host.Get<AudioSource>(s, "hurtSource").isPlaying);
		Assert.Equal(Color.red, s.GetComponentInChildren<SpriteRenderer>().color);
		Object.Instantiate(rocket, s.transform.position, Quaternion.identity);
		Host.Frame();
		Assert.True(s == null);
		Assert.Equal(70, LevelControl.xpTotal);
		Assert.Equal("-30 XP", Host.Get<TextMesh>(Host.All<XpNumber>()[0], "xpText").text);
		Assert.True(LevelControl.isGameOver);
		Assert.Equal(1, LevelControl.sidekickDeathsByRocketsTotal);
		Assert.Equal(1, LevelControl.enemyRocketsKillsTotal);
		Assert.Equal(1, Named("Explosion(Clone)"));
	}

	static int Sum(string prefix)
	{
		int n = 0;
		// Adds every int-valued LevelControl field whose name starts with prefix. This checks that
		// exactly one counter in a family moved, not just the expected one.
		foreach (System.Reflection.FieldInfo f in typeof(LevelControl).GetFields())
		{
			if (f.Name.StartsWith(prefix) && f.GetValue(null) is int v) n += v;
		}
		return n;
	}

	/// <summary>
	/// code picks the death counter. Rows with a null kill use "Player" as attacker, so no enemy
	/// kill counter may move. Difficulties 1 to 4 lose 1 to 4 XP, and 0 loses the Medium 2.
	/// </summary>
	[Theory]
	[InlineData(0, 4, "sidekickDeathsByEnemyTouchTotal", "enemyTouchedKillsTotal")]
	[InlineData(1, 1, "sidekickDeathsByBulletTotal", "enemyBulletsKillsTotal")]
	[InlineData(1, 2, "sidekickDeathsByBulletTotal", null)]
	[InlineData(2, 0, "sidekickDeathsByRocketsTotal", "enemyRocketsKillsTotal")]
	[InlineData(3, 3, "sidekickDeathsByGrenadesTotal", "enemyGrenadesKillsTotal")]
	[InlineData(4, 4, "sidekickDeathsByFlamesTotal", "enemyFlamesKillsTotal")]
	[InlineData(5, 4, "sidekickDeathsByKnifeTotal", "enemyKnifeKillsTotal")]
	[InlineData(6, 4, "sidekickDeathsByMineTotal", null)]
	[InlineData(7, 4, "sidekickDeathsByExplosionTotal", null)]
	public void J17_DeathCountedByCodeAndXpLostByDifficulty(int code, int difficulty, string death, string kill)
	{
		PlayerPrefs.SetInt("difficulty", difficulty);
		Sidekick s = null;
		Scene(() => s = Kick(3f, false, "XpLossDeadSidekickEasy", 1, "XpLossDeadSidekickMedium", 2, "XpLossDeadSidekickHard", 3, "XpLossDeadSidekickImpossible", 4));
		// Two lethal hits check that the death, XP loss and kill are recorded only once.
		s.TakeDamage(Vector3.zero, Vector3.zero, 10, kill == null ? "Player" : "Enemy", code);
		s.TakeDamage(Vector3.zero, Vector3.zero, 10, kill == null ? "Player" : "Enemy", code);
		Assert.Equal(difficulty == 0 ? -2 : -difficulty, LevelControl.xpTotal);
		Assert.Equal(1, Host.Get<int>(typeof(LevelControl), death));
		Assert.Equal(1, Sum("sidekickDeaths"));
		Assert.Equal(kill == null ? 0 : 1, Sum("enemy"));
		if (kill != null) Assert.Equal(1, Host.Get<int>(typeof(LevelControl), kill));
	}

	[Fact]
	public void J17_HitsAreIgnoredWhileInvincibleLevelCompleteOrCameraMoving()
	{
		Sidekick s = null;
		Scene(() => s = Kick(3f, false));
		CameraMovement camera = Camera.main.GetComponent<CameraMovement>();
		Player.invincibilityEnabled = true;
		s.TakeDamage(Vector3.zero, Vector3.zero, 1);
		Player.invincibilityEnabled = false;
		LevelControl.isLevelComplete = true;
		s.TakeDamage(Vector3.zero, Vector3.zero, 1);
		LevelControl.isLevelComplete = false;
		camera.IsMoving = true;
		s.TakeDamage(Vector3.zero, Vector3.zero, 1);
		// Invincibility, level completion and a moving camera each block the hit entirely, with no
		// HP loss and no blood. Once all three are cleared, a hit of 1 takes HP from 10 to 9.
		Assert.Equal(10, s.HP);
		Assert.Equal(0, Named("Blood(Clone)"));
		camera.IsMoving = false;
		s.TakeDamage(Vector3.zero, Vector3.zero, 1);
		Assert.Equal(9, s.HP);
	}
}

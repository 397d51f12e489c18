/*
 * Spawns a Player through SpawnPlayerOnStartLevel and checks selection, saved skills, difficulty,
 * aiming, movement and firing. Spawn builds a camera that does not follow, a HUD, a pooled set of
 * player bullets and three player prefabs. Their moveSpeed values of 5, 6 and 7 show which prefab
 * was spawned. Spawn then steps one frame and returns Player.Current. Preferences and controls are
 * set before Spawn so that first frame already sees them, and results are read from the player,
 * the HUD texts, Player statics and LevelControl counters.
 */
using System.Linq;
using Rotorz.FreeScripts;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	/// <summary>
	/// Set by Spawn; its sprite must be hidden once a player has spawned.
	/// </summary>
	SpawnPlayerOnStartLevel spawner;
	HUD hud;

	[Fact]
	public void J01_SpawnsTheSavedPlayerAsPLAYER()
	{
		// Selection 1 picks the second prefab, giving moveSpeed 6 and the name "Bo"; the clone
		// must be renamed PLAYER and be the only Player.
		PlayerPrefs.SetInt("playerSelected", 1);
		PlayerPrefs.SetInt("player1Rank", 7);
		Player p = Spawn(WeaponType.Shotgun);
		Assert.Same(p.gameObject, GameObject.Find("PLAYER"));
		Assert.Single(Host.All<Player>());
		Assert.Equal(6f, Host.Get<float>(p, "moveSpeed"));
		Assert.Equal("Bo", Text("playerNameText"));
		Assert.Equal("7", Text("playerRankText"));
		Assert.Equal(WeaponType.Shotgun, p.weaponType);
		Assert.Equal(WeaponType.Shotgun, Player.currentWeaponType);
		Assert.False(spawner.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void J01_RandomChoiceIgnoresSavedSelectionAndWeapon()
	{
		// Reseeding with 5 makes the spawner's own draw equal pick, provided it draws
		// Random.Range(0, 3) first under that seed.
		Random.InitState(5);
		int pick = Random.Range(0, 3);
		Random.InitState(5);
		// The saved selection differs from pick, and the rank is saved for pick. A name, speed and
		// rank matching pick therefore show the saved choice was ignored; the Shotgun argument is
		// ignored too, leaving Gun.
		PlayerPrefs.SetInt("playerSelected", (pick + 1) % 3);
		PlayerPrefs.SetInt("player" + pick + "Rank", 4);
		Player p = Spawn(WeaponType.Shotgun, true);
		Assert.Equal("PLAYER", p.name);
		Assert.Equal(5f + pick, Host.Get<float>(p, "moveSpeed"));
		Assert.Equal(new[] { "Ann", "Bo", "Cy" }[pick], Text("playerNameText"));
		Assert.Equal("4", Text("playerRankText"));
		Assert.Equal(WeaponType.Gun, Player.currentWeaponType);
		Assert.False(spawner.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void J02_SelectedPlayersSkillKeysGiveBonuses()
	{
		PlayerPrefs.SetInt("playerSelected", 2);
		PlayerPrefs.SetInt("difficulty", 2);
		PlayerPrefs.SetInt("player0Skill1", 9);
		// All five skills of player 2 get three points; player 0's skill 1 entry must not count
		// for the selected player 2.
		for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt("player2Skill" + i, 3);
		Player p = Spawn(WeaponType.Gun, false, "startingHP", 105, "SkillHpPerSkillPoint", 10,
			"SkillArmorPerSkillPoint", 0.5f, "SkillDamagePerSkillPoint", 1.5f, "SkillValorPerSkillPoint", 0.25f);
		// Three points at 0.25 valor give 0.75, and three at 1.5 damage give 4.5, which must be
		// stored as 4. A 10-point hit then costs only 9 HP because of the armor bonus.
		Assert.Equal(175, p.HP);
		Assert.Equal(175, Player.maxHP);
		Assert.Equal(4, Player.playerSkill4TotalBonusForBullets);
		Assert.Equal(0.75f, Player.playerSkill5TotalBonusForSidekicks);
		Assert.True(Player.playerBonusesHaveBeenSetup);
		p.TakeDamage(Vector3.zero, Vector3.zero, 10);
		Assert.Equal(166, p.HP);
	}

	[Theory]
	[InlineData(1, 168)]
	[InlineData(3, 94)]
	[InlineData(4, 63)]
	[InlineData(0, 136)]
	public void J02_HpAndMaxHpByDifficulty(int difficulty, int hp)
	{
		// Difficulty 0 writes no key, so that row checks the HP used when no difficulty is saved.
		if (difficulty > 0) PlayerPrefs.SetInt("difficulty", difficulty);
		Assert.Equal(hp, Spawn(WeaponType.Gun, false, "startingHP", 105).HP);
		Assert.Equal(hp, Player.maxHP);
	}

	[Fact]
	public void J02_SavePlayerPrefsWritesFirstRunDefaults()
	{
		PlayerPrefs.SetInt("highestLevel", 4);
		// On a first run with only highestLevel saved, SavePlayerPrefs reads it, writes the
		// default difficulty, unlocks player 0 and adds a selection.
		Level.Make("Prefs", Vector3.zero, typeof(SavePlayerPrefs));
		Host.Frame();
		Assert.Equal(4, SavePlayerPrefs.currentHighestlevel);
		Assert.Equal(2, PlayerPrefs.GetInt("difficulty"));
		Assert.Equal(1, PlayerPrefs.GetInt("player0Unlocked"));
		Assert.True(PlayerPrefs.HasKey("playerSelected"));
		// With difficulty and playerSelected already saved, their values must stay, and
		// player0Unlocked must not be written.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("difficulty", 3);
		PlayerPrefs.SetInt("playerSelected", 1);
		Level.Make("Prefs", Vector3.zero, typeof(SavePlayerPrefs));
		Host.Frame();
		Assert.Equal(3, PlayerPrefs.GetInt("difficulty"));
		Assert.Equal(1, PlayerPrefs.GetInt("playerSelected"));
		Assert.False(PlayerPrefs.HasKey("player0Unlocked"));
	}

	[Fact]
	public void J03_LeftStickMovesAndMouseAims()
	{
		// Mouse (480, 360) puts the reticule at (10/3, 2.5), whose length is 25/6. Dividing gives
		// the direction (0.8, 0.6), which becomes the player's up, and the line's far end lies 8
		// units along it at (6.4, 4.8).
		Host.SetMouse(new Vector3(480f, 360f, 0f));
		Host.SetStick("LeftStick", new Vector2(0.4f, 0f));
		Player p = Spawn();
		Transform t = p.transform, r = p.ReticuleTransform;
		Assert.Equal(Vector3.zero, t.position);
		Near(new Vector3(10f / 3f, 2.5f, -1f), r.position);
		Near(new Vector3(0.8f, 0.6f, 0f), t.up);
		Host.Frame();
		Near(new Vector3(6.4f, 4.8f, 0f), p.GetComponent<LineRenderer>().GetPosition(1));
		// Full right stick for 30 frames must carry the player to x = 140/60, while up keeps
		// pointing at the reticule with z ignored.
		Host.SetStick("LeftStick", new Vector2(1f, 0f));
		Host.Frames(30);
		Near(new Vector3(140f / 60f, 0f, 0f), t.position);
		Vector3 aim = r.position - t.position;
		aim.z = 0f;
		Near(aim.normalized, t.up);
		// With rapid speed at rate 2, the motor's target velocity is the first prefab's moveSpeed
		// of 5 times 2.
		Player.rapidSpeedEnabled = true;
		Player.adjustableSpeedRate = 2f;
		Player.lengthOfRapidSpeedInSeconds = 9f;
		Host.Frame();
		Near(new Vector2(10f, 0f), p.GetComponent<SimpleMotor>().TargetVelocity);
	}

	[Fact]
	public void J03_ReticuleClampedAndMovedByRightStick()
	{
		// A far-right mouse puts the reticule at its clamped position (14, 0). Moving the mouse
		// alone does not move it back, and a 0.3 right stick leaves it unchanged as well.
		Host.SetMouse(new Vector3(6400f, 240f, 0f));
		Transform r = Spawn(WeaponType.Gun, false, "gunKickBack", 0f).ReticuleTransform;
		Near(new Vector3(14f, 0f, -1f), r.position);
		Host.SetMouse(new Vector3(480f, 360f, 0f));
		Host.SetStick("RightStick", new Vector2(0f, 0.3f));
		Host.Frame();
		Near(new Vector3(14f, 0f, -1f), r.position);
		// Full up stick puts the reticule 4 units from the player along the direction of (14,
		// 5/3); subtracting Vector3.forward gives the z of -1.
		Host.SetStick("RightStick", new Vector2(0f, 1f));
		Host.Frame();
		Near((Vector3)(new Vector2(14f, 5f / 3f).normalized * 4f) - Vector3.forward, r.position);
		// The reticule returns to the mouse position (10/3, 2.5) only once the Mouse X axis
		// reports motion.
		Host.SetAxis("Mouse X", 1f);
		Host.Frame();
		Near(new Vector3(10f / 3f, 2.5f, -1f), r.position);
	}

	[Theory]
	[InlineData(WeaponType.Gun, "Bullet", 1, 1, "playerBulletsFiredTotal")]
	[InlineData(WeaponType.MachineGun, "MachineGunBullet", 1, 1, "playerBulletsFiredTotal")]
	[InlineData(WeaponType.Shotgun, "ShotgunPellet", 3, 3, "playerBulletsFiredTotal")]
	[InlineData(WeaponType.SuperShotgun, "SuperShotgunPellet", 5, 5, "playerBulletsFiredTotal")]
	[InlineData(WeaponType.RocketLauncher, "Rocket", 1, 1, "playerRocketsFiredTotal")]
	[InlineData(WeaponType.Flamethrower, "Flame", 1, 1, "playerFlamesFiredTotal")]
	[InlineData(WeaponType.Grenade, "Grenade", 1, 1, "playerGrenadesThrownTotal")]
	[InlineData(WeaponType.Lightning, "Lightning", 1, 1, null)]
	[InlineData(WeaponType.Knife, "Knife", 1, 0, "playerKnifeStabsTotal")]
	[InlineData(WeaponType.Chainsaw, "Chainsaw", 1, 0, null)]
	public void J04_EachWeaponSpawnsItsProjectiles(WeaponType weapon, string name, int count, int pooled, string stat)
	{
		// Holding Action1 before spawning makes the weapon fire on the first frame. The test
		// expects count projectiles at distinct positions, and only the named counter may rise, by
		// count.
		Host.SetControl("Action1", true);
		Spawn(weapon);
		Bullet[] shots = Host.All<Bullet>().ToArray();
		Assert.Equal(count, shots.Length);
		Assert.All(shots, b => Assert.Equal(name + "(Clone)", b.name));
		Assert.Equal(count, shots.Select(b => b.transform.position).Distinct().Count());
		foreach (string s in new[] { "playerBulletsFiredTotal", "playerRocketsFiredTotal", "playerFlamesFiredTotal", "playerGrenadesThrownTotal", "playerKnifeStabsTotal" })
		{
			Assert.Equal(s == stat ? count : 0, Host.Get<int>(typeof(LevelControl), s));
		}
		// After release and 1.2 s, the given number of projectiles must be inactive; knife and
		// chainsaw expect none.
		Host.SetControl("Action1", false);
		Host.Seconds(1.2f);
		Assert.Equal(pooled, Host.All<Bullet>().Count(b => !b.gameObject.activeSelf));
	}

	[Fact]
	public void J04_FireIntervalWithSkillBonusAndRapidFire()
	{
		// Three points in skill 3 at 0.05 per point shorten the fire interval, so holding the
		// trigger for 59 frames fires 3 bullets.
		PlayerPrefs.SetInt("player0Skill3", 3);
		Host.SetControl("RightTrigger", true);
		Spawn(WeaponType.Gun, false, "SkillFireRatePerSkillPoint", 0.05f);
		Host.Frames(59);
		Assert.Equal(3, LevelControl.playerBulletsFiredTotal);
		Host.SetControl("RightTrigger", false);
		// Rapid fire at rate 2 is switched on during a 30-frame pause, and 60 more frames of
		// trigger must then add 5 bullets.
		Player.rapidFireEnabled = true;
		Player.adjustableFireRate = 2f;
		Player.lengthOfRapidFireInSeconds = 9f;
		Host.Frames(30);
		Host.SetControl("RightTrigger", true);
		Host.Frames(60);
		Assert.Equal(8, LevelControl.playerBulletsFiredTotal);
	}

	Player Spawn(WeaponType weapon = WeaponType.Gun, bool random = false, params object[] fields)
	{
		Host.Build(() =>
		{
			Host.Set(Level.MainCamera().GetComponent<CameraController>(), "followPlayer", false);
			hud = Level.Hud();
			Bullet[] bullets = Level.Bullets("Player");
			Level.Pool(bullets);
			Transform[] prefabs = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				prefabs[i] = Level.Player(bullets).transform;
				Player player = prefabs[i].GetComponent<Player>();
				// Each prefab gets moveSpeed 5 + i so the spawned one can be told apart; the extra
				// name and value pairs go onto all three.
				Host.Set(player, "moveSpeed", 5f + i);
				for (int f = 0; f < fields.Length; f += 2) Host.Set(player, (string)fields[f], fields[f + 1]);
			}
			spawner = Level.Add<SpawnPlayerOnStartLevel>(Level.Make("Player Spawn", Vector3.zero, typeof(SpriteRenderer)),
				"playerPrefabs", prefabs, "playerNames", new[] { "Ann", "Bo", "Cy" }, "_weaponType", weapon, "chooseRandomPlayer", random);
		});
		Host.Frame();
		// Player.Current is the player the spawner created during that frame.
		return Player.Current;
	}

	string Text(string field) { return Host.Get<TextMesh>(hud, field).text; }

	/// <summary>
	/// Two vectors count as equal when their difference is shorter than 0.001; the message shows
	/// both on failure.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual); }
}

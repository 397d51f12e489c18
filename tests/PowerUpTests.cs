/*
 * Tests timed and instant power-ups on the player and sidekicks, along with the HUD and weapon
 * models that follow Player.currentWeaponType. Most tests build a scene through the imported
 * PlayerHurtTests.Scene and reach the player through P. Grant switches on every timed effect in a
 * type's static fields with a one-second length, and On reads one flag back. Take drops a pickup
 * on an actor and steps a frame; it returns true when Unity reports the pickup destroyed, so false
 * means the pickup was refused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static PlayerHurtTests;

public class PowerUpTests : GameTest
{
	/// <summary>
	/// These names build the static field names: "RapidSpeed" gives rapidSpeedEnabled and
	/// lengthOfRapidSpeedInSeconds.
	/// </summary>
	static readonly string[] timed = { "RapidSpeed", "RapidFire", "Invincibility", "PlayerScale", "ChangeWeapon" };

	static void Grant(Type type)
	{
		foreach (string t in timed)
		{
			// Only the first letter is lowered to form the flag name; On uses the same rule.
			Host.Set(type, char.ToLower(t[0]) + t.Substring(1) + "Enabled", true);
			Host.Set(type, "lengthOf" + t + "InSeconds", 1f);
		}
		// Rates and scale of 2 differ from the defaults of 1 that the later checks expect
		// restored.
		Host.Set(type, "adjustableSpeedRate", 2f);
		Host.Set(type, "adjustableFireRate", 2f);
		Host.Set(type, "newPlayerScale", 2f);
	}

	static bool On(Type type, string t) { return Host.Get<bool>(type, char.ToLower(t[0]) + t.Substring(1) + "Enabled"); }

	static bool Take<T>(Component actor, params object[] fields) where T : PowerUp
	{
		T pickup = null;
		// The pickup is built at the actor's position so the two overlap on the first frame;
		// fields are passed on to Level.PowerUp as name and value pairs.
		Host.Build(() => pickup = Level.PowerUp<T>(actor.transform.position, fields));
		Host.Frame();
		// A destroyed Unity object compares equal to null, so true means the pickup was consumed.
		return pickup == null;
	}

	/// <summary>
	/// Counts every object whose name starts with name, so clones whose names begin with it are
	/// included.
	/// </summary>
	static int Count(string name) { return Host.All<GameObject>().FindAll(g => g.name.StartsWith(name)).Count; }

	[Fact]
	public void J07_TimedPowerUpsRunOutAndRestoreDefaults()
	{
		Sidekick[] s = new Sidekick[2];
		Scene(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				// Both sidekicks use MachineGun, matching the player's weaponType override, so
				// MachineGun is the weapon every actor must return to.
				s[i] = Level.Sidekick(new Vector3(4f * i - 2f, 0f, 0f), false);
				s[i].weaponType = WeaponType.MachineGun;
			}
			// The Bubble is tagged Damager, and the test expects it removed when invincibility
			// ends.
			Level.Make("Bubble", Vector3.zero).tag = "Damager";
		}, "weaponType", WeaponType.MachineGun);
		Grant(typeof(Player));
		Grant(typeof(Sidekick));
		// Shotgun is set for the player and both sidekicks so the end of the weapon change can be
		// seen undoing it.
		Player.currentWeaponType = WeaponType.Shotgun;
		foreach (Sidekick k in s) Host.Set(k, "currentWeaponType", WeaponType.Shotgun);
		// Effects must still be on after 45 frames and all off after 70 frames, around the
		// one-second length. Lengths then return to 5 for speed and fire and to 0 for
		// invincibility and weapon change.
		Host.Frames(45);
		foreach (string t in timed) Assert.True(On(typeof(Player), t) && On(typeof(Sidekick), t));
		Assert.True(P.transform.localScale == new Vector3(2f, 2f, 1f) && Array.TrueForAll(s, k => k.transform.localScale == P.transform.localScale));
		Assert.Equal(WeaponType.Shotgun, Player.currentWeaponType);

		Host.Frames(25);
		foreach (string t in timed) Assert.False(On(typeof(Player), t) || On(typeof(Sidekick), t));
		Assert.Equal(1f, Player.adjustableSpeedRate);
		Assert.Equal(1f, Player.adjustableFireRate);
		Assert.Equal(1f, Sidekick.adjustableSpeedRate);
		Assert.Equal(1f, Sidekick.adjustableFireRate);
		Assert.Equal(5f, Player.lengthOfRapidSpeedInSeconds);
		Assert.Equal(5f, Player.lengthOfRapidFireInSeconds);
		Assert.Equal(0f, Player.lengthOfInvincibilityInSeconds);
		Assert.Equal(0f, Player.lengthOfChangeWeaponInSeconds);
		Assert.True(P.transform.localScale == Vector3.one && Array.TrueForAll(s, k => k.transform.localScale == Vector3.one));
		Assert.Equal(WeaponType.MachineGun, Player.currentWeaponType);
		Assert.All(s, k => Assert.Equal(WeaponType.MachineGun, Host.Get<WeaponType>(k, "currentWeaponType")));
		Assert.Equal(0, Count("Bubble"));
	}

	[Fact]
	public void J07_ResetTheThingsClearsPowerUpsAndKeys()
	{
		// No scene is built, because ResetTheThings works on the static flags and key list alone;
		// PlayerScale is not among the checked flags.
		Grant(typeof(Player));
		List<string> keys = Host.Get<List<string>>(typeof(KeyInventory), "keys");
		keys.Add("Red");
		Host.Build(() => Level.Make("Reset", Vector3.zero, typeof(ResetTheThings)));
		Host.Frame();
		foreach (string t in new[] { "RapidSpeed", "RapidFire", "Invincibility", "ChangeWeapon" })
		{
			Assert.False(On(typeof(Player), t));
			Assert.Equal(0f, Host.Get<float>(typeof(Player), "lengthOf" + t + "InSeconds"));
		}
		Assert.Empty(keys);
	}

	[Fact]
	public void J08_PlayerPicksUpTimedPowerUpsUnlessAlreadyOn()
	{
		Scene();
		GameObject damager = Level.Prop("Damager");
		// A second speed pickup is refused while speed is on and leaves the rate at 1.5; rapid
		// fire below behaves the same way.
		Assert.True(Take<PowerUpSpeed>(P, "_lengthOfPowerupInSeconds", 3f, "_speedRateMultiplier", 1.5f));
		Assert.True(Player.rapidSpeedEnabled);
		Assert.Equal(1.5f, Player.adjustableSpeedRate);
		Assert.Equal(3f, Player.lengthOfRapidSpeedInSeconds);
		Assert.False(Take<PowerUpSpeed>(P, "_speedRateMultiplier", 3f));
		Assert.Equal(1.5f, Player.adjustableSpeedRate);

		Assert.True(Take<PowerUpRapidFire>(P, "_lengthOfPowerupInSeconds", 3f, "_fireRateMultiplier", 4f));
		Assert.True(Player.rapidFireEnabled);
		Assert.Equal(4f, Player.adjustableFireRate);
		Assert.Equal(3f, Player.lengthOfRapidFireInSeconds);
		Assert.False(Take<PowerUpRapidFire>(P, "_fireRateMultiplier", 8f));
		Assert.Equal(4f, Player.adjustableFireRate);

		// While invincible, a second offensive pickup or a plain invincibility pickup is refused,
		// and no extra damager appears. Once the flag is cleared, plain invincibility is taken
		// with its 2 s length.
		Assert.True(Take<PowerUpOffensiveInvincibility>(P, "_lengthOfPowerupInSeconds", 3f, "_damagerPrefab", damager));
		Assert.True(Player.invincibilityEnabled);
		Assert.Equal(3f, Player.lengthOfInvincibilityInSeconds);
		Assert.False(Take<PowerUpOffensiveInvincibility>(P, "_damagerPrefab", damager));
		Assert.False(Take<PowerUpInvincibility>(P, "_lengthOfPowerupInSeconds", 2f));
		Assert.Equal(1, Count("Damager"));
		Player.invincibilityEnabled = false;
		Assert.True(Take<PowerUpInvincibility>(P, "_lengthOfPowerupInSeconds", 2f));
		Assert.True(Player.invincibilityEnabled);
		Assert.Equal(2f, Player.lengthOfInvincibilityInSeconds);

		// Scale pickups are accepted even while scaling is active; the later 3 replaces 2 on x and
		// y, with z left at 1.
		Assert.True(Take<PowerUpScalePlayer>(P, "_lengthOfPowerupInSeconds", 3f, "_newPlayerScale", 2f));
		Assert.True(Take<PowerUpScalePlayer>(P, "_lengthOfPowerupInSeconds", 3f, "_newPlayerScale", 3f));
		Assert.True(P.transform.localScale == new Vector3(3f, 3f, 1f));
		Assert.Equal(3f, Player.lengthOfPlayerScaleInSeconds);
		// Shuriken is taken without any timer check and adds one more damager.
		Assert.True(Take<PowerUpShuriken>(P, "_damagerPrefab", damager));
		Assert.Equal(2, Count("Damager"));
	}

	[Theory]
	[InlineData(1, 160, 123)]
	[InlineData(2, 130, 91)]
	[InlineData(3, 90, 50)]
	[InlineData(4, 60, 18)]
	public void J08_HealthPickupScaledByDifficultyRefusedAtFullHealth(int difficulty, int max, int healed)
	{
		PlayerPrefs.SetInt("difficulty", difficulty);
		Scene();
		// At full health the pickup is refused. After 50 damage, a 10-point heal gives the
		// difficulty's healed value, and a 100-point heal stops at its maximum.
		Assert.False(Take<PowerUpMoreHealth>(P, "_hitPointsToAdd", 10));
		P.TakeDamage(Vector3.zero, Vector3.zero, 50);
		Assert.True(Take<PowerUpMoreHealth>(P, "_hitPointsToAdd", 10));
		Assert.Equal(healed, P.HP);
		Assert.True(Take<PowerUpMoreHealth>(P, "_hitPointsToAdd", 100));
		Assert.Equal(max, P.HP);
	}

	[Fact]
	public void J08_SidekickHealsAndKillAllKillsTaggedEnemies()
	{
		Sidekick s = null;
		GenericEnemy enemy = null;
		GameObject dummy = null;
		PlayerPrefs.SetInt("difficulty", 1);
		Scene(() =>
		{
			s = Level.Sidekick(new Vector3(3f, 0f, 0f), false);
			enemy = Enemy(new Vector3(-3f, 3f, 0f));
			dummy = Level.Body("Dummy", "Enemy", new Vector3(3f, -3f, 0f));
		});
		// The sidekick follows the same rule: refused at full, then 5 damage and a 3-point heal
		// leave 8 HP.
		Assert.False(Take<PowerUpMoreHealth>(s, "_hitPointsToAdd", 3));
		s.TakeDamage(Vector3.zero, Vector3.zero, 5);
		Assert.True(Take<PowerUpMoreHealth>(s, "_hitPointsToAdd", 3));
		Assert.Equal(8, s.HP);
		// The bare dummy body cannot take the kill-all pickup, but the player can. The
		// GenericEnemy is gone a frame later while the dummy survives.
		Assert.False(Take<PowerUpKillAllEnemies>(dummy.transform));
		Assert.True(Take<PowerUpKillAllEnemies>(P));
		Host.Frame();
		Assert.True(enemy == null);
		Assert.False(dummy == null);
	}

	[Fact]
	public void J09_WeaponChangeShowsItsIconAndAShrinkingMeter()
	{
		// The first five objects are the four icons and the holder; the sixth is the meter, whose
		// x scale tracks the time left.
		GameObject[] ui = new GameObject[6];
		string[] fields = { "shotgunIconGameObject", "rocketLauncherIconGameObject", "flamethrowerIconGameObject", "grenadeIconGameObject", "powerUpHolderGameObject", "powerUpMeterGameObject" };
		Scene(() =>
		{
			PowerUpHUDWeapon hud = Level.Add<PowerUpHUDWeapon>(Level.Make("HUD", Vector3.zero));
			for (int i = 0; i < ui.Length; i++) Host.Set(hud, fields[i], ui[i] = Level.Make(fields[i], Vector3.zero));
		});
		bool[] lit() => Array.ConvertAll(ui[..5], g => g.activeSelf);
		Assert.DoesNotContain(true, lit());
		Player.currentWeaponType = WeaponType.Shotgun;
		Player.lengthOfChangeWeaponInSeconds = 2f;
		Player.changeWeaponEnabled = true;
		// After 30 frames of a 2 s change, the Shotgun icon and holder are lit, and the meter's x
		// scale must sit near 0.75.
		Host.Frames(30);
		Assert.Equal(new[] { true, false, false, false, true }, lit());
		Assert.InRange(ui[5].transform.localScale.x, 0.74f, 0.77f);
		// Switching weapons mid-effect swaps the icon on the next frame. After 2 s all icons hide,
		// and the weapon falls back to Gun.
		Player.currentWeaponType = WeaponType.RocketLauncher;
		Host.Frame();
		Assert.Equal(new[] { false, true, false, false, true }, lit());
		Host.Seconds(2f);
		Assert.DoesNotContain(true, lit());
		Assert.Equal(WeaponType.Gun, Player.currentWeaponType);
		// Lightning has no icon, so only the holder lights.
		Player.currentWeaponType = WeaponType.Lightning;
		Player.lengthOfChangeWeaponInSeconds = 2f;
		Player.changeWeaponEnabled = true;
		Host.Frame();
		Assert.Equal(new[] { false, false, false, false, true }, lit());
	}

	[Fact]
	public void J09_OnlyTheCurrentWeaponModelShows()
	{
		GameObject[] models = new GameObject[10];
		Player.currentWeaponType = WeaponType.Shotgun;
		Host.Build(() =>
		{
			HideShowPlayerWeapons weapons = Level.Add<HideShowPlayerWeapons>(Level.Make("Weapons", Vector3.zero));
			// Each field is "weapon" plus the enum name for values 0 to 9, so Shotgun maps to
			// index 2 and Knife to 8.
			for (int i = 0; i < models.Length; i++) Host.Set(weapons, "weapon" + (WeaponType)i, models[i] = Level.Make("Model", Vector3.zero));
		});
		void only(int k)
		{
			for (int i = 0; i < models.Length; i++) Assert.Equal(i == k, models[i].activeSelf);
		}
		only(2);
		Player.currentWeaponType = WeaponType.Knife;
		Host.Frame();
		only(8);
		// A model hidden from outside stays hidden while the weapon is unchanged, and an unknown
		// weapon value hides even a model switched back on.
		models[8].SetActive(false);
		Host.Frames(2);
		only(-1);
		Player.currentWeaponType = (WeaponType)99;
		models[0].SetActive(true);
		Host.Frame();
		only(-1);
	}

	[Fact]
	public void J09_PlayerSpriteFlickersWhileInvincible()
	{
		Scene();
		SpriteRenderer sprite = P.transform.Find("Sprite").GetComponent<SpriteRenderer>();
		// The fader goes on the sprite before invincibility is taken. Over 12 frames, red must
		// swing below 0.2 and above 0.8 while green stays 1, and the colour must be white again
		// once the second has passed.
		sprite.gameObject.AddComponent<PowerUpInvincibilityColorFader>();
		Assert.True(Take<PowerUpInvincibility>(P, "_lengthOfPowerupInSeconds", 1f));
		float least = 1f, most = 0f;
		for (int i = 0; i < 12; i++)
		{
			Host.Frame();
			Assert.Equal(1f, sprite.color.g);
			least = Mathf.Min(least, sprite.color.r);
			most = Mathf.Max(most, sprite.color.r);
		}
		Assert.True(least < 0.2f && most > 0.8f);
		Host.Seconds(1f);
		Assert.Equal(Color.white, sprite.color);
	}
}

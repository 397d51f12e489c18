/*
 * Exercises Sandbag through its public TakeDamage and reads private state such as _hp through
 * Host.Get. Bag reuses SidekickTests.Scene, so every sandbag stands in a level with a player, pool
 * and grid, and its field pairs are applied inside the same build. Spawned effects, drops and XP
 * numbers are checked by counting objects with Unity's "(Clone)" suffix. The tests expect a new
 * sandbag to start with 2 hp.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SandbagTests : GameTest
{
	static Sandbag Bag(params object[] f)
	{
		Sandbag s = null;
		SidekickTests.Scene(() =>
		{
			s = Level.Add<Sandbag>(Level.Body("Sandbag", "Prop", new Vector3(3f, 0f, 0f)), "bloodPrefab", Level.Prop("Dust"), "deathPrefab", Level.Prop("Explosion"));
			// f alternates field name and value, so it must have an even length.
			for (int i = 0; i < f.Length; i += 2) Host.Set(s, (string)f[i], f[i + 1]);
		});
		return s;
	}

	static int HP(Sandbag s) { return Host.Get<int>(s, "_hp"); }

	static int Named(string name) { return SidekickTests.Named(name); }

	[Fact]
	public void J18_SandbagTakesDamageSoundsTheAlarmAndDiesForXp()
	{
		Sandbag s = Bag("EarnXpOnDeath", true, "XpPlayerMedium", 5, "ShowXpNumberPrefabOnDeath", true, "xpNumberPrefab", SidekickTests.XpPrefab(),
			"soundAlarmWhenHit", true, "soundAlarmPrefab", Level.Prop("Alarm"));
		SpriteRenderer sprite = s.GetComponentInChildren<SpriteRenderer>();
		s.TakeDamage(Vector3.zero, Vector3.zero, 1, "Player", 1);
		// A first hit of 1 leaves 1 of 2 hp, raises the alarm once, bleeds one Dust and tints the
		// sprite red. The following hit of 5 kills it, awarding XpPlayerMedium 5 and spawning one
		// Explosion.
		Assert.Equal(1, HP(s));
		Assert.True(s.thisSandbagHasAlreadyBeenAlarmed);
		Assert.Equal(1, Named("Dust(Clone)"));
		Assert.Equal(1, Named("Alarm(Clone)"));
		Assert.Equal(Color.red, sprite.color);
		s.TakeDamage(Vector3.zero, Vector3.zero, 5, "Player", 1);
		Host.Frame();
		Assert.True(s == null);
		Assert.Equal(5, LevelControl.xpTotal);
		Assert.Equal("+5 XP", Host.Get<TextMesh>(Host.All<XpNumber>()[0], "xpText").text);
		Assert.Equal(1, Named("Explosion(Clone)"));
		Assert.True(sprite == null);
	}

	[Fact]
	public void J18_IndestructibleSilentSandbagBleedsButKeepsItsHp()
	{
		Sandbag s = Bag("isIndestructible", true);
		s.TakeDamage(Vector3.zero, Vector3.zero, 5, "Player", 1);
		Host.Frame();
		// Indestructible keeps the full 2 hp after a hit of 5. It still bleeds, but without
		// soundAlarmWhenHit it raises no alarm.
		Assert.Equal(2, HP(s));
		Assert.False(s.thisSandbagHasAlreadyBeenAlarmed);
		Assert.Equal(1, Named("Dust(Clone)"));
	}

	/// <summary>
	/// Player rows map difficulty 1, 3 and 4 to the Easy, Hard and Impossible values, and Sidekick
	/// rows follow the same mapping. Difficulty 0 is expected to pay the Medium value, the same as
	/// 2. An Enemy attacker earns nothing and shows no XP number.
	/// </summary>
	[Theory]
	[InlineData("Player", 4, 40)]
	[InlineData("Player", 3, 30)]
	[InlineData("Player", 1, 10)]
	[InlineData("Player", 0, 20)]
	[InlineData("Sidekick", 4, 4)]
	[InlineData("Sidekick", 3, 3)]
	[InlineData("Sidekick", 1, 1)]
	[InlineData("Sidekick", 2, 2)]
	[InlineData("Enemy", 3, 0)]
	public void J18_XpByAttackerAndDifficulty(string who, int difficulty, int xp)
	{
		PlayerPrefs.SetInt("difficulty", difficulty);
		Sandbag s = Bag("EarnXpOnDeath", true, "ShowXpNumberPrefabOnDeath", true, "xpNumberPrefab", SidekickTests.XpPrefab(),
			"XpPlayerEasy", 10, "XpPlayerMedium", 20, "XpPlayerHard", 30, "XpPlayerImpossible", 40,
			"XpSidekickEasy", 1, "XpSidekickMedium", 2, "XpSidekickHard", 3, "XpSidekickImpossible", 4);
		// The first hit of 2 already kills. The second hit checks that a dead sandbag does not pay
		// XP again.
		s.TakeDamage(Vector3.zero, Vector3.zero, 2, who, 1);
		s.TakeDamage(Vector3.zero, Vector3.zero, 2, who, 1);
		Assert.Equal(xp, LevelControl.xpTotal);
		Assert.Equal(xp > 0 ? 1 : 0, Host.All<XpNumber>().Count);
	}

	[Theory]
	[InlineData(false, 100, "Coin(Clone)")]
	[InlineData(false, 0, null)]
	[InlineData(true, 100, "Gem")]
	[InlineData(true, 0, null)]
	public void J18_DropsOnDeathByChance(bool fromList, int chance, string drop)
	{
		Sandbag s = Bag("dropItemOnDeath", !fromList, "dropRandomItemOnDeath", fromList, fromList ? "chanceToDropRandomItemOnDeath" : "chanceToDropItemOnDeath", chance,
			"dropItemOnDeathPrefab", Level.Prop("Coin"), "dropRandomItemsOnDeathPrefab", new[] { Level.Prop("Gem1"), Level.Prop("Gem2") });
		s.TakeDamage(Vector3.zero, Vector3.zero, 2);
		Host.Frame();
		// A null drop maps to the prefix "-", which no object name starts with, so the expected
		// count is 0. The "Gem" prefix accepts a clone of either Gem1 or Gem2.
		List<GameObject> drops = Host.All<GameObject>().FindAll(g => g.name.StartsWith(drop ?? "-"));
		Assert.Equal(drop == null ? 0 : 1, drops.Count);
	}

	[Fact]
	public void J18_BodyPartsFlyLooseAndFade()
	{
		Sandbag s = Bag("leaveDeadBodyBehind", true, "bodyPartsDisappearAfterSomeTime", true);
		for (int i = 0; i < 4; i++) Level.Make("Part", Vector3.zero, s.transform, typeof(SpriteRenderer));
		List<SpriteRenderer> parts = new List<SpriteRenderer>(s.GetComponentsInChildren<SpriteRenderer>());
		s.TakeDamage(Vector3.zero, Vector3.right, 2);
		Host.Frame();
		// Four SpriteRenderer parts are added, and the sandbag's own renderers are also collected.
		// After death the Shadow is expected to be destroyed. Between one and four parts survive,
		// each detached, red, with a Rigidbody and a fade timer.
		Assert.True(parts.Find(p => p.name == "Shadow") == null);
		parts.RemoveAll(p => p == null);
		Assert.InRange(parts.Count, 1, 4);
		Assert.All(parts, p => Assert.True(p.transform.parent == null && p.color == Color.red && p.GetComponent<Rigidbody>() && p.GetComponent<DestroyBodyPartsAfterSomeRandomTimeOut>()));
	}

	[Fact]
	public void J18_DropsItemsAfterSomeTimeOnceOrRepeatedly()
	{
		Bag("dropItemAfterSomeTime", true, "secondsItemInSeconds", 1f, "dropItemAfterSomeTimePrefab", Level.Prop("Ammo"));
		Host.Build(() => Level.Add<Sandbag>(Level.Body("Sandbag", "Prop", new Vector3(-3f, 0f, 0f)), "dropItemAfterSomeTime", true, "repeatDropingItem", true,
			"secondsItemInSeconds", 1f, "dropItemAfterSomeTimePrefab", Level.Prop("Cash")));
		// At 0.95 s nothing has dropped yet. By 2.15 s the one-shot sandbag has dropped one Ammo,
		// while the repeating one has dropped Cash at 1 s and again at 2 s.
		Host.Seconds(0.95f);
		Assert.Equal(0, Named("Ammo(Clone)"));
		Host.Seconds(1.2f);
		Assert.Equal(1, Named("Ammo(Clone)"));
		Assert.Equal(2, Named("Cash(Clone)"));
	}

	[Fact]
	public void J18_TouchHurtsThePlayerOnlyAfterTheInterval()
	{
		Sandbag s = Bag("isIndestructible", true);
		Player p = Player.Current;
		int hp = p.HP;
		s.transform.position = p.transform.position;
		// Standing on the player costs nothing through 1.9 s, and exactly 1 hp by 2.1 s.
		Host.Seconds(1.9f);
		Assert.Equal(hp, p.HP);
		Host.Seconds(0.2f);
		Assert.Equal(hp - 1, p.HP);
	}
}

// The start: plays Unity's part as host. It registers the two scenes, loads "Boot" (which loads
// the level), plays a few seconds with scripted input and prints the level's statistics.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main()
	{
		Host.AddScene("Boot", Level.Boot);
		Host.AddScene("KickAss-Levels", Level.KickAssLevels);
		SceneManager.LoadScene("Boot");
		Host.Frames(3);

		// walk right over the speed pickup to the prisoner
		Host.SetStick("LeftStick", new Vector2(1f, 0f));
		Host.Seconds(0.4f);
		Host.SetStick("LeftStick", Vector2.zero);
		Host.Seconds(0.5f);

		// aim at the enemy, then at the sandbag, firing with the right stick
		AimAndFire(GameObject.FindWithTag("Enemy"), 3f);
		AimAndFire(GameObject.Find("Sandbag"), 3f);

		Console.WriteLine("Shots fired by the player: " + LevelControl.playerBulletsFiredTotal);
		Console.WriteLine("Enemies killed by bullets: " + LevelControl.enemyDeathsByBulletTotal
			+ " (player " + LevelControl.playerBulletsKillsTotal + ", sidekick " + LevelControl.sidekickBulletsKillsTotal + ")");
		Console.WriteLine("Prisoners rescued: " + LevelControl.rescueTotal);
		Console.WriteLine("XP: " + LevelControl.xpTotal);
		Console.WriteLine("Player HP: " + Player.Current.HP + " of " + Player.maxHP);
	}

	static void AimAndFire(GameObject target, float seconds)
	{
		for (int frame = 0; frame < seconds * 60 && target != null; frame++)
		{
			Host.SetStick("RightStick", (Vector2)(target.transform.position - Player.Current.transform.position).normalized);
			Host.Frame();
		}
		Host.SetStick("RightStick", Vector2.zero);
	}
}

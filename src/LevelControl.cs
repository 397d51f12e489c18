/*
 * Keeps the level's flags and statistics in static fields, so they are shared by all scripts and
 * do not depend on any one LevelControl instance. Game over takes two calls in order:
 * SetGameOverText picks a line from a damage code, then GameOver raises the flag and logs that
 * line. IncrementXPTotal adds a given amount, and every other method adds one to its counter.
 * Nothing here resets the values, so they persist across scene loads for the life of the process.
 */
using UnityEngine;

/// <summary>
/// The level's statistics: one counter per event, kept in statics so every script can count
/// without a reference.
/// </summary>
public class LevelControl : MonoBehaviour {

	public static bool isLevelComplete = false;
	/// <summary>
	/// Set by GameOver and cleared nowhere in this class.
	/// </summary>
	public static bool isGameOver = false;
	/// <summary>
	/// Empty until SetGameOverText runs, so GameOver logs whatever this holds at that moment.
	/// </summary>
	public static string gameOverText = "";

	/// <summary>
	/// The sum of every amount passed to IncrementXPTotal.
	/// </summary>
	public static int xpTotal;
	/// <summary>
	/// Named by who acted (enemy, player or sidekick), then by weapon or cause, in alphabetical
	/// order with killTotal and rescueTotal among them. Each counter has one Increment method
	/// below.
	/// </summary>
	public static int enemyBulletsFiredTotal;
	public static int enemyBulletsKillsTotal;
	public static int enemyDeathsByBulletTotal;
	public static int enemyDeathsByExplosionTotal;
	public static int enemyDeathsByFlamesTotal;
	public static int enemyDeathsByGrenadesTotal;
	public static int enemyDeathsByKnifeTotal;
	public static int enemyDeathsByMineTotal;
	public static int enemyDeathsByRocketsTotal;
	public static int enemyFlamesFiredTotal;
	public static int enemyFlamesKillsTotal;
	public static int enemyGrenadesKillsTotal;
	public static int enemyGrenadesThrownTotal;
	public static int enemyKnifeKillsTotal;
	public static int enemyKnifeStabsTotal;
	public static int enemyRocketsFiredTotal;
	public static int enemyRocketsKillsTotal;
	public static int enemyTouchedKillsTotal;
	public static int killTotal;
	public static int playerBulletsFiredTotal;
	public static int playerBulletsKillsTotal;
	public static int playerDeathsByBulletTotal;
	public static int playerDeathsByEnemyTouchTotal;
	public static int playerDeathsByExplosionTotal;
	public static int playerDeathsByFlamesTotal;
	public static int playerDeathsByGrenadesTotal;
	public static int playerDeathsByKnifeTotal;
	public static int playerDeathsByMineTotal;
	public static int playerDeathsByRocketsTotal;
	public static int playerFlamesFiredTotal;
	public static int playerFlamesKillsTotal;
	public static int playerGrenadesKillsTotal;
	public static int playerGrenadesThrownTotal;
	public static int playerKnifeKillsTotal;
	public static int playerKnifeStabsTotal;
	public static int playerRocketsFiredTotal;
	public static int playerRocketsKillsTotal;
	/// <summary>
	/// Program prints this as the number of prisoners rescued.
	/// </summary>
	public static int rescueTotal;
	public static int sidekickBulletsFiredTotal;
	public static int sidekickBulletsKillsTotal;
	public static int sidekickDeathsByBulletTotal;
	public static int sidekickDeathsByEnemyTouchTotal;
	public static int sidekickDeathsByExplosionTotal;
	public static int sidekickDeathsByFlamesTotal;
	public static int sidekickDeathsByGrenadesTotal;
	public static int sidekickDeathsByKnifeTotal;
	public static int sidekickDeathsByMineTotal;
	public static int sidekickDeathsByRocketsTotal;
	public static int sidekickFlamesFiredTotal;
	public static int sidekickFlamesKillsTotal;
	public static int sidekickGrenadesKillsTotal;
	public static int sidekickGrenadesThrownTotal;
	public static int sidekickKnifeKillsTotal;
	public static int sidekickRocketsFiredTotal;
	public static int sidekickRocketsKillsTotal;

	// Game-over lines by damage code: 0 touch, 1 bullet, 2 rocket, 3 grenade, 4 flames, 5 knife,
	// 6 mine, 7 explosion.
	private static readonly string[] gameOverTexts = {
		"TOUCHED TO DEATH",
		"SHOT DEAD",
		"BLOWN UP BY A ROCKET",
		"BLOWN UP BY A GRENADE",
		"BURNED TO A CRISP",
		"STABBED TO DEATH",
		"STEPPED ON A MINE",
		"CAUGHT IN AN EXPLOSION"
	};

	/// <summary>
	/// Call SetGameOverText first. Each call sets the flag again and logs again. For example, after
	/// SetGameOverText(4) it logs "GAME OVER: BURNED TO A CRISP".
	/// </summary>
	public static void GameOver() {
		isGameOver = true;
		Debug.Log("GAME OVER: " + gameOverText);
	}

	/// <summary>
	/// Valid codes run from 0 to 7 and index gameOverTexts directly. For example, 3 gives "BLOWN UP
	/// BY A GRENADE", while 8 or -1 fall back to "GAME OVER". The default 0 from Damageable picks
	/// "TOUCHED TO DEATH".
	/// </summary>
	public static void SetGameOverText(int whatTypeOfBullet) {
		if (whatTypeOfBullet >= 0 && whatTypeOfBullet < gameOverTexts.Length) {
			gameOverText = gameOverTexts[whatTypeOfBullet];
		} else {
			gameOverText = "GAME OVER";
		}
	}

	/// <summary>
	/// Adds xp as given, so a negative amount lowers the total.
	/// </summary>
	public static void IncrementXPTotal(int xp) {
		xpTotal += xp;
	}

	/// <summary>
	/// From here down, each method adds exactly one per call and never lowers its counter.
	/// </summary>
	public static void IncrementEnemyBulletsFiredTotal() {
		enemyBulletsFiredTotal++;
	}

	public static void IncrementEnemyBulletsKillsTotal() {
		enemyBulletsKillsTotal++;
	}

	public static void IncrementEnemyDeathsByBulletTotal() {
		enemyDeathsByBulletTotal++;
	}

	public static void IncrementEnemyDeathsByExplosionTotal() {
		enemyDeathsByExplosionTotal++;
	}

	public static void IncrementEnemyDeathsByFlamesTotal() {
		enemyDeathsByFlamesTotal++;
	}

	public static void IncrementEnemyDeathsByGrenadesTotal() {
		enemyDeathsByGrenadesTotal++;
	}

	public static void IncrementEnemyDeathsByKnifeTotal() {
		enemyDeathsByKnifeTotal++;
	}

	public static void IncrementEnemyDeathsByMineTotal() {
		enemyDeathsByMineTotal++;
	}

	public static void IncrementEnemyDeathsByRocketsTotal() {
		enemyDeathsByRocketsTotal++;
	}

	public static void IncrementEnemyFlamesFiredTotal() {
		enemyFlamesFiredTotal++;
	}

	public static void IncrementEnemyFlamesKillsTotal() {
		enemyFlamesKillsTotal++;
	}

	public static void IncrementEnemyGrenadesKillsTotal() {
		enemyGrenadesKillsTotal++;
	}

	public static void IncrementEnemyGrenadesThrownTotal() {
		enemyGrenadesThrownTotal++;
	}

	public static void IncrementEnemyKnifeKillsTotal() {
		enemyKnifeKillsTotal++;
	}

	public static void IncrementEnemyKnifeStabsTotal() {
		enemyKnifeStabsTotal++;
	}

	public static void IncrementEnemyRocketsFiredTotal() {
		enemyRocketsFiredTotal++;
	}

	public static void IncrementEnemyRocketsKillsTotal() {
		enemyRocketsKillsTotal++;
	}

	public static void IncrementEnemyTouchedKillsTotal() {
		enemyTouchedKillsTotal++;
	}

	/// <summary>
	/// No other method here calls this, so killTotal counts only its own direct calls and does not
	/// follow the per-cause counters.
	/// </summary>
	public static void IncrementKillTotal() {
		killTotal++;
	}

	public static void IncrementPlayerBulletsFiredTotal() {
		playerBulletsFiredTotal++;
	}

	public static void IncrementPlayerBulletsKillsTotal() {
		playerBulletsKillsTotal++;
	}

	public static void IncrementPlayerDeathsByBulletTotal() {
		playerDeathsByBulletTotal++;
	}

	public static void IncrementPlayerDeathsByEnemyTouchTotal() {
		playerDeathsByEnemyTouchTotal++;
	}

	public static void IncrementPlayerDeathsByExplosionTotal() {
		playerDeathsByExplosionTotal++;
	}

	public static void IncrementPlayerDeathsByFlamesTotal() {
		playerDeathsByFlamesTotal++;
	}

	public static void IncrementPlayerDeathsByGrenadesTotal() {
		playerDeathsByGrenadesTotal++;
	}

	public static void IncrementPlayerDeathsByKnifeTotal() {
		playerDeathsByKnifeTotal++;
	}

	public static void IncrementPlayerDeathsByMineTotal() {
		playerDeathsByMineTotal++;
	}

	public static void IncrementPlayerDeathsByRocketsTotal() {
		playerDeathsByRocketsTotal++;
	}

	public static void IncrementPlayerFlamesFiredTotal() {
		playerFlamesFiredTotal++;
	}

	public static void IncrementPlayerFlamesKillsTotal() {
		playerFlamesKillsTotal++;
	}

	public static void IncrementPlayerGrenadesKillsTotal() {
		playerGrenadesKillsTotal++;
	}

	public static void IncrementPlayerGrenadesThrownTotal() {
		playerGrenadesThrownTotal++;
	}

	public static void IncrementPlayerKnifeKillsTotal() {
		playerKnifeKillsTotal++;
	}

	public static void IncrementPlayerKnifeStabsTotal() {
		playerKnifeStabsTotal++;
	}

	public static void IncrementPlayerRocketsFiredTotal() {
		playerRocketsFiredTotal++;
	}

	public static void IncrementPlayerRocketsKillsTotal() {
		playerRocketsKillsTotal++;
	}

	public static void IncrementRescueTotal() {
		rescueTotal++;
	}

	public static void IncrementSidekickBulletsFiredTotal() {
		sidekickBulletsFiredTotal++;
	}

	public static void IncrementSidekickBulletsKillsTotal() {
		sidekickBulletsKillsTotal++;
	}

	/// <summary>
	/// The sidekick death counters use the same causes as the player's: bullet, enemy touch,
	/// explosion, flames, grenades, knife, mine and rockets.
	/// </summary>
	public static void IncrementSidekickDeathsByBulletTotal() {
		sidekickDeathsByBulletTotal++;
	}

	public static void IncrementSidekickDeathsByEnemyTouchTotal() {
		sidekickDeathsByEnemyTouchTotal++;
	}

	public static void IncrementSidekickDeathsByExplosionTotal() {
		sidekickDeathsByExplosionTotal++;
	}

	public static void IncrementSidekickDeathsByFlamesTotal() {
		sidekickDeathsByFlamesTotal++;
	}

	public static void IncrementSidekickDeathsByGrenadesTotal() {
		sidekickDeathsByGrenadesTotal++;
	}

	public static void IncrementSidekickDeathsByKnifeTotal() {
		sidekickDeathsByKnifeTotal++;
	}

	public static void IncrementSidekickDeathsByMineTotal() {
		sidekickDeathsByMineTotal++;
	}

	public static void IncrementSidekickDeathsByRocketsTotal() {
		sidekickDeathsByRocketsTotal++;
	}

	public static void IncrementSidekickFlamesFiredTotal() {
		sidekickFlamesFiredTotal++;
	}

	public static void IncrementSidekickFlamesKillsTotal() {
		sidekickFlamesKillsTotal++;
	}

	public static void IncrementSidekickGrenadesKillsTotal() {
		sidekickGrenadesKillsTotal++;
	}

	public static void IncrementSidekickGrenadesThrownTotal() {
		sidekickGrenadesThrownTotal++;
	}

	public static void IncrementSidekickKnifeKillsTotal() {
		sidekickKnifeKillsTotal++;
	}

	public static void IncrementSidekickRocketsFiredTotal() {
		sidekickRocketsFiredTotal++;
	}

	/// <summary>
	/// To add a statistic, add a static field in its alphabetical place above and a matching method
	/// like these.
	/// </summary>
	public static void IncrementSidekickRocketsKillsTotal() {
		sidekickRocketsKillsTotal++;
	}
}

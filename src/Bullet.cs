using UnityEngine;

/// <summary>
/// The projectile of every weapon: it flies along its up and hurts the first Damageable it
/// touches that is not on the side of whoever fired it, then it is gone. The player and the
/// sidekicks are one side, the enemies the other.
/// </summary>
public class Bullet : MonoBehaviour {

	[SerializeField] protected float speed = 20f;
	[SerializeField] protected int damageInflicted = 1;
	/// <summary>
	/// "Player", "Sidekick" or "Enemy"; objects tagged as that side are not hit.
	/// </summary>
	[SerializeField] protected string whoDidTheDamage = "Player";
	/// <summary>
	/// Damage code: 1 bullet, 2 rocket, 3 grenade, 4 flames, 5 knife, 6 mine, 7 explosion.
	/// </summary>
	[SerializeField] protected int whatTypeOfBullet = 1;

	private void Update() {
		transform.position += transform.up * speed * Time.deltaTime;
	}

	private void OnTriggerEnter(Collider other) {
		Damageable damageable = other.GetComponent<Damageable>();
		bool sameSide = whoDidTheDamage == "Enemy" ? other.CompareTag("Enemy") : other.CompareTag("Player") || other.CompareTag("Sidekick");
		if (damageable == null || sameSide) {
			return;
		}
		int damage = damageInflicted;
		if (whoDidTheDamage == "Player") {
			damage += Player.playerSkill4TotalBonusForBullets;
		}
		damageable.TakeDamage(transform.position, transform.up * speed, damage, whoDidTheDamage, whatTypeOfBullet);
		Destroy(gameObject);
	}
}

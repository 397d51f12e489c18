using UnityEngine;

// A shard of armour that soaks up hits until its hit points run out.
public class ArmorShardDamager : MonoBehaviour, Damageable {

	[SerializeField] protected int hitPoints = 1;

	public void TakeDamage(Vector3 position, Vector3 velocity, int damageReceived, string whoDidTheDamage = "Nobody", int whatTypeOfBullet = 0) {
		hitPoints -= damageReceived;
		if (hitPoints <= 0) {
			Destroy(gameObject);
		}
	}
}

using UnityEngine;

/// <summary>
/// Anything that bullets, touches and explosions can hurt.
/// </summary>
public interface Damageable {
	void TakeDamage(Vector3 position, Vector3 velocity, int damageReceived, string whoDidTheDamage = "Nobody", int whatTypeOfBullet = 0);
}

/*
 * On player pickup, calls Die on every object tagged "Enemy" that carries a GenericEnemy
 * component.
 */
using UnityEngine;

public sealed class PowerUpKillAllEnemies : PowerUp
{
	
    #region protected methods

    protected override bool OnActorCollect(GameObject actor)
    {
        if (actor.CompareTag("Player"))
        {
            return OnPlayerCollect(actor);
        }
        return false;
    }

    #endregion

    #region private methods

    private bool OnPlayerCollect(GameObject actor)
    {
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			foreach (GameObject enemyGameObject in enemies)
			{
				GenericEnemy genericEnemy = enemyGameObject.GetComponent<GenericEnemy>();
				// Tagged objects without the component are skipped.
				if (genericEnemy != null)
				{
					genericEnemy.Die();
				}
			}
        // Returns true even when no enemy was found or killed.
        return true;
    }

    #endregion
}

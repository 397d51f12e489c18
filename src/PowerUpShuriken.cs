/*
 * On player pickup, creates one copy of the damager prefab one unit lower on z than the pickup.
 */
using UnityEngine;
using UnityEngine.Serialization;

public sealed class PowerUpShuriken : PowerUp
{
    #region serialized fields
    [SerializeField]
    [FormerlySerializedAs("damagerPrefab")]
    private GameObject _damagerPrefab;
    #endregion

    #region public properties
    #region DamagerPrefab
	public GameObject DamagerPrefab
	{
		get { return _damagerPrefab; }
		set { _damagerPrefab = value; }
	}
	#endregion

    #endregion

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
		
        // No limit or active check, so each accepted pickup adds another copy; DamagerPrefab must
        // be assigned or Instantiate throws.
        Instantiate(DamagerPrefab, transform.position - Vector3.forward, Quaternion.identity);
        return true;
    }

    #endregion
}

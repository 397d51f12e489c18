/*
 * On player pickup, creates a damager prefab one unit lower on z than the pickup and sets the
 * Player invincibility flag and duration; objects not tagged "Player" are ignored.
 */
using UnityEngine;
using UnityEngine.Serialization;

public sealed class PowerUpOffensiveInvincibility : PowerUp
{
    #region serialized fields

    [SerializeField]
    [FormerlySerializedAs("LengthOfPowerupInSeconds")]
    private float _lengthOfPowerupInSeconds;

    /// <summary>
    /// Must be assigned; Instantiate is called with it on every accepted pickup.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("damagerPrefab")]
    private GameObject _damagerPrefab;

    #endregion

    #region public properties
    #region LengthOfPowerupInSeconds

	public float LengthOfPowerupInSeconds
	{
		get { return _lengthOfPowerupInSeconds; }
		set { _lengthOfPowerupInSeconds = value; }
	}
	#endregion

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
        // Checked before spawning, so while invincibility is already on no damager is created, the
        // duration is not extended and false is returned.
        if (Player.invincibilityEnabled)
        {
            return false;
        }

        Instantiate(DamagerPrefab, transform.position - Vector3.forward, Quaternion.identity);
        Player.invincibilityEnabled = true;
        Player.lengthOfInvincibilityInSeconds = LengthOfPowerupInSeconds;
        return true;
    }

    #endregion
}

/*
 * Grants the player timed invincibility on pickup by writing Player statics; objects not tagged
 * "Player" are ignored.
 */
using UnityEngine;
using UnityEngine.Serialization;

public sealed class PowerUpInvincibility : PowerUp
{
    #region serialized fields

    /// <summary>
    /// FormerlySerializedAs lets values saved under the name LengthOfPowerupInSeconds load into
    /// this field.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("LengthOfPowerupInSeconds")]
    private float _lengthOfPowerupInSeconds;

    #endregion

    #region public properties

    #region LengthOfPowerupInSeconds
	public float LengthOfPowerupInSeconds
	{
		get { return _lengthOfPowerupInSeconds; }
		set { _lengthOfPowerupInSeconds = value; }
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
        // A pickup while invincibility is already on returns false and neither extends nor
        // restarts it.
        if (Player.invincibilityEnabled)
        {
            return false;
        }

        Player.invincibilityEnabled = true;
        Player.lengthOfInvincibilityInSeconds = LengthOfPowerupInSeconds;
        return true;
    }

    #endregion
}

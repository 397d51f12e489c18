/*
 * Turns on rapid fire for the player on pickup by copying a fire-rate multiplier and a duration
 * into Player statics; objects not tagged "Player" are ignored.
 */
using UnityEngine;
using UnityEngine.Serialization;

public sealed class PowerUpRapidFire : PowerUp
{

	#region serialized fields

	[SerializeField]
    [FormerlySerializedAs("LengthOfPowerupInSeconds")]
    private float _lengthOfPowerupInSeconds;

    [SerializeField]
    [FormerlySerializedAs("fireRateMultiplier")]
    private float _fireRateMultiplier = 2f;
    #endregion

    #region public properties
    #region fireRateMultiplier
    public float FireRateMultiplier
	{
		get { return _fireRateMultiplier; }
		set { _fireRateMultiplier = value; }
	}
	#endregion
		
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
        // While rapid fire is active a new pickup returns false, so neither the multiplier nor the
        // duration is replaced or extended.
        if (Player.rapidFireEnabled)
        {
            return false;
        }

        Player.rapidFireEnabled = true;
        
        Player.adjustableFireRate = FireRateMultiplier;
        Player.lengthOfRapidFireInSeconds = LengthOfPowerupInSeconds;
        return true;
    }

    #endregion
}

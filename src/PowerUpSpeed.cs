using UnityEngine;
using UnityEngine.Serialization;

public sealed class PowerUpSpeed : PowerUp
{
    #region serialized fields

    [SerializeField]
    [FormerlySerializedAs("LengthOfPowerupInSeconds")]
    private float _lengthOfPowerupInSeconds;
    
    [SerializeField]
    [FormerlySerializedAs("speedRateMultiplier")]
    private float _speedRateMultiplier = 2f;
    #endregion

    #region public properties
    #region speedRateMultiplier
	public float SpeedRateMultiplier
	{
		get { return _speedRateMultiplier; }
		set { _speedRateMultiplier = value; }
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
        if (Player.rapidSpeedEnabled)
        {
            return false;
        }

        Player.rapidSpeedEnabled = true;
        Player.adjustableSpeedRate = SpeedRateMultiplier;
        Player.lengthOfRapidSpeedInSeconds = LengthOfPowerupInSeconds;
        return true;
    }

    #endregion
}

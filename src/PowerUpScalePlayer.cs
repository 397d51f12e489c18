/*
 * Scales the player for a time on pickup by writing a target scale, a duration and a cleared
 * elapsed counter into Player statics.
 */
using UnityEngine;
using UnityEngine.Serialization;

public sealed class PowerUpScalePlayer : PowerUp
{
    #region serialized fields

    [SerializeField]
    [FormerlySerializedAs("LengthOfPowerupInSeconds")]
    private float _lengthOfPowerupInSeconds;

    [SerializeField]
    [FormerlySerializedAs("newPlayerScale")]
    private float _newPlayerScale = 1.5f;
    #endregion

    #region public properties

    #region NewPlayerScale
	public float NewPlayerScale
	{
		get { return _newPlayerScale; }
		set { _newPlayerScale = value; }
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
		// There is no active-check here: a pickup during an active scale effect resets the elapsed
		// counter to 0, overwrites scale and length, and always returns true.
		Player.playerScaleEnabled = true;
		Player.secondsSincePlayerScaleBegan = 0;
		Player.newPlayerScale = NewPlayerScale;
		Player.lengthOfPlayerScaleInSeconds = LengthOfPowerupInSeconds;
		return true;
	}

	#endregion
}

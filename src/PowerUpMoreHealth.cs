/*
 * Heals whoever picks it up. A player gets the base amount scaled by the difficulty stored in
 * PlayerPrefs, a sidekick gets the base amount unscaled, and both are capped at their maximum HP.
 * A pickup at full health returns false.
 */
using UnityEngine;
using UnityEngine.Serialization;

public sealed class PowerUpMoreHealth : PowerUp
{
    #region serialized fields

    [SerializeField]
    [FormerlySerializedAs("hitPointsToAdd")]
    private int _hitPointsToAdd = 1;
    
    /// <summary>
    /// Read from PlayerPrefs on each player pickup; 4 picks the Impossible factor, 3 Hard, 1 Easy,
    /// and any other value, including 0 for a missing key, Medium.
    /// </summary>
    private int currentDifficulty;
    private float HitPointModifier;
    private float HitPointsToAddEasy = 1.3f;
    private float HitPointsToAddMedium = 1.15f;
    private float HitPointsToAddHard = 1f;
    private float HitPointsToAddImpossible = 0.85f;
    #endregion

    #region public properties

    #region HitPointsToAdd

	public int HitPointsToAdd
	{
		get { return _hitPointsToAdd; }
		set { _hitPointsToAdd = value; }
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
        else if (actor.CompareTag("Sidekick"))
        {
            return OnSidekickCollect(actor);
        }

        return false;
    }

    #endregion

    #region private methods

    private bool OnPlayerCollect(GameObject actor)
    {
        if (Player.Current.HP >= Player.maxHP)
        {
            return false;
        }

        currentDifficulty = PlayerPrefs.GetInt("difficulty");

        if (currentDifficulty == 4)
        {
            HitPointModifier = HitPointsToAddImpossible;

        }
        else if (currentDifficulty == 3)
        {
            HitPointModifier = HitPointsToAddHard;
        }

        else if (currentDifficulty == 1)
        {
            HitPointModifier = HitPointsToAddEasy;
        }
        else
        {
            HitPointModifier = HitPointsToAddMedium;
        }

        // The cast truncates: base 1 on Easy gives (int)1.3 = 1, and base 10 on Impossible gives
        // (int)8.5 = 8.
        HitPointsToAdd = (int)(HitPointsToAdd * HitPointModifier);
        // Mathf.Min caps the heal: HP 4 of max 5 plus 3 gives 5.
        Player.Current.HP = Mathf.Min(Player.maxHP, Player.Current.HP + HitPointsToAdd);
        return true;
    }

    private bool OnSidekickCollect(GameObject actor)
    {
        // Requires a Sidekick component on the collecting object.
        Sidekick sidekick = actor.GetComponent<Sidekick>();

        if (sidekick.HP >= sidekick.maxHP)
        {
            return false;
        }

        sidekick.HP = Mathf.Min(sidekick.maxHP, sidekick.HP + HitPointsToAdd);
        return true;
    }

    #endregion
}

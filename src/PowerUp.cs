using UnityEngine;

/// <summary>
/// A pickup: an actor entering its trigger is offered it, and it is removed once taken.
/// </summary>
public abstract class PowerUp : MonoBehaviour
{
    #region protected methods
    protected abstract bool OnActorCollect(GameObject actor);
    #endregion

    #region Messages
    private void OnTriggerEnter(Collider other)
    {
        if (OnActorCollect(other.gameObject))
        {
            Destroy(gameObject);
        }
    }
    #endregion
}

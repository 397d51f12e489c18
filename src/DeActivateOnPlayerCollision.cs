using UnityEngine;

public class DeActivateOnPlayerCollision : MonoBehaviour {
	public GameObject activateThis;

	[Header("-------------------- PLAY ANIMATION ON TRIGGER?", order = 1)]
	public bool playAnimationOnTrigger;
	public Animator animatorToPlayOnTrigger;
	public string animationStateToPlayOnTrigger;

	[Header("-------------------- DESTROY GAMEOBJECT WHEN COMPLETE?", order = 1)]
	public bool destroyWhenComplete;

	[Header("-------------------- DEACTIVE GAMEOBJECT?", order = 1)]
	public bool deActiveGameobjectOnTrigger = true;
	
    /// <summary>
    /// Needs a trigger collider and a Rigidbody on one side; only objects tagged Player react.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player")
		{
			
			//Enable/Disable Object – Enable/Disable an object in the scene.
			if(deActiveGameobjectOnTrigger)
			{
				activateThis.SetActive(false);
			}
			
			//Set State of Animator - Start an animation running on a game object.
			if (playAnimationOnTrigger)
			{
				// Sets an animator bool parameter with this name, not a state.
				animatorToPlayOnTrigger.SetBool(animationStateToPlayOnTrigger, true);
			}
		
			//Destroy Gameobject - Destroy an object in the scene
			if (destroyWhenComplete)
			{
				// Destroy takes effect at the end of the frame, after the steps above.
				Destroy(gameObject);
			}			
			
		}
    }
}

/*
 * Gives the named legacy Animation clip a random playback speed once, in Awake.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour {

    public string myAnimationName;
    public float mySpeed = 1f;
    public float minMySpeed = 1f;
    public float maxMySpeed = 1f;

    void Awake()
    {
        // Float range includes both ends, so equal limits give exactly that speed.
        mySpeed = Random.Range(minMySpeed, maxMySpeed);
        GetComponent<Animation>()[myAnimationName].speed = mySpeed;
    }
}

/*
 * Switches the assigned object on as soon as this component awakes.
 */
using UnityEngine;

public class ActivateOnAwake : MonoBehaviour {
    public GameObject activateThis;

    void Awake () {
        activateThis.SetActive(true);
    }
}

/*
 * Switches the assigned object on after a delay measured from Start.
 */
using UnityEngine;
using System.Collections;

internal class ActivateAfterXSeconds : MonoBehaviour {
    [SerializeField] private GameObject activateThis;
    [SerializeField] private float afterXSeconds;
 
    void Start () {
        StartCoroutine(ActivateAfterDelay());
    }
 
    IEnumerator ActivateAfterDelay()
    {
        // Scaled game time, so a paused timeScale holds back activation.
        yield return new WaitForSeconds(afterXSeconds);
        activateThis.SetActive(true);
    }
}

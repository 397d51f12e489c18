/*
 * Switches the assigned object off after a delay from Start, using scaled game time.
 */
using UnityEngine;
using System.Collections;

public class DeActivateAfterXSeconds : MonoBehaviour {
	public GameObject deactivateThis;
	[SerializeField] public float afterXSeconds;
 
	void Start () {
		StartCoroutine(DeactivateAfterDelay());
	}
 
	IEnumerator DeactivateAfterDelay()
	{
		yield return new WaitForSeconds(afterXSeconds);
		deactivateThis.SetActive(false);
	}
}

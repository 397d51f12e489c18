using UnityEngine;

public class DestroyOnChance : MonoBehaviour {
	public int DestroyChance = 3; // 2 out of 3 rolls will destroy the gameobject.
	
	void Start () {
		// The roll is 1..DestroyChance, and the object survives only on the top roll, e.g. 1 in 3.
		int DestroyRoll = Random.Range(1, DestroyChance + 1);
		if(DestroyRoll < DestroyChance)
		{
			Destroy(this.gameObject);
		}
	}
}

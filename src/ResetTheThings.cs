using UnityEngine;

public class ResetTheThings : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// These Player fields are static and outlive scene loads, so timed power-ups and keys are
		// cleared when this scene starts.
		Player.lengthOfChangeWeaponInSeconds = 0;
		Player.changeWeaponEnabled = false;
		
		Player.lengthOfRapidFireInSeconds = 0;
		Player.rapidFireEnabled = false;
		
		Player.lengthOfInvincibilityInSeconds = 0;
		Player.invincibilityEnabled = false;
		
		Player.lengthOfRapidSpeedInSeconds = 0;
		Player.rapidSpeedEnabled = false;
		
		KeyInventory.ResetAllKeys();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

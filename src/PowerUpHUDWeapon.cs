/*
 * Drives the weapon power-up HUD by polling Player statics every frame. It lights the icon for the
 * current weapon type, shrinks a meter bar as the change-weapon time runs out and hides everything
 * when the power-up ends. The local weaponPowerUpIsOn flag follows Player.changeWeaponEnabled, so
 * icons are rebuilt only when the power-up starts, the weapon changes or the power-up ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpHUDWeapon : MonoBehaviour
{
	#region serialized private fields

	[SerializeField]private GameObject shotgunIconGameObject;
	[SerializeField]private GameObject rocketLauncherIconGameObject;
	[SerializeField]private GameObject flamethrowerIconGameObject;
	[SerializeField]private GameObject grenadeIconGameObject;
	[SerializeField]private GameObject powerUpHolderGameObject;
	[SerializeField]private GameObject powerUpMeterGameObject;
	#endregion
	
	#region private fields
	
	private bool weaponPowerUpIsOn;
	private WeaponType currentWeapon;
	private float percentOfMeter = 1f;
	
	#endregion

	#region private methods
	
	private void Start ()
	{
		// All five objects hidden here must be assigned in the inspector; only the meter is
		// null-checked.
		TurnEverythingOff();
	}
	
	private void TurnEverythingOff ()
	{
		shotgunIconGameObject.SetActive(false);
		rocketLauncherIconGameObject.SetActive(false);
		flamethrowerIconGameObject.SetActive(false);
		grenadeIconGameObject.SetActive(false);
		powerUpHolderGameObject.SetActive(false);
	}
	
	/// <summary>
	/// Turns on only the icon for the current weapon, so callers hide the others first; an unknown
	/// type logs a warning but the holder still shows.
	/// </summary>
	private void SetWeapon()
	{
		currentWeapon = Player.currentWeaponType;
		
		switch (currentWeapon)
		{
			case WeaponType.Shotgun:
				shotgunIconGameObject.SetActive(true);
				break;
			case WeaponType.RocketLauncher:
				rocketLauncherIconGameObject.SetActive(true);
				break;
			case WeaponType.Flamethrower:
				flamethrowerIconGameObject.SetActive(true);
				break;
			case WeaponType.Grenade:
				grenadeIconGameObject.SetActive(true);
				break;
			default:
				Debug.LogWarning($"Unexpected weapon type '{currentWeapon}' for PowerUpHUDWeapon.");
				break;
		}
		
		powerUpHolderGameObject.SetActive(true);
	}

	#endregion

	#region Messages	

	private void Update ()
	{
		#region weapon downgrade
		
		if (!weaponPowerUpIsOn && Player.changeWeaponEnabled)
		{
			weaponPowerUpIsOn = true;
			SetWeapon();
		}
		
		if (weaponPowerUpIsOn)
		{
			// A weapon switch mid-power-up clears the old icon before lighting the new one.
			if (currentWeapon != Player.currentWeaponType)
			{
				TurnEverythingOff();
				SetWeapon();
			}
		}
		
		//timer
		if (weaponPowerUpIsOn)
		{
			float length = Player.lengthOfChangeWeaponInSeconds;
			float elapsed = Player.secondsSinceChangeWeaponBegan;
			// Fraction of time left: a 10 s power-up 2.5 s in gives (10 - 2.5) / 10 = 0.75, so the
			// bar is three-quarters wide.
			percentOfMeter = (length - elapsed)/length;
			
			// Values at or below zero are skipped, so the bar keeps its last positive width and
			// never gets a zero or negative x scale.
			if ((powerUpMeterGameObject != null) && percentOfMeter > 0)
			{
				powerUpMeterGameObject.transform.localScale = new Vector3(percentOfMeter, 1f, 1f);	
			}
		}
		
		//convergence
		if (weaponPowerUpIsOn && !Player.changeWeaponEnabled)
		{
			weaponPowerUpIsOn = false;
			TurnEverythingOff();
			percentOfMeter = 1f;
		}
		#endregion
	}
	
	#endregion
}

/*
 * Keeps one weapon model visible, matching the player's current weapon type. Awake sets it up and
 * Update polls the static weapon type each frame, redoing the switch only when it differs from the
 * last one shown. Each switch hides every model first and then shows the one for the current type.
 */
using UnityEngine;

public class HideShowPlayerWeapons : MonoBehaviour
{
    public GameObject weaponGun;
    public GameObject weaponMachineGun;
    public GameObject weaponShotgun;
    public GameObject weaponSuperShotgun;
    public GameObject weaponRocketLauncher;
    public GameObject weaponFlamethrower;
    public GameObject weaponGrenade;
    public GameObject weaponLightning;
    public GameObject weaponKnife;
    public GameObject weaponChainsaw;

    /// <summary>
    /// Weapon type last shown, compared against the player's each frame to skip redundant work.
    /// </summary>
    private WeaponType lastWeaponType;

    void Awake()
    {
        UpdateWeaponType();
    }

    void Update()
    {
        if (Player.currentWeaponType != lastWeaponType)
        {
            UpdateWeaponType();
        }
    }

    void UpdateWeaponType()
    {
        // Hiding everything first clears the previous weapon without needing to know which one it
        // was.
        weaponGun.gameObject.SetActive(false);
        weaponMachineGun.gameObject.SetActive(false);
        weaponShotgun.gameObject.SetActive(false);
        weaponSuperShotgun.gameObject.SetActive(false);
        weaponRocketLauncher.gameObject.SetActive(false);
        weaponFlamethrower.gameObject.SetActive(false);
        weaponGrenade.gameObject.SetActive(false);
        weaponLightning.gameObject.SetActive(false);

        // Knife and chainsaw models may be left unassigned here; the other eight must be set or
        // hiding them throws.
        if (weaponKnife != null)
        {
            weaponKnife.gameObject.SetActive(false);
        }
        if (weaponChainsaw != null)
        {
            weaponChainsaw.gameObject.SetActive(false);
        }

        // Show selected weapon
        lastWeaponType = Player.currentWeaponType;
        switch (Player.currentWeaponType)
        {
            case WeaponType.Gun:
                weaponGun.gameObject.SetActive(true);
                break;
            case WeaponType.MachineGun:
                weaponMachineGun.gameObject.SetActive(true);
                break;
            case WeaponType.Shotgun:
                weaponShotgun.gameObject.SetActive(true);
                break;
            case WeaponType.SuperShotgun:
                weaponSuperShotgun.gameObject.SetActive(true);
                break;
            case WeaponType.RocketLauncher:
                weaponRocketLauncher.gameObject.SetActive(true);
                break;
            case WeaponType.Flamethrower:
                weaponFlamethrower.gameObject.SetActive(true);
                break;
            case WeaponType.Grenade:
                weaponGrenade.gameObject.SetActive(true);
                break;
            case WeaponType.Lightning:
                weaponLightning.gameObject.SetActive(true);
                break;
            case WeaponType.Knife:
                weaponKnife.gameObject.SetActive(true);
                break;
            case WeaponType.Chainsaw:
                weaponChainsaw.gameObject.SetActive(true);
                break;
            // A type with no case leaves every model hidden and logs an error.
            default:
                Debug.LogError(string.Format("Unexpected weapon type '{0}'.", Player.currentWeaponType));
                break;
        }
    }
}

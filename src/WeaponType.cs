/// <summary>
/// Weapon order that the per-weapon arrays in Level follow by index.
/// </summary>
public enum WeaponType {
	Gun,
	MachineGun,
	Shotgun,
	SuperShotgun,
	RocketLauncher,
	Flamethrower,
	Grenade,
	Lightning,
	Knife,
	Chainsaw
}

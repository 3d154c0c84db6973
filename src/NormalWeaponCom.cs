/// <summary>
/// The gun of WeaponType 1 (Normal); WeaponCom holds all it does.
/// </summary>
public class NormalWeaponCom : WeaponCom
{
}

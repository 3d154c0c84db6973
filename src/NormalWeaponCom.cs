/// <summary>
/// Own class (written from its callers): the gun of WeaponType 1 (Normal), the one WeaponFactory
/// builds for every car. WeaponCom already holds all it does: InitData turns the level's bullets per
/// second into the shot CD, bullet lines and extra-bullet chance, and Shoot (called every frame the
/// car fires) spawns them through its BulletFactory at the interval its speed gives. No caller asks
/// this type for more.
/// </summary>
public class NormalWeaponCom : WeaponCom
{
}

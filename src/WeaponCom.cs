/*
 * A weapon that fires bullets through a BulletFactory, limited by an interval that depends on
 * speed. InitData reads speed and rate from the weapon data at the chapter's current bullet speed
 * level, derives the cooldown, the bullet lines and the chance of one extra bullet, and builds the
 * factory, so Shoot needs InitData to have run first.
 */
using UnityEngine;
using DG.Tweening;


//武器基类，攻击对象为bullet
public class WeaponCom: MonoBehaviour
{
    public Weapon data;
    public const float WEAPON_MIN_CD = 0.05f;
    public const float WEAPON_MAX_CD = 0.2f;


    public string bulletPrefabName;
    public float bulletPerSec;
    public float bulletSpeed;
    public BulletFactory bulletFactory;
    public float lastShootSec;
    public float weaponCD = WEAPON_MIN_CD;//武器CD,范围0.05-0.2

    /// <summary>
    /// 额外发射一颗子弹的几率
    /// </summary>
    public float plusBulletPercent = 0;

    /// <summary>
    /// 射速（子弹线）
    /// </summary>
    public float bulletLine;

    public int minBulletLine = 1;//武器最小的子弹线数，一条线 1颗子弹，2条线 两颗子弹

    public Vector3 direction;
    private float widthGap = 18;

    public void Awake()
    {
        direction = transform.up;
    }
    public void InitData(Weapon d)
    {
        data = d;
        var bulletSpeedLvl = ChapterCom.currentBulletSpeedLvl;
        bulletSpeed = data.GetBulletSpeedByLvl(bulletSpeedLvl);
        bulletPerSec = data.GetBulletCountPreSecByLvl(bulletSpeedLvl);
        // For example, 25 bullets per second gives 1 / 25 = 0.04, clamped to 0.05; lines = 25 *
        // 0.05 = 1.25, so 1 line with a 0.25 chance of a second bullet.
        weaponCD = Mathf.Clamp(1.0f / bulletPerSec, WEAPON_MIN_CD, WEAPON_MAX_CD);
        bulletLine = bulletPerSec * weaponCD;
        minBulletLine = Mathf.Clamp((int)bulletLine, 1, 7); //最小及最大子弹线8发子弹，最小子弹线1发子弹
        if (bulletLine > minBulletLine)
        {
            plusBulletPercent = (bulletLine - minBulletLine) * 1.0f;
        }
        bulletPrefabName = data.GetBulletPrefabName();
        bulletFactory = new BulletFactory(bulletPrefabName, bulletSpeed, Mgr.uiMgr.Get<GameRootPanel>().bulletRoot);
    }

    public virtual void Shoot(float bulletSpeed, Transform bulletParentTransform = null)
    {
        var speed = bulletSpeed;
        if (speed < 1)
        {
            speed = 1;
        }
        // The interval is 0.401 / speed² + 0.099: 0.5 s at speed 1, about 0.2 s at speed 2, and
        // speeds under 1 count as 1.
        if (Time.unscaledTime - lastShootSec >= 0.4010025f / Mathf.Pow(speed, 2) + 0.098997496f)
        {
            lastShootSec = Time.unscaledTime;
            direction = transform.up;
            // A random draw above plusBulletPercent fires minBulletLine bullets, otherwise one
            // more.
            bulletFactory.Create(transform.position, direction, bulletParentTransform, Random.Range(0.0f, 1.0f) > plusBulletPercent ? minBulletLine : minBulletLine + 1);
        }
    }

    public void Enable(bool flag)
    {
        enabled = flag;
    }

    void OnDestroy()
    {
        if (bulletFactory != null)
        {
            bulletFactory.Dispose();
        }
        bulletFactory = null;
    }

}

/*
 * A player car driven by touch events: Awake registers listeners, caches its child parts, sets an
 * idle default state and prepares a separate skill state machine. Each frame Update ticks the base
 * machine, the buffs and the skill machine, spins the wheels by the horizontal distance moved, and
 * drops back to idle once touches stop arriving. A touch becomes a run target clamped to -360..360
 * on x. Skill cooldown is measured from the last skill fire, offset by times recorded through move
 * and stop events. Subclasses override FireSkill and PlayFireAnim to add their own skill state and
 * extra weapons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class CarCom : BaseCom
{
    public Car data;
    public ChapterCom chapter;
    public bool isDead = false;
    /// <summary>
    /// Second state machine just for the active skill, ticked in Update beside the movement states;
    /// StopSkill ends its current state.
    /// </summary>
    protected FSM skillFSM = new FSM();
    protected List<BaseBuff> buffs = new List<BaseBuff>();
    public WeaponCom currentWeaponCom;
    public WeaponCom mainWeaponCom;




    public Image leftWheel;
    public Image rightWheel;
    public Image bg;
    public Image fire;
    public Transform bulletParent;
    public Transform gunTrans;
    public GameObject skillEff;
    private Vector2 lastPos;
    private bool playFireAniming = false;
    private float lastTouchTime;
    private float lastPlayAnimTime = 0;
    private const float FIRE_ANIM_GAP_SEC = 1;
    /// <summary>
    /// Seconds without a touch after which a running car is sent back to idle by Update.
    /// </summary>
    private const float TOUCH_STOP_SEC = 0.1f;


    public float carBodyYPos;
    public float carBodyFireYPos;
    public Transform behindEffRoot;

    private float bulletSpeed;

    public Action continueSkillCb;

    /// <summary>
    /// Starts far in the past so the skill is ready at spawn for any cooldown under 999 seconds.
    /// </summary>
    private float lastFireSkillSec = -999;

    /// <summary>
    /// Both hold running sums of unscaledTime taken at each move or stop event, and their
    /// difference is subtracted from the elapsed skill time.
    /// </summary>
    private float stopMoveTime = 0;
    private float canMoveTime = 0;

    private Animation carDeadAnim;
    private CarEffectCom carEffectCom;//载具效果组件

    public override void Awake()
    {
        // base.Awake must run first because InitFSM needs the state machine it creates.
        base.Awake();
        EvtDispatcher.AddListener(Events.OnTouch, OnTouch);
        InitData();
        InitFSM();
        InitSkill();
        InitEvent();
    }

    public void SetBulletSpeed(float speed)
    {
        bulletSpeed = speed;
    }

    public float GetBulletSpeed()
    {
        return bulletSpeed;
    }

    private void InitData()
    {
        tag = "Car";
        gunTrans = gameObject.transform.Find("Gun");
        leftWheel = gameObject.transform.Find("Wheels/Left").GetComponent<Image>();
        rightWheel = gameObject.transform.Find("Wheels/Right").GetComponent<Image>();
        bg = gameObject.transform.Find("BG").GetComponent<Image>();
        carBodyYPos = bg.transform.localPosition.y;
        // The body drops 3 units while the fire pose of PlayFireAnim is shown.
        carBodyFireYPos = bg.transform.localPosition.y - 3;
        carEffectCom = gameObject.GetMissingComponent<CarEffectCom>();
    }

    private void InitAnim()
    {
        // Attaches an Animation to the body and plays the dead clip at once; the clip is marked
        // legacy because the Animation component only plays legacy clips.
        carDeadAnim = bg.gameObject.AddComponent<Animation>();
        AnimationClip clip = Resources.Load("Animation/CarDeadAnim") as AnimationClip;
        clip.legacy = true;
        carDeadAnim.AddClip(clip, "CarDeadAnim");
        carDeadAnim.clip = Resources.Load("Animation/CarDeadAnim") as AnimationClip;
        carDeadAnim.Play("CarDeadAnim");
    }

    private void InitFSM()
    {
        SetDefaultState(new CarIdleState(this));
    }

    private void InitSkill()
    {
        fire = gameObject.transform.Find("Fire").GetComponent<Image>();
        skillEff = Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, "SkillEff"));
        skillEff.transform.SetParent(transform);
        skillEff.transform.localPosition = Vector3.zero;
        skillEff.transform.localScale = Vector3.one;
        skillEff.SetActive(false);
        // The skill machine starts idle; each subclass FireSkill switches it to that car's skill
        // state.
        skillFSM.SetDefaultState(new IdleSkill());
    }

    public virtual void Start()
    {
    }
    private void InitEvent()
    {
        EvtDispatcher.AddListener(Events.OnCanMove, CanMove);
        EvtDispatcher.AddListener(Events.OnStopMove, StopMove);
    }

    private void CanMove(object[] args)
    {
        canMoveTime += Time.unscaledTime;
    }

    private void StopMove(object[] args)
    {
        stopMoveTime += Time.unscaledTime;
    }

    public virtual void FireSkill()
    {
        lastFireSkillSec = Time.unscaledTime;
    }


    public bool IsSkillCD()
    {

        // Elapsed time since the last fire, minus (canMoveTime - stopMoveTime), is compared with
        // the cooldown: fired at 10, now 14, both sums 0, cooldown 5 gives 4 < 5, so the skill is
        // still cooling down.
        var ret = Time.unscaledTime - lastFireSkillSec - (canMoveTime - stopMoveTime) < data.GetSkillCD();
        return ret;
    }

    public float GetCDLastSec()
    {
        // Returns the elapsed fraction of the cooldown with the same offset as IsSkillCD; the
        // example above gives 4 / 5 = 0.8, and 1 or more means ready.
        return (Time.unscaledTime - lastFireSkillSec - (canMoveTime - stopMoveTime)) / data.GetSkillCD();
    }

    public void StopSkill()
    {
        // Ends the skill state and restarts the cooldown from now, then notifies whoever set
        // continueSkillCb.
        skillFSM.StopCurrentState();
        lastFireSkillSec = Time.unscaledTime;
        if (continueSkillCb != null)
        {
            continueSkillCb();
        }
    }


    public void GetReadyToDie()
    {
        isDead = true;
        StopSkill();
    }

    public void OnTouch(object[] args)
    {
        // args[0] must be a boxed Vector2; only its x is used, clamped to -360..360, and the car
        // keeps its own y and z.
        Vector2 endPos = (Vector2)args[0];
        float newPosX = Mathf.Clamp(endPos.x, -360f, 360f);
        RunTo(new Vector3(newPosX, transform.localPosition.y, transform.localPosition.z));
        // Refreshing this on every touch keeps Update from returning the car to idle while touches
        // keep arriving.
        lastTouchTime = Time.unscaledTime;
    }

    /// <summary>
    /// Parents the weapon to the car at the gun position; a main weapon becomes mainWeaponCom,
    /// while any other disables the main one, so the main weapon must be set first.
    /// </summary>
    public void SetWeapon(GameObject weapon, bool isMainWeapon = false)
    {
        GameObject weaponObj = weapon;
        weaponObj.transform.SetParent(transform);
        weaponObj.Reset();
        weaponObj.transform.localPosition = gunTrans.localPosition;
        if (isMainWeapon)
        {
            mainWeaponCom = weaponObj.GetComponent<WeaponCom>();
        }
        else
        {
            mainWeaponCom.Enable(false);
        }
        currentWeaponCom = weaponObj.GetComponent<WeaponCom>();
    }

    /// <summary>
    /// Counts exact runtime type matches only, so buffs of a subclass of t are not counted.
    /// </summary>
    public bool HasMoreThanOneBuff(Type t)
    {
        var sum = 0;
        for (var index = 0; index < buffs.Count; index++)
        {
            if (buffs[index].GetType() == t)
            {
                sum++;
            }
        }
        return sum > 1;
    }

    //添加buff
    public void AddBuff(BaseBuff buff)
    {
        buffs.Add(buff);
        // Enter runs at once; from then on UpdateBuff calls Execute every frame until the buff
        // reports isOutOfTime.
        buff.Enter();
    }

    public bool HasBuff(Type t)
    {
        for (var index = 0; index < buffs.Count; index++)
        {
            if (buffs[index].GetType() == t)
            {
                return true;
            }
        }
        return false;
    }

    public void Enable(bool flag)
    {
        // Removing first means enabling twice never registers the touch handler twice.
        EvtDispatcher.RemoveListener(Events.OnTouch, OnTouch);
        if (flag)
        {
            EvtDispatcher.AddListener(Events.OnTouch, OnTouch);
        }
        else
        {
            StopCurrentState();
        }
    }

    public void Reborn()
    {
        gameObject.SetActive(true);
        isDead = false;
        Enable(true);
        // Every rebirth adds a fresh InvinceBuff built with the value 3.
        AddBuff(new InvinceBuff(this, 3));
    }

    private void UpdateBuff()
    {
        // Walks backwards so RemoveBuff can drop entries without skipping the one after.
        for (int i = buffs.Count - 1; i > -1; i--)
        {
            if (buffs[i].isOutOfTime)
            {
                RemoveBuff(buffs[i]);
            }
            else
            {
                buffs[i].Execute();
            }
        }
    }

    public void RemoveBuff(BaseBuff buff)
    {
        buff.Exit();
        buffs.Remove(buff);
    }

    public override void Update()
    {
        // When the car time scale is zero the car freezes, unless it is in the show state, which
        // keeps updating.
        if (AppStatic.carTimeScale == 0 && GetCurrentState() != null && GetCurrentState().GetType() != typeof(CarShowState))
        {
            return;
        }
        base.Update();
        UpdateBuff();
        skillFSM.Update();
        RotateWheel();
        // Stored after RotateWheel, so next frame's wheel spin uses the distance moved since this
        // frame.
        lastPos = transform.localPosition;
        if (GetCurrentState() is CarRunState)
        {
            if (Time.unscaledTime - lastTouchTime > TOUCH_STOP_SEC)
            {
                Idle();
            }
        }
    }

    public void Idle()
    {
        ChangeState(new CarIdleState(this));
    }

    public void RunTo(Vector3 pos)
    {
        // An existing run state is retargeted instead of replaced, so repeated touches do not
        // restart the run.
        if (GetCurrentState() is CarRunState)
        {
            (GetCurrentState() as CarRunState).SetTarget(pos);
        }
        else
        {
            ChangeState(new CarRunState(this as CarCom, pos));
        }
    }

    public virtual void PlayFireAnim()
    {
        if (bulletSpeed < 1)
        {
            bulletSpeed = 1;
        }
        // Toggles between fire and rest poses at half of WeaponCom.Shoot's interval: at speed 1
        // that is 0.5 * (0.401 + 0.099) = 0.25 s, at speed 2 about 0.10 s; speeds below 1 are
        // raised to 1 first.
        if (Time.unscaledTime - 0.5f * (0.4010025f / Mathf.Pow(bulletSpeed, 2) + 0.098997496f) >= lastPlayAnimTime)
        {
            lastPlayAnimTime = Time.unscaledTime;
            playFireAniming = !playFireAniming;
            if (playFireAniming)
            {
                bg.transform.localPosition = new Vector3(0, carBodyFireYPos, 0);
                fire.gameObject.SetActive(true);
            }
            else
            {
                bg.transform.localPosition = new Vector3(0, carBodyYPos, 0);
                fire.gameObject.SetActive(false);
            }
        }
    }

    public void Show(Transform tParent)
    {
        ChangeState(new CarShowState(this, tParent));
    }

    private void RotateWheel()
    {
        var currentPosDx = transform.localPosition.x - lastPos.x;
        // Both wheels turn by the negative x change in degrees, so moving right spins them
        // clockwise.
        leftWheel.transform.Rotate(new Vector3(0f, 0f, -currentPosDx));
        rightWheel.transform.Rotate(new Vector3(0f, 0f, -currentPosDx));
    }

    public void CreateCarDeadEffect()
    {
        carEffectCom.CreateCarDeadEff(transform.position, transform.parent);
    }
    public void CreateCarBornEffect()
    {
        carEffectCom.CreateCarBornEff(transform.position, transform.parent);
    }

    void OnDestroy()
    {
        // Stops the skill and state and removes all three listeners so the dispatcher keeps no
        // callbacks to a destroyed car.
        StopSkill();
        StopCurrentState();
        EvtDispatcher.RemoveListener(Events.OnTouch, OnTouch);
        EvtDispatcher.RemoveListener(Events.OnCanMove, CanMove);
        EvtDispatcher.RemoveListener(Events.OnStopMove, StopMove);
    }
}

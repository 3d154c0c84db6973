/*
 * A ball enemy component that reads its HP and split count from a Ball data object, sizes itself
 * by split count and tints its sprite by HP. It also forwards physics contacts to callbacks set by
 * its owner. BeHit subtracts the shared bullet damage through SetHp. SetHp either refreshes the
 * color and label or, once HP falls below 1, splits through onSplitCb (if the split count is above
 * 0) or enters the dead state. Start reads data, so data must be assigned before Start runs.
 * Movement and death are handled by states passed to ChangeState.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BallCom : BaseCom
{
    public const float MAX_HP = 99;
    public const float MIN_HP = 20;
    public const float MAX_SCALE = 2.5f;
    public const float MIN_SCALE = 1.5f;
    public const float MIN_SHAKE_SPLIT = 1;
    public const float MAX_SHAKE_SPLIT = 5;
    public const float MIN_SHAKE_SCALE = 5;
    public const float MAX_SHAKE_SCALE = 10;
    public const float SPEED = 1f;
    public Ball data;
    public System.Action<Collision2D> onCollisionEnterCb;
    public System.Action<Collider2D> onColliderEnterCb;
    public System.Action<BallCom> onDestroyCb;
    public System.Action<BallCom> onSplitCb;
    public Rigidbody2D rigid;
    public Collider2D col2D;
    public Text hpLb;
    public Text shadowLb;
    public BallEffectCom effectCom;
    public Transform behindEffRoot;
    public bool isDead;
    public float startHP;
    public bool isInBirthProtect = true;
    private Color randColor = Color.red;
    /// <summary>
    /// Both scale tables are indexed by data.GetSplitTime(), so split times must lie in 0..4; for
    /// example, split time 2 gives size 1.6 and bounce factor 1.2.
    /// </summary>
    float[] SPLIT_SCALE_LIST = new float[] { 1f, 1.3f, 1.6f, 2f, 2.5f };
    float[] BOUNCE_SCALE_LIST = new float[] { 1f, 1.1f, 1.2f, 1.3f, 1.4f };
    /// <summary>
    /// Five colors spread evenly over 0..chapterMaxBallHP by RefreshColorByHp, from low HP (first)
    /// to high HP (last).
    /// </summary>
    Color[] hpColors = new Color[] { new Color(0.31f, 1f, 0.31f), new Color(0.31f, 1f, 1f), new Color(0.31f, 0.31f, 1f),
        new Color(1f, 0.31f, 1f), new Color(1f, 0.31f, 0.31f) };
    /// <summary>
    /// One of these is picked at random in Start and used only to tint the blast effect.
    /// </summary>
    Color[] effectColors = new Color[] { new Color(0.31f, 1f, 0.31f), new Color(0.31f, 1f, 1f),
        new Color(1f, 0.31f, 1f), new Color(1f, 0.31f, 0.31f) };

    private float lastFlashTime;
    private float lastScaleTime;
    private bool isScaleing;
    private Vector2 speed;
    protected float startScale = 1;

    public BallCom() { }

    public override void Awake()
    {
        base.Awake();
        tag = "Ball";
        effectCom = gameObject.GetMissingComponent<BallEffectCom>();
        col2D = GetComponentInChildren<Collider2D>();
        rigid = GetComponent<Rigidbody2D>();
        hpLb = transform.Find("Text").GetComponent<Text>();
        shadowLb = transform.Find("Shadow").GetComponent<Text>();
    }

    public float GetSplitScale()
    {
        return SPLIT_SCALE_LIST[data.GetSplitTime()];
    }

    public float GetBounceScale()
    {
        return BOUNCE_SCALE_LIST[data.GetSplitTime()];
    }

    /// <summary>
    /// Requires the collider found in Awake to be a CircleCollider2D; the radius is multiplied by
    /// the world x scale, so non-uniform scaling is not accounted for.
    /// </summary>
    public float GetWorldRadius()
    {
        return (col2D as CircleCollider2D).radius * transform.lossyScale.x;
    }

    /// <summary>
    /// startScale is stored here so the hit flash in RefreshBeHitState can return to it. BeHit
    /// ignores hits until the 0.2-second birth protection ends.
    /// </summary>
    public virtual void Start()
    {
        startHP = data.GetHp();
        randColor = effectColors[UnityEngine.Random.Range(0, effectColors.Length)];
        imgTex.color = RefreshColorByHp();
        startScale = RefreshSizeBySplitTime();
        SupportBehavior.inst.AddCbAfter(0.2f, ()=> isInBirthProtect = false, true);
    }

    public void SetEnableGravity(float scale)
    {
        rigid.gravityScale = scale;
    }

    public int GetId()
    {
        return data.GetId();
    }

    /// <summary>
    /// HP below 1 is the death threshold. For example, 5 HP minus 6 damage gives -1, so the ball
    /// splits if it still has splits left and dies otherwise. Calls on a dead ball do nothing.
    /// </summary>
    public void SetHp(float hp)
    {
        if (isDead) return;
        data.SetHp(hp);
        if (data.GetHp() < 1f)
        {
            if (data.GetSplitTime() > 0)
                Split();
            else
                Dead();
        }
        else
        {
            imgTex.color = RefreshColorByHp();
            RefreshTextByHp();
        }
    }

    public override void Update()
    {
        base.Update();
        if (isDead) return;
        RefreshBeHitState();
        RefreshTextByHp();
    }

    public void SetEnable(bool flag)
    {
        imgTex.enabled = flag;
        col2D.enabled = flag;
    }

    public void Move(Vector3 p)
    {
        ChangeState(new BallMoveState(this, p));
    }

    public virtual void Dead()
    {
        ChangeState(new BallDeadState(this));
    }

    public virtual BallRunState GetRunState()
    {
        return new BallRunState(this);
    }

    public void Run()
    {
        ChangeState(GetRunState());
    }

    public float RefreshSizeBySplitTime()
    {
        float scale = GetSplitScale();
        transform.localScale = new Vector3(scale, scale, scale);
        return scale;
    }

    /// <summary>
    /// For 0.1 s after BeHit stamps lastFlashTime, the scale toggles between 90% and 100% of
    /// startScale every 0.05 s. After that window it is reset to startScale on each frame. Unscaled
    /// time keeps the flash running when the time scale changes.
    /// </summary>
    public virtual void RefreshBeHitState()
    {
        if (Time.unscaledTime - lastFlashTime > 0.1f)
        {
            transform.localScale = new Vector3(startScale, startScale, startScale);
        }
        else if (Time.unscaledTime - lastScaleTime > 0.05f)
        {
            lastScaleTime = Time.unscaledTime;
            isScaleing = !isScaleing;
            if (isScaleing)
            {
                transform.localScale = new Vector3(startScale * 0.9f, startScale * 0.9f, startScale * 0.9f);
            }
            else
            {
                transform.localScale = new Vector3(startScale, startScale, startScale);
            }
        }
    }

    /// <summary>
    /// The maximum HP is split into four equal bands, and the color is lerped within the band. For
    /// example, with max 100 the band is 25, so HP 60 gives index 2 and is 10/25 of the way from
    /// blue to magenta. HP at or above the maximum clamps to index 4 or 5 and returns the last
    /// color.
    /// </summary>
    public virtual Color RefreshColorByHp()
    {
        float maxHp = ChapterCom.chapterMaxBallHP;
        float part = maxHp / (float)(hpColors.Length - 1);
        float[] baseOffsets = new float[] { 0, part, part * 2, part * 3, part * (hpColors.Length - 1) };
        int index = (int)Mathf.Clamp(data.GetHp() / part, 0, hpColors.Length);
        if (index + 1 < hpColors.Length)
        {
            float per = data.GetHp() - baseOffsets[index];
            return Color.Lerp(hpColors[index], hpColors[index + 1], per / part);
        }
        else
        {
            return hpColors[hpColors.Length - 1];
        }
    }

    public virtual void RefreshTextByHp()
    {
        hpLb.text = StringUtils.GetNumStr(data.GetHp());
        shadowLb.text = hpLb.text;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (onColliderEnterCb != null && !isDead)
            onColliderEnterCb(collision);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (onCollisionEnterCb != null && !isDead)
            onCollisionEnterCb(collision);
    }

    public void ShowLandEffect(Vector3 pos)
    {
        if (isDead) return;
        effectCom.CreateDustEff(pos, transform.parent);
    }

    public void ShowBeHitEffect(Vector3 pos)
    {
        var dis = (pos - transform.position).normalized;
        // Vector3.Angle is unsigned (0..180), so the side of the ball the hit point lies on sets
        // the sign of the Z rotation.
        var rot = new Vector3(0, 0, ((pos.x > transform.position.x) ? -1 : 1 ) * Vector3.Angle(Vector3.up, dis));
        effectCom.CreateHitEff(pos, transform.parent, rot, imgTex.color);
    }

    public void ShowBlastEffect(Vector3 pos, Vector3 scale)
    {
        effectCom.CreateBlastEff(pos, transform.parent, scale, randColor);
    }

    public void BeHit(Vector3 p)
    {
        if (isDead || isInBirthProtect) return;
        // The killing hit still stamps the flash time and spawns the hit effect, because those
        // steps come after SetHp.
        SetHp(data.GetHp() - ChapterCom.currentBulletDamage);
        lastFlashTime = Time.unscaledTime;
        ShowBeHitEffect(p);
    }

    /// <summary>
    /// Only notifies the owner; NormalChapterRunState.OnSplit creates the two children and then
    /// calls Dead on this ball.
    /// </summary>
    public void Split()
    {
        if (onSplitCb != null)
            onSplitCb(this);
    }

    /// <summary>
    /// The owner is told before the callbacks are cleared, so it can unregister this ball.
    /// </summary>
    void OnDestroy()
    {
        if (onDestroyCb != null)
            onDestroyCb(this);
        onColliderEnterCb = null;
        onDestroyCb = null;
        onSplitCb = null;
    }
}

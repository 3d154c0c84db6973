/*
 * Game-wide enumerations for language, banner placement, the states of a rolling number, UI tween
 * effects, upgradeable attributes, and the weapon, ball, chapter and car variants.
 */
using UnityEngine;

public enum eLanguage
{
    Cn,
    En,
}

public enum eBannerADPosition
{
    Top,
    Bottom,    
}

public enum eRollNumState 
{
    Wait,
    Start,
    WaitToStop,
    ReadyToStop,
    StartToStop,
    Stop,
}

public enum eUIEffect
{
    TweenAlphaIn,
    TweenHorizontalIn,
    TweenVerticalIn,
    TweenScaleIn,
    TweenAlphaOut,
    TweenHorizontalOut,
    TweenVecticalOut,
    TweenScaleOut
}

public enum eAttribute
{
    Damage = 0,
    Speed,
    Reward, // 奖励时间增加
    Offline,
}

/// <summary>
/// Weapon, ball, chapter and car types start at 1, so a default zero value of these enums matches
/// no named member.
/// </summary>
public enum eWeaponType
{
    Normal = 1,
    ShotGun,
    Flash,
    WaveGun,
}

public enum eBallType 
{
    Normal = 1,
    Reward,
    Money
}

public enum eChapterType
{
    Normal = 1, // 正常关卡
    Protect,  // 守护关卡
    Tutorial, // 新手引导关卡
}

public enum eCarType 
{
    Normal = 1, // 正常
    Wind,       // 风
    Flash,      // 闪现
    Robot,      // 机器人
    Time,       // 加时
    Cat,        // 猫咪
    UFO,        // UFO
    Invisible,  // 隐身
    Trump,      // 川普
}

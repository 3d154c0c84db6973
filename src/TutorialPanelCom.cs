/*
 * Holds references to tutorial swipe hints, masks and a car display, exposed to Lua.
 */
using CFramework;
using UnityEngine;
using XLua;
using DG.Tweening;

[LuaCallCSharp]
public class TutorialPanelCom : MonoBehaviour {
public GameObject leftAndRightSwipeGo;
public GameObject upAndDownSwipeGo;
public GameObject mask;
public GameObject beginMask;
public GameObject endMask;
public GameObject carShow;
}

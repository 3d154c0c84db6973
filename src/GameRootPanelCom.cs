/*
 * Inspector-set scene anchors that GameRootPanel exposes. The class is marked for XLua access.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[LuaCallCSharp]
public class GameRootPanelCom : MonoBehaviour
{
    public GameObject root;
    public GameObject behindEffRoot;
    public GameObject bg;
    public GameObject carBirth;
    public GameObject eventLayer;
    public Transform leftBallBirth;
    public Transform rightBallBirth;
    public Transform leftBallStartPos;
    public Transform rightBallStartPos;
    public Transform colliders;
    public Transform bulletRoot;
    public Transform effectRoot;

    void Start()
    {
    }
}

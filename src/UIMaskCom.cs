/*
 * An empty MonoBehaviour that marks the mask panel, exposed to Lua.
 */
using XLua;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[LuaCallCSharp]
public class UIMaskCom : MonoBehaviour {

}

/*
 * Empty component, exposed to Lua, that gives LoadingPanel its view.
 */
using UnityEngine;
using XLua;

[LuaCallCSharp]
public class LoadingPanelCom : MonoBehaviour
{
}

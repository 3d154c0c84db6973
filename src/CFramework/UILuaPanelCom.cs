/*
 * A component on a Lua-driven panel that gives scripts a name lookup over the objects in the
 * panel's hierarchy.
 */
using System;
using CFramework;
using UnityEngine;
using UnityEngine.Events;
using XLua;
using Object = UnityEngine.Object;

namespace CFramework
{
    /// <summary>
    /// XLua脚本执行环境
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    public class UILuaPanelCom : MonoBehaviour
    {
        /// <summary>
        /// 控件下的子对象索引
        /// </summary>
        /// <param name="name"> 子对象名</param>
        /// <param name="parent"> 父对象名 默认为""</param>
        /// <returns></returns>
        public GameObject GetObj(string name, string parent = "")
        {
            GameObject lb = null;
            // Each match replaces lb, so when several objects visited by IterateGameObject match,
            // the last one visited is returned; if parent is given, the match's direct parent must
            // have that name, and no match returns null.
            gameObject.IterateGameObject((obj =>
            {
                if (obj.name.Equals(name))
                {
                    if (string.IsNullOrEmpty(parent) || (obj.transform.parent != null && obj.transform.parent.name.Equals(parent)))
                    {
                        lb = obj;
                    }
                }
            }));

            return lb;
        }

        public void AddListenToUIEventTrigger(string name, Action cb, string parent = "")
        {
        }

        #region 回收释放
        public void Dispose()
        {

        }
        #endregion
    }
}

using UnityEngine;
using UnityEngine.UI;

namespace CFramework
{
    /// <summary>
    /// Typed UIs use UIObject generics; Lua panels go by name and return a GameObject.
    /// </summary>
    public interface IUIManager : IBaseManager
    {
        /// <summary>
        /// 添加UI
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        T Add<T>() where T : UIObject, new();

        /// <summary>
        /// 获取UI
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        T Get<T>() where T : UIObject;

        /// <summary>
        /// 关闭UI
        /// </summary>
        /// <param name="force"></param>
        /// <typeparam name="T"></typeparam>
        void Close<T>(bool force = false) where T : UIObject;

        /// <summary>
        /// 添加Lua UI
        /// </summary>
        /// <param name="name"></param>
        GameObject Add(string name);

        /// <summary>
        /// 添加Lua UI
        /// </summary>
        /// <param name="name"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        GameObject Add(string name, int layer);

        /// <summary>
        /// 关闭Lua UI
        /// </summary>
        /// <param name="name"></param>
        void CloseLuaPanel(string name);

        /// <summary>
        /// Mask calls take the panel object rather than a type or name.
        /// </summary>
        void AddMask(UIObject uiObj);
        void CloseMask(UIObject uiObj);

        void ClearAll();

        Camera GetUICam();

        /// <summary>
        /// Returns the created object, unlike ClearAll and the close calls.
        /// </summary>
        GameObject CreateQuit();
    }
}

/*
 * A UI panel whose behaviour comes from Lua. Init gets the panel's UILuaPanelCom and joins the
 * shared per-frame update list, and each frame calls the Lua update callback if one is set. Close
 * runs the Lua destroy callback and releases the component and script table. It then leaves the
 * update list and destroys the object through the base class.
 */
using CFramework;
using System;
using XLua;

namespace CFramework
{
    [LuaCallCSharp(GenFlag.No)]
    public class UILuaPanel : UIObject
    {
        private LuaTable scriptEnv;
        private string m_name;

        private Action m_luaStart;
        private Action m_luaUpdate;
        private Action m_luaDestroy;
        /// <summary>
        /// CS层面控制该面板的脚本对象
        /// </summary>
        public UILuaPanelCom m_panel;

        public string name
        {
            get
            {
                return m_name;
            }

            set
            {
                m_name = value;
            }
        }

        public override void Init()
        {
            base.Init();
            m_panel = m_go.GetComponent<UILuaPanelCom>();

            // Paired with the Remove in Close; a panel that is never closed keeps receiving
            // updates.
            SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
        }

        public void OnUpdate()
        {
            if (m_luaUpdate != null)
            {
                m_luaUpdate();
            }
        }

        public override void Close()
        {
            if (m_luaDestroy != null)
            {
                m_luaDestroy();
            }
            this.m_panel.Dispose();
            if (this.scriptEnv != null)
                this.scriptEnv.Dispose();
            // Leaving the update list before base.Close stops later frames from calling into a
            // destroyed panel.
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
            base.Close();
        }
    }
}

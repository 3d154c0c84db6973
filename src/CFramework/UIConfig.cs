/*
 * Maps UI panel types to their open effects, close effects, mask flag and type, in a static table
 * built the first time the class is used. GetUIConfig returns null for any type that is not
 * listed, so callers must handle a missing entry.
 */
using System.Collections.Generic;

namespace CFramework
{
    /// <summary>
    /// UI配置文件
    /// </summary>
    public class UIConfig
    {
        static Dictionary<System.Type, UIConfigData> m_uiConfigDict;
        static UIConfig()
        {
            // Only OfflineRewardPanel is listed: it scales in when opened, scales out when closed
            // and has no mask.
            m_uiConfigDict = new Dictionary<System.Type, UIConfigData>()
            {
                {typeof(OfflineRewardPanel), new UIConfigData(
                    new List<eUIEffect>() {eUIEffect.TweenScaleIn}, 
                    new List<eUIEffect>() {eUIEffect.TweenScaleOut}, 
                    false,
                    typeof(OfflineRewardPanel))}
            };

        }

        /// <summary>
        /// 获取UI类型的配置数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static UIConfigData GetUIConfig<T>() where T : UIObject
        {
            // Looks up by the exact generic type, so a subclass of a listed panel gets null unless
            // it has its own entry.
            if (m_uiConfigDict.ContainsKey(typeof(T)))
            {
                return m_uiConfigDict[typeof(T)];
            }
            return null;
        }
    }

    /// <summary>
    /// UI配置文件的一些属性
    /// </summary>
    public class UIConfigData
    {
        /// <summary>
        /// 打开的动画效果
        /// </summary>
        public List<eUIEffect> m_inEffects = new List<eUIEffect>();
        /// <summary>
        /// 关掉的动画效果
        /// </summary>
        public List<eUIEffect> m_outEffects = new List<eUIEffect>();
        /// <summary>
        /// 是否有mask
        /// </summary>
        public bool m_mask;
        /// <summary>
        /// 界面类型
        /// </summary>
        public System.Type m_type;

        /// <summary>
        /// The effect lists are copied into this instance's own lists, so later changes to the
        /// lists passed in have no effect here; null lists make AddRange throw.
        /// </summary>
        public UIConfigData(List<eUIEffect> inEff, List<eUIEffect> outEff, bool mask, System.Type type)
        {
            this.m_inEffects.AddRange(inEff);
            this.m_outEffects.AddRange(outEff);
            this.m_mask = mask;
            this.m_type = type;
        }
    }

}

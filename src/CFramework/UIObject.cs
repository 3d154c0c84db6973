using UnityEngine;
using DG.Tweening;

namespace CFramework
{
	/// <summary>
	/// UI 的表现逻辑封装
	/// 每日新做的UI　请写成继承自该类型，可得到统一的管理
	/// </summary>
	public class UIObject
	{
		//窗口的GameObject
		public GameObject m_go;
		// 是否是系统的UI，系统的UI不会Pop出去
		public bool isSystemUI;
		/// <summary>
		/// 该窗口深度，范围是　0—1000
		/// 当不为-1时　UIFramework的自动计算depth机制会失效,需要手动管理
		/// </summary>
		public int forceDepth = -1;		

		/// <summary>
		/// 当窗口被关闭的回调
		/// </summary>
		public System.Action onDestroy;

		/// <summary>
		/// UI对象进行初始化，在Visible之前被调用
		/// </summary>
		public virtual void Init()
		{
		}
	    /// <summary>
	    /// UI隐藏
	    /// </summary>
        public virtual void Hide()
        {
            
        }
	    /// <summary>
	    /// UI显示
	    /// </summary>
        public virtual void Show()
        {
            
        }

		/// <summary>
		/// 关闭UI
		/// </summary>
		public virtual void Close()
		{
			// The callback runs before the GameObject is destroyed, so it can still reach m_go.
			// Unity destroys the object only at the end of the frame.
			if (onDestroy != null)
				onDestroy();

			MonoBehaviour.Destroy(m_go);
		}

    }



}

/*
 * Plays open and close animations on a panel object from a list of effect flags, using DOTween.
 * Each flag is checked separately, so several effects can run on the same object at once. The
 * close handler reports whether it started any effect. Each motion first snaps the object to its
 * starting value and then tweens for half a second with SetUpdate(true), so it runs on time that
 * ignores Time.timeScale.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using DG.Tweening.Plugins.Options;
using UnityEngine.Events;

namespace CFramework
{
    /// <summary>
    /// 面板动效控件
    /// </summary>
    public class UIPanelTweenCtrl
    {
        //移动动画参数
        public static float m_fCommonDuration = 1.5f;

        /// <summary>
        /// 单个快速动画,先回弹，再来回摆动
        /// </summary>
        public static AnimationCurve _curve1 = new AnimationCurve(new Keyframe(0f, 0f, 1.238284f, 1.238284f), new Keyframe(0.2262819f, 0.9365636f, 1.463579f, 1.463579f), new Keyframe(0.5467752f, 1.0f, 0.0411272f, 0.0411272f));

		/// <summary>
		/// UIPopup用的
		/// </summary>
		public static AnimationCurve _curve2 = new AnimationCurve(new Keyframe(0.0f, 0f, -0.008f,0f), new Keyframe(0.7f, 1.06f, 0.8485f,1.092f), new Keyframe(0.75f, 1.055f,0f,0f), new Keyframe(1.0f, 1.0f,1f,1f));

        /// <summary>
        /// 控件打开动画
        /// </summary>
        /// <param name="go"></param>
        /// <param name="options"></param>
        public static void PushTweenInHandler(GameObject go, List<eUIEffect> options)
        {
            // options must not be null here; an empty list plays nothing.
            if (options.Contains(eUIEffect.TweenAlphaIn))
            {
                AnimObjAlpha(go, 0f, 1f);
            }

            if (options.Contains(eUIEffect.TweenHorizontalIn))
            {
                // Slides in from one screen width to the right and always ends at local position
                // zero, whatever the position was before.
                AnimObjPos(go, new Vector3(Screen.width, 0), Vector3.zero);
            }

            if (options.Contains(eUIEffect.TweenVerticalIn))
            {
                AnimObjPos(go, new Vector3(0, Screen.height), Vector3.zero);
            }

            if (options.Contains(eUIEffect.TweenScaleIn))
            {
                // Grows from zero to full size.
                AnimObjScale(go, Vector3.zero, Vector3.one);
            }
        }

        /// <summary>
        /// 控件关闭动画
        /// </summary>
        /// <param name="go"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static bool PopTweenOutHandler(GameObject go, List<eUIEffect> options)
        {
            // Null or empty means there is no close effect, so the caller gets false.
            if (options == null || options.Count == 0)
            {
                return false;
            }

            bool hasTween = false;
            if (options.Contains(eUIEffect.TweenAlphaOut))
            {
                hasTween = true;
                AnimObjAlpha(go, 1f, 0f);
            }

            if (options.Contains(eUIEffect.TweenHorizontalOut))
            {
                hasTween = true;
                AnimObjPos(go, Vector3.zero, new Vector3(-Screen.width, 0));
                // The horizontal, vertical and scale exits also ask for a fade, so combining one
                // with TweenAlphaOut asks for the fade twice.
                AnimObjAlpha(go, 1f, 0f);
            }

            if (options.Contains(eUIEffect.TweenVecticalOut))
            {
                hasTween = true;
                AnimObjPos(go, Vector3.zero, new Vector3(0, -Screen.height));
                AnimObjAlpha(go, 1f, 0f);
            }

            if (options.Contains(eUIEffect.TweenScaleOut))
            {
                hasTween = true;
                AnimObjScale(go, Vector3.one, Vector3.zero);
                AnimObjAlpha(go, 1f, 0f);
            }

            return hasTween;
        }

        public static void AnimObjAlpha(GameObject obj, float from, float to)
        {
        }
        public static void AnimObjScale(GameObject obj, Vector3 from, Vector3 to)
        {
            // Setting the start value first makes the tween begin there, even if the object was
            // somewhere else before.
            obj.transform.localScale = from;
            obj.transform.DOScale(to, 0.5f).SetUpdate(true); ;
        }

        public static void AnimObjPos(GameObject obj, Vector3 from, Vector3 to)
        {
            obj.transform.localPosition = from;
            obj.transform.DOLocalMove(to, 0.5f).SetUpdate(true); ;
        }

    }

}

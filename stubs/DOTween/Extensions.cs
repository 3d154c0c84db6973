// Stand-in for DOTween's extension methods (DG.Tweening): the settings calls and Kill/Play on a tween
// (all of them accept a null tween, as the game's scripts assume), and the shortcuts the scripts call
// on Transform, Image and Text (DOMove, DOLocalMove, DOLocalMoveX, DOScale, DOLocalRotate, DOPunch*,
// DOFade, DOColor, DOKill).
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		/// <summary>loops -1 repeats forever; 0 counts as 1.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null)
			{
				t.loops = loops == 0 ? 1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null) t.ease = ease;
			return t;
		}

		/// <summary>True: the tween runs on unscaled time, ignoring Time.timeScale.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null) t.unscaled = isIndependentUpdate;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null) t.delay = delay;
			return t;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>Stops the tween for good; complete=true first jumps to its end and fires onComplete.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null) t.KillNow(complete);
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null) t.playing = true;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static readonly Func<Vector3, Vector3, float, Vector3> LerpV3 = (s, e, p) => s + (e - s) * p;
		static readonly Func<Vector3, Vector3, Vector3> EndAngles = (s, v) =>
			s + new Vector3(Mathf.DeltaAngle(s.x, v.x), Mathf.DeltaAngle(s.y, v.y), Mathf.DeltaAngle(s.z, v.z));
		static readonly Func<float, float, float, float> LerpF = (s, e, p) => s + (e - s) * p;
		static readonly Func<Color, Color, float, Color> LerpC = (s, e, p) => s + (e - s) * p;

		internal static ValueTweener<T> Make<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T to, float duration,
			Func<T, T, T> resolveEnd, Func<T, T, float, T> evaluate)
		{
			var t = new ValueTweener<T>
			{
				target = target, hasTarget = (object)target != null, getter = get, setter = set, endValue = to,
				duration = duration, resolveEnd = resolveEnd, evaluate = evaluate
			};
			return TweenManager.Add(t);
		}

		internal static Tweener Vector(Transform tr, Func<Vector3> get, Action<Vector3> set, Vector3 to, float d)
		{
			return Make(tr, get, set, to, d, null, LerpV3);
		}

		internal static Tweener Angles(Transform tr, Func<Vector3> get, Action<Vector3> set, Vector3 to, float d)
		{
			return Make(tr, get, set, to, d, EndAngles, LerpV3);
		}

		/// <summary>A decaying swing around the start value that ends exactly on it.</summary>
		internal static Tweener Punch(Transform tr, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float d, int vibrato, float elasticity)
		{
			var o = new PunchOptions { vibrato = vibrato, elasticity = Mathf.Clamp01(elasticity) };
			float halfWaves = Math.Max(1f, o.vibrato * d);
			var t = Make(tr, get, set, punch, d, null, (s, v, p) =>
			{
				// The swing here is a sine whose size falls linearly to zero, with backward
				// half-waves shrunk by elasticity, not DOTween's chain of straight segments
				// between generated punch points.
				float w = MathF.Sin(p * MathF.PI * halfWaves) * (1f - p);
				if (w < 0f) w *= o.elasticity;
				return p >= 1f ? s : s + v * w;
			});
			t.ease = Ease.Linear;
			return t;
		}

		internal static Tweener Alpha(Graphic g, float to, float d)
		{
			return Make(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, to, d, null, LerpF);
		}

		internal static Tweener Tint(Graphic g, Color to, float d)
		{
			return Make(g, () => g.color, c => g.color = c, to, d, null, LerpC);
		}

		/// <summary>
		/// Unlike DOTween's DOMove, DOLocalMove and DOLocalMoveX, these shortcuts take no snapping
		/// argument here.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
		{
			return Vector(t, () => t.position, v => t.position = v, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
		{
			return Vector(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
		{
			return Make(t, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; },
				endValue, duration, null, LerpF);
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return Vector(t, () => t.localScale, v => t.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return DOScale(t, new Vector3(endValue, endValue, endValue), duration);
		}

		/// <summary>
		/// DOTween's optional RotateMode argument is missing here; EndAngles always turns each axis
		/// by the shortest angle, as DOTween's default Fast mode does.
		/// </summary>
		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
		{
			return Angles(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration);
		}

		/// <summary>
		/// DOTween's DOPunchPosition also takes a snapping argument, which this stub lacks.
		/// </summary>
		public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return Punch(t, () => t.localPosition, v => t.localPosition = v, punch, duration, vibrato, elasticity);
		}

		public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return Punch(t, () => t.localScale, v => t.localScale = v, punch, duration, vibrato, elasticity);
		}

		public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return Punch(t, () => t.localEulerAngles, v => t.localEulerAngles = v, punch, duration, vibrato, elasticity);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return Alpha(target, endValue, duration);
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return Tint(target, endValue, duration);
		}

		public static Tweener DOColor(this Text target, Color endValue, float duration)
		{
			return Tint(target, endValue, duration);
		}

		/// <summary>Kills every tween whose target is this component; returns how many were live.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return TweenManager.KillTarget(target, complete);
		}
	}
}

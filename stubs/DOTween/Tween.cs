// Stand-in for DOTween (DG.Tweening): the tween objects, their easing and the update loop that the
// engine stand-in drives once a frame (UnityEngine.Engine.OnTweenStep). Written from what the game's
// scripts call: Tween/Tweener with timeScale and onComplete, loops (Restart/Yoyo), delay, ease,
// independent (unscaled) update, kill, and the punch options.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
	/// <summary>How a punch tween shakes: oscillations per second and how far it swings back.</summary>
	public struct PunchOptions
	{
		public int vibrato;
		public float elasticity;
	}
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType { Restart, Yoyo }

	/// <summary>The eases the scripts and prefabs name.</summary>
	public enum Ease { Linear, OutQuad, OutBack }

	public abstract class Tween
	{
		public float timeScale = 1f;
		public TweenCallback onComplete;

		internal UnityEngine.Object target;
		internal bool hasTarget;
		internal float duration, delay, elapsedDelay, position;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool unscaled, started, complete;
		internal bool playing = true, active = true, autoKill = true;

		internal abstract void Startup();
		internal abstract void Apply(float p);

		internal void Step(float dt)
		{
			if (!playing || complete) return;
			dt *= timeScale;
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay) return;
				dt = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			if (!started) { started = true; Startup(); }
			position += dt;
			if (loops >= 0 && position >= duration * loops) Finish();
			else Goto(position);
		}

		void Goto(float pos)
		{
			int k = 0;
			float t = 1f;
			if (duration > 0f)
			{
				k = (int)(pos / duration);
				t = pos / duration - k;
			}
			if (loops >= 0 && k >= loops) { k = loops - 1; t = 1f; }
			if (loopType == LoopType.Yoyo && (k & 1) == 1) t = 1f - t;
			Apply(Easing.Evaluate(ease, t));
		}

		/// <summary>Jumps to the end (the last loop's end; for endless loops the current loop's end).</summary>
		internal void Finish()
		{
			if (!started) { started = true; Startup(); }
			position = loops >= 0 ? duration * loops : duration;
			if (loops >= 0) Goto(position); else Apply(Easing.Evaluate(ease, 1f));
			complete = true;
			if (onComplete != null) onComplete();
			if (autoKill) active = false;
		}

		/// <summary>Back to the start values (if they were taken) and ready to play again.</summary>
		internal void Rewind(bool retakeStart)
		{
			if (started && !retakeStart) Apply(Easing.Evaluate(ease, 0f));
			if (retakeStart) started = false;
			position = 0f;
			elapsedDelay = 0f;
			complete = false;
		}

		internal void KillNow(bool completeFirst)
		{
			if (!active) return;
			if (completeFirst && !complete)
			{
				autoKill = false;
				Finish();
			}
			active = false;
		}

		internal bool TargetDestroyed { get { return hasTarget && target == null; } }
	}

	public abstract class Tweener : Tween
	{
	}

	/// <summary>Tweens one value read through a getter and written through a setter.</summary>
	internal sealed class ValueTweener<T> : Tweener
	{
		internal Func<T> getter;
		internal Action<T> setter;
		internal T endValue;
		internal Func<T, T, T> resolveEnd;         // (start, endValue) -> end; null: endValue
		internal Func<T, T, float, T> evaluate;     // (start, end, eased 0..1) -> value
		T start, end;

		internal override void Startup()
		{
			start = getter();
			end = resolveEnd == null ? endValue : resolveEnd(start, endValue);
		}

		internal override void Apply(float p)
		{
			setter(evaluate(start, end, p));
		}
	}

	internal static class Easing
	{
		const float Back = 1.70158f;

		internal static float Evaluate(Ease e, float t)
		{
			switch (e)
			{
				case Ease.Linear: return t;
				case Ease.OutBack: { float u = t - 1f; return 1f + u * u * ((Back + 1f) * u + Back); }
				default: return 1f - (1f - t) * (1f - t); // OutQuad, DOTween's default
			}
		}
	}

	/// <summary>Holds the live tweens and advances them once a frame.</summary>
	internal static class TweenManager
	{
		static readonly List<Tween> tweens = new List<Tween>();

		static TweenManager()
		{
			Engine.OnTweenStep += Step;
			Engine.OnReset += () => tweens.Clear();
		}

		internal static T Add<T>(T t) where T : Tween
		{
			tweens.Add(t);
			return t;
		}

		static void Step()
		{
			int n = tweens.Count;
			for (int i = 0; i < n && i < tweens.Count; i++)
			{
				Tween t = tweens[i];
				if (!t.active) continue;
				if (t.TargetDestroyed) { t.active = false; continue; }
				try
				{
					t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
				}
				catch (Exception e)
				{
					t.active = false;
					Debug.LogException(e);
				}
			}
			tweens.RemoveAll(t => !t.active);
		}

		internal static int KillTarget(UnityEngine.Object target, bool complete)
		{
			int n = 0;
			for (int i = 0; i < tweens.Count; i++)
			{
				if (tweens[i].active && ReferenceEquals(tweens[i].target, target))
				{
					tweens[i].KillNow(complete);
					n++;
				}
			}
			return n;
		}
	}
}

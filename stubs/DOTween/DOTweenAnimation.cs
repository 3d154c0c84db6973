// Stand-in for DOTween's DOTweenAnimation component (DG.Tweening): a tween set up in the prefab
// (what to animate, to what value, how long, delay, ease, loops, autoplay, autokill) that
// the scripts drive with DOPlay, DORestart, DOPause and DOKill. LocalMove/LocalRotate/Scale (the kinds
// the prefabs use) act on this object's transform; Fade on the Image or Text of this object.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum DOTweenAnimationType
	{
		None, LocalMove, LocalRotate, Scale, Fade
	}

	public class DOTweenAnimation : MonoBehaviour
	{
		public DOTweenAnimationType animationType = DOTweenAnimationType.None;
		public float duration = 1f;
		public float delay;
		public Ease easeType = Ease.OutQuad;
		public int loops = 1;
		public LoopType loopType = LoopType.Restart;
		public bool isIndependentUpdate;
		public bool autoPlay = true;
		public bool autoKill = true;
		/// <summary>Move, Rotate and Scale targets.</summary>
		public Vector3 endValueV3;
		/// <summary>Fade target alpha.</summary>
		public float endValueFloat;

		Tween tween;

		void Start()
		{
			if (autoPlay) DOPlay();
		}

		/// <summary>Makes the tween if there is no live one; it waits paused until played.</summary>
		Tween Live()
		{
			if (tween != null && tween.active) return tween;
			tween = Create();
			if (tween == null) return null;
			tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetUpdate(isIndependentUpdate);
			tween.autoKill = autoKill;
			tween.playing = false;
			return tween;
		}

		Tween Create()
		{
			Transform t = transform;
			switch (animationType)
			{
				case DOTweenAnimationType.LocalMove: return t.DOLocalMove(endValueV3, duration);
				case DOTweenAnimationType.LocalRotate: return t.DOLocalRotate(endValueV3, duration);
				case DOTweenAnimationType.Scale: return t.DOScale(endValueV3, duration);
				case DOTweenAnimationType.Fade:
				{
					Graphic g = GetComponent<Image>();
					if (g == null) g = GetComponent<Text>();
					if (g == null)
					{
						Debug.LogWarning("DOTweenAnimation on " + name + ": no Image or Text to " + animationType);
						return null;
					}
					return ShortcutExtensions.Alpha(g, endValueFloat, duration);
				}
				default: return null;
			}
		}

		public void DOPlay()
		{
			Tween t = Live();
			if (t != null) t.playing = true;
		}

		/// <summary>Back to the start and playing again; fromHere takes the current values as the new start.</summary>
		public void DORestart(bool fromHere = false)
		{
			Tween t = Live();
			if (t == null) return;
			t.Rewind(fromHere);
			t.playing = true;
		}

		public void DOPause()
		{
			if (tween != null && tween.active) tween.playing = false;
		}

		/// <summary>Back to the start values, paused, so the next DOPlay plays it again.</summary>
		public void DORewind()
		{
			if (tween == null || !tween.active) return;
			tween.Rewind(false);
			tween.playing = false;
		}

		public void DOKill()
		{
			if (tween != null) tween.KillNow(false);
			tween = null;
		}

		void OnDestroy()
		{
			DOKill();
		}
	}
}

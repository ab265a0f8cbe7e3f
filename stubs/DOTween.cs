// Stand-in for DOTween, which can't be had here: linear tweens of values and transforms, stepped
// each frame by a component that DOTween adds to the scene, and ended with that scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { OutExpo }

	public enum LoopType { Restart }

	public class Tweener
	{
		internal object id;
		internal Transform target;
		internal bool paused;
		internal bool killed;
		internal float duration;
		internal Action start;
		internal Action<float> apply;
		float elapsed;
		int loops = 1;
		bool started;
		TweenCallback onUpdate;
		TweenCallback onComplete;

		public Tweener SetId(object id)
		{
			this.id = id;
			return this;
		}

		public Tweener SetLoops(int loops, LoopType loopType)
		{
			// A loops value of -1 means endless looping in DOTween, but it plays once here,
			// because this stub only repeats while the count stays above zero.
			this.loops = loops;
			return this;
		}

		/// <summary>
		/// The ease is ignored here, so every tween is linear; DOTween applies the chosen curve,
		/// such as OutExpo.
		/// </summary>
		public Tweener SetEase(Ease ease) { return this; }

		public Tweener OnUpdate(TweenCallback action)
		{
			onUpdate = action;
			return this;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		internal Tweener SetTarget(Transform target)
		{
			this.target = target;
			return this;
		}

		// The start value is read at the first step; a zero duration ends at that step.
		internal void Step(float deltaTime)
		{
			if (!started)
			{
				started = true;
				start();
			}
			elapsed += deltaTime;
			float progress = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
			apply(progress);
			onUpdate?.Invoke();
			if (progress < 1f)
			{
				return;
			}
			if (--loops > 0)
			{
				elapsed = 0f;
				return;
			}
			killed = true;
			onComplete?.Invoke();
		}
	}

	public class DOTweenComponent : MonoBehaviour
	{
		void Update() { DOTween.Step(); }
	}

	public static class DOTween
	{
		static List<Tweener> tweens = new List<Tweener>();
		static DOTweenComponent runner;

		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return Add(getter, setter, duration, (from, p) => from + (endValue - from) * p);
		}

		public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
		{
			return Add(getter, setter, duration, (from, p) => (int)Math.Round(from + (endValue - from) * p));
		}

		public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration)
		{
			return Add(getter, setter, duration, (from, p) => from + (endValue - from) * p);
		}

		public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(getter, setter, duration, (from, p) => from + (endValue - from) * p);
		}

		public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration)
		{
			return Add(getter, setter, duration, (from, p) => from + (endValue - from) * p);
		}

		static Tweener Add<T>(Func<T> getter, Action<T> setter, float duration, Func<T, float, T> lerp)
		{
			if (runner == null)
			{
				tweens.Clear();
				runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
			}
			T from = default(T);
			Tweener tween = new Tweener { duration = duration, start = () => from = getter(), apply = p => setter(lerp(from, p)) };
			tweens.Add(tween);
			return tween;
		}

		public static void Kill(object id, bool complete) { Kill(t => Equals(t.id, id), complete); }

		internal static void Kill(Predicate<Tweener> match, bool complete)
		{
			foreach (Tweener tween in tweens.FindAll(match))
			{
				if (complete && !tween.killed)
				{
					// Completing steps to the end of the current loop only; if loops remain, this
					// stub stops there without calling OnComplete, whereas DOTween jumps to the
					// end of all loops and calls it.
					tween.Step(float.MaxValue);
				}
				tween.killed = true;
			}
		}

		public static void Pause(object id) { tweens.FindAll(t => Equals(t.id, id)).ForEach(t => t.paused = true); }

		public static void Play(object id) { tweens.FindAll(t => Equals(t.id, id)).ForEach(t => t.paused = false); }

		internal static void Step()
		{
			foreach (Tweener tween in tweens.ToArray())
			{
				if (!tween.killed && !tween.paused)
				{
					tween.Step(Time.deltaTime);
				}
			}
			tweens.RemoveAll(t => t.killed);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			Func<float> getter = () => target.localPosition.x;
			Action<float> setter = x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z);
			return DOTween.To(getter, setter, endValue, duration).SetTarget(target);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration).SetTarget(target);
		}

		public static void DOKill(this Transform target, bool complete) { DOTween.Kill(t => t.target == target, complete); }
	}
}

// Small working replacement of the DOTween tweening library (DG.Tweening), written from what Arrow,
// Basics and Sequences call. A tween reads its start value when it starts and moves its target over game
// time, updated each frame by a hidden behaviour kept over scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { Linear, OutBack }

	// Yoyo is the only loop type the callers use: each odd loop plays backwards.
	public enum LoopType { Yoyo }

	// Fast turns each angle the shorter way.
	public enum RotateMode { Fast }

	public enum LogBehaviour { ErrorsOnly }

	public class Tween
	{
		internal float duration, start, elapsed;
		internal int loops = 1;
		internal bool relative;
		/// <summary>
		/// When no ease is set, this stub uses Linear, while DOTween's default ease is OutQuad;
		/// only Linear and OutBack are computed here.
		/// </summary>
		internal Ease ease;
		internal Action begin, onComplete;
		internal Action<float> apply;
		bool begun, completed;

		public Tween SetRelative() { relative = true; return this; }
		public Tween SetEase(Ease ease) { this.ease = ease; return this; }
		public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; return this; }
		public Tween OnComplete(Action action) { onComplete = action; return this; }

		internal float Length => loops < 0 ? float.PositiveInfinity : duration * loops;

		// Puts the target where the tween stands at this time from its start; true once it has ended.
		internal bool Goto(float time)
		{
			if (time < 0 && !begun) return false;
			if (!begun) {
				begun = true;
				begin?.Invoke();
			}
			time = Math.Max(time, 0);
			bool ended = time >= Length;
			int loop = ended ? loops - 1 : (int) (time / duration);
			float progress = ended ? 1 : time / duration - loop;
			if (loop % 2 == 1) progress = 1 - progress;
			apply(ease == Ease.OutBack ? OutBack(progress) : progress);
			if (ended && !completed) {
				completed = true;
				onComplete?.Invoke();
			}
			return ended;
		}

		static float OutBack(float t) => 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1);
	}

	public class Sequence : Tween
	{
		readonly List<Tween> children = new List<Tween>();
		float lastStart;

		public Sequence() { apply = progress => children.ForEach(child => child.Goto(progress * duration - child.start)); }

		public Sequence Append(Tween tween) => Insert(duration, tween);

		public Sequence Join(Tween tween) => Insert(lastStart, tween);

		public Sequence Insert(float atPosition, Tween tween)
		{
			DOTween.runner.tweens.Remove(tween);
			tween.start = lastStart = atPosition;
			children.Add(tween);
			duration = Math.Max(duration, atPosition + tween.Length);
			return this;
		}

		public float Duration(bool includeLoops) => includeLoops ? Length : duration;
	}

	class TweenRunner : MonoBehaviour
	{
		internal readonly List<Tween> tweens = new List<Tween>();

		void Update()
		{
			foreach (var tween in tweens.ToArray())
				if (tween.Goto(tween.elapsed += Time.deltaTime)) tweens.Remove(tween);
		}
	}

	public static class DOTween
	{
		internal static TweenRunner runner;

		// Recycling, safe mode and logging change nothing here.
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

		public static Sequence Sequence() => Play(new Sequence());

		public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
			Make(getter, setter, (from, relative) => relative ? from + endValue : endValue, (a, b, t) => a * (1 - t) + b * t, duration);

		internal static Tween Make<T>(Func<T> get, Action<T> set, Func<T, bool, T> end, Func<T, T, float, T> lerp, float duration)
		{
			var tween = new Tween { duration = duration };
			T from = default(T), to = default(T);
			tween.begin = () => { from = get(); to = end(from, tween.relative); };
			tween.apply = t => set(lerp(from, to, t));
			return Play(tween);
		}

		static T Play<T>(T tween) where T : Tween
		{
			if (!runner) {
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			runner.tweens.Add(tween);
			return tween;
		}
	}

	public static class TweenShortcuts
	{
		public static Tween DOMove(this Transform target, Vector3 endValue, float duration) =>
			DOTween.To(() => target.position, v => target.position = v, endValue, duration);

		public static Tween DOMoveX(this Transform target, float endValue, float duration) =>
			Axis(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);

		public static Tween DOMoveY(this Transform target, float endValue, float duration) =>
			Axis(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);

		public static Tween DOScaleY(this Transform target, float endValue, float duration) =>
			Axis(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);

		/// <summary>
		/// SetRelative has no effect on DORotate here: the end angle is always absolute and turned
		/// the shorter way, whereas DOTween adds a relative end value to the start rotation.
		/// </summary>
		public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			DOTween.Make(() => target.eulerAngles, v => target.eulerAngles = v,
				(from, relative) => from + new Vector3(Turn(endValue.x - from.x), Turn(endValue.y - from.y), Turn(endValue.z - from.z)),
				(a, b, t) => a * (1 - t) + b * t, duration);

		public static Tween DOColor(this Graphic target, Color endValue, float duration) =>
			Paint(() => target.color, c => target.color = c, endValue, duration);

		public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration) =>
			Paint(() => target.color, c => target.color = c, endValue, duration);

		public static Tween DOColor(this Camera target, Color endValue, float duration) =>
			Paint(() => target.backgroundColor, c => target.backgroundColor = c, endValue, duration);

		// Only the alpha changes.
		public static Tween DOFade(this Graphic target, float endValue, float duration) =>
			Axis(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);

		static Tween Axis(Func<float> get, Action<float> set, float endValue, float duration) =>
			DOTween.Make(get, set, (from, relative) => relative ? from + endValue : endValue, (a, b, t) => a * (1 - t) + b * t, duration);

		static Tween Paint(Func<Color> get, Action<Color> set, Color endValue, float duration) =>
			DOTween.Make(get, set, (from, relative) => endValue, (a, b, t) => a * (1 - t) + b * t, duration);

		// The shorter way from one angle to another, in [-180, 180).
		static float Turn(float degrees) => (degrees % 360 + 540) % 360 - 180;
	}
}

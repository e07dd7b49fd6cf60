// Stand-in for DOTween (DG.Tweening). Not DOTween: tweens and sequences that run in scaled time from a runner
// component kept across scene loads, with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public enum Ease
	{
		Linear,
		OutQuad,
		InCirc
	}

	public enum LogBehaviour
	{
		Default,
		Verbose,
		ErrorsOnly
	}

	public class Tween
	{
		internal float duration, delay, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool relative, begun;
		internal Ease ease = Ease.OutQuad;
		internal Action onComplete;
		internal UnityEngine.Object target;
		internal bool hasTarget;

		public void Kill (bool complete = false)
		{
			if (complete)
				Finish ();
			DOTween.running.Remove (this);
		}

		internal void Finish ()
		{
			Goto (loops < 0 ? duration : loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : duration);
			DOTween.running.Remove (this);
			onComplete?.Invoke ();
		}

		/// <summary>Plays the tween at time t of one loop.</summary>
		internal virtual void Goto (float t)
		{
		}

		/// <summary>Advances by dt; true once the tween has completed.</summary>
		internal bool Advance (float dt)
		{
			elapsed += dt;
			float t = elapsed - delay;
			if (t < 0)
				return false;
			if (loops >= 0 && (duration <= 0 || t >= duration * loops))
			{
				Finish ();
				return true;
			}
			int loop = (int)(t / duration);
			t -= loop * duration;
			Goto (loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - t : t);
			return false;
		}

		internal float Eased (float p) => ease == Ease.InCirc ? 1 - MathF.Sqrt (1 - p * p) : ease == Ease.OutQuad ? p * (2 - p) : p;
	}

	public class Tweener : Tween
	{
	}

	class Tweener<T> : Tweener
	{
		internal Func<T> get;
		internal Action<T> set;
		internal Func<T, T, float, T> lerp;
		internal Func<T, T, T> add;
		internal T start, end;

		internal override void Goto (float t)
		{
			if (!begun)
			{
				begun = true;
				start = get ();
				if (relative)
					end = add (start, end);
			}
			set (lerp (start, end, Eased (duration > 0 ? t / duration : 1)));
		}
	}

	public class Sequence : Tween
	{
		List<(float at, Tween tween)> items = new List<(float, Tween)> ();
		float lastAt;

		public Sequence Insert (float atPosition, Tween t)
		{
			DOTween.running.Remove (t);
			items.Add ((atPosition, t));
			duration = Math.Max (duration, atPosition + t.delay + t.duration);
			return this;
		}

		public Sequence Append (Tween t) => Insert (lastAt = duration, t);

		public Sequence Join (Tween t) => Insert (lastAt, t);

		/// <summary>
		/// Gives one pass and ignores loops, unlike DOTween's Duration, which counts loops in by
		/// default.
		/// </summary>
		public float Duration () => duration;

		internal override void Goto (float t)
		{
			foreach (var (at, tween) in items)
			{
				float local = t - at - tween.delay;
				if (local < 0 && !tween.begun)
					continue;
				tween.Goto (Mathf.Clamp (local, 0, tween.duration));
				if (local >= tween.duration && tween.onComplete != null)
				{
					var done = tween.onComplete;
					tween.onComplete = null;
					done ();
				}
			}
		}
	}

	public static class DOTween
	{
		internal static List<Tween> running = new List<Tween> ();

		/// <summary>
		/// Every argument is ignored and nothing happens here, unlike DOTween, whose Init applies
		/// these options and sets the library up; in this stub the first tween creates the runner
		/// instead.
		/// </summary>
		public static void Init (bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
		{
		}

		static void Run (Tween t)
		{
			if (Runner.instance == null)
			{
				var go = new GameObject ("[DOTween]");
				Runner.instance = go.AddComponent<Runner> ();
				UnityEngine.Object.DontDestroyOnLoad (go);
			}
			running.Add (t);
		}

		public static Sequence Sequence ()
		{
			var s = new Sequence ();
			Run (s);
			return s;
		}

		internal static Tweener Make<T> (UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			var t = new Tweener<T> { target = target, hasTarget = target != null, get = get, set = set, end = end, duration = duration, lerp = lerp, add = add };
			Run (t);
			return t;
		}

		internal static Tweener Make (UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration) =>
			Make (target, get, set, end, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);

		public static Tweener To (Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
			Make (null, getter, setter, endValue, duration, Vector3.Lerp, (a, b) => a + b);

		/// <summary>Plays every running tween in scaled time; a tween whose target is destroyed is dropped.</summary>
		class Runner : MonoBehaviour
		{
			internal static Runner instance;

			void Update ()
			{
				foreach (var t in running.ToList ())
				{
					if (!running.Contains (t))
						continue;
					if (t.hasTarget && t.target == null)
					{
						running.Remove (t);
						continue;
					}
					try
					{
						t.Advance (Time.deltaTime);
					}
					catch (Exception e)
					{
						running.Remove (t);
						Debug.LogException (e);
					}
				}
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetRelative<T> (this T t) where T : Tween
		{
			t.relative = true;
			return t;
		}

		public static T SetLoops<T> (this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetEase<T> (this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T> (this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T OnComplete<T> (this T t, Action action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove (this Transform target, Vector3 endValue, float duration) =>
			DOTween.Make (target, () => target.position, v => target.position = v, endValue, duration, Vector3.Lerp, (a, b) => a + b);

		public static Tweener DOMoveX (this Transform target, float endValue, float duration) =>
			DOTween.Make (target, () => target.position.x, v => target.position = target.position.SetAxis (0, v), endValue, duration);

		public static Tweener DOMoveY (this Transform target, float endValue, float duration) =>
			DOTween.Make (target, () => target.position.y, v => target.position = target.position.SetAxis (1, v), endValue, duration);

		public static Tweener DOScaleY (this Transform target, float endValue, float duration) =>
			DOTween.Make (target, () => target.localScale.y, v => target.localScale = target.localScale.SetAxis (1, v), endValue, duration);

		/// <summary>Turns the shortest way to the end angles.</summary>
		public static Tweener DORotate (this Transform target, Vector3 endValue, float duration) =>
			DOTween.Make (target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration,
				(a, b, p) => new Vector3 (LerpAngle (a.x, b.x, p), LerpAngle (a.y, b.y, p), LerpAngle (a.z, b.z, p)), (a, b) => a + b);

		public static Tweener DOFade (this Image target, float endValue, float duration) =>
			DOTween.Make (target, () => target.color.a, v => target.color = new Color (target.color.r, target.color.g, target.color.b, v), endValue, duration);

		public static Tweener DOColor (this Light target, Color endValue, float duration) =>
			DOTween.Make (target, () => target.color, v => target.color = v, endValue, duration, Color.Lerp, (a, b) => b);

		public static Tweener DOIntensity (this Light target, float endValue, float duration) =>
			DOTween.Make (target, () => target.intensity, v => target.intensity = v, endValue, duration);

		static float LerpAngle (float a, float b, float p) => a + (Mathf.Repeat (b - a + 180, 360) - 180) * p;

		static Vector3 SetAxis (this Vector3 v, int axis, float value) => new Vector3 (axis == 0 ? value : v.x, axis == 1 ? value : v.y, v.z);
	}
}

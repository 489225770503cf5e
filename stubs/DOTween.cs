// Stand-in for DOTween (DG.Tweening): a small tween engine with the shortcuts, settings and types the
// game calls. Tweens run on the engine stand-in's frames: a hidden "[DOTween]" object's Update ticks them.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	// The values keep their places in DOTween's order (In, Out and InOut of each family), which EaseMath relies on.
	public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, OutQuad = 6, OutBack = 27 }
	/// <summary>
	/// Only Linear exists here, unlike DOTween, whose paths can also be curved (CatmullRom,
	/// CubicBezier).
	/// </summary>
	public enum PathType { Linear }
	public enum PathMode { Full3D }
	public enum RotateMode { Fast }

	/// <summary>A running tween. Startup (after the delay) reads the start value and returns the distance to travel.</summary>
	public class Tween
	{
		internal object target;
		internal float duration, delayLeft, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal int loops = 1;
		internal bool speedBased, unscaled, started, killed;
		internal TweenCallback onComplete;
		internal Func<float> startup;
		internal Action<float> apply;

		/// <summary>Advances by dt; true when the tween has finished.</summary>
		internal bool Tick(float dt)
		{
			if (delayLeft > 0) {
				delayLeft -= dt;
				if (delayLeft > 0) return false;
				dt = -delayLeft;
				delayLeft = 0;
			}
			Start();
			elapsed += dt;
			if (duration <= 0) {
				if (loops < 0) { apply(Evaluate(1)); return false; }
				apply(Evaluate(1));
				return true;
			}
			int loop = (int)(elapsed / duration);
			if (loops >= 0 && loop >= loops) { apply(Evaluate(1)); return true; }
			float t = elapsed / duration - loop;
			apply(Evaluate(t));
			if (loops < 0 && loop >= 2) elapsed -= 2 * duration;
			return false;
		}

		void Start()
		{
			if (started) return;
			started = true;
			float distance = startup();
			if (speedBased) duration = duration > 0 ? distance / duration : 0;
		}

		float Evaluate(float t) { return EaseMath.Evaluate(ease, t); }
	}

	public class Tweener : Tween { }

	static class EaseMath
	{
		public static float Evaluate(Ease ease, float t)
		{
			if (t <= 0) return 0;
			if (t >= 1) return 1;
			if (ease == Ease.Unset) ease = Ease.OutQuad;
			if (ease == Ease.Linear) return t;
			int kind = (int)ease - (int)Ease.InSine, family = kind / 3;
			switch (kind % 3) {
				case 0: return In(family, t);
				case 1: return 1 - In(family, 1 - t);
				default: return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
			}
		}

		static float In(int family, float t)
		{
			switch (family) {
				case 0: return 1 - MathF.Cos(t * MathF.PI / 2);
				case 1: return t * t;
				default: return t * t * (2.70158f * t - 1.70158f);
			}
		}
	}

	/// <summary>The hidden component whose Update ticks every tween.</summary>
	public class DOTweenComponent : MonoBehaviour
	{
		void Update() { DOTween.Tick(); }
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent runner;

		internal static T Add<T>(T t, object target, float duration, Func<float> startup, Action<float> apply) where T : Tween
		{
			if (runner == null) {
				// A new world (first use, or after the host reset the old one): old tweens died with it.
				tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenComponent>();
			}
			t.target = target;
			t.duration = duration;
			t.startup = startup;
			t.apply = apply;
			tweens.Add(t);
			return t;
		}

		internal static void Tick()
		{
			foreach (Tween t in tweens.ToArray()) {
				if (t.killed) continue;
				UnityEngine.Object o = t.target as UnityEngine.Object;
				if ((object)o != null && o == null) { t.killed = true; continue; }
				if (t.Tick(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime)) {
					t.killed = true;
					if (t.onComplete != null) t.onComplete();
				}
			}
			tweens.RemoveAll(t => t.killed);
		}

		/// <summary>Kills the tweens of a target without completing them (the game never asks to complete).</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			// The complete argument is ignored: a tween killed here never reaches its end value
			// and its OnComplete never fires, whereas DOTween with complete true jumps the tween
			// to its end and calls OnComplete before killing it.
			int n = 0;
			foreach (Tween t in tweens.ToArray()) {
				if (t.killed || !ReferenceEquals(t.target, targetOrId))
					continue;
				n++;
				t.killed = true;
			}
			tweens.RemoveAll(t => t.killed);
			return n;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delayLeft = delay; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops; return t; }
		public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }
		static float Wrap(float a) { a %= 360; return a > 180 ? a - 360 : a < -180 ? a + 360 : a; }

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			return DOTween.Add(new Tweener(), target, duration,
				() => { start = target.localPosition; return (endValue - start).magnitude; },
				e => target.localPosition = Lerp(start, endValue, e));
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			float start = 0;
			return DOTween.Add(new Tweener(), target, duration,
				() => { start = target.localPosition.y; return Mathf.Abs(endValue - start); },
				e => { Vector3 p = target.localPosition; p.y = start + (endValue - start) * e; target.localPosition = p; });
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Vector3 start = Vector3.zero, change = Vector3.zero;
			return DOTween.Add(new Tweener(), target, duration,
				() => {
					start = target.localEulerAngles;
					change = endValue - start;
					if (mode == RotateMode.Fast)
						change = new Vector3(Wrap(change.x), Wrap(change.y), Wrap(change.z));
					return change.magnitude;
				},
				e => target.localEulerAngles = start + change * e);
		}

		/// <summary>A linear path from the current local position through the points; speed-based: duration is the speed.</summary>
		public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration,
			PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
		{
			Path p = null;
			var t = new TweenerCore<Vector3, Path, PathOptions>();
			return DOTween.Add(t, target, duration,
				() => { p = new Path(target.localPosition, path); return p.length; },
				e => target.localPosition = p.GetPoint(e));
		}

		public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			return DOTween.Add(new Tweener(), target, duration,
				() => { start = target.anchoredPosition3D; return (endValue - start).magnitude; },
				e => target.anchoredPosition3D = Lerp(start, endValue, e));
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			Color s = default(Color);
			return DOTween.Add(new Tweener(), target, duration,
				() => {
					s = target.color;
					float r = endValue.r - s.r, g = endValue.g - s.g, b = endValue.b - s.b, a = endValue.a - s.a;
					return MathF.Sqrt(r * r + g * g + b * b + a * a);
				},
				e => target.color = new Color(s.r + (endValue.r - s.r) * e, s.g + (endValue.g - s.g) * e, s.b + (endValue.b - s.b) * e, s.a + (endValue.a - s.a) * e));
		}

		/// <summary>Kills the tweens started on this component without completing them.</summary>
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
	}
}

namespace DG.Tweening.Core
{
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening.Plugins.Options
{
	public struct PathOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
	/// <summary>A linear path through waypoints (the start position first), evaluated by distance.</summary>
	public class Path
	{
		public Vector3[] wps;
		public float length;

		public Path(Vector3 start, Vector3[] waypoints)
		{
			wps = new Vector3[waypoints.Length + 1];
			wps[0] = start;
			waypoints.CopyTo(wps, 1);
			for (int i = 1; i < wps.Length; i++) length += (wps[i] - wps[i - 1]).magnitude;
		}

		public Vector3 GetPoint(float perc)
		{
			float d = perc * length;
			for (int i = 1; i < wps.Length; i++) {
				float seg = (wps[i] - wps[i - 1]).magnitude;
				if (d <= seg && seg > 0) return wps[i - 1] + (wps[i] - wps[i - 1]) * (d / seg);
				d -= seg;
			}
			return wps[wps.Length - 1];
		}
	}
}

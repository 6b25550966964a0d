// Stand-in for DOTween (DG.Tweening) and DOTween Pro's components, not the real library: tweens
// really move their targets on engine frames (scaled time), then call back, as the callers use them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
	[Flags] public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	public class Tween
	{
		internal object target;
		internal float duration, elapsed;
		internal int loops = 1, loopsDone;
		internal bool autoKill = true, speedBased, started, killed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal Action<float> apply;
		internal Action begin;
		internal Func<float> length;
		public void Kill(bool complete = false) { if (complete && !killed) { apply(1f); onComplete?.Invoke(); } killed = true; }

		internal void Update(float dt)
		{
			if (killed) return;
			if (target is UnityEngine.Object o && o == null) { killed = true; return; }
			if (!started) { started = true; begin?.Invoke(); if (speedBased && length != null) duration = duration > 0 ? length() / duration : 0f; }
			elapsed += dt;
			float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
			apply(Eased(t));
			if (t < 1f) return;
			if (loops < 0 || ++loopsDone < loops) { elapsed = 0f; return; }
			if (autoKill) killed = true;
			onComplete?.Invoke();
			if (!autoKill) killed = true;
		}
		float Eased(float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
				case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
				case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
				default: return 1f - (1f - t) * (1f - t);
			}
		}
	}
	public class Tweener : Tween { }

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();
		internal static Tweener Add(Tweener t) { tweens.Add(t); return t; }
		internal static void Step()
		{
			foreach (var t in tweens.ToArray()) t.Update(Time.deltaTime);
			tweens.RemoveAll(t => t.killed);
		}
		internal static void Clear() { tweens.Clear(); }
		public static int Kill(object targetOrId, bool complete = false)
		{
			// Kill matches tweens only by their target, not by an id as DOTween also does.
			var hit = tweens.Where(t => !t.killed && ReferenceEquals(t.target, targetOrId)).ToArray();
			foreach (var t in hit) t.Kill(complete);
			return hit.Length;
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// snapping is ignored in this stub; DOTween rounds the position to whole values when
		/// snapping is set.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			var t = new Tweener { target = target, duration = duration };
			Vector3 from = Vector3.zero;
			t.begin = () => from = target.position;
			t.apply = f => target.position = Vector3.LerpUnclamped(from, endValue, f);
			t.length = () => Vector3.Distance(target.position, endValue);
			return DOTween.Add(t);
		}
		/// <summary>
		/// The mode is ignored in this stub: it always takes the shortest turn, while DOTween can
		/// turn beyond 360 degrees or add to the rotation on a local or world axis.
		/// </summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			var t = new Tweener { target = target, duration = duration };
			Quaternion from = Quaternion.identity, to = Quaternion.Euler(endValue);
			t.begin = () => from = target.rotation;
			t.apply = f => target.rotation = Quaternion.SlerpUnclamped(from, to, f);
			return DOTween.Add(t);
		}
		/// <summary>Moves along the waypoints (the start added as waypoint 0) at an even speed.</summary>
		public static PathTweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			var t = new PathTweener { target = target, duration = duration, transform = target, catmull = pathType == PathType.CatmullRom, resolution = Math.Max(resolution, 2), given = path };
			t.begin = t.Build;
			t.apply = t.Move;
			t.length = () => t.total;
			DOTween.Add(t);
			return t;
		}
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
	}

	public class PathTweener : Tweener
	{
		internal Transform transform;
		internal bool catmull;
		internal int resolution;
		internal Vector3[] given;
		internal float lookAhead = -1f;
		internal AxisConstraint lockRotation;
		internal TweenCallback<int> onWaypoint;
		readonly List<Vector3> points = new List<Vector3>();
		readonly List<float> distance = new List<float>();
		readonly List<int> waypointAt = new List<int>();
		int lastWaypoint = -1;
		internal float total;

		internal void Build()
		{
			points.Clear(); distance.Clear(); waypointAt.Clear();
			var wps = new List<Vector3> { transform.position };
			wps.AddRange(given);
			for (int i = 0; i < wps.Count; i++)
			{
				waypointAt.Add(points.Count);
				if (i == wps.Count - 1) { points.Add(wps[i]); break; }
				for (int s = 0; s < resolution; s++)
				{
					float f = s / (float)resolution;
					points.Add(catmull ? CatmullRom(wps[Math.Max(i - 1, 0)], wps[i], wps[i + 1], wps[Math.Min(i + 2, wps.Count - 1)], f) : Vector3.Lerp(wps[i], wps[i + 1], f));
				}
			}
			total = 0f;
			for (int i = 0; i < points.Count; i++) { if (i > 0) total += Vector3.Distance(points[i - 1], points[i]); distance.Add(total); }
			lastWaypoint = -1;
		}
		static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			return 0.5f * (2f * p1 + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t * t + (-p0 + 3f * p1 - 3f * p2 + p3) * t * t * t);
		}
		Vector3 At(float f, out int index)
		{
			float d = Mathf.Clamp01(f) * total;
			index = distance.FindIndex(x => x >= d);
			if (index <= 0) { index = 0; return points[0]; }
			float seg = distance[index] - distance[index - 1];
			return Vector3.Lerp(points[index - 1], points[index], seg <= 0 ? 1f : (d - distance[index - 1]) / seg);
		}
		internal void Move(float f)
		{
			var pos = At(f, out int index);
			if (lookAhead >= 0f)
			{
				var ahead = At(f + Mathf.Max(lookAhead, 0.0001f), out _) - pos;
				if ((lockRotation & AxisConstraint.X) != 0) ahead.y = 0f;
				if (ahead.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(ahead);
			}
			transform.position = pos;
			int reached = f >= 1f ? waypointAt.Count - 1 : waypointAt.FindLastIndex(w => w <= index);
			while (lastWaypoint < reached) { lastWaypoint++; onWaypoint?.Invoke(lastWaypoint); }
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		/// <summary>
		/// The loop type is ignored in this stub, so each loop restarts from the start; DOTween
		/// plays Yoyo loops back and forth and moves Incremental loops on from the end of the last
		/// one.
		/// </summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; return t; }
		public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static PathTweener OnWaypointChange(this PathTweener t, TweenCallback<int> action) { t.onWaypoint = action; return t; }
		/// <summary>
		/// forwardDirection and up are ignored in this stub; DOTween uses them to orient the target
		/// while it looks ahead.
		/// </summary>
		public static PathTweener SetLookAt(this PathTweener t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null) { t.lookAhead = lookAhead; return t; }
		/// <summary>
		/// lockPosition is ignored in this stub; DOTween keeps the locked position axes unchanged
		/// along the path.
		/// </summary>
		public static PathTweener SetOptions(this PathTweener t, AxisConstraint lockPosition, AxisConstraint lockRotation = AxisConstraint.None) { t.lockRotation = lockRotation; return t; }
	}

	/// <summary>DOTween Pro's path component: its waypoints, as set in the scene.</summary>
	public class DOTweenPath : MonoBehaviour
	{
		public List<Vector3> wps = new List<Vector3>();
	}

	/// <summary>DOTween Pro's inspector-made animation; plain: it keeps which way it plays.</summary>
	public class DOTweenAnimation : MonoBehaviour
	{
		public float duration = 1f;
		public bool isPlaying { get; private set; }
		public bool isBackwards { get; private set; }
		public void DORestart(bool fromHere = false) { isPlaying = true; isBackwards = false; }
		public void DOPlay() { isPlaying = true; }
		public void DOPlayBackwards() { isPlaying = true; isBackwards = true; }
	}
}

// Stand-in for the HOTween tween library (Holoville.HOTween): a working tweener for what the game calls.
// Tweens public fields and properties (Vector3, Quaternion, Color, float) of any object, advanced once a frame
// in scaled time by a hidden behaviour; a newer tween of the same property takes it over.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}
}

namespace Holoville.HOTween.Plugins { class Plugins { } }

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear, EaseInSine, EaseOutSine, EaseInOutSine, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInCubic, EaseOutCubic,
		EaseInOutCubic, EaseInQuart, EaseOutQuart, EaseInOutQuart, EaseInQuint, EaseOutQuint, EaseInOutQuint, EaseInExpo,
		EaseOutExpo, EaseInOutExpo, EaseInCirc, EaseOutCirc, EaseInOutCirc, EaseInElastic, EaseOutElastic, EaseInOutElastic,
		EaseInBack, EaseOutBack, EaseInOutBack, EaseInBounce, EaseOutBounce, EaseInOutBounce
	}

	public class TweenEvent
	{
		public Tweener tween { get; internal set; }
		public object[] parms { get; internal set; }
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal float delay;
		internal TweenDelegate.TweenCallback onStart, onComplete;
		internal TweenDelegate.TweenCallbackWParms onStartW, onCompleteW;
		internal object[] onStartParms, onCompleteParms;

		public TweenParms Prop(string name, object endValue) { props.Add(new KeyValuePair<string, object>(name, endValue)); return this; }
		public TweenParms Ease(EaseType e) { ease = e; return this; }
		public TweenParms Delay(float d) { delay = d; return this; }
		[System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
		public TweenParms OnStart(TweenDelegate.TweenCallback f) { onStart = f; return this; }
		public TweenParms OnStart(TweenDelegate.TweenCallbackWParms f, params object[] p) { onStartW = f; onStartParms = p; return this; }
		// An anonymous method with no parameter list fits both forms; it takes the no-argument one.
		[System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
		public TweenParms OnComplete(TweenDelegate.TweenCallback f) { onComplete = f; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms f, params object[] p) { onCompleteW = f; onCompleteParms = p; return this; }
	}

	public class Tweener
	{
		internal class Track
		{
			public MemberInfo member;
			public object start, end;
		}
		internal readonly object target;
		internal readonly List<Track> tracks = new List<Track>();
		readonly TweenParms parms;
		readonly float duration;
		float elapsed;
		bool started;
		public bool isComplete { get; private set; }
		public bool isPaused { get; private set; }
		internal bool killed;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target; this.duration = duration; this.parms = parms;
			foreach (var p in parms.props)
			{
				Type t = target.GetType();
				MemberInfo m = (MemberInfo)t.GetProperty(p.Key, BindingFlags.Instance | BindingFlags.Public) ?? t.GetField(p.Key, BindingFlags.Instance | BindingFlags.Public);
				if (m == null) { Debug.LogError("HOTween: " + t.Name + " has no property " + p.Key); continue; }
				tracks.Add(new Track { member = m, end = p.Value });
			}
		}

		Type TypeOf(MemberInfo m) { return m is PropertyInfo ? ((PropertyInfo)m).PropertyType : ((FieldInfo)m).FieldType; }
		object GetValue(MemberInfo m) { return m is PropertyInfo ? ((PropertyInfo)m).GetValue(target, null) : ((FieldInfo)m).GetValue(target); }
		void SetValue(MemberInfo m, object v) { if (m is PropertyInfo) ((PropertyInfo)m).SetValue(target, v, null); else ((FieldInfo)m).SetValue(target, v); }

		public void Kill() { killed = true; }
		public void Pause() { isPaused = true; }
		public void Play() { isPaused = false; }
		public void Complete() { Update(float.PositiveInfinity); }

		// Moves the tween on by dt seconds; false once it is over.
		internal bool Update(float dt)
		{
			if (killed || isComplete) return false;
			if (target is UnityEngine.Object && !(UnityEngine.Object)target) { killed = true; return false; }
			if (isPaused) return true;
			elapsed += dt;
			if (elapsed < parms.delay) return true;
			if (!started)
			{
				started = true;
				foreach (Track t in tracks) t.start = GetValue(t.member);
				if (parms.onStart != null) parms.onStart();
				if (parms.onStartW != null) parms.onStartW(new TweenEvent { tween = this, parms = parms.onStartParms });
			}
			float time = elapsed - parms.delay;
			float k = duration <= 0 || time >= duration ? 1f : Easing.Apply(parms.ease, time / duration);
			foreach (Track t in tracks.ToArray()) SetValue(t.member, Interpolate(TypeOf(t.member), t.start, t.end, k));
			if (time < duration) return true;
			isComplete = true;
			if (parms.onComplete != null) parms.onComplete();
			if (parms.onCompleteW != null) parms.onCompleteW(new TweenEvent { tween = this, parms = parms.onCompleteParms });
			return false;
		}

		static object Interpolate(Type type, object a, object b, float k)
		{
			if (type == typeof(Vector3)) { Vector3 x = (Vector3)a, y = (Vector3)b; return x + (y - x) * k; }
			if (type == typeof(Vector2)) { Vector2 x = (Vector2)a, y = (Vector2)b; return x + (y - x) * k; }
			if (type == typeof(Quaternion)) return Quaternion.Slerp((Quaternion)a, (Quaternion)b, k);
			if (type == typeof(Color)) { Color x = (Color)a, y = (Color)b; return x + (y - x) * k; }
			if (type == typeof(float)) { float x = Convert.ToSingle(a), y = Convert.ToSingle(b); return x + (y - x) * k; }
			if (type == typeof(int)) { int x = Convert.ToInt32(a), y = Convert.ToInt32(b); return (int)Math.Round(x + (y - x) * k); }
			// Types with no case above, which HOTween tweens through plugins such as its Rect,
			// Vector4 and string ones, keep their start value until the eased value reaches 1 and
			// then jump to the end value.
			return k >= 1f ? b : a;
		}
	}

	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static TweenRunner runner;

		public static void Init() { Init(false, false, false); }
		/// <summary>
		/// All three flags are ignored. The runner always survives scene loads, and a newer tween
		/// always takes over the properties it shares with an older tween on the same target.
		/// HOTween keeps its instance only when permanentInstance is true, and runs its overwrite
		/// manager only when allowOverwriteManager is true.
		/// </summary>
		public static void Init(bool permanentInstance, bool renameInstance, bool allowOverwriteManager)
		{
			if (runner) return;
			GameObject go = new GameObject("HOTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<TweenRunner>();
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Init();
			Tweener t = new Tweener(target, duration, parms);
			// A newer tween of the same property of the same object takes it over.
			foreach (Tweener old in tweens)
				if (ReferenceEquals(old.target, target))
					old.tracks.RemoveAll(o => t.tracks.Any(n => n.member == o.member));
			tweens.Add(t);
			return t;
		}

		public static int Kill()
		{
			int n = tweens.Count;
			foreach (Tweener t in tweens) t.Kill();
			tweens.Clear();
			return n;
		}
		public static int Kill(object target)
		{
			var mine = tweens.Where(t => ReferenceEquals(t.target, target)).ToList();
			foreach (Tweener t in mine) { t.Kill(); tweens.Remove(t); }
			return mine.Count;
		}

		internal static void Update(float dt)
		{
			foreach (Tweener t in tweens.ToArray())
				if (!t.Update(dt)) tweens.Remove(t);
		}
	}

	public class TweenRunner : MonoBehaviour
	{
		void Update() { HOTween.Update(Time.deltaTime); }
	}

	static class Easing
	{
		public static float Apply(EaseType e, float t)
		{
			const float s = 1.70158f;
			switch (e)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
				case EaseType.EaseOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
				case EaseType.EaseInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
				case EaseType.EaseInQuad: return t * t;
				case EaseType.EaseOutQuad: return t * (2f - t);
				case EaseType.EaseInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
				case EaseType.EaseInCubic: return t * t * t;
				case EaseType.EaseOutCubic: { float u = t - 1f; return u * u * u + 1f; }
				case EaseType.EaseInExpo: return t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
				case EaseType.EaseOutExpo: return t == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
				case EaseType.EaseInCirc: return 1f - Mathf.Sqrt(1f - t * t);
				case EaseType.EaseOutCirc: { float u = t - 1f; return Mathf.Sqrt(1f - u * u); }
				case EaseType.EaseInBack: return t * t * ((s + 1f) * t - s);
				case EaseType.EaseOutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
				case EaseType.EaseInBounce: return 1f - Bounce(1f - t);
				case EaseType.EaseOutBounce: return Bounce(t);
				// Ease types with no case here run linear: all the quartic, quintic and elastic
				// curves, and the in-out cubic, expo, circ, back and bounce ones. HOTween eases
				// each of them.
				default: return t;
			}
		}
		static float Bounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		}
	}
}

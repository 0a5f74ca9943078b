// Small working replacement of the HOTween tweening library: moves named Vector3 properties along an ease.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { EaseOutQuart, EaseOutElastic }

	public class TweenParms
	{
		internal Dictionary<string, Vector3> props = new Dictionary<string, Vector3>();
		internal EaseType ease;
		internal float delay;
		internal Action onComplete;

		/// <summary>
		/// Only Vector3 end values are accepted, by this cast, unlike HOTween, which also tweens
		/// floats, colors and other types.
		/// </summary>
		public TweenParms Prop(string property, object endValue) { props[property] = (Vector3)endValue; return this; }
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		public TweenParms OnComplete(Action callback) { onComplete = callback; return this; }
	}

	public static class HOTween
	{
		class Tween { public object target; public float start, duration; public TweenParms parms; public Dictionary<string, Vector3> from; }

		// The hidden object that drives the tweens, kept across scenes.
		class Driver : MonoBehaviour
		{
			public List<Tween> tweens = new List<Tween>();

			void Update()
			{
				foreach (Tween tw in tweens.ToArray())
				{
					if (Time.time < tw.start) continue;
					if (tw.from == null)
					{
						tw.from = new Dictionary<string, Vector3>();
						foreach (string p in tw.parms.props.Keys) tw.from[p] = (Vector3)Property(tw, p).GetValue(tw.target);
					}
					float t = Math.Min(1, (Time.time - tw.start) / tw.duration);
					float e = tw.parms.ease == EaseType.EaseOutQuart ? 1 - (float)Math.Pow(1 - t, 4)
						: (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
					foreach (KeyValuePair<string, Vector3> p in tw.parms.props)
						Property(tw, p.Key).SetValue(tw.target, t < 1 ? tw.from[p.Key] + (p.Value - tw.from[p.Key]) * e : p.Value);
					if (t < 1) continue;
					tweens.Remove(tw);
					tw.parms.onComplete?.Invoke();
				}
			}

			/// <summary>
			/// Only public properties are found, so a field such as Transform.eulerAngles cannot be
			/// tweened here, unlike HOTween, which also takes fields.
			/// </summary>
			static PropertyInfo Property(Tween tw, string name) { return tw.target.GetType().GetProperty(name); }
		}

		static Driver driver;

		public static void To(object target, float duration, TweenParms parms)
		{
			if (driver == null || !driver.gameObject.inScene)
			{
				GameObject holder = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(holder);
				driver = holder.AddComponent<Driver>();
			}
			driver.tweens.Add(new Tween { target = target, duration = duration, parms = parms, start = Time.time + parms.delay });
		}
	}
}

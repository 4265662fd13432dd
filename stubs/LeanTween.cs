// Stand-in for the LeanTween plug-in, which can't be had here: only the calls the game makes.
// Tweens run frame by frame through the engine stand-in, moved on by a kept-alive object.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeShake, easeOutBack, easeInCirc }

public class LTDescr {
	internal GameObject obj;
	internal Func<Vector3> get;
	internal Action<Vector3> set;
	internal Vector3 from, to;
	internal float time, delay, elapsed;
	internal bool begun;
	internal LeanTweenType ease;

	public LTDescr setEase(LeanTweenType ease) {
		this.ease = ease;
		return this;
	}

	public LTDescr setDelay(float delay) {
		this.delay = delay;
		return this;
	}

	/// <summary>
	/// Moves the tween on one frame; true once it has ended. The start value is read when the delay
	/// is over. A shake goes by "to" around the start and ends where it began.
	/// </summary>
	internal bool step() {
		elapsed += Time.deltaTime;
		if(elapsed < delay) return false;
		if(!begun) {
			begun = true;
			from = get();
		}
		float t = Math.Min(1, (elapsed - delay) / time);
		if(ease == LeanTweenType.easeShake) {
			set(from + to * (float)(Math.Sin(t * Math.PI * 6) * (1 - t)));
		}
		else if(t >= 1) set(to);
		else set(from + (to - from) * eased(t));
		return t >= 1;
	}

	float eased(float t) {
		if(ease == LeanTweenType.easeOutBack) return 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1);
		if(ease == LeanTweenType.easeInCirc) return 1 - (float)Math.Sqrt(1 - t * t);
		return t;
	}
}

public class LeanTween : MonoBehaviour {
	static List<LTDescr> tweens = new List<LTDescr>();
	static GameObject runner;

	/// <summary>
	/// A destroyed object's tweens are dropped.
	/// </summary>
	void Update() {
		tweens.RemoveAll(t => !Engine.objects.Contains(t.obj) || t.step());
	}

	static LTDescr add(GameObject obj, Vector3 to, float time, Func<Vector3> get, Action<Vector3> set) {
		if(!Engine.objects.Contains(runner)) {
			runner = new GameObject("LeanTween");
			runner.AddComponent<LeanTween>();
			DontDestroyOnLoad(runner);
		}
		LTDescr tween = new LTDescr { obj = obj, to = to, time = time, get = get, set = set };
		tweens.Add(tween);
		return tween;
	}

	public static LTDescr scale(GameObject obj, Vector3 to, float time) {
		return add(obj, to, time, () => obj.transform.localScale, v => obj.transform.localScale = v);
	}

	/// <summary>
	/// Changes only the local y.
	/// </summary>
	public static LTDescr moveLocalY(GameObject obj, float to, float time) {
		return add(obj, new Vector3(0, to, 0), time, () => obj.transform.position, v => obj.transform.position.y = v.y);
	}

	/// <summary>
	/// Fades the object's SpriteRenderer.
	/// </summary>
	public static LTDescr alpha(GameObject obj, float to, float time) {
		SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
		return add(obj, new Vector3(to, 0, 0), time, () => new Vector3(renderer.color.a, 0, 0), v => renderer.color.a = v.x);
	}

	/// <summary>
	/// True from the call until the tween ends, delay included.
	/// </summary>
	public static bool isTweening(GameObject obj) {
		return tweens.Exists(t => t.obj == obj);
	}
}

// Stand-in for DOTween (DG.Tweening): delayed calls, ids, sequences and colour tweens, run every frame by its own kept component.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
public delegate void TweenCallback();
public enum Ease { Linear }

public class Tween {
	internal object id;
	internal float duration, elapsed;
	internal int loops = 1;
	internal bool unscaled;
	internal TweenCallback onComplete;
	internal virtual void Apply(float time) { }
	public Tween SetId(object id) { this.id = id; return this; }
	public Tween SetLoops(int loops) { this.loops = loops; return this; }
	/// <summary>
	/// The ease is ignored and every tween here runs linearly, unlike DOTween, which eases with
	/// OutQuad by default.
	/// </summary>
	public Tween SetEase(Ease ease) => this;
}

class ColorTween : Tween {
	internal Material material;
	internal Color to;
	Color? from;
	internal override void Apply(float time) {
		from ??= material.color;
		material.color = from.Value * (1 - time / duration) + to * (time / duration);
	}
}

public class Sequence : Tween {
	List<Tween> parts = new();
	public Sequence Append(Tween t) { DOTween.Runner.tweens.Remove(t); parts.Add(t); duration += t.duration; return this; }
	internal override void Apply(float time) {
		foreach (var p in parts) {
			if (time < 0) return;
			p.Apply(System.Math.Min(time, p.duration));
			time -= p.duration;
		}
	}
}

public static class DOTween {
	static DOTweenComponent runner;
	internal static DOTweenComponent Runner { get {
		if (!runner) { var g = new GameObject("[DOTween]"); Object.DontDestroyOnLoad(g); runner = g.AddComponent<DOTweenComponent>(); }
		return runner;
	} }
	internal static T Add<T>(T t) where T : Tween { Runner.tweens.Add(t); return t; }
	public static Sequence Sequence() => Add(new Sequence());
	public static void Kill(object id) => Runner.tweens.RemoveAll(t => Equals(t.id, id));
}

public class DOTweenComponent : MonoBehaviour {
	internal List<Tween> tweens = new();
	void Update() {
		foreach (var t in tweens.ToArray()) {
			if (!tweens.Contains(t)) continue;
			t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			if (t.loops < 0 || t.elapsed < t.duration * t.loops) t.Apply(t.elapsed % t.duration);
			else { t.Apply(t.duration); tweens.Remove(t); t.onComplete?.Invoke(); }
		}
	}
}

public static class DOVirtual {
	public static Tween DelayedCall(float delay, TweenCallback callback) => DOTween.Add(new Tween { duration = delay, onComplete = callback, unscaled = true });
}

public static class ShortcutExtensions {
	public static Tween DOColor(this Material material, Color to, float duration) => DOTween.Add(new ColorTween { material = material, to = to, duration = duration });
}
}

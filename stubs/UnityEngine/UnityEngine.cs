// Stand-in for Unity's engine (UnityEngine): plain objects, life cycle, time, scenes and resources. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
public class Object {
	public string name;
	internal bool destroyed;
	public static implicit operator bool(Object o) => o is not null && !o.destroyed;
	/// <summary>
	/// Only GameObjects can be cloned here. Each component but the Transform is copied by a shallow
	/// MemberwiseClone, the clone starts at position zero, and children are not copied. Unity
	/// clones any Object with its whole hierarchy and position.
	/// </summary>
	public static Object Instantiate(Object original) {
		var o = (GameObject)original;
		var g = new GameObject(o.name + "(Clone)") { tag = o.tag };
		foreach (var c in o.comps.Skip(1)) { var k = (Component)c.MemberwiseClone(); k.gameObject = g; g.comps.Add(k); }
		if (g.Live) foreach (var c in g.comps.ToList()) Engine.Enable(c);
		return g;
	}
	/// <summary>
	/// A GameObject and everything under it is removed at once, not at the end of the frame as in
	/// Unity, and a Component passed here is left in place.
	/// </summary>
	public static void Destroy(Object o, float t = 0) {
		if (t > 0) Engine.timers.Add((Time.time + t, () => Destroy(o)));
		else if (o is GameObject g) foreach (var x in Engine.objects.Where(x => x.Under(g)).ToList()) {
			x.destroyed = true;
			Engine.objects.Remove(x);
			foreach (var c in x.comps) c.destroyed = true;
		}
	}
	public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
}

public class GameObject : Object {
	internal List<Component> comps = new();
	internal bool kept;
	public string tag = "Untagged";
	public Transform transform;
	public bool activeSelf { get; private set; } = true;
	public GameObject gameObject => this;
	public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Engine.objects.Add(this); }
	internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	internal bool Under(GameObject g) => this == g || transform.parent != null && transform.parent.gameObject.Under(g);
	internal bool Live => !Engine.building && Engine.objects.Contains(this) && activeInHierarchy;
	public void SetActive(bool value) {
		if (value == activeSelf) return;
		activeSelf = value;
		if (value) foreach (var g in Engine.objects.Where(g => g.Under(this) && g.Live).ToList()) foreach (var c in g.comps.ToList()) Engine.Enable(c);
	}
	public T GetComponent<T>() where T : Component => comps.OfType<T>().FirstOrDefault();
	public T AddComponent<T>() where T : Component, new() {
		var c = new T { gameObject = this };
		comps.Add(c);
		if (Live) Engine.Enable(c);
		return c;
	}
	public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
}

public class Component : Object {
	internal bool awoken, started;
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	public void SendMessage(string method, object value) { foreach (var c in gameObject.comps.ToList()) Engine.Send(c, method, value); }
}
public class Behaviour : Component { }
public class MonoBehaviour : Behaviour {
	public void Invoke(string method, float time) => Engine.timers.Add((Time.time + time, () => { if (this) Engine.Send(this, method); }));
}

public class Transform : Component {
	public Transform parent { get; private set; }
	public Vector3 position;
	public Quaternion rotation = new() { q = N.Quaternion.Identity };
	/// <summary>
	/// worldPositionStays is ignored and positions never become relative to the parent, as they are
	/// in Unity.
	/// </summary>
	public void SetParent(Transform p, bool worldPositionStays) => parent = p;
	public Vector3 forward { set => rotation = Quaternion.Euler(Angles(value.N)); }
	public Vector3 eulerAngles => Angles(N.Vector3.Transform(N.Vector3.UnitZ, rotation.q));
	static Vector3 Angles(N.Vector3 f) => new(-MathF.Atan2(f.Y, MathF.Sqrt(f.X * f.X + f.Z * f.Z)) / Quaternion.D, MathF.Atan2(f.X, f.Z) / Quaternion.D, 0);
	public Vector3 InverseTransformPoint(Vector3 p) => new(N.Vector3.Transform((p - position).N, N.Quaternion.Inverse(rotation.q)));
	public void Translate(float x, float y, float z) => position += new Vector3(N.Vector3.Transform(new N.Vector3(x, y, z), rotation.q));
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
	internal N.Vector3 N => new(x, y, z);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.N + b.N);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.N - b.N);
}
public struct Vector2 {
	N.Vector2 v;
	public Vector2(float x, float y) { v = new(x, y); }
	public static float Distance(Vector2 a, Vector2 b) => N.Vector2.Distance(a.v, b.v);
}
public struct Quaternion {
	internal const float D = MathF.PI / 180;
	internal N.Quaternion q;
	public static Quaternion Euler(Vector3 e) => new() { q = N.Quaternion.CreateFromYawPitchRoll(e.y * D, e.x * D, e.z * D) };
	public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegrees) {
		float angle = 2 * MathF.Acos(Math.Min(1, Math.Abs(N.Quaternion.Dot(from.q, to.q)))) / D;
		return angle <= maxDegrees ? to : new() { q = N.Quaternion.Slerp(from.q, to.q, maxDegrees / angle) };
	}
}
public struct Color {
	public float r, g, b;
	public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
	public static Color red => new(1, 0, 0);
	public static Color green => new(0, 1, 0);
	public static Color yellow => new(1, 0.92f, 0.016f);
	public static Color operator *(Color c, float f) => new(c.r * f, c.g * f, c.b * f);
	public static Color operator +(Color x, Color y) => new(x.r + y.r, x.g + y.g, x.b + y.b);
	public override string ToString() => FormattableString.Invariant($"({r:0.##}, {g:0.##}, {b:0.##})");
}
public static class Mathf {
	public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}
public static class Random {
	static System.Random random = new(1);
	public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public class Material { public Color color = new(1, 1, 1); }
public class Renderer : Component { public Material material = new(); }
public class Rigidbody : Component { public Vector3 centerOfMass; }
public class Animator : Behaviour {
	public float speed = 1;
	public string state;
	public void Play(string name, int layer, float normalizedTime) => state = name;
	public void CrossFade(string name, float time) => state = name;
}

public static class Time {
	public static float deltaTime, unscaledDeltaTime, realtimeSinceStartup, time, timeScale = 1;
}
/// <summary>
/// Kept only in memory and cleared by Engine.Reset, unlike Unity, which saves them to disk.
/// </summary>
public static class PlayerPrefs {
	internal static Dictionary<string, float> prefs = new();
	public static int GetInt(string key, int value = 0) => (int)GetFloat(key, value);
	public static float GetFloat(string key, float value = 0) => prefs.GetValueOrDefault(key, value);
	public static void SetInt(string key, int value) => prefs[key] = value;
	public static void SetFloat(string key, float value) => prefs[key] = value;
}
public static class Screen {
	/// <summary>
	/// Does nothing here, whereas Unity changes the screen resolution.
	/// </summary>
	public static void SetResolution(int width, int height, bool fullscreen) { }
}
public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
}
public static class Application {
	public static string loadedLevelName;
	public static void LoadLevel(string name) => Engine.next = name;
	/// <summary>
	/// Prints and sets Engine.quit instead of closing the application.
	/// </summary>
	public static void Quit() { Console.WriteLine("Application quit"); Engine.quit = true; }
	/// <summary>
	/// Prints the URL instead of opening it in a browser as Unity does.
	/// </summary>
	public static void OpenURL(string url) => Console.WriteLine("open " + url);
}
public static class Resources {
	public static Object Load(string path) => Engine.prefabs.GetValueOrDefault(path);
	/// <summary>
	/// Searches only the scene list, so prefab templates are left out, unlike Unity, which also
	/// returns loaded prefabs.
	/// </summary>
	public static T[] FindObjectsOfTypeAll<T>() where T : Component => Engine.objects.SelectMany(g => g.comps.OfType<T>()).ToArray();
}

// The host's side, not Unity's API: scenes and prefabs to register, frames to run.
public static class Engine {
	public const float step = 1 / 64f;
	public static readonly Dictionary<string, Action> scenes = new();
	public static readonly List<GameObject> objects = new();
	public static bool quit;
	internal static readonly Dictionary<string, Object> prefabs = new();
	internal static List<(float at, Action act)> timers = new();
	internal static string next;
	internal static bool building;

	public static void Prefab(string path, GameObject g) { objects.Remove(g); prefabs[path] = g; }
	public static void Run(float seconds) { for (float t = 0; t < seconds; t += step) Frame(); }
	public static void Reset() {
		foreach (var g in objects.ToList()) Object.Destroy(g);
		timers.Clear(); PlayerPrefs.prefs.Clear();
		next = null; quit = false; Time.timeScale = 1;
	}
	public static void Frame() {
		Time.unscaledDeltaTime = step;
		Time.deltaTime = step * Time.timeScale;
		Time.time += Time.deltaTime;
		Time.realtimeSinceStartup += step;
		var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList();
		foreach (var c in live) if (c && !c.started) { c.started = true; Send(c, "Start"); }
		foreach (var c in live) if (c && c.gameObject.activeInHierarchy) Send(c, "Update");
		foreach (var t in timers.Where(t => t.at <= Time.time).OrderBy(t => t.at).ToList()) { timers.Remove(t); t.act(); }
		if (next != null) Load();
	}
	static void Load() {
		var name = next;
		next = null;
		foreach (var g in objects.Where(g => !g.kept).ToList()) Object.Destroy(g);
		Console.WriteLine("scene " + name);
		Application.loadedLevelName = name;
		int from = objects.Count;
		building = true;
		if (scenes.TryGetValue(name, out var build)) build();
		building = false;
		foreach (var g in objects.Skip(from).Where(g => g.activeInHierarchy).ToList()) foreach (var c in g.comps.ToList()) Enable(c);
	}
	internal static void Enable(Component c) {
		if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
		Send(c, "OnEnable");
	}
	internal static void Send(Component c, string method, params object[] args) {
		var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		try { m?.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
		catch (TargetInvocationException e) { Console.WriteLine("Exception: " + e.InnerException.Message); }
	}
}
}

// Stand-in for the Unity engine (not Unity's code): player loop, messages, time, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine;

public static class StandIn {
	internal static List<Coroutine> co = new();
	static Dictionary<(Type, string), MethodInfo> mc = new();
	static int fr;
	// Stand-in only, not Unity's: runs one frame (Start, Update, coroutines) with the given unscaled delta time.
	public static void RunFrame(float deltaTime) {
		fr++; Time.unscaledDeltaTime = deltaTime; Time.ut += deltaTime;
		var d = Time.deltaTime = deltaTime * Time.timeScale;
		Time.time += d; Time.timeSinceLevelLoad += d;
		foreach (var m in Mbs()) if (m.isActiveAndEnabled && !m.started) { m.started = true; Msg(m, "Start"); }
		foreach (var m in Mbs()) if (m.isActiveAndEnabled && m.started) Msg(m, "Update");
		foreach (var c in co.ToArray()) {
			if (c.done || c.f == fr) continue;
			if (c.w != null) { if (!c.w.done) continue; }
			else if (c.t > 0 && (c.t -= d) > 1e-5f) continue;
			Step(c);
		}
	}
	// Stand-in only, not Unity's: destroys every object and resets time, screen, ads, random and the PlayerPrefs cache.
	public static void Reset() {
		foreach (var g in GameObject.all.ToArray()) if (g.transform.p is null) Object.Destroy(g);
		GameObject.all.Clear(); co.Clear();
		Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.timeSinceLevelLoad = Time.ut = 0; Time.timeScale = 1;
		Screen.SetResolution(1920, 1080, true);
		Advertisements.Advertisement.StandInReady = true; Advertisements.Advertisement.StandInResult = Advertisements.ShowResult.Finished;
		Random.InitState(12345); PlayerPrefs.d = null; EventSystems.EventSystem.current = null;
	}
	static List<MonoBehaviour> Mbs() => Object.Live().OfType<MonoBehaviour>().ToList();
	internal static void Msg(object o, string n) {
		var t = o.GetType();
		if (!mc.TryGetValue((t, n), out var m)) {
			for (var x = t; x != null && m == null; x = x.BaseType) m = x.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			mc[(t, n)] = m;
		}
		try { if (m?.Invoke(o, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator e && o is MonoBehaviour b) b.StartCoroutine(e); }
		catch (Exception e) { Debug.LogError(e); }
	}
	internal static void Up(Component c) {
		if (c.dead || !c.go.activeInHierarchy) return;
		if (!c.awoke) { c.awoke = true; Msg(c, "Awake"); }
		if (c is Behaviour && c.en && !c.on && !c.dead && c.go.activeInHierarchy) { c.on = true; Msg(c, "OnEnable"); }
	}
	internal static void Down(Component c, bool stop) {
		if (c.on) { c.on = false; Msg(c, "OnDisable"); }
		if (stop && c is MonoBehaviour m) m.StopAllCoroutines();
	}
	internal static void Sync(GameObject g) {
		foreach (var c in g.comps.ToArray()) if (g.activeInHierarchy) Up(c); else Down(c, true);
		foreach (var k in g.transform.kids.ToArray()) Sync(k.go);
	}
	internal static void Stop(Coroutine c) { c.done = true; co.Remove(c); }
	internal static void Step(Coroutine c) {
		c.t = 0; c.w = null; c.f = fr;
		while (!c.done) {
			var e = c.s.Peek(); bool more;
			try { more = e.MoveNext(); } catch (Exception x) { Stop(c); Debug.LogError(x); return; }
			if (c.done) return;
			if (!more) {
				c.s.Pop();
				if (c.s.Count == 0) { Stop(c); foreach (var x in co.ToArray()) if (x.w == c) Step(x); }
				continue;
			}
			var y = e.Current;
			if (y is IEnumerator n) { c.s.Push(n); continue; }
			if (y is Coroutine k) { if (k.done) continue; c.w = k; }
			else if (y is WaitForSeconds w) c.t = w.s;
			return;
		}
	}
}

public class MonoBehaviour : Behaviour {
	public Coroutine StartCoroutine(IEnumerator routine) {
		if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
		var c = new Coroutine { o = this };
		c.s.Push(routine); StandIn.co.Add(c); StandIn.Step(c);
		return c;
	}
	public void StopCoroutine(Coroutine routine) { if (routine != null) StandIn.Stop(routine); }
	public void StopAllCoroutines() { foreach (var c in StandIn.co.ToArray()) if (ReferenceEquals(c.o, this)) StandIn.Stop(c); }
}

public sealed class Coroutine {
	internal MonoBehaviour o;
	internal Stack<IEnumerator> s = new();
	internal float t;
	internal int f;
	internal Coroutine w;
	internal bool done;
}

public sealed class WaitForSeconds {
	internal float s;
	public WaitForSeconds(float seconds) => s = seconds;
}

public static class Time {
	internal static float ut;
	public static float deltaTime { get; internal set; }
	public static float unscaledDeltaTime { get; internal set; }
	public static float time { get; internal set; }
	public static float timeSinceLevelLoad { get; internal set; }
	public static float timeScale { get; set; } = 1;
}

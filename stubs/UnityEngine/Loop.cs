// Stand-in for the Unity engine (not Unity's code): player loop, messages, time, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine;

public static class StandIn {
	internal static List<Coroutine> s_Coroutines = new();
	static Dictionary<(Type, string), MethodInfo> s_MessageCache = new();
	static int s_Frame;
	// Stand-in only, not Unity's: runs one frame (Start, Update, coroutines) with the given unscaled delta time.
	public static void RunFrame(float deltaTime) {
		s_Frame++;
		Time.s_UnscaledTime += deltaTime;
		var delta = Time.deltaTime = deltaTime * Time.timeScale;
		Time.timeSinceLevelLoad += delta;
		foreach (var behaviour in LiveBehaviours()) if (behaviour.isActiveAndEnabled && !behaviour.m_Started) { behaviour.m_Started = true; SendMessage(behaviour, "Start"); }
		// Only Start and Update are sent in this stub; Unity also sends FixedUpdate and LateUpdate
		// each frame.
		foreach (var behaviour in LiveBehaviours()) if (behaviour.isActiveAndEnabled && behaviour.m_Started) SendMessage(behaviour, "Update");
		foreach (var coroutine in s_Coroutines.ToArray()) {
			// As in Unity, a coroutine resumes at most once a frame: one started or resumed earlier this frame waits for the next.
			if (coroutine.m_Done || coroutine.m_LastFrame == s_Frame) continue;
			if (coroutine.m_AwaitedCoroutine != null) { if (!coroutine.m_AwaitedCoroutine.m_Done) continue; }
			else if (coroutine.m_WaitTime > 0 && (coroutine.m_WaitTime -= delta) > 1e-5f) continue;
			Advance(coroutine);
		}
	}
	// Stand-in only, not Unity's: destroys every object and resets time, ads, random and the PlayerPrefs cache.
	public static void Reset() {
		foreach (var gameObject in GameObject.s_GameObjects.ToArray()) if (gameObject.transform.m_Parent is null) Object.Destroy(gameObject);
		GameObject.s_GameObjects.Clear();
		s_Coroutines.Clear();
		Time.deltaTime = Time.timeSinceLevelLoad = Time.s_UnscaledTime = 0;
		Time.timeScale = 1;
		Advertisements.Advertisement.StandInReady = true;
		Advertisements.Advertisement.StandInResult = Advertisements.ShowResult.Finished;
		Random.InitState(12345);
		PlayerPrefs.s_Values = null;
	}
	static List<MonoBehaviour> LiveBehaviours() => Object.LiveComponents().OfType<MonoBehaviour>().ToList();
	internal static void SendMessage(object target, string methodName) {
		var type = target.GetType();
		if (!s_MessageCache.TryGetValue((type, methodName), out var method)) {
			for (var declaring = type; declaring != null && method == null; declaring = declaring.BaseType)
				method = declaring.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			s_MessageCache[(type, methodName)] = method;
		}
		try { if (method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator routine && target is MonoBehaviour behaviour) behaviour.StartCoroutine(routine); }
		catch (Exception exception) { Debug.LogError(exception); }
	}
	internal static void Enable(Component component) {
		if (component.m_Destroyed || !component.m_GameObject.activeInHierarchy) return;
		if (!component.m_Awoken) { component.m_Awoken = true; SendMessage(component, "Awake"); }
		// Awake may have destroyed, deactivated or disabled it.
		if (component is Behaviour && component.m_Enabled && !component.m_OnEnableSent && !component.m_Destroyed && component.m_GameObject.activeInHierarchy) {
			component.m_OnEnableSent = true;
			SendMessage(component, "OnEnable");
		}
	}
	internal static void Disable(Component component, bool stopCoroutines) {
		if (component.m_OnEnableSent) { component.m_OnEnableSent = false; SendMessage(component, "OnDisable"); }
		if (stopCoroutines && component is MonoBehaviour behaviour) behaviour.StopAllCoroutines();
	}
	internal static void SyncActiveState(GameObject gameObject) {
		foreach (var component in gameObject.m_Components.ToArray()) if (gameObject.activeInHierarchy) Enable(component); else Disable(component, true);
		foreach (var child in gameObject.transform.m_Children.ToArray()) SyncActiveState(child.m_GameObject);
	}
	internal static void Stop(Coroutine coroutine) { coroutine.m_Done = true; s_Coroutines.Remove(coroutine); }
	internal static void Advance(Coroutine coroutine) {
		coroutine.m_WaitTime = 0;
		coroutine.m_AwaitedCoroutine = null;
		coroutine.m_LastFrame = s_Frame;
		while (!coroutine.m_Done) {
			var routine = coroutine.m_Routines.Peek();
			bool hasMore;
			try { hasMore = routine.MoveNext(); } catch (Exception exception) { Stop(coroutine); Debug.LogError(exception); return; }
			if (coroutine.m_Done) return;
			if (!hasMore) {
				coroutine.m_Routines.Pop();
				if (coroutine.m_Routines.Count == 0) {
					Stop(coroutine);
					foreach (var waiting in s_Coroutines.ToArray()) if (waiting.m_AwaitedCoroutine == coroutine) Advance(waiting);
				}
				continue;
			}
			var yielded = routine.Current;
			if (yielded is IEnumerator nested) { coroutine.m_Routines.Push(nested); continue; }
			if (yielded is Coroutine awaited) { if (awaited.m_Done) continue; coroutine.m_AwaitedCoroutine = awaited; }
			else if (yielded is WaitForSeconds wait) coroutine.m_WaitTime = wait.m_Seconds;
			return;
		}
	}
}

public class MonoBehaviour : Behaviour {
	public Coroutine StartCoroutine(IEnumerator routine) {
		if (!m_GameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
		var coroutine = new Coroutine { m_Owner = this };
		coroutine.m_Routines.Push(routine);
		StandIn.s_Coroutines.Add(coroutine);
		StandIn.Advance(coroutine);
		return coroutine;
	}
	public void StopCoroutine(Coroutine routine) { if (routine != null) StandIn.Stop(routine); }
	public void StopAllCoroutines() { foreach (var coroutine in StandIn.s_Coroutines.ToArray()) if (ReferenceEquals(coroutine.m_Owner, this)) StandIn.Stop(coroutine); }
}

public sealed class Coroutine {
	internal MonoBehaviour m_Owner;
	internal Stack<IEnumerator> m_Routines = new();
	internal float m_WaitTime;
	internal int m_LastFrame;
	internal Coroutine m_AwaitedCoroutine;
	internal bool m_Done;
}

public sealed class WaitForSeconds {
	internal float m_Seconds;
	public WaitForSeconds(float seconds) => m_Seconds = seconds;
}

public static class Time {
	internal static float s_UnscaledTime;
	public static float deltaTime { get; internal set; }
	public static float timeSinceLevelLoad { get; internal set; }
	public static float timeScale { get; set; } = 1;
}

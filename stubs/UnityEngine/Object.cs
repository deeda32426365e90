// Stand-in for the Unity engine (not Unity's code): objects, game objects, components, transforms, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine;

public class Object {
	internal bool dead;
	string n = "";
	public virtual string name { get => n; set => n = value; }
	public static bool operator ==(Object a, Object b) { bool x = a is null || a.dead, y = b is null || b.dead; return x || y ? x && y : ReferenceEquals(a, b); }
	public static bool operator !=(Object a, Object b) => !(a == b);
	public static implicit operator bool(Object o) => !(o is null || o.dead);
	public override bool Equals(object o) => o is Object x ? this == x : o is null && dead;
	public override int GetHashCode() => base.GetHashCode();
	public override string ToString() => name + " (" + GetType().FullName + ")";
	internal static IEnumerable<Component> Live() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps);
	public static T FindObjectOfType<T>() => Live().OfType<T>().FirstOrDefault();
	public static void Destroy(Object obj) {
		if (!obj) return;
		var g = obj as GameObject;
		var cs = g ? g.GetComponentsInChildren<Component>(true) : obj is Component k ? k is Transform ? new Component[0] : new[] { k } : null;
		if (cs == null) { obj.dead = true; return; }
		foreach (var c in cs) StandIn.Down(c, true);
		foreach (var c in cs) if (c.awoke) { c.awoke = false; StandIn.Msg(c, "OnDestroy"); }
		foreach (var c in cs) {
			c.dead = true; c.go.comps.Remove(c);
			if (c is Transform t) { t.go.dead = true; GameObject.all.Remove(t.go); t.p?.kids.Remove(t); }
		}
	}
	public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
	public static T Instantiate<T>(T original, Transform parent) where T : Object {
		var m = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		var g = original as GameObject ?? (original as Component)?.go;
		if (g is null) {
			var o = (Object)Activator.CreateInstance(original.GetType(), true);
			Copy(original, o, m); o.name = original.name + "(Clone)"; return (T)o;
		}
		var r = Dup(g, m);
		foreach (var p in m) if (p.Key is Component c && c is not Transform) { Copy(c, p.Value, m); Def(p.Value); }
		r.name = g.name + "(Clone)";
		r.transform.SetParent(parent, false);
		return (T)m[original];
	}
	static GameObject Dup(GameObject g, Dictionary<object, object> m) {
		var s = g.transform;
		var n = new GameObject(g.name, s is RectTransform ? new[] { typeof(RectTransform) } : null) { act = g.act };
		var d = n.transform;
		m[g] = n; m[s] = d;
		d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
		if (s is RectTransform a) { var b = (RectTransform)d; b.sizeDelta = a.sizeDelta; b.pivot = a.pivot; }
		foreach (var c in g.comps) if (c != s) {
			var k = (Component)Activator.CreateInstance(c.GetType(), true);
			k.go = n; k.en = c.en; n.comps.Add(k); m[c] = k;
		}
		foreach (var t in s.kids) { var x = Dup(t.go, m).transform; x.p = d; d.kids.Add(x); }
		return n;
	}
	const BindingFlags BF = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static readonly Assembly Eng = typeof(Object).Assembly;
	static IEnumerable<FieldInfo> Fs(Type t) {
		for (; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
			foreach (var f in t.GetFields(BF))
				if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || t.Assembly == Eng || f.IsDefined(typeof(SerializeField))))
					yield return f;
	}
	static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
	static bool Ser(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && t.Assembly != typeof(int).Assembly && !t.IsSubclassOf(typeof(Object));
	internal static void Def(object o, int d = 0) {
		if (d > 7) return;
		foreach (var f in Fs(o.GetType())) {
			var t = f.FieldType; var v = f.GetValue(o);
			if (v == null) f.SetValue(o, v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : IsList(t) || Ser(t) ? Activator.CreateInstance(t, true) : null);
			if (v != null && Ser(v.GetType())) Def(v, d + 1);
		}
	}
	static readonly object Skip = new();
	static object E(object v, Dictionary<object, object> m) { var r = V(v, m); return r == Skip ? null : r; }
	static object V(object v, Dictionary<object, object> m) {
		if (v == null || v is string || v.GetType().IsValueType) return v;
		if (v is Object o) return m.TryGetValue(o, out var r) ? r : o;
		var t = v.GetType();
		if (v is Array a) {
			var n = Array.CreateInstance(t.GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) n.SetValue(E(a.GetValue(i), m), i);
			return n;
		}
		if (IsList(t)) { var n = (IList)Activator.CreateInstance(t); foreach (var x in (IList)v) n.Add(E(x, m)); return n; }
		if (Ser(t)) { var n = Activator.CreateInstance(t, true); Copy(v, n, m); return n; }
		return Skip;
	}
	static void Copy(object s, object d, Dictionary<object, object> m) {
		foreach (var f in Fs(s.GetType())) { var x = V(f.GetValue(s), m); if (x != Skip) f.SetValue(d, x); }
	}
}

public sealed class GameObject : Object {
	internal static List<GameObject> all = new();
	internal List<Component> comps = new();
	internal bool act = true;
	public Transform transform { get; }
	public GameObject() : this("New Game Object") { }
	public GameObject(string name) : this(name, null) { }
	public GameObject(string name, params Type[] components) {
		this.name = name; all.Add(this);
		components ??= Type.EmptyTypes;
		transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
		transform.go = this; comps.Add(transform);
		foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
	}
	public bool activeSelf => act;
	public bool activeInHierarchy => !dead && act && (transform.p is null || transform.p.go.activeInHierarchy);
	public void SetActive(bool value) { if (act != value) { act = value; StandIn.Sync(this); } }
	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public Component AddComponent(Type componentType) {
		var c = (Component)Activator.CreateInstance(componentType, true);
		c.go = this; comps.Add(c); Def(c); StandIn.Up(c);
		return c;
	}
	public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
	public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
	public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var r = new List<T>(); W(this, includeInactive, r, true); return r.ToArray(); }
	static void W<T>(GameObject g, bool i, List<T> r, bool top) {
		if (!top && !i && !g.act) return;
		r.AddRange(g.comps.OfType<T>());
		foreach (var k in g.transform.kids) W(k.go, i, r, false);
	}
}

public class Component : Object {
	internal GameObject go;
	internal bool en = true, awoke, on, started;
	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public override string name { get => go.name; set => go.name = value; }
	public T GetComponent<T>() => go.GetComponent<T>();
	public T[] GetComponents<T>() => go.GetComponents<T>();
	public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	public T GetComponentInParent<T>() {
		for (var t = transform; t != null; t = t.p) foreach (var c in t.go.comps) if (c is T x) return x;
		return default;
	}
}

public class Behaviour : Component {
	public bool enabled { get => en; set { if (en == value) return; en = value; if (value) StandIn.Up(this); else StandIn.Down(this, false); } }
	public bool isActiveAndEnabled => en && !dead && go.activeInHierarchy;
}

public class Transform : Component {
	internal Transform p;
	internal List<Transform> kids = new();
	public Vector3 localPosition { get; set; }
	public Quaternion localRotation { get; set; } = Quaternion.identity;
	public Vector3 localScale { get; set; } = Vector3.one;
	public Transform parent { get => p; set => SetParent(value); }
	public int childCount => kids.Count;
	public Transform GetChild(int index) => kids[index];
	public int GetSiblingIndex() => p is null ? 0 : p.kids.IndexOf(this);
	public void SetAsLastSibling() { if (p is null) return; p.kids.Remove(this); p.kids.Add(this); }
	public Vector3 lossyScale => p is null ? localScale : Vector3.Scale(p.lossyScale, localScale);
	public Quaternion rotation {
		get => p is null ? localRotation : p.rotation * localRotation;
		set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value;
	}
	public Vector3 position {
		get => p is null ? localPosition : p.position + p.rotation * Vector3.Scale(p.lossyScale, localPosition);
		set => localPosition = p is null ? value : D(Quaternion.Inverse(p.rotation) * (value - p.position), p.lossyScale);
	}
	public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
	static float D(float a, float s) => s == 0 ? 0 : a / s;
	static Vector3 D(Vector3 a, Vector3 s) => new(D(a.x, s.x), D(a.y, s.y), D(a.z, s.z));
	public void SetParent(Transform parent) => SetParent(parent, true);
	public void SetParent(Transform parent, bool worldPositionStays) {
		Vector3 wp = position, ws = lossyScale; var wr = rotation;
		p?.kids.Remove(this); p = parent; p?.kids.Add(this);
		if (worldPositionStays) { position = wp; rotation = wr; localScale = p is null ? ws : D(ws, p.lossyScale); }
		StandIn.Sync(go);
	}
}

public class RectTransform : Transform {
	public Vector2 sizeDelta { get; set; }
	public Vector2 pivot { get; set; } = new(.5f, .5f);
}

// Stand-in for the Unity engine (not Unity's code): objects, game objects, components, transforms, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine;

public class Object {
	internal bool m_Destroyed;
	string m_Name = "";
	public virtual string name { get => m_Name; set => m_Name = value; }
	public static bool operator ==(Object x, Object y) {
		bool xIsNull = x is null || x.m_Destroyed, yIsNull = y is null || y.m_Destroyed;
		return xIsNull || yIsNull ? xIsNull && yIsNull : ReferenceEquals(x, y);
	}
	public static bool operator !=(Object x, Object y) => !(x == y);
	public static implicit operator bool(Object exists) => !(exists is null || exists.m_Destroyed);
	public override bool Equals(object other) => other is Object obj ? this == obj : other is null && m_Destroyed;
	public override int GetHashCode() => base.GetHashCode();
	internal static IEnumerable<Component> LiveComponents() => GameObject.s_GameObjects.Where(gameObject => gameObject.activeInHierarchy).SelectMany(gameObject => gameObject.m_Components);
	public static T FindObjectOfType<T>() => LiveComponents().OfType<T>().FirstOrDefault();
	/// <summary>
	/// Destruction happens at once in this stub, so the object compares equal to null and OnDestroy
	/// has run by the time the call returns, unlike Unity, which delays destruction until after the
	/// current update loop.
	/// </summary>
	public static void Destroy(Object obj) {
		if (!obj) return;
		var gameObject = obj as GameObject;
		// A lone Transform gives no components, so destroying it does nothing here; Unity also
		// refuses to destroy a Transform component, but it logs an error.
		var components = gameObject ? gameObject.GetComponentsInChildren<Component>(true) : obj is Component single ? single is Transform ? new Component[0] : new[] { single } : null;
		// Any other Object, such as a ScriptableObject, is only marked destroyed here and gets no
		// OnDestroy, unlike Unity, which sends OnDestroy to a ScriptableObject being destroyed.
		if (components == null) { obj.m_Destroyed = true; return; }
		foreach (var component in components) StandIn.Disable(component, true);
		foreach (var component in components) if (component.m_Awoken) { component.m_Awoken = false; StandIn.SendMessage(component, "OnDestroy"); }
		foreach (var component in components) {
			component.m_Destroyed = true;
			component.m_GameObject.m_Components.Remove(component);
			if (component is Transform transform) {
				transform.m_GameObject.m_Destroyed = true;
				GameObject.s_GameObjects.Remove(transform.m_GameObject);
				transform.m_Parent?.m_Children.Remove(transform);
			}
		}
	}
	public static T Instantiate<T>(T original, Transform parent) where T : Object {
		var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		var source = original as GameObject ?? (original as Component)?.m_GameObject;
		if (source is null) {
			var clone = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, clone, map);
			clone.name = original.name + "(Clone)";
			return (T)clone;
		}
		var rootClone = Duplicate(source, map);
		foreach (var pair in map) if (pair.Key is Component component && component is not Transform) { CopyFields(component, pair.Value, map); ApplySerializerDefaults(pair.Value); }
		rootClone.name = source.name + "(Clone)";
		rootClone.transform.SetParent(parent, false);
		return (T)map[original];
	}
	static GameObject Duplicate(GameObject source, Dictionary<object, object> map) {
		var sourceTransform = source.transform;
		var clone = new GameObject(source.name, sourceTransform is RectTransform ? new[] { typeof(RectTransform) } : null) { m_ActiveSelf = source.m_ActiveSelf };
		var cloneTransform = clone.transform;
		map[source] = clone;
		map[sourceTransform] = cloneTransform;
		cloneTransform.localPosition = sourceTransform.localPosition;
		cloneTransform.localRotation = sourceTransform.localRotation;
		cloneTransform.localScale = sourceTransform.localScale;
		if (sourceTransform is RectTransform sourceRect) {
			var cloneRect = (RectTransform)cloneTransform;
			cloneRect.sizeDelta = sourceRect.sizeDelta;
			cloneRect.pivot = sourceRect.pivot;
		}
		foreach (var component in source.m_Components) if (component != sourceTransform) {
			var copy = (Component)Activator.CreateInstance(component.GetType(), true);
			copy.m_GameObject = clone;
			copy.m_Enabled = component.m_Enabled;
			clone.m_Components.Add(copy);
			map[component] = copy;
		}
		foreach (var child in sourceTransform.m_Children) {
			var childClone = Duplicate(child.m_GameObject, map).transform;
			childClone.m_Parent = cloneTransform;
			cloneTransform.m_Children.Add(childClone);
		}
		return clone;
	}
	const BindingFlags DECLARED_INSTANCE_MEMBERS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;
	// Public or [SerializeField] fields, and every field of the stand-in's own classes.
	static IEnumerable<FieldInfo> SerializedFields(Type type) {
		for (; type != null && type != typeof(object) && type != typeof(Object) && type != typeof(Component) && type != typeof(Behaviour); type = type.BaseType)
			foreach (var field in type.GetFields(DECLARED_INSTANCE_MEMBERS))
				if (!field.IsInitOnly && !field.IsNotSerialized && (field.IsPublic || type.Assembly == s_EngineAssembly || field.IsDefined(typeof(SerializeField))))
					yield return field;
	}
	static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
	static bool IsSerializableClass(Type type) => (type.Attributes & TypeAttributes.Serializable) != 0 && !type.IsAbstract && type.Assembly != typeof(int).Assembly && !type.IsSubclassOf(typeof(Object));
	internal static void ApplySerializerDefaults(object target, int depth = 0) {
		if (depth > 7) return;
		foreach (var field in SerializedFields(target.GetType())) {
			var type = field.FieldType;
			var value = field.GetValue(target);
			if (value == null) field.SetValue(target, value = type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : IsList(type) || IsSerializableClass(type) ? Activator.CreateInstance(type, true) : null);
			if (value != null && IsSerializableClass(value.GetType())) ApplySerializerDefaults(value, depth + 1);
		}
	}
	static readonly object s_Skip = new();
	static object CopyElement(object value, Dictionary<object, object> map) { var copy = CopyValue(value, map); return copy == s_Skip ? null : copy; }
	// s_Skip: a type the serializer does not copy, so the clone keeps its own value.
	static object CopyValue(object value, Dictionary<object, object> map) {
		if (value == null || value is string || value.GetType().IsValueType) return value;
		if (value is Object reference) return map.TryGetValue(reference, out var mapped) ? mapped : reference;
		var type = value.GetType();
		if (value is Array array) {
			var copy = Array.CreateInstance(type.GetElementType(), array.Length);
			for (int index = 0; index < array.Length; index++) copy.SetValue(CopyElement(array.GetValue(index), map), index);
			return copy;
		}
		if (IsList(type)) {
			var copy = (IList)Activator.CreateInstance(type);
			foreach (var item in (IList)value) copy.Add(CopyElement(item, map));
			return copy;
		}
		if (IsSerializableClass(type)) {
			var copy = Activator.CreateInstance(type, true);
			CopyFields(value, copy, map);
			return copy;
		}
		return s_Skip;
	}
	static void CopyFields(object source, object destination, Dictionary<object, object> map) {
		foreach (var field in SerializedFields(source.GetType())) {
			var value = CopyValue(field.GetValue(source), map);
			if (value != s_Skip) field.SetValue(destination, value);
		}
	}
}

public sealed class GameObject : Object {
	internal static List<GameObject> s_GameObjects = new();
	internal List<Component> m_Components = new();
	internal bool m_ActiveSelf = true;
	public Transform transform { get; }
	public GameObject(string name) : this(name, null) { }
	public GameObject(string name, params Type[] components) {
		this.name = name;
		s_GameObjects.Add(this);
		components ??= Type.EmptyTypes;
		transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
		transform.m_GameObject = this;
		m_Components.Add(transform);
		foreach (var componentType in components) if (!typeof(Transform).IsAssignableFrom(componentType)) AddComponent(componentType);
	}
	public bool activeSelf => m_ActiveSelf;
	public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && (transform.m_Parent is null || transform.m_Parent.m_GameObject.activeInHierarchy);
	public void SetActive(bool value) { if (m_ActiveSelf != value) { m_ActiveSelf = value; StandIn.SyncActiveState(this); } }
	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public Component AddComponent(Type componentType) {
		var component = (Component)Activator.CreateInstance(componentType, true);
		component.m_GameObject = this;
		m_Components.Add(component);
		ApplySerializerDefaults(component);
		StandIn.Enable(component);
		return component;
	}
	public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();
	public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
	public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
		var results = new List<T>();
		CollectInChildren(this, includeInactive, results, true);
		return results.ToArray();
	}
	// The root is always searched; inactive children and their subtrees only with includeInactive.
	static void CollectInChildren<T>(GameObject gameObject, bool includeInactive, List<T> results, bool isRoot) {
		if (!isRoot && !includeInactive && !gameObject.m_ActiveSelf) return;
		results.AddRange(gameObject.m_Components.OfType<T>());
		foreach (var child in gameObject.transform.m_Children) CollectInChildren(child.m_GameObject, includeInactive, results, false);
	}
}

public class Component : Object {
	internal GameObject m_GameObject;
	internal bool m_Enabled = true, m_Awoken, m_OnEnableSent, m_Started;
	public GameObject gameObject => m_GameObject;
	public Transform transform => m_GameObject.transform;
	public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
	public T GetComponent<T>() => m_GameObject.GetComponent<T>();
	public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
	public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
	public T GetComponentInParent<T>() {
		for (var current = transform; current != null; current = current.m_Parent) foreach (var component in current.m_GameObject.m_Components) if (component is T match) return match;
		return default;
	}
}

public class Behaviour : Component {
	public bool enabled {
		get => m_Enabled;
		set {
			if (m_Enabled == value) return;
			m_Enabled = value;
			if (value) StandIn.Enable(this); else StandIn.Disable(this, false);
		}
	}
	public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy;
}

public class Transform : Component {
	internal Transform m_Parent;
	internal List<Transform> m_Children = new();
	public Vector3 localPosition { get; set; }
	public Quaternion localRotation { get; set; } = Quaternion.identity;
	public Vector3 localScale { get; set; } = Vector3.one;
	public Transform parent { get => m_Parent; set => SetParent(value); }
	public int childCount => m_Children.Count;
	/// <summary>
	/// A root transform gives 0 here, unlike Unity, which gives its index among the scene's root
	/// objects.
	/// </summary>
	public int GetSiblingIndex() => m_Parent is null ? 0 : m_Parent.m_Children.IndexOf(this);
	/// <summary>
	/// Does nothing for a root here, unlike Unity, which moves a root object to the end of the
	/// scene's root list.
	/// </summary>
	public void SetAsLastSibling() { if (m_Parent is null) return; m_Parent.m_Children.Remove(this); m_Parent.m_Children.Add(this); }
	public Vector3 lossyScale => m_Parent is null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);
	public Quaternion rotation {
		get => m_Parent is null ? localRotation : m_Parent.rotation * localRotation;
		set => localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
	}
	public Vector3 position {
		get => m_Parent is null ? localPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition);
		set => localPosition = m_Parent is null ? value : Divide(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale);
	}
	public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
	// A zero scale divides to zero instead of infinity.
	static float Divide(float value, float scale) => scale == 0 ? 0 : value / scale;
	static Vector3 Divide(Vector3 value, Vector3 scale) => new(Divide(value.x, scale.x), Divide(value.y, scale.y), Divide(value.z, scale.z));
	public void SetParent(Transform parent) => SetParent(parent, true);
	public void SetParent(Transform parent, bool worldPositionStays) {
		Vector3 worldPosition = position, worldScale = lossyScale;
		var worldRotation = rotation;
		m_Parent?.m_Children.Remove(this);
		m_Parent = parent;
		m_Parent?.m_Children.Add(this);
		if (worldPositionStays) {
			position = worldPosition;
			rotation = worldRotation;
			localScale = m_Parent is null ? worldScale : Divide(worldScale, m_Parent.lossyScale);
		}
		StandIn.SyncActiveState(m_GameObject);
	}
}

public class RectTransform : Transform {
	public Vector2 sizeDelta { get; set; }
	public Vector2 pivot { get; set; } = new(.5f, .5f);
}

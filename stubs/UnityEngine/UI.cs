// Stand-in for the Unity engine (not Unity's code): events, event system, UI, navigation.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	[Serializable] public class UnityEvent {
		[NonSerialized] List<UnityAction> l = new();
		public void AddListener(UnityAction call) => l.Add(call);
		public void RemoveListener(UnityAction call) => l.Remove(call);
		public void RemoveAllListeners() => l.Clear();
		public void Invoke() { foreach (var a in l.ToArray()) a(); }
	}
	[Serializable] public class UnityEvent<T0> {
		[NonSerialized] List<UnityAction<T0>> l = new();
		public void AddListener(UnityAction<T0> call) => l.Add(call);
		public void RemoveListener(UnityAction<T0> call) => l.Remove(call);
		public void RemoveAllListeners() => l.Clear();
		public void Invoke(T0 arg0) { foreach (var a in l.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems {
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public class EventSystem : Behaviour {
		public static EventSystem current { get; set; }
		void OnEnable() => current = this;
		void OnDisable() { if (current == this) current = null; }
	}
	public class PointerEventData { public PointerEventData(EventSystem eventSystem) { } }
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour { public Color color { get; set; } = Color.white; }
	public class Text : Graphic { public string text { get; set; } = ""; }
	public class Image : Graphic { public Sprite sprite { get; set; } }
	public class Selectable : Behaviour { public bool interactable { get; set; } = true; }
	public class Button : Selectable, IPointerClickHandler {
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new();
		public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}
	public class Slider : Selectable {
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		float mn, mx = 1, v;
		public SliderEvent onValueChanged { get; set; } = new();
		public float minValue { get => mn; set { mn = value; this.value = v; } }
		public float maxValue { get => mx; set { mx = value; this.value = v; } }
		public float value { get => v; set { var n = Mathf.Clamp(value, mn, mx); if (n != v) { v = n; onValueChanged.Invoke(n); } } }
	}
	public class GridLayoutGroup : Behaviour { }
}

namespace UnityEngine.AI {
	public class OffMeshLink : Behaviour { }
}

// Stand-in for the Unity engine (not Unity's code): events, event system, UI, navigation.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	[Serializable] public class UnityEvent {
		[NonSerialized] List<UnityAction> m_Listeners = new();
		public void AddListener(UnityAction call) => m_Listeners.Add(call);
		public void RemoveListener(UnityAction call) => m_Listeners.Remove(call);
		public void RemoveAllListeners() => m_Listeners.Clear();
		public void Invoke() { foreach (var listener in m_Listeners.ToArray()) listener(); }
	}
	[Serializable] public class UnityEvent<T0> {
		[NonSerialized] List<UnityAction<T0>> m_Listeners = new();
		public void AddListener(UnityAction<T0> call) => m_Listeners.Add(call);
		public void RemoveAllListeners() => m_Listeners.Clear();
		public void Invoke(T0 arg0) { foreach (var listener in m_Listeners.ToArray()) listener(arg0); }
	}
}

namespace UnityEngine.EventSystems {
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public class EventSystem : Behaviour { }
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
		/// <summary>
		/// The event data is ignored here, unlike Unity, which reacts only to a left-button click.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}
	public class Slider : Selectable {
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		float m_MinValue, m_MaxValue = 1, m_Value;
		public SliderEvent onValueChanged { get; set; } = new();
		// Moving a limit clamps the value again.
		public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
		public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
		public float value {
			get => m_Value;
			set {
				var clamped = Mathf.Clamp(value, m_MinValue, m_MaxValue);
				if (clamped != m_Value) { m_Value = clamped; onValueChanged.Invoke(clamped); }
			}
		}
	}
	public class GridLayoutGroup : Behaviour { }
}

namespace UnityEngine.AI {
	public class OffMeshLink : Behaviour { }
}

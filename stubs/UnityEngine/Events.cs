// Stand-in for the Unity engine: UnityEngine.Events (working UnityEvent) and UnityEngine.EventSystems.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 delta { get; set; }
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : Behaviour
    {
        public static EventSystem current => FindObjectOfType<EventSystem>();
        internal GameObject selected;
        /// <summary>
        /// Only records the object here; Unity also sends deselect and select events to the
        /// handlers on the old and new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) => this.selected = selected;
    }

    public class StandaloneInputModule : Behaviour
    {
        public bool forceModuleActive { get; set; }
    }
    public class PhysicsRaycaster : Behaviour { }
}

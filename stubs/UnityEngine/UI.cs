// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: plain components
// holding what a renderer would draw, events, and the pointer handler interfaces (no raycasting:
// the host delivers each pointer event to the object it names); and for the editor's
// UnityEventTools, with which the host wires a scene's events as the Inspector does.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool raycastTarget = true;
        public bool fillClockwise = true;
        float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = new Color(0.2f, 0.2f, 0.2f, 1);
        public TextAnchor alignment;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal readonly List<UnityAction> persistent = new List<UnityAction>();
        protected readonly List<UnityAction> runtime = new List<UnityAction>();

        /// <summary>Removes the listeners added from code; the scene's own calls stay, as in Unity.</summary>
        public void RemoveAllListeners() => runtime.Clear();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);

        public void RemoveListener(UnityAction call) => runtime.Remove(call);

        public void Invoke()
        {
            foreach (var call in persistent.ToArray()) call();
            foreach (var call in runtime.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public Vector2 position;
        public GameObject pointerEnter;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>What the Inspector does when a call is wired to an event in a scene.</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEventBase unityEvent, UnityAction call) => unityEvent.persistent.Add(call);
    }
}

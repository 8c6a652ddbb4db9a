// Stand-in for Unity's UI (Text, Image, Outline, Button), UnityEvent and the EventSystem that sends
// pointer events to UI objects by the screen rectangles the host gives them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Outline : Behaviour
    {
        public Color effectColor;
    }

    /// <summary>
    /// Unity's Button raises onClick on a pointer click, but this stub handles no pointer events,
    /// so onClick runs only when some code invokes it.
    /// </summary>
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        /// <summary>
        /// Unity's PointerEventData keeps the event system it is given, but this stub drops the
        /// argument.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem
    {
        public static EventSystem current { get; internal set; } = new EventSystem();

        readonly Dictionary<GameObject, Rect> rects = new Dictionary<GameObject, Rect>();
        GameObject hover, pressed;

        /// <summary>The UI object's screen rectangle in pixels, origin bottom left.</summary>
        public void SetRect(GameObject go, Rect screenRect) { rects[go] = screenRect; }

        /// <summary>The UI objects under the pointer, topmost (last created) first.</summary>
        public void RaycastAll(PointerEventData pointer, List<RaycastResult> results)
        {
            // Unity's RaycastAll clears the results list first, but this stub only appends, so a
            // caller has to pass an empty list, as Top does.
            var all = Engine.Objects;
            for (int i = all.Count - 1; i >= 0; i--)
                if (rects.TryGetValue(all[i], out var r) && all[i].activeInHierarchy && r.Contains(pointer.position))
                    results.Add(new RaycastResult { gameObject = all[i] });
        }

        GameObject Top(Vector2 position)
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, results);
            return results.Count > 0 ? results[0].gameObject : null;
        }

        /// <summary>Sends the first touch's pointer events, at the start of the frame.</summary>
        internal void Process()
        {
            if (Input.touchCount == 0) { hover = pressed = null; return; }
            Touch t = Input.GetTouch(0);
            var data = new PointerEventData(this) { position = t.position };
            GameObject top = Top(t.position);
            switch (t.phase)
            {
                case TouchPhase.Began:
                    hover = pressed = top;
                    if (top != null) foreach (var h in top.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
                    break;
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    if (top == hover) break;
                    if (hover != null) foreach (var h in hover.GetComponents<IPointerExitHandler>()) h.OnPointerExit(data);
                    hover = top;
                    if (top != null) foreach (var h in top.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
                    break;
                default:
                    if (pressed != null) foreach (var h in pressed.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
                    hover = pressed = null;
                    break;
            }
        }

        internal void Clear() { rects.Clear(); hover = pressed = null; }
    }
}

/*
 * Turns pointer and touch input on a UI element into three events. onPress fires on pointer down.
 * onRelease fires on pointer up, on exit, and every frame no touch is on screen. onPressEnter
 * fires when a pointer enters while held, or while a single touch lies over this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonLongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{
    public UnityEvent onPress = new UnityEvent();
    public UnityEvent onRelease = new UnityEvent();
    public UnityEvent onPressEnter = new UnityEvent();

    void LateUpdate()
    {
        if (Input.touchCount == 0)
        {
            onRelease.Invoke();
        }
        else if (Input.touchCount == 1)
        {
            // Raycasts the UI at the single touch position to find what is under the finger.
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            pointer.position = Input.touches[0].position;

            List<RaycastResult> raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointer, raycastResults);

            if (raycastResults.Count > 0)
            {
                // Only the topmost hit is tested, and it is matched by name, so another object
                // with the same name also counts.
                if (raycastResults[0].gameObject.name.Equals(gameObject.name))
                {
                    onPressEnter.Invoke();
                    raycastResults.Clear();
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        onPress.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onRelease.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        onRelease.Invoke();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            onPressEnter.Invoke();
        }
    }

    private void OnEnable()
    {
        // Cancels any Invoke calls still pending on this component when it is re-enabled.
        CancelInvoke();
    }
}

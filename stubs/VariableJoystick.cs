// Stand-in for the Joystick Pack's VariableJoystick: the pointer's offset from the control, over
// its handle range, clamped to length 1.
using UnityEngine;
using UnityEngine.EventSystems;

public class VariableJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float handleRange = 100;
    Vector2 input = Vector2.zero;

    public float Horizontal => input.x;
    public float Vertical => input.y;

    public void OnPointerDown(PointerEventData eventData) => OnDrag(eventData);

    public void OnDrag(PointerEventData eventData)
    {
        input = (eventData.position - (Vector2)transform.position) / handleRange;
        if (input.magnitude > 1) input = input.normalized;
    }

    public void OnPointerUp(PointerEventData eventData) => input = Vector2.zero;

    public void StopPointer() => input = Vector2.zero;

    public void Win_ClearMove() => input = Vector2.zero;
}

/*
 * Interaction button that shows pressSprite while pressed and idleSprite after release, and
 * invokes the inspector-assigned clickEvent on a click. The Image is cached in Start, and target
 * holds a slot item that other code assigns.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 道具交互选项
/// </summary>
public class PromptButton : MonoBehaviour ,IPointerDownHandler,IPointerUpHandler,IPointerClickHandler
{
    public Sprite pressSprite;
    public Sprite idleSprite;
    public UnityEvent clickEvent;

    [HideInInspector]
    public SlotItemBase target;

    private Image image;

	// Use this for initialization
	void Start ()
    {
        image = GetComponent<Image>();
	}

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        image.sprite = pressSprite;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        image.sprite = idleSprite;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        clickEvent?.Invoke();
    }
}

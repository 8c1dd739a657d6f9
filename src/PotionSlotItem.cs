/*
 * Potion bag slot with the same drag flow as the bag slot. The icon follows the pointer above the
 * window and snaps back on release. It then swaps contents with another potion slot, or asks to
 * discard the potion when released over nothing. A click plays a sound when the slot holds a
 * potion and then uses it.
 */
using DordeNex.Manager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PotionSlotItem : SlotItemBase
{
    Transform folder;
    Vector2 initPosition;
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (!WindowsManager.WM.ctrlAllow) return;
        if (itemInfo == null) return;
        
        // Disabling raycasts on the icon lets pointerEnter at release name the object beneath it,
        // and it marks the drag as started for OnEndDrag.
        image.raycastTarget = false;
        initPosition = transform.position;
        folder = transform.parent;
        transform.SetParent(WindowsManager.WM.folderMap[mainWindow.windowType].transform);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (!WindowsManager.WM.ctrlAllow) return;
        if (itemInfo == null) return;

        transform.position = eventData.position;
    }
    /// <summary>
    /// Typed overload for potion slots that exchanges the two items and redraws both; slot counts
    /// are left untouched.
    /// </summary>
    public void SwapInfo(PotionSlotItem other)
    {
        var tempInfo = itemInfo;
        itemInfo = other.itemInfo;
        other.itemInfo = tempInfo;
        UpdateSprite();
        other.UpdateSprite();
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        // As in the bag slot, a refused drag has nothing to put back, and a locked input puts the
        // icon back and drops nothing.
        if (itemInfo == null) return;
        if (image.raycastTarget) return;

        var go = eventData.pointerEnter;
        image.raycastTarget = true;
        transform.SetParent(folder);
        transform.position = initPosition;
        if (!WindowsManager.WM.ctrlAllow) return;

        if (go == null)
        {
            mainWindow.discardPrompt.GetComponent<DiscardPrompt>().Open(this);
            return;
        }

        if (go.GetComponent<PotionSlotItem>() != null)
        {
            transform.position = initPosition;
            SwapInfo(go.GetComponent<PotionSlotItem>());
        }
        else if (go.transform == folder)
        {
            transform.position = initPosition;
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (!WindowsManager.WM.ctrlAllow) return;
        if (itemInfo != null) AudioManager.Instance.PlayEffect("使用药剂", 0.5f);
        UseItem();
    }
}

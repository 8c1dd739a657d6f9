/*
 * Bag slot whose item can be dragged. The icon follows the pointer above the window and, on
 * release, snaps back to its slot. The item is then swapped with another bag slot, moved into an
 * empty refine slot, swapped with an occupied one, or offered for discard when dropped over
 * nothing. A click uses the item.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BagSlotItem:SlotItemBase
{
    Transform folder;
    Vector2 initPosition;
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (!WindowsManager.WM.ctrlAllow) return;
        if (itemInfo == null) return;
        
        // Turning off raycasts on the dragged icon lets eventData.pointerEnter at release report
        // what lies under it; OnEndDrag also reads this flag to tell whether a drag really
        // started.
        image.raycastTarget = false;
        initPosition = transform.position;
        folder = transform.parent;
        // Reparenting to the folder for the window's type keeps the icon drawn above the slot grid
        // while it is dragged.
        transform.SetParent(WindowsManager.WM.folderMap[mainWindow.windowType].transform);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (!WindowsManager.WM.ctrlAllow) return;
        if (itemInfo == null) return;

        transform.position = eventData.position;
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        // A drag that OnBeginDrag refused left raycasts on and has nothing to put back; a drag
        // that input was locked during puts the icon back and drops nothing.
        base.OnEndDrag(eventData);
        if (itemInfo == null) return;
        if (image.raycastTarget) return;

        var go = eventData.pointerEnter;
        image.raycastTarget = true;
        transform.position = initPosition;
        transform.SetParent(folder);
        if (!WindowsManager.WM.ctrlAllow) return;

        if (go == null)
        {
            mainWindow.discardPrompt.GetComponent<DiscardPrompt>().Open(this);
            return;
        }

        if (go.GetComponent<SlotWindow>() != null)
        {

        }
        else if (go.GetComponent<BagSlotItem>() != null)
        {
            SwapInfo(go.GetComponent<BagSlotItem>());
        }
        else if (go.GetComponent<RefineSlot>() != null)
        {
            var slot = go.GetComponent<RefineSlot>();
            if (slot.itemInfo != null)
            {
                SwapInfo(go.GetComponent<RefineSlot>());
            }
            else
            {
                // Moving into an empty refine slot fills that slot and then clears this one, and
                // each step updates its own window's slot count.
                slot.AddItem(itemInfo);
                Discard();
            }
        }
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (!WindowsManager.WM.ctrlAllow) return;
        UseItem();
    }
}

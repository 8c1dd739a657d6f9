/*
 * Base for inventory slots. It holds one ItemInfo, draws that item's sprite or the window's empty
 * sprite, and reports count changes to the owning SlotWindow. The pointer and drag handlers here
 * only check WindowsManager.WM.ctrlAllow and leave the actions to subclasses.
 */
using DordeNex.Manager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SlotItemBase:MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    public ItemInfo itemInfo;
    [HideInInspector]
    public SlotWindow mainWindow;

    protected Image image;
    protected virtual void Start()
    {
        // mainWindow must already be set, since UpdateSprite reads its emptySprite when the slot
        // is empty.
        image = GetComponent<Image>();
        UpdateSprite();
    }
    public virtual void UseItem() 
    {
        // Empty slots and items not marked usable do nothing; a used item is removed from the
        // slot.
        if (itemInfo == null) return;
        if (!itemInfo.usable) return;

        itemInfo.Use();
        itemInfo = null;
        mainWindow.UpdateSlotNum();
        UpdateSprite();
    }
    public void AddItem(ItemInfo item)
    {
        // Overwrites whatever the slot held without checking it first.
        itemInfo = item;
        UpdateSprite();
        mainWindow.UpdateSlotNum();
    }
    public void Discard()
    {
        if (itemInfo == null) return;
        itemInfo = null;
        mainWindow.UpdateSlotNum();
        UpdateSprite();
    }
    public void UpdateSprite()
    {
        if (itemInfo != null){
            image.sprite = itemInfo.png;
        }
        else
        {
            image.sprite = mainWindow.emptySprite;
        }
    }
    /// <summary>
    /// Only the two sprites are redrawn; the window slot counts are not updated.
    /// </summary>
    public void SwapInfo(SlotItemBase other)
    {
        var tempInfo = itemInfo;
        itemInfo = other.itemInfo;
        other.itemInfo = tempInfo;
        UpdateSprite();
        other.UpdateSprite();
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (!WindowsManager.WM.ctrlAllow) return;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (!WindowsManager.WM.ctrlAllow) return;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (!WindowsManager.WM.ctrlAllow) return;
    }
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (!WindowsManager.WM.ctrlAllow) return;
    }
}

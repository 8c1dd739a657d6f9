using DordeNex.Manager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RefineSlot : SlotItemBase
{
    RefineWindow refineWindow;
    /// <summary>
    /// Clicking a filled refine slot sends its item back to the bag and empties the slot, whatever
    /// the input lock says.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        PopItem();
    }
    public void PopItem()
    {
        if (itemInfo == null) return;
        // The item stays in the slot when the bag has no room.
        if (refineWindow.bag.AddItem(itemInfo))
            Discard();
    }

    protected override void Start()
    {
        base.Start();
        // Assumes the owning window carries a RefineWindow component.
        refineWindow = mainWindow.GetComponent<RefineWindow>();
    }
}

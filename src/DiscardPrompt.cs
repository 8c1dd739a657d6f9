/*
 * Confirmation window for destroying a slot item. Open stores the item, writes its name into the
 * question and opens the window, and the mask stays up while it is shown. DiscardCurItem calls
 * Discard on the stored item, then drops it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 销毁道具的提示面板（粉色）
/// </summary>
public class DiscardPrompt : WindowBase
{
    public SlotItemBase curItem;
    public Text text;

    /// <summary>
    /// 销毁物品
    /// </summary>
    public void DiscardCurItem()
    {
        if (curItem == null)
        {
            return;
        }
        curItem.Discard();
        // Clearing the reference makes a repeated call return without discarding anything.
        curItem = null;
    }

    protected override void Switch(bool toOpen)
    {
        base.Switch(toOpen);
        if (toOpen)
        {
            MaskMgr.Instance.SetMask();
        }
        else
        {
            MaskMgr.Instance.CloseMask();
        }
    }

    public void Open(SlotItemBase item)
    {
        curItem = item;
        text.text = "确定要销毁" + item.itemInfo.itemName + "吗？";
        base.Open(false);
    }
}
